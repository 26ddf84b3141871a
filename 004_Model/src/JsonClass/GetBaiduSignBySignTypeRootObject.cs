namespace Model.JsonClass
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class GetBaiduSignBySignTypeRootObject
    {
        public string EditionName { get; set; }
    }
}
