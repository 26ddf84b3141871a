namespace DBUtility
{
    /// <summary>
    /// 操作员的数据权限(GetUserPower 的结果)：各项为"1"时不限，否则按权限表过滤
    /// </summary>
    public class BCWUser
    {
        /// <summary>登录ID</summary>
        public string LoginID { get; set; }
        /// <summary>商品权限</summary>
        public string PNum { get; set; }
        /// <summary>往来单位权限</summary>
        public string BNum { get; set; }
        /// <summary>仓库权限</summary>
        public string KNum { get; set; }
        /// <summary>账户权限</summary>
        public string ANum { get; set; }
        /// <summary>机构(门店)权限</summary>
        public string SNum { get; set; }
        /// <summary>职员权限</summary>
        public string ENum { get; set; }
    }
}
