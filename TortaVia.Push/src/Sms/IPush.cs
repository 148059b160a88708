/*
 * SMS push channel that can also query a sent message's state by id, phone number and send date.
 */
using System;
using System.Threading.Tasks;

namespace TortaVia.Push.Sms
{
    public interface IPush : IPush<IMessage, IResult>
    {
        Task<IState> GetPushState(string pushId, string phoneNumber, DateTime sendDate);
    }
}
