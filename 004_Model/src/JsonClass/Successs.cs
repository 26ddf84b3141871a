namespace Model.JsonClass
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class Successs
    {
        public string Success { get; set; }
    }
}
