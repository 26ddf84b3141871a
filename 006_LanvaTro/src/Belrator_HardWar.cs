/*
 * Checks whether a CPU ID is already recorded in Belrator_HardWar, whose CpuID column holds
 * encrypted values that are decrypted row by row and compared with the argument.
 */
using System.Data;
using Maticsoft.DBUtility;
using Model;
namespace LanvaTro
{
    /// <summary>
    /// 数据访问类:Belrator_HardWar
    /// </summary>
    public partial class Belrator_HardWar
    {
        public Belrator_HardWar()
        { }

        public bool Exists(string CpuID)
        {
            DataTable dt = new DataTable();
            DbHelperSQL.sql_table(" Select CpuID From Belrator_HardWar", dt);
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Each stored value is decrypted with the same fixed key and then compared
                    // exactly and case-sensitively, and the first match ends the scan.
                    if (CpuID == Common.DEncrypt.Decrypt(dt.Rows[i]["CpuID"].ToString(), "732475883"))
                    {
                        return true;
                    }
                }
            }

            return false;

        }



    }
}
