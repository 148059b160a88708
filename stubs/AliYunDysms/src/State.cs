// Stand-in for the Aliyun SMS gateway client (TortaVia.Push.Sms.AliYunDysms): the delivery state of one message.
using System;

namespace TortaVia.Push.Sms.AliYunDysms
{
    internal class State : IState
    {
        public State(string code, string message, StateEnum sendStatus, DateTime? sendDate, DateTime? receiveDate)
        {
            Code = code;
            Message = message;
            SendStatus = sendStatus;
            SendDate = sendDate;
            ReceiveDate = receiveDate;
        }

        public bool Success => Code == "OK";

        public string Code { get; }

        public string Message { get; }

        public StateEnum SendStatus { get; }

        public DateTime? SendDate { get; }

        public DateTime? ReceiveDate { get; }
    }
}
