using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;
using Belrator_Register = DBUtility.DBManager.Register.Belrator_Register;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 虚拟目录(一台服务器上多个站点)的注册数据：NEWBelrator_Data 中的方法，按虚拟目录名 Virtual 区分
    /// </summary>
    public class Belrator_VirtualData : NEWBelrator_VirtualData
    {
        /// <summary>
        /// 查询唯一标识
        /// </summary>
        public DataTable GetDataa(string DbName, string name)
        {
            return GetData(DbName, name);
        }

        /// <summary>
        /// 获取Belrator_Data表是否存在
        /// </summary>
        public bool GetRegisterr(string DbName)
        {
            return GetRegister(DbName);
        }

        /// <summary>
        /// A null or empty name gives the machine identifier with no virtual name.
        /// </summary>
        public string GetPCMACaddress(string name)
        {
            return new Belrator_Register().GetPCMACaddress(name);
        }

        /// <summary>
        /// 注册：先按 Register 判断(试用期、注册期限、注册数量、绑定)，ifupdate 为"1"时再保存设备的手机信息
        /// </summary>
        public string Register(string DbName, string ifupdate, string Phonenum, string PhoneType, string PhoneTel, string loginid, string loginname, string UsePeople, string virtualname)
        {
            // The registration check runs first. The device details below are saved whenever
            // ifupdate is "1", whatever str reports.
            string str = Register(DbName, Phonenum, loginid, loginname, virtualname);
            if (ifupdate == "1")
            {
                string sql = " UPDATE Belrator_RegisterUser SET USEPEOPLE=@UsePeople,PHONETYPE=@PhoneType,PHONETEL=@PhoneTel"
                           + " WHERE Imie=@Imie and (deleted!='1' or deleted is null) and Virtual=@Virtual ";
                SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, Param("@UsePeople", UsePeople), Param("@PhoneType", PhoneType),
                    Param("@PhoneTel", PhoneTel), Param("@Imie", Phonenum), Param("@Virtual", virtualname));
            }
            return str;
        }

        /// <summary>
        /// 停止授权的注册机
        /// </summary>
        public DataTable GetisstopUserRegister(string DbName, string imie, string name, string type, string tel, string vname)
        {
            string where = "";
            // name, type, tel and imie must not be null, because each is trimmed.
            if (name.Trim() != "")
            {
                where += " and  UserName like '%'+@UserName+'%'";
            }
            if (type.Trim() != "")
            {
                where += " and  PhoneType like '%'+@PhoneType+'%'";
            }
            if (tel.Trim() != "")
            {
                where += " and  PhoneTel like '%'+@PhoneTel+'%'";
            }
            if (imie.Trim() != "")
            {
                where += " and  Imie like '%'+@Imie+'%'";
            }
            // Every parameter is sent even when its filter is off. Input is matched with LIKE, so
            // % and _ act as wildcards. Rows whose deleted is NULL are not listed, because NULL !=
            // '1' is not true.
            string sql = " select * from Belrator_RegisterUser where 1=1 " + where + " and deleted!='1' and Virtual=@Virtual order by num ";
            return SQLDBManger.getDbHelper(DbName).Query(sql, Param("@UserName", name.Trim()), Param("@PhoneType", type.Trim()),
                Param("@PhoneTel", tel.Trim()), Param("@Imie", imie.Trim()), Param("@Virtual", vname)).Tables[0];
        }

        /// <summary>
        /// 删除单行
        /// </summary>
        public bool UpdateOne(string DbName, string imie, string name)
        {
            // The row is removed, not marked as deleted. Rows already marked deleted are kept.
            // name is the virtual directory.
            string sql = "delete from Belrator_RegisterUser where imie=@Imie and (deleted!='1' or deleted is null) and Virtual=@Virtual ";
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, Param("@Imie", imie), Param("@Virtual", name)) > 0;
        }

        /// <summary>
        /// 修改注册信息
        /// </summary>
        public bool UpdateUser(string DbName, string GUID, string USEPEOPLE, string PHONETYPE, string PHONETEL, string name)
        {
            string sql = " UPDATE Belrator_RegisterUser SET USEPEOPLE=@UsePeople,PHONETYPE=@PhoneType,PHONETEL=@PhoneTel,logindate=@LoginDate"
                       + " WHERE GUID=@Guid and (deleted!='1' or deleted is null) and Virtual=@Virtual ";
            // logindate is set to the server's current date as yyyy-MM-dd text.
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, Param("@UsePeople", USEPEOPLE), Param("@PhoneType", PHONETYPE),
                Param("@PhoneTel", PHONETEL), Param("@LoginDate", DateTime.Now.ToString("yyyy-MM-dd")), Param("@Guid", GUID), Param("@Virtual", name)) > 0;
        }

        /// <summary>
        /// 保存注册身份上级唯一标识
        /// </summary>
        public bool UpdateUserUpID(string DbName, string Guid, string upid, string name)
        {
            string sql = " update Belrator_RegisterUser set UpID=@UpID WHERE Guid=@Guid and (deleted!='1' or deleted is null) and Virtual=@Virtual ";
            // This returns true even when no row matched.
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, Param("@UpID", upid), Param("@Guid", Guid), Param("@Virtual", name)) >= 0;
        }

        private static SqlParameter Param(string name, string value)
        {
            // Null becomes DBNull, so a null virtual name matches no row.
            return new SqlParameter(name, SqlDbType.VarChar) { Value = (object)value ?? DBNull.Value };
        }
    }
}
