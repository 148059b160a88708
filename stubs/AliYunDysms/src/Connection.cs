// Stand-in for the Aliyun SMS gateway client's connection (TortaVia.Push.Sms.AliYunDysms): the gateway is
// an outside server not available here. Only the members the callers set.
namespace TortaVia.Push.Sms.AliYunDysms
{
    /// <summary>
    /// 短信网关连接信息
    /// </summary>
    public class Connection
    {
        public string KeyId { get; set; }

        public string KeySecret { get; set; }
    }
}
