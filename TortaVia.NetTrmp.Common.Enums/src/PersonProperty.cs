namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 描述：人员属性标识
    /// </summary>
    public enum PersonProperty
    {
        /// <summary>
        /// 企业
        /// </summary>
        Company = 1,

        /// <summary>
        /// 姓名
        /// </summary>
        Name = 2,

        /// <summary>
        /// 身份证号码
        /// </summary>
        IDCard = 4,

        /// <summary>
        /// 性别
        /// </summary>
        Sex = 8,

        /// <summary>
        /// 名族
        /// </summary>
        Nation = 16,

        /// <summary>
        /// 联系方式
        /// </summary>
        Tel = 32,

        /// <summary>
        /// 电子邮件
        /// </summary>
        Email = 64
    }
}
