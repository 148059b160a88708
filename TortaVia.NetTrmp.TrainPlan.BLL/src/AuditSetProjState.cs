/*
 * Registers a consumer for AuditMessage on a topic exchange with route key "trainplan.*" at
 * application start, and hands each message to Calculate. Calculate writes the message's audit
 * result into the named table row through Utility.SetProjAuditResult. The queue id is this class's
 * full name, so every start of this type uses the same queue.
 */
using System;

using TortaVia.MessageQueue;
using TortaVia.Logger;
using TortaVia.Init;


using TortaVia.NetTrmp.Audit.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL
{
	/// <summary>
	/// 相应审核消息，设置报告状态为“审核中”
	/// </summary>
    public sealed class AuditSetProjState : IAssemblyInit
    {
        public string InitId { get; } = typeof(AuditSetProjState).FullName;

        public string[] DenpendInitId { get; } = null;

        public void OnApplicationEnd()
        {
        }

        public void OnApplicationInit()
        {
            // Other platform types register no consumer, so audit messages are never applied
            // there.
            if (NetTrmpEnvironment.PlatformType != PlatformTypeEnum.InPlant)
                return;

            //接收流程模块发过来的消息，设置报告审核状态
            var customerSetting =
                new MessageQueue.CustomerSetting<AuditMessage>()
                {
                    MessageTypeId = AuditMessage.MessageTypeId,
                    Action = Calculate,
                    CustomerQueueId = this.GetType().FullName,
                    ExchangeType = ExchangeTypeEnum.Topic,
                    RouteKey = "trainplan.*"
                };

			// In topic routing '*' stands for exactly one dot-separated word, so "trainplan.x"
			// matches and "trainplan.x.y" does not.
			NetTrmpEnvironment.MessageQueue.SetCustomer(customerSetting);
        }

        private bool Calculate(string routeKey, AuditMessage arg)
        {
            // A null message returns true without touching any table.
            if (arg == null)
                return true;

            //订阅了某个数据表审核状态的变更，
            //需要将数据表项目ID的审核状态更新为审核进行中
            return Utility.SetProjAuditResult(
                arg.CstomerToken, arg.TableName, arg.KeyColumnName, 
                arg.ProjId, arg.AuditStateColumnName, arg.Result);
        }
    }
}
