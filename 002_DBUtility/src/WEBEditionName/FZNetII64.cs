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
            // Null becomes "", so an "=@x" comparison matches the ISNULL(col,'') pattern used in
            // the queries.
            return new SqlParameter(name, SqlDbType.NVarChar) { Value = value ?? "" };
        }

        //值为 null 时写入 NULL
        private static SqlParameter N(string name, string value)
        {
            return new SqlParameter(name, SqlDbType.NVarChar) { Value = (object)value ?? DBNull.Value };
        }

        private static DataTable Table(string DBName, string sql, params SqlParameter[] parameters)
        {
            // Only the first result set is returned.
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
            // Clone copies the schema only. A negative skip starts at row 0, but the end stays at
            // skip+take: skip -5, take 10 gives rows 0–4. Skip 20, take 10 over 25 rows gives rows
            // 20–24 with count 25.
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
            // Greater than 0 means the login holds this limit as a main right.
            return int.Parse(Table(DBName, "SELECT COUNT(*) FROM Belrator_UserLimitMain WHERE LoginID=@LoginID AND LimitID=@Limit AND Main='1'", P("@LoginID", LoginID), P("@Limit", Limit)).Rows[0][0].ToString());
        }

        public override DataTable GetLoginUserList(string DBName)
        {
            return Table(DBName, "SELECT LoginID,LoginName,FullName FROM Belrator_User WHERE Deleted='0' AND IsStop='0' AND LoginID<>'' ORDER BY LoginName");
        }
        #endregion

        #region 商品图片与公告
        public override DataTable GetPhotosWallList(string PTypeID, string DBName)
        {
            return Table(DBName, "SELECT Nub,PtypeID_,NubCount,ImageUrl,xiwamaxtime FROM Belrator_PtypeImage WHERE PtypeID_=@PTypeID ORDER BY NubCount", P("@PTypeID", PTypeID));
        }

        public override int AddPtypeImage(string PTypeID, string NubCount, string ImageUrl, string DBName)
        {
            // Delete then insert replaces the image at the same NubCount. The time is stored as
            // style-121 text.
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
            // Each factor is 1–256. The product wraps in unchecked long arithmetic before the
            // ticks are subtracted.
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
                i *= ((int)b + 1);
            // A negative result prints as 16 hex digits of two's complement, for example -1 prints
            // as "ffffffffffffffff".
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
