namespace TortaVia.NetTrmp.Notification.IDAL.Warning
{
    /// <summary>
    /// 接口层：预警消息。No caller reads or writes messages through it, so it has
    /// no members; the factory maps it to SQLServerDAL.Warning.MessageInfo.
    /// </summary>
    public interface IMessageInfo
    {
    }
}
