namespace Model
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class Belrator_Register
    {
        public string Pchardware { get; set; }
        /// <summary>
        /// RegisterTime, RegisterEndTime and RegisterUsercount are text. Compare them only after
        /// parsing, not as strings.
        /// </summary>
        public string RegisterTime { get; set; }
        public string RegisterEndTime { get; set; }
        public string RegisterUsercount { get; set; }
        public string RegisterHardWareInfo { get; set; }
        public string Type { get; set; }
        public string VirtualNAME { get; set; }
        public string IsStop { get; set; }
    }
}
