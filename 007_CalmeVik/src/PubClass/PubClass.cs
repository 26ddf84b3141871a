/*
 * Keeps process-wide state in public static fields, such as SqlServer, LoginUser, version text and
 * string switches, that other code reads and assigns directly without locking. PubClass.VirtualZt
 * loads every row of Belrator_VirtualZT through DbHelperSQL. PubLogin gets the user table from
 * SetIntercalate. PubXml reads or rewrites one named setting in the SystemConfig XML files.
 */
using System;
using System.Data;
using Maticsoft.DBUtility;
using System.Windows.Forms;
using IWshRuntimeLibrary;
using System.Xml;
using System.Security.Cryptography;
using WlgjBLL;
namespace CalmeVik.PubClass
{
    /// <summary>
    /// All members are static, so a value set anywhere is seen everywhere in the process until it
    /// is overwritten.
    /// </summary>
    public class PubClass
    {
        /// <summary>
        /// DtData and sqlDtData have no initializer and stay null until assigned, while the string
        /// fields that follow start empty.
        /// </summary>
        public static DataTable DtData;

        public static string sqlDtData;

        public static string sqlitedb =  string.Empty;
        public static string Virtuallnamee =  string.Empty;
        public static string SqlDbs =  string.Empty;
        public static string SqlServer =  string.Empty;
        public static string EditionTypee =  string.Empty;
        public static string EditionName =  string.Empty;
        public static string ShowEditionName =  string.Empty;
        public static string SqlUser =  string.Empty;
        public static string SqlPwd =  string.Empty;
        public static bool exit = false;

        public static string LoginUser =  string.Empty;
        public static string LoginUserId =  string.Empty;
        public static string LoginPwd =  string.Empty;

        /// <summary>
        /// IfOptZT holds the text "false" rather than a bool, so code must compare it as a string.
        /// </summary>
        public static string IfOptZT =  "false";
        /// <summary>
        /// 运行地址
        /// </summary>
        public static string RunAddress =  string.Empty;
        /// <summary>
        /// 允许登录
        /// </summary>
        public static bool admin = false;
        /// <summary>
        /// 端口号
        /// </summary>
        public static int port = 6868;

        /// <summary>
        /// Static initializers run in textual order, so BasicInfoType is created when
        /// BasicInfoCount is already 11 and gets 11 elements, all false. Assigning BasicInfoCount
        /// later does not resize that array.
        /// </summary>
        public static string PowerLoginid =  string.Empty;

        /// <summary>
        /// 系统名称
        /// </summary>

        public static string SystemName =  "管家婆果易";
        /// <summary>
        /// 系统版本
        /// </summary>
        public static string SerVer =  "V7.5.0";
        /// <summary>
        /// 系统版本日期
        /// </summary>
        public static string SerEdition =  "2020.07.03";
        /// <summary>
        /// 系统到期日期
        /// </summary>
        public static string SignTime =  string.Empty;

        /// <summary>
        /// 是否上班
        /// </summary>
        public static string ShangTime =  string.Empty;

        /// <summary>
        /// 是否下班
        /// </summary>
        public static string XiaTime = string.Empty;


        /// <summary>
        ///sqlite数据临时存放
        /// </summary>
        public static string SqliteFileData = "";
        /// <summary>
        ///表设置基础表定数
        /// </summary>
        public static int BasicInfoCount = 11;
        /// <summary>
        /// 基础表设置
        /// </summary>
        public static bool[] BasicInfoType = new bool[BasicInfoCount];

        /// <summary>
        /// /盘点系统作物周期专用  
        /// </summary>
        public static string SalePriceType= "";

        /// <summary>
        /// 0不启用，1进销存，2诸暨
        /// </summary>
        public static string PdaSystemType="";
        /// <summary>
        /// 是否取价格跟踪
        /// </summary>
        public static string GetPriceTrackType="否";
        /// <summary>
        /// pda是否使用分组启用等
        /// </summary>
        public static string GuideLoginShow="否";

        /// <summary>
        /// GetSaleBuyTrack, like the switches around it, starts as the text shown and is tested by
        /// string comparison, not as a bool.
        /// </summary>
        public static string GetSaleBuyTrack="否";

        /// <summary>
        /// 是否获取排名 
        /// </summary>
        public static string GetPTypeSizePM="否";
        /// <summary>
        /// PriceSaleType, IsSelect and ZTCount keep their starting values of 0, true and 12 until
        /// other code assigns them.
        /// </summary>
        public static int PriceSaleType=0;  
        //是否选择单价开关
        public static bool IsSelect=true;

        //读取销货单数量
        public static int ZTCount = 12;

        public static DataTable VirtualZt()
        {
            DataTable vdtdt = new DataTable();
            string strsql = "select * from Belrator_VirtualZT";
            // The query selects every row of Belrator_VirtualZT, and only the first table of the
            // returned DataSet is handed back.
            return DbHelperSQL.Query(strsql).Tables[0];
        }

    }

    /// <summary>
    /// 登录并获取用户信息
    /// </summary>
    public class PubLogin
    {
        /// <summary>
        /// 读取登录用户
        /// </summary>
        public static bool LoginLoad()
        {
            // LoginLoad does no work and returns true on every call.
            return true;
        }

        #region 取用户信息
        /// <summary>
        /// 取用户信息
        /// </summary>
        /// <returns></returns>
        public static DataTable GetLoginUser()
        {
            PubReturnExTable PubExTable = new PubReturnExTable();
            SetIntercalate WoInter = new SetIntercalate();
            PubExTable = WoInter.GetLoginUserSqlStr();
            // Copy gives the caller a separate DataTable with the same schema and rows, so edits
            // to it leave _InfoData untouched.
            return PubExTable._InfoData.Copy();
        }
        #endregion
    }
    /// <summary>
    /// 配置xml读取
    /// </summary>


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
            // The value "SqlSource" switches to DataCfgXml.DB, and "CfgXml" or any other value
            // keeps CfgXml.DB.
            if (XmlType == "CfgXml")
            {
                xmlurl = System.AppDomain.CurrentDomain.BaseDirectory + "\\SystemConfig\\CfgXml.DB";
            }
            else if(XmlType == "SqlSource")
            {
                xmlurl = System.AppDomain.CurrentDomain.BaseDirectory + "\\SystemConfig\\DataCfgXml.DB";
            }
            XmlDocument xdoc = new XmlDocument();
            // Clearing XmlResolver keeps Load from resolving external DTDs or entities named in
            // the file.
            xdoc.XmlResolver = null;
            string SqlServer = "";

            xdoc.Load(xmlurl);
            // Only the root's direct children are checked, and the first element named xName wins.
            // A comment child throws on the cast, and nothing here catches that error or a missing
            // file.
            foreach (XmlNode node in xdoc.DocumentElement.ChildNodes)
            {
                XmlElement xe = (XmlElement)node;
                if (xe.Name == xName)
                {
                    SqlServer = xe.InnerText;
                    break;
                }
            }
            // An absent name yields an empty string.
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
            // Every exception inside the try, including a missing file or a failed save, becomes a
            // false result.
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

                // The document is written back even when no name matched, and true is then
                // returned with no value changed.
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
