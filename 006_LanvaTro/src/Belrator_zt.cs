/*
 * Reads and updates account-set rows in BELRATOR_ZT, and a local list in Belrator_VirtualZT,
 * through DbHelperSQL's QuerytestNew and ExecuteSqltestNew helpers. Lookups match on the Virtual
 * name and mostly keep only State '0' and EditionType '2' rows. Removing a set rewrites its State
 * to '3' and deletes nothing. Every method builds its SQL by concatenation, treating a null
 * argument as an empty string and doubling single quotes so the value stays inside its SQL
 * literal.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Maticsoft.DBUtility;//Please add references
using Model;
namespace LanvaTro
{
/// <summary>
/// Belrator_zt 的摘要说明
/// </summary>
	public class Belrator_zt
	{
        /// <summary>
        /// 根据虚拟账套名称获取该账套对象
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllVirtual(string virtualname)
        {
            DataTable dt = new DataTable();
            // Only active ('0') rows of edition type '2' whose Virtual matches exactly are
            // returned; GetAll runs the same filter.
            string sql = " SELECT *  FROM BELRATOR_ZT WHERE  state='0' and  EditionType='2' and Virtual='" + (virtualname ?? "").Replace("'", "''") + "' ";
            dt = DbHelperSQL.QuerytestNew(sql).Tables[0];
            return dt;
        }

        /// <summary>
        /// 根据账套名称或服务器名称
        /// </summary>
        /// <returns></returns>
        public DataTable GetAll(string name)
        {
            DataTable dt = new DataTable();
            string sql = " SELECT *  FROM BELRATOR_ZT WHERE  state='0' and  EditionType='2' and (Virtual='" + (name ?? "").Replace("'", "''") + "'  ) ";
            dt = DbHelperSQL.QuerytestNew(sql).Tables[0];
            return dt;
        }

        /// <summary>
        /// 是否存在虚拟账套名称
        /// </summary>
        /// <returns></returns>
        public bool IfexistVirtual(string virtualname)
        {
            bool bz = false;
            // This count has no State filter, so a set already marked '3' by DelVirtualData still
            // counts as existing.
            string sql = " SELECT COUNT(*) SHU FROM BELRATOR_ZT WHERE Virtual='" + (virtualname ?? "").Replace("'", "''") + "' and  EditionType='2' ";
            string num = DbHelperSQL.QuerytestNew(sql).Tables[0].Rows[0][0].ToString();
            // The result is true only when no row carries the name, so true means the name is
            // free; for example a count of 1 returns false.
            if (num == "0")
            {
                bz = true;
            }
            else
            {
                bz = false;
            }
            return bz;
        }

        public int GetZT(string virtualname)
        {
            // Unlike IfexistVirtual, this counts only active ('0') rows, so a name used only by
            // removed sets gives 0 here.
            string sql = "select count(*) num from Belrator_ZT where State='0' and  EditionType='2' and Virtual='" + (virtualname ?? "").Replace("'", "''") + "'  ";
            return int.Parse(DbHelperSQL.QuerytestNew(sql).Tables[0].Rows[0][0].ToString());
        }


        /// <summary>
        /// 将虚拟账套保存到本地
        /// </summary>
        public bool CreateVirtualTable(string SqlDatatBase, string ZTname, string EditionName)
        {
            // The delete and insert run as one batch, so an existing row with the same
            // SqlDatatBase is replaced rather than duplicated.
            string cre = string.Format("delete from Belrator_VirtualZT where SqlDatatBase ='{0}';insert into Belrator_VirtualZT(SqlDatatBase,ZTname,EditionName) values ('{0}','{1}','{2}')", (SqlDatatBase ?? "").Replace("'", "''"), (ZTname ?? "").Replace("'", "''"), (EditionName ?? "").Replace("'", "''"));

            int x = DbHelperSQL.ExecuteSqltestNew(cre);
            if (x > 0)
            {
                return true;
            }
            return false;
        }

        public bool DeleteVirtualTable()
        {
            string del = string.Format("delete from Belrator_VirtualZT ");

            int x = DbHelperSQL.ExecuteSqltestNew(del);
            if (x > 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 将该虚拟账套删除
        /// </summary>
        public bool DelVirtualData(string virtualname)
        {
            // This update matches on Virtual alone, so it marks rows of every EditionType with
            // that name.
            string cre = string.Format("update Belrator_ZT set state='3' where Virtual='{0}'", (virtualname ?? "").Replace("'", "''"));

            int x = DbHelperSQL.ExecuteSqltestNew(cre);
            if (x > 0)
            {
                return true;
            }
            return false;
        } 

        /// <summary>
        /// 从本地取出账套信息
        /// </summary>
        public DataTable VirtualZt()
        {
            DataTable vztdt = new DataTable();
            vztdt = DbHelperSQL.QuerytestNew("select * from Belrator_VirtualZT").Tables[0];
            return vztdt;
        }
        /// <summary>
        /// 获取虚拟账套
        /// </summary>
        /// <returns></returns>
        public DataTable GetYunVirtual()
        {
            DataTable dt = new DataTable();
            // Rows with an empty or null Virtual are skipped, so only sets that have a virtual
            // name are listed.
            string sql = " SELECT *  FROM BELRATOR_ZT WHERE EditionType='2' and State='0' and (Virtual!='' and Virtual is not null)";
            dt = DbHelperSQL.QuerytestNew(sql).Tables[0];
            return dt;
        }
	}
}
