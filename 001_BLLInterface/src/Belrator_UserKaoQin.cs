namespace BLL.Interface
{
    /// <summary>
    /// 考勤：提交打卡、打卡状态、考勤说明、考勤记录(数据层 DBUtility.PhoneInterface.Belrator_UserKaoQin)
    /// </summary>
    public class Belrator_UserKaoQin : DBUtility.PhoneInterface.Belrator_UserKaoQin
    {
    }
}
