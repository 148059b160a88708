using TortaVia.NetTrmp.Notification.IDAL.Warning;

namespace TortaVia.NetTrmp.Notification.SQLServerDAL.Warning
{
    /// <summary>
    /// 数据访问类：预警消息。Holds only what callers use (none call a member yet).
    /// </summary>
    public class MessageInfo : IMessageInfo
    {
    }
}
