namespace Model
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class Belrator_SignCount
    {
        /// <summary>
        /// Time is a string, so sorting by it is ordinal unless it is parsed first.
        /// </summary>
        public string Time { get; set; }
        public string obligate { get; set; }
        public string EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public string DepartmentID { get; set; }
        public string DepartmentName { get; set; }
    }
}
