namespace TortaVia.NetTrmp.Common.Model
{
    /// <summary>
    /// 客户（表 Customer）：一个客户对应一个业务数据库（CustomerToken）及其所属机构
    /// </summary>
    public class Customer
    {
        /// <summary>客户口令（业务数据库设定名）</summary>
        public string CustomerToken { get; set; }
        /// <summary>客户名称</summary>
        public string CustomerName { get; set; }
        /// <summary>客户所属机构ID，其下级机构都归此客户</summary>
        public string CustomerCompanyId { get; set; }
    }
}
