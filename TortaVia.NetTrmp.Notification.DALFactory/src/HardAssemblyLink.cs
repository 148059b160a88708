/*
 * Names a SQL Server data access type, so this project needs a direct build reference to that
 * assembly.
 */
using TortaVia.NetTrmp.Notification.SQLServerDAL.Warning;

namespace TortaVia.NetTrmp.Notification.DALFactory
{
    /// <summary>
    /// 使用硬连接
    /// 这个地方的代码很重要，因为它涉及到运行时反射加用的数据访问层的程序集
    /// 如果不使用这句代码，当SQLServerDAL端在此文件之前编译时，VS加载不到相应的程序集，就会抛错
    /// </summary>
    class HardAssemblyLink
    {
        private static MessageInfo messageInfoDAL;
    }
}
