namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 公司类型
    /// </summary>
    public enum CompanyType
    {
        /// <summary>
        /// 处室
        /// </summary>
        处室 = 1,

        /// <summary>
        /// 科室
        /// </summary>
        科室 = 2,

        /// <summary>
        /// 车间
        /// </summary>
        车间 = 3

    }
}
