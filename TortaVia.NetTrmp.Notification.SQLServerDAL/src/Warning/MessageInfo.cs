using TortaVia.NetTrmp.Notification.IDAL.Warning;

namespace TortaVia.NetTrmp.Notification.SQLServerDAL.Warning
{
    /// <summary>
    /// 数据访问类：预警消息。It has no members, as no caller uses one.
    /// </summary>
    public class MessageInfo : IMessageInfo
    {
    }
}
