namespace TortaVia.NetTrmp.Common.Model
{
    /// <summary>
    /// 机构（表 Company）。ID 为层级编码，下级 = 上级ID + ":" + 两位序号
    /// </summary>
    public class Company
    {
        /// <summary>机构ID（层级编码，如 01:03）</summary>
        public string ID { get; set; }
        /// <summary>机构名称</summary>
        public string Name { get; set; }
        /// <summary>上级机构ID</summary>
        public string Parent { get; set; }
        /// <summary>状态：1 有效，0 删除，-1 无效</summary>
        public int? State { get; set; }
        /// <summary>4.0 平台中的机构ID</summary>
        public string LinkId { get; set; }
    }
}
