/*
 * Holds one row of PeopleRange: an int key, a username, two company ID strings for the managed
 * range and the apply range, and a flag.
 */
namespace TortaVia.NetTrmp.Common.Model.Permission
{
    /// <summary>
    /// 人员的管理范围（表 PeopleRange）
    /// </summary>
    public class PeopleRange
    {
        public int ID { get; set; }
        /// <summary>用户名</summary>
        public string Username { get; set; }
        /// <summary>管理范围（机构ID）</summary>
        public string CompanyID { get; set; }
        /// <summary>申请范围（机构ID）</summary>
        public string ApplyRange { get; set; }
        /// <summary>标识：1 有效</summary>
        public int Flag { get; set; }
    }
}
