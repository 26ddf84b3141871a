/*
 * Holds one user permission row as plain auto-properties: string identifiers and text, an integer
 * sort order and category, integer flags for individual document operations, and shop-type tags.
 * Nothing in the class reads or checks these values. The constructor is its only logic, and it
 * fills in defaults so a new instance starts from a known state before callers set what they need.
 */
using Model;

namespace LanvaTro
{
    /// <summary>
    /// 用户权限表信息
    /// </summary>
    public class UserLimitModel
    {
        /// <summary>
        /// 门店代码
        /// </summary>		
        public string TeamID
        {
            get;
            set;
        }
        /// <summary>
        /// 权限项代码
        /// </summary>		
        public string LimitID
        {
            get;
            set;
        }
        /// <summary>
        /// 权限项名称
        /// </summary>		
        public string LimitName
        {
            get;
            set;
        }
        /// <summary>
        /// 排序号
        /// </summary>		
        public int SortNum
        {
            get;
            set;
        }
        /// <summary>
        /// 权限类别
        /// </summary>		
        public int BillTag
        {
            get;
            set;
        }
        /// <summary>
        /// 主单据
        /// </summary>		
        public int HasMain
        {
            get;
            set;
        }
        /// <summary>
        /// 开单
        /// </summary>		
        public int HasBillEdit
        {
            get;
            set;
        }
        /// <summary>
        /// 过账
        /// </summary>		
        public int HasBillAccount
        {
            get;
            set;
        }
        /// <summary>
        /// 红冲
        /// </summary>		
        public int HasBillRedAccount
        {
            get;
            set;
        }
        /// <summary>
        /// 查询
        /// </summary>		
        public int HasBillQuery
        {
            get;
            set;
        }
        /// <summary>
        /// 调用
        /// </summary>		
        public int HasBillCall
        {
            get;
            set;
        }
        /// <summary>
        /// 共享
        /// </summary>		
        public int HasBillShare
        {
            get;
            set;
        }
        /// <summary>
        /// 审核
        /// </summary>		
        public int HasBillAudit
        {
            get;
            set;
        }
        /// <summary>
        /// 检核
        /// </summary>		
        public int HasBillCheck
        {
            get;
            set;
        }
        /// <summary>
        /// 库存拣货检核
        /// </summary>		
        public int HasBillPickCheck
        {
            get;
            set;
        }
        /// <summary>
        /// 说明
        /// </summary>		
        public string Explain
        {
            get;
            set;
        }
        /// <summary>
        /// 备注
        /// </summary>		
        public string Comment
        {
            get;
            set;
        }
        /// <summary>
        /// 总店 0不具备总部权限 1具备总部权限
        /// </summary>		
        public int HeadquartersTag
        {
            get;
            set;
        }
        /// <summary>
        /// This property has no doc comment. The constructor starts it, ShoppeTag and JoinShopTag
        /// at 0 while HeadquartersTag starts at 1, so a new instance carries only the headquarters
        /// tag.
        /// </summary>
        public int SelfShopTag
        {
            get;
            set;
        }
        public int ShoppeTag
        {
            get;
            set;
        }
        public int JoinShopTag
        {
            get;
            set;
        }
        /// <summary>
        /// Sets every integer and both free-text strings explicitly. TeamID, LimitID and LimitName
        /// are not assigned and stay null until a caller sets them.
        /// </summary>
        public UserLimitModel()
        {
            this.SortNum = 0;
            this.BillTag = 0;
            // HasMain is the only operation flag that defaults to 1. Every HasBill flag starts at
            // 0, so a new row grants no document operation unless a caller turns it on.
            this.HasMain = 1;
            this.HasBillEdit = 0;
            this.HasBillAccount = 0;
            this.HasBillRedAccount = 0;
            this.HasBillQuery = 0;
            this.HasBillCall = 0;
            this.HasBillShare = 0;
            this.HasBillAudit = 0;
            this.HasBillCheck = 0;
            this.HasBillPickCheck = 0;
            // Explain and Comment start as empty strings rather than null, so code that reads them
            // right after construction gets "" instead of null.
            this.Explain = "";
            this.Comment = "";
            this.HeadquartersTag = 1;
            this.SelfShopTag = 0;
            this.ShoppeTag = 0;
            this.JoinShopTag = 0;
        }
    }
}
