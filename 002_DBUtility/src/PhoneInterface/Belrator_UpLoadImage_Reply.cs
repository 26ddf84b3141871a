/*
 * Stores and lists replies to an uploaded image, keyed by bill and image type. SubmitPhotoReply
 * writes one row and reports "1" or "0" from the affected-row count. GetPhotoReplyList reads the
 * non-deleted rows of the same table back in time order, with each replier's name. Both pick their
 * database through SQLDBManger.getDbHelper(DbName).
 */
using DBUtility.DBManager;
using System.Data.SqlClient;
using System.Data;
namespace DBUtility.PhoneInterface
{
    public class Belrator_UpLoadImage_Reply
    {
        public string SubmitPhotoReply(string DbName, string BillID, string LoginID, string LoginName, string Content, string Comment, string ImageTypeID)
        {

            SqlParameter[] parameter = {
                      new SqlParameter("@BillID", SqlDbType.VarChar){ Value = BillID },
                     new SqlParameter("@ImageTypeID", SqlDbType.VarChar){ Value = ImageTypeID },
                    new SqlParameter("@LoginID", SqlDbType.VarChar){ Value = LoginID },
                    new SqlParameter("@Content", SqlDbType.VarChar){ Value = Content },
                    new SqlParameter("@Comment", SqlDbType.VarChar){ Value =Comment }

                };



            // Num, DateTime and deleted are not supplied, so the table fills them itself; a new
            // reply shows in GetPhotoReplyList only if deleted starts as '0'.
            string sql = string.Format(@"insert into Belrator_UpLoadImage_Reply(BillID,ImageTypeID,LoginID,Content,Comment)  values(@BillID,@ImageTypeID,@LoginID,@Content,@Comment)");

            int i = SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, parameter);

            // Zero affected rows maps to "0"; nothing here catches an exception from ExecuteSql,
            // so it reaches the caller.
            if (i <= 0)
            {

                return "0";//回复失败！

            }
            else
            {
                return "1";  //回复成功！

            }





        }

        public DataTable GetPhotoReplyList(string DbName, string BillID, string LoginID, string ImageTypeID)
        {
            SqlParameter[] parameter = {
                     new SqlParameter("@ImageTypeID", SqlDbType.VarChar){ Value = ImageTypeID },
                    new SqlParameter("@BillID", SqlDbType.VarChar){ Value = BillID }
                };

            // The left join keeps replies whose LoginID has no belrator_user row, with LoginName
            // null; only the first result table is returned.
            string sql = string.Format(@"select i.Num ,i.LoginID ,u.LoginName ,i.DateTime ,i.Content ,i.Comment  from Belrator_UpLoadImage_Reply i 
	                                        left join belrator_user u on i.loginID=u.LoginID
                                        where i.BillID=@BillID and i.imageTypeid=@ImageTypeID  and i.deleted='0'   order by i.DateTime");
            return SQLDBManger.getDbHelper(DbName).Query(sql, parameter).Tables[0];

        }

    }
}
