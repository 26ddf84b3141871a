/*
 * Reads and writes single named settings in XML files in the SystemConfig folder under the
 * application base directory. The XmlType value "SqlSource" selects DataCfgXml.DB, and any other
 * value, including "CfgXml", falls back to CfgXml.DB. Both methods scan only the root's direct
 * children and act on the first element whose name equals xName.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace CalmeVik.Code
{
    public class PubXml
    {

        /// <summary>
        /// 读取Xml数据
        /// </summary>
        /// <param name="xName">读取哪个字段</param>
        /// <param name="XmlType">读取哪个XML文档</param>
        /// <returns></returns>
        public static string GetXml(string xName, string XmlType)
        {
            //读取默认配置
            string xmlurl = System.AppDomain.CurrentDomain.BaseDirectory + "\\SystemConfig\\CfgXml.DB";
            if (XmlType == "CfgXml")
            {
                xmlurl = System.AppDomain.CurrentDomain.BaseDirectory + "\\SystemConfig\\CfgXml.DB";
            }
            else if (XmlType == "SqlSource")
            {
                xmlurl = System.AppDomain.CurrentDomain.BaseDirectory + "\\SystemConfig\\DataCfgXml.DB";
            }
            XmlDocument xdoc = new XmlDocument();
            // With XmlResolver set to null, Load does not fetch external DTDs or entities that the
            // file references.
            xdoc.XmlResolver = null;
            string SqlServer = "";


            xdoc.Load(xmlurl);
            // Every child is cast to XmlElement, so a comment or text node directly under the root
            // throws InvalidCastException, and a missing file also throws, because GetXml catches
            // nothing.
            foreach (XmlNode node in xdoc.DocumentElement.ChildNodes)
            {
                XmlElement xe = (XmlElement)node;
                if (xe.Name == xName)
                {
                    SqlServer = xe.InnerText;
                    break;
                }
            }
            // When no element has the name, the result is an empty string, not null.
            return SqlServer;
        }

        /// <summary>
        /// 修改Xml配置文档
        /// </summary>
        /// <param name="xName">修改哪个字段</param>
        /// <param name="XmlType">修改哪个XML文档</param>
        /// <param name="Xvalues">取哪个值</param>
        /// <returns></returns>
        public static bool UpdateXml(string xName, string Xvalues, string XmlType)
        {
            string xmlurl = System.AppDomain.CurrentDomain.BaseDirectory + "\\SystemConfig\\CfgXml.DB";
            if (XmlType == "CfgXml")
            {
                xmlurl = System.AppDomain.CurrentDomain.BaseDirectory + "\\SystemConfig\\CfgXml.DB";
            }
            else if (XmlType == "SqlSource")
            {
                xmlurl = System.AppDomain.CurrentDomain.BaseDirectory + "\\SystemConfig\\DataCfgXml.DB";
            }

            // Any exception from loading, casting or saving is swallowed and reported as false.
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.Load(xmlurl);
                foreach (XmlNode node in xdoc.DocumentElement.ChildNodes)
                {
                    XmlElement xe = (XmlElement)node;
                    if (xe.Name == xName)
                    {
                        xe.InnerText = Xvalues;
                        break;
                    }
                }

                // The file is saved even when no element matched, and true is still returned
                // although no value changed.
                xdoc.Save(xmlurl);
            }
            catch
            {
                return false;
            }
            return true;


        }

    }
}
