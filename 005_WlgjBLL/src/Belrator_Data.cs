/*
 * Forwards each call to one LanvaTro.Belrator_Data instance and returns the result unchanged. No
 * state is kept besides that instance, and no call order is enforced. Most methods take a
 * virtualname string as their last parameter and pass it on untouched, so the caller picks the
 * target of each call. A few differ. GetAllVirtualByone, GetDataBy, GetDatacount, ifDATA,
 * deleteinfo and deleteinfoByvirtual take a name instead. Update takes a model. GetAllVirtual,
 * GetAllZtData and GetRegister take no arguments.
 */
using System;
using System.Data;

namespace WlgjBLL
{
    /// <summary>
    /// Belrator_Data
    /// </summary>
    public partial class Belrator_Data
    {
        /// <summary>
        /// Readonly and created with the object, so all calls on one instance of this class share a
        /// single inner object.
        /// </summary>
        private readonly LanvaTro.Belrator_Data dal = new LanvaTro.Belrator_Data();

        public Belrator_Data()
        { }

        /// <summary>
        /// 判断用户DB数据库中是否存在表示个版本
        /// </summary>
        public bool GetAllVirtualByone(string name)
        {
            return dal.GetAllVirtualByone(name);
        }
        /// <summary>
        /// 获取DATA数据
        /// </summary>
        public DataTable GetDataBy(string name)
        {
            return dal.GetDataBy(name);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        public bool deleteinfo(string pcid, string uniqueid, string name)
        {
            // deleteinfo and deleteinfoByvirtual have the same signature, pcid, uniqueid and name.
            // They differ only in which inner method receives the arguments.
            return dal.deleteinfo(pcid, uniqueid, name);
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        public bool deleteinfoByvirtual(string pcid, string uniqueid, string name)
        {
            return dal.deleteinfoByvirtual(pcid, uniqueid, name);
        }
        /// <summary>
        /// 判断表中是否存在数据
        /// </summary>
        public bool GetDatacount(string name)
        {
            return dal.GetDatacount(name);
        }

        /// <summary>
        /// 判断表中是否存在数据
        /// </summary>
        public bool ifDATA(string name)
        {
            return dal.ifDATA(name);
        }
        /// <summary>
        /// 获取账套名
        /// </summary>
        public DataTable GetAllVirtual()
        {
            return dal.GetAllVirtual();
        }

        /// <summary>
        /// 获取账套名
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllZtData()
        {
            return dal.GetAllZtData();
        }

        /// <summary>
        /// 修改注册用户中的用户ID
        /// </summary>
        public bool UpdateUserUpID(string Guid, string upid, string virtualname)
        {
            // Guid, upid and virtualname are forwarded by position; all are strings, so an order
            // mix-up is not caught here.
            return dal.UpdateUserUpID(Guid, upid, virtualname);
        }

        /// <summary>
        /// 实现点击保存按钮时单用户更新
        /// </summary>
        public bool UpdateOne(string imie, string virtualname)
        {
            return dal.UpdateOne(imie, virtualname);
        }
        /// <summary>
        /// 获取账套是否被使用
        /// </summary>
        public int GetZT(string virtualname)
        {
            // The int is returned as the inner call produced it; this class does not interpret its
            // value.
            return dal.GetZT(virtualname);
        }
        /// <summary>
        /// 修改最后登录时间
        /// </summary>
        public bool UodateLoginDate(string date, string virtualname)
        {
            // The date travels as a string and is not parsed here, so its format must suit the
            // inner UodateLoginDate.
            return dal.UodateLoginDate(date, virtualname);
        }
        /// <summary>
        /// 获取最后登录时间
        /// </summary>
        public string GetLasttime(string virtualname)
        {
            // The value comes back as a string with no conversion to DateTime in this class.
            return dal.GetLasttime(virtualname);
        }
        /// <summary>
        /// 修改授权用户
        /// </summary>
        public bool UpdateUser(string GUID, string USEPEOPLE, string PHONETYPE, string PHONETEL, string virtualname)
        {
            // The five strings, GUID, USEPEOPLE, PHONETYPE, PHONETEL and virtualname, are
            // forwarded in declaration order.
            return dal.UpdateUser(GUID, USEPEOPLE, PHONETYPE, PHONETEL, virtualname);

        }

        /// <summary>
        /// 清空授权用户表
        /// </summary>
        public bool DeleteAllUser(string virtualname)
        {
            return dal.DeleteAllUser(virtualname);
        }

        /// <summary>
        /// 按ID删除授权用户
        /// </summary>
        public bool DeleteUser(string guid, string virtualname)
        {
            return dal.DeleteUser(guid, virtualname);
        }

        /// <summary>
        /// 获取用户注册机信息
        /// </summary>
        public string GetIfRegister(string virtualname)
        {
            return dal.GetIfRegister(virtualname);

        }

        /// <summary>
        /// 授权用户是否停用
        /// </summary>
        public bool updateisstop(string isstop, string virtualname)
        {
            // isstop is a string rather than a bool, and it is passed through without any check of
            // its value.
            return dal.updateisstop(isstop, virtualname);

        }
        /// <summary>
        /// 判断是否存在注册机加入授权
        /// </summary>
        public bool insertuser(string guid, string loginid, string name, string inie, string virtualname)
        {
            // guid, loginid, name, inie and virtualname are forwarded in that order, and the bool
            // comes from the inner insertuser.
            return dal.insertuser(guid, loginid, name, inie, virtualname);
        }
        /// <summary>
        /// 判断账套授权表中是否存有设置停用的标记
        /// </summary>
        public DataTable GetAllregister(string virtualname)
        {
            return dal.GetAllregister(virtualname);
        }

        /// <summary>
        /// 获取IMEI的值
        /// </summary>
        public DataTable GetAll(string virtualname)
        {
            return dal.GetAll(virtualname);
        }
        /// <summary>
        /// 获取已经使用的点数，返回DataTable
        /// </summary>
        public DataTable GetShiyong(string virtualname)
        {
            return dal.GetShiyong(virtualname);
        }
        /// <summary>
        ///更改时将数据插入表中
        /// </summary>
        public bool UpdateGetRegisterID(string Cusercode, string Company, string Sheng, string Shi, string RegisterType, string Person, string Tel, string Usercount, string Payfor, string banben, string id, string virtualname)
        {
            // Twelve strings are forwarded in declaration order. Because they all share one type,
            // a swapped pair at a call site compiles and reaches the inner call unchanged.
            return dal.UpdateGetRegisterID(Cusercode, Company, Sheng, Shi, RegisterType, Person, Tel, Usercount, Payfor, banben, id, virtualname);
        }
        /// <summary>
        ///获取表中是否为停用标记
        /// </summary>
        public DataTable GetRegisterIDIstop(string virtualname)
        {
            return dal.GetRegisterIDIstop(virtualname);
        }
        /// <summary>
        ///获取表中信息
        /// </summary>
        public DataTable GetRegisterID(string virtualname)
        {
            return dal.GetRegisterID(virtualname);
        }
        /// <summary>
        /// 插入数据
        /// </summary>
        public bool insertinfo(string pcid, string uniqueid, string virtualname)
        {
            return dal.insertinfo(pcid, uniqueid, virtualname);
        }
        /// <summary>
        ///获取提交时间
        /// </summary>
        public string GetTijiao(string virtualname)
        {
            return dal.GetTijiao(virtualname);
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        public DataTable GetData(string virtualname)
        {
            return dal.GetData(virtualname);
        }

        /// <summary>
        ///获取表中是否为注册数据
        /// </summary>
        public bool IfRegister(string virtualname)
        {
            return dal.IfRegister(virtualname);
        }
        /// <summary>
        /// 机器标识码获取
        /// </summary>
        public bool Updatep(string type, string uniqueid, string pcid, string Cusercode, string Company, string Sheng, string Shi, string Person, string Tel, string Usercount, string PayFor, string banben, string virtualname)
        {
            // This method takes thirteen strings. Unlike UpdateGetRegisterID it has no
            // RegisterType or id parameter and starts with type, uniqueid and pcid; all are
            // forwarded in order.
            return dal.Updatep(type, uniqueid, pcid, Cusercode, Company, Sheng, Shi, Person, Tel, Usercount, PayFor, banben, virtualname);
        }

        /// <summary>
        /// 获取所有注册机信息
        /// </summary>
        public DataTable GetAllRegisterInfo(string virtualname)
        {
            return dal.GetAllRegisterInfo(virtualname);
        }

        /// <summary>
        /// 获取计算机名
        /// </summary>
        public DataTable Getpc(string virtualname)
        {
            return dal.Getpc(virtualname);
        }

        /// <summary>
        /// 获取MAC地址
        /// </summary>
        public DataTable GetMacAddress(string virtualname)
        {
            return dal.GetMacAddress(virtualname);
        }
        /// <summary>
        ///获取注册日期和剩余使用天数
        /// </summary>
        public DataTable GetUserLife(string virtualname)
        {
            return dal.GetUserLife(virtualname);
        }
        /// <summary>
        ///获取用户性质
        /// </summary>
        public string GetUsertype(string virtualname)
        {
            return dal.GetUsertype(virtualname);
        }
        /// <summary>
        ///获取用户点数
        /// </summary>
        public string GetUserCount(string virtualname)
        {
            // The user count comes back as a string, so callers needing a number must parse it;
            // GetUserRegisterCount returns an int instead.
            return dal.GetUserCount(virtualname);
        }
        /// <summary>
        ///获取注册时间
        /// </summary>
        public string GetRegistertime(string virtualname)
        {
            return dal.GetRegistertime(virtualname);
        }
        /// <summary>
        /// 获取停用和正常授权用户数
        /// </summary>
        public DataTable GetisstopUserRegister(string imie, string name, string type, string tel, string virtualname)
        {
            // The five filter strings, imie, name, type, tel and virtualname, are forwarded by
            // position.
            return dal.GetisstopUserRegister(imie, name, type, tel, virtualname);
        }
        /// <summary>
        /// 账套服务器启动时，清空授权用户，重新获得判断计数让其变为零
        /// </summary>
        public bool DelAllUser(string virtualname)
        {
            // DelAllUser and DeleteAllUser both take only virtualname but call different inner
            // methods. Neither calls the other here.
            return dal.DelAllUser(virtualname);
        }
        /// <summary>
        /// 授权用户数
        /// </summary>
        public int GetUserRegisterCount(string virtualname)
        {
            // Returns an int directly, unlike GetUserCount, which returns a string.
            return dal.GetUserRegisterCount(virtualname);
        }

        /// <summary>
        /// 提取停用的授权用户信息，展示用户
        /// </summary>
        public DataTable GetisstopUserRegisterInfo(string virtualname)
        {
            return dal.GetisstopUserRegisterInfo(virtualname);
        }
        /// <summary>
        /// 常规授权用户信息
        /// </summary>
        public DataTable GetUserRegisterInfo(string virtualname)
        {
            return dal.GetUserRegisterInfo(virtualname);
        }

        /// <summary>
        /// 更新授权用户是否停用标识
        /// </summary>
        public bool UpdateSettrue(string guid, string isstop, string virtualname)
        {
            // guid, isstop and virtualname are forwarded in that order; isstop travels as a
            // string.
            return dal.UpdateSettrue(guid, isstop, virtualname);

        }

        /// <summary>
        /// 开启停用用户
        /// </summary>
        public bool QiUser(string isstop, string num, string virtualname)
        {
            // QiUser puts isstop first and num second, which differs from UpdateSettrue where guid
            // comes first.
            return dal.QiUser(isstop, num, virtualname);
        }

        /// <summary>
        /// Takes a Model.Belrator_Register rather than a model named after this class, and forwards
        /// it as is.
        /// </summary>
        public bool Update(Model.Belrator_Register model)
        {
            return dal.Update(model);
        }
        /// <summary>
        /// This is the only bool query here with no arguments at all; its result is the inner one
        /// unchanged.
        /// </summary>
        public bool GetRegister()
        {
            return dal.GetRegister();
        }

        /// <summary>
        /// 按条数删除授权用户
        /// </summary>
        public bool deleteone(int count, string virtualname)
        {
            // count is an int passed through without any check for zero, negative or oversized
            // values.
            return dal.deleteone(count, virtualname);
        }
        /// <summary>
        /// 获取要停止的用户ID
        /// </summary>
        public DataTable Detdeleteone(int count, string virtualname)
        {
            // Takes the same count and virtualname as deleteone but returns rows instead of a
            // bool.
            return dal.Detdeleteone(count, virtualname);
        }

    }
}
