namespace BLL.Interface
{
    /// <summary>
    /// 照片评论：提交评论、评论列表(数据层 DBUtility.PhoneInterface.Belrator_UpLoadImage_Reply)
    /// </summary>
    public class Belrator_UpLoadImage_Reply : DBUtility.PhoneInterface.Belrator_UpLoadImage_Reply
    {
    }
}
