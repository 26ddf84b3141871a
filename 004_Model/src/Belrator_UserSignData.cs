namespace Model
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class Belrator_UserSignData
    {
        public string LoginID { get; set; }
        public string DeviceID { get; set; }
        public string BranchID { get; set; }
        /// <summary>
        /// Sign-in and sign-out positions are held in separate members, so a record can carry a
        /// sign-in without a sign-out.
        /// </summary>
        public string Longitude { get; set; }
        public string Latitude { get; set; }
        public string Address { get; set; }
        public string SignType { get; set; }
        public string OffLine { get; set; }
        public string LodeID { get; set; }
        public string Accuracy { get; set; }
        public string Comment { get; set; }
        public string SignOutLongitude { get; set; }
        public string SignOutLatitude { get; set; }
        public string SignOutAccuracy { get; set; }
        public string SignOutAddress { get; set; }
        public string SignOutComment { get; set; }
        public string Mileage { get; set; }
        public string DayMileage { get; set; }
        public string BetweenTime { get; set; }
        public string LoadTime { get; set; }
        /// <summary>
        /// SignTime and SignOutTime are text. Parse both before working out a duration.
        /// </summary>
        public string SignTime { get; set; }
        public string SignOutTime { get; set; }
    }
}
