using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;

namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 二代（FZNet）后台数据接口，各版本的基础实现
    /// </summary>
    public partial class FZNetII64 : DBUtility.WEBEditionName.BaseWEBEditionName
    {
        #region 数据访问
        private static SqlParameter P(string name, string value)
        {
            return new SqlParameter(name, SqlDbType.NVarChar) { Value = value ?? "" };
        }

        //值为 null 时写入 NULL
        private static SqlParameter N(string name, string value)
        {
            return new SqlParameter(name, SqlDbType.NVarChar) { Value = (object)value ?? DBNull.Value };
        }

        private static DataTable Table(string DBName, string sql, params SqlParameter[] parameters)
        {
            return SQLDBManger.getDbHelper(DBName).Query(sql, parameters).Tables[0];
        }

        private static int Exec(string DBName, string sql, params SqlParameter[] parameters)
        {
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(sql, parameters);
        }

        //跳过 skip 行取 take 行，count 为总行数
        private static DataTable Slice(DataTable dt, int skip, int take, out int count)
        {
            count = dt.Rows.Count;
            DataTable page = dt.Clone();
            for (int i = skip < 0 ? 0 : skip; i < dt.Rows.Count && i < skip + take; i++)
            {
                page.ImportRow(dt.Rows[i]);
            }
            return page;
        }
        #endregion

        #region 首页与用户
        public override int Permissions(string Limit, string LoginID, string DBName)
        {
            return int.Parse(Table(DBName, "SELECT COUNT(*) FROM Belrator_UserLimitMain WHERE LoginID=@LoginID AND LimitID=@Limit AND Main='1'", P("@LoginID", LoginID), P("@Limit", Limit)).Rows[0][0].ToString());
        }

        public override DataTable GetLoginUserList(string DBName)
        {
            return Table(DBName, "SELECT LoginID,LoginName,FullName FROM Belrator_User WHERE Deleted='0' AND IsStop='0' AND LoginID<>'' ORDER BY LoginName");
        }

        public override DataTable GetWLTCommoditiesTreeList(string DBName)
        {
            return Table(DBName, "SELECT TypeID TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName name,Standard,Type,Area,Name NamePy,Comment FROM PType WHERE Leveal!=0 AND Deleted=0");
        }

        public override string GetUserGrapBranchType(string loginID, string dbName)
        {
            try
            {
                //二代只分加盟店与总部
                return Table(dbName, @"SELECT CASE WHEN br.BranchType=4 THEN 'JoinShopTag' ELSE 'HeadquartersTag' END UserType
                                       FROM Belrator_User wu INNER JOIN Employee e ON e.TypeId=wu.TypeID_ LEFT JOIN Branch br ON e.BranchId=br.BranchID
                                       WHERE wu.LoginID=@LoginID", P("@LoginID", loginID)).Rows[0][0].ToString();
            }
            catch (Exception)
            {
                return "NotType";
            }
        }

        public override int NewOrUpdateUser(string OperationType, string LoginCode, string LoginID, string LoginName, string PassWord, string empore, string loginset, string Comment, string DBName, string loginBetweenTime)
        {
            string[] e = empore.Split(',');
            string sql = "";
            if (OperationType == "new")
            {
                LoginID = Guid.NewGuid().ToString("N");
                sql = @"INSERT INTO Belrator_User(SysType,LoginCode,LoginID,LoginName,TypeID_,FullName,PassWord,loginset,Comment,LoginTimeControl)
                        VALUES(0,@LoginCode,@LoginID,@LoginName,@TypeID,@FullName,@PassWord,@loginset,@Comment,@LoginTimeControl);
                        INSERT INTO Belrator_UserRight(LoginID,RightID,xiwamaxtime) VALUES('00000',@LoginID,CONVERT(VARCHAR(20),GETDATE(),120));";
            }
            else if (OperationType == "update")
            {
                sql = @"UPDATE Belrator_User SET LoginTimeControl=@LoginTimeControl,Deleted='0',LoginName=@LoginName,TypeID_=@TypeID,FullName=@FullName,PassWord=@PassWord,Comment=@Comment,LoginCode=@LoginCode
                        WHERE LoginID=@LoginID;";
                string userBranchType = GetUserGrapBranchType(LoginID, DBName);
                if (userBranchType != "NotType")
                {
                    sql += "DELETE Belrator_UserLimitMain WHERE LoginID=@LoginID AND LimitID NOT IN (SELECT LimitID FROM Belrator_UserLimitModel WHERE " + userBranchType + "=1);";
                }
            }
            return Exec(DBName, sql, P("@LoginCode", LoginCode), P("@LoginID", LoginID), P("@LoginName", LoginName), P("@TypeID", e[0]), P("@FullName", e.Length > 1 ? e[1] : ""),
                P("@PassWord", PassWord), P("@loginset", loginset), P("@Comment", Comment), P("@LoginTimeControl", loginBetweenTime));
        }

        public override int DeleteWLTRights(string loginID, string fromID, string DBName)
        {
            //按来源用户复制权限（只复制本用户类型可用的权限）
            string userType = GetUserGrapBranchType(loginID, DBName);
            return Exec(DBName, @"DELETE FROM Belrator_UserLimitMain WHERE LoginID=@LoginID;
                                  INSERT INTO Belrator_UserLimitMain(LoginID,LimitID,LimitName,BillTag,Main,BillEdit,BillAccount,BillRedAccount,BillQuery,BillCall,BillShare,BillAudit,BillCheck,BillPickCheck,XiWaMaxTime,Comment)
                                  SELECT @LoginID,LimitID,LimitName,BillTag,Main,BillEdit,BillAccount,BillRedAccount,BillQuery,BillCall,BillShare,BillAudit,BillCheck,BillPickCheck,XiWaMaxTime,Comment
                                  FROM Belrator_UserLimitMain WHERE LoginID=@FromID" + (userType == "NotType" ? "" : " AND LimitID IN (SELECT LimitID FROM Belrator_UserLimitModel WHERE " + userType + "=1)"),
                P("@LoginID", loginID), P("@FromID", fromID));
        }

        public override DataSet GetGrapPriceTypes(string dBName)
        {
            //二代：销售价格类型与折扣类型
            return SQLDBManger.getDbHelper(dBName).Query(@"SELECT PriceTypeID,DisplayName AS PriceName FROM PriceType WHERE Type IN ('S') ORDER BY PriceTypeID;
                                                          SELECT PriceTypeID,DisplayName AS PriceName FROM PriceType WHERE Type IN ('D') ORDER BY PriceTypeID;");
        }
        #endregion

        #region 商品图片与公告
        public override DataTable GetPhotosWallList(string PTypeID, string DBName)
        {
            return Table(DBName, "SELECT Nub,PtypeID_,NubCount,ImageUrl,xiwamaxtime FROM Belrator_PtypeImage WHERE PtypeID_=@PTypeID ORDER BY NubCount", P("@PTypeID", PTypeID));
        }

        public override int AddPtypeImage(string PTypeID, string NubCount, string ImageUrl, string DBName)
        {
            return Exec(DBName, @"DELETE FROM Belrator_PtypeImage WHERE PtypeID_=@PTypeID AND NubCount=@NubCount;
                                  INSERT INTO Belrator_PtypeImage(PtypeID_,NubCount,ImageUrl,xiwamaxtime) VALUES(@PTypeID,@NubCount,@ImageUrl,CONVERT(VARCHAR(50),GETDATE(),121))",
                P("@PTypeID", PTypeID), P("@NubCount", NubCount), P("@ImageUrl", ImageUrl));
        }

        public override int NewCommoditiesPhotoes(string PTypeID, string ImageUrl, string DBName)
        {
            //照片墙：排在已有图片之后
            return Exec(DBName, @"INSERT INTO Belrator_PtypeImage(PtypeID_,NubCount,ImageUrl,xiwamaxtime)
                                  SELECT @PTypeID,CAST(COUNT(*)+1 AS VARCHAR(10)),@ImageUrl,CONVERT(VARCHAR(50),GETDATE(),121) FROM Belrator_PtypeImage WHERE PtypeID_=@PTypeID",
                P("@PTypeID", PTypeID), P("@ImageUrl", ImageUrl));
        }

        //公告：NoticeTime 开始日期，obligate 结束日期，obligate1 图片，Time 发布时间，EmployeeID 发布人
        public override void UpdateNotice(string OldTitle, string NoticeID, string Title, string BeginDate, string EndDate, string Content, string AddMan, string ImgUrl, string DBName)
        {
            Exec(DBName, "UPDATE Belrator_ManageNotice SET NoticeTitle=@Title,NoticeTime=@BeginDate,obligate=@EndDate,Content=@Content,EmployeeID=@AddMan,obligate1=@ImgUrl WHERE NoticeID_=@NoticeID",
                P("@Title", Title), P("@BeginDate", BeginDate), P("@EndDate", EndDate), P("@Content", Content), P("@AddMan", AddMan), P("@ImgUrl", ImgUrl), P("@NoticeID", NoticeID));
        }

        public override string GenerateId()
        {
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
                i *= ((int)b + 1);
            return string.Format("{0:x}", i - DateTime.Now.Ticks);
        }

        public override void NewNotice(string NoticeID, string Title, string BeginDate, string EndDate, string AddDate, string Content, string AddMan, string ImgUrl, string DBName)
        {
            Exec(DBName, @"INSERT INTO Belrator_ManageNotice(NoticeID_,NoticeTitle,Content,NoticeTime,Time,EmployeeID,obligate,obligate1)
                           VALUES(@NoticeID,@Title,@Content,@BeginDate,@AddDate,@AddMan,@EndDate,@ImgUrl)",
                P("@NoticeID", NoticeID), P("@Title", Title), P("@Content", Content), P("@BeginDate", BeginDate), P("@AddDate", AddDate), P("@AddMan", AddMan), P("@EndDate", EndDate), P("@ImgUrl", ImgUrl));
        }
        #endregion
    }
}
