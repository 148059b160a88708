// ReSharper disable once CheckNamespace
namespace TortaVia.NetTrmp
{
    /// <summary>
    /// NetTrmp常量类
    /// </summary>
    public static class NetTrmpConst
    {

        /// <summary>
        /// 系统管理员账户编号
        /// </summary>
        public static string SystemManager => "Admin";

        /// <summary>
        /// 定制的token
        /// </summary>
        public static string DefaultCustomerToken => "allRanking";
    }
}
