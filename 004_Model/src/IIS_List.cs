namespace Model
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class IIS_List
    {
        public string ServerIP { get; set; }
        public string Path { get; set; }
        public string VirtualName { get; set; }
        public string Remark { get; set; }
        public string object1 { get; set; }
        public string object2 { get; set; }
        public string object3 { get; set; }
        public string object4 { get; set; }
        /// <summary>
        /// Nub is the only int member, and it is 0 when unset.
        /// </summary>
        public int Nub { get; set; }
    }
}
