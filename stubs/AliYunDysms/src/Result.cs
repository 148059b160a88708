// Stand-in for the Aliyun SMS gateway client (TortaVia.Push.Sms.AliYunDysms): the result of one send.
namespace TortaVia.Push.Sms.AliYunDysms
{
    internal class Result : IResult
    {
        public Result(string code, string message, string pushId)
        {
            Code = code;
            Message = message;
            PushId = pushId;
        }

        public bool Success => Code == "OK";

        public string Code { get; }

        public string Message { get; }

        public string PushId { get; }
    }
}
