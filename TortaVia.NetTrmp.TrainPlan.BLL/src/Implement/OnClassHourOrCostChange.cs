/*
 * Keeps an implementation project's cost and class hours in step with ClassHourOrCostChange
 * messages. On the MiddlePort platform only, OnApplicationInit registers UpdateHour as the
 * consumer for that message type on a direct exchange routed by the Implement module id.
 * UpdateHour then rewrites the project record and each of its periods.
 */
using System;
using System.Linq;
using TortaVia.Init;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    /// <summary>
    /// 更新计划明细课时数和成本
    /// </summary>
    public sealed class OnClassHourOrCostChange : IAssemblyInit
    {
        public string InitId => typeof(OnClassHourOrCostChange).FullName;
        public string[] DenpendInitId => null;

        public void OnApplicationEnd()
        { }

        public void OnApplicationInit()
        {
            if (NetTrmpEnvironment.PlatformType != PlatformTypeEnum.MiddlePort) return;
            NetTrmpEnvironment.MessageQueue.SetCustomer(new MessageQueue.CustomerSetting<Model.PlanCost.Message.ClassHourOrCostChange>()
            {
                MessageTypeId = Model.PlanCost.Message.ClassHourOrCostChange.MessageTypeId,
                Action = UpdateHour,
                CustomerQueueId = InitId,
                ExchangeType = MessageQueue.ExchangeTypeEnum.Direct,
                RouteKey = ((int)Model.Enums.MoudleId.Implement).ToString()
            });
        }

        private bool UpdateHour(string routeKey, Model.PlanCost.Message.ClassHourOrCostChange arg)
        {
            // A null message is reported as handled, while a project that cannot be found returns
            // false.
            if (arg == null) return true;
            Model.Implement.Info list = Info.GetModel(arg.CustomerToken, arg.ProjId);
            if (list == null) return false;
            list.Cost = arg.SumCost;
            // Total hours are the sum over CourseData; for example, entries of 4 and 6 hours give
            // 10.
            list.CountClassHour = arg.CourseData.Sum(a => a.hours);
            Info.Update(arg.CustomerToken, list);
            //更新调班表课时和成本 根据课程
            foreach (var item in Period.Search<Model.Implement.Period>(arg.CustomerToken, null, arg.ProjId))
            {
                // Each stored period is matched by PeriodNum, so CourseData is expected to contain
                // an entry for every period of the project.
                var period = arg.CourseData.Find(a => a.PeriodNum == item.PeriodNum);
                item.CountClassHour = period.hours;
                item.Cost = period.tIBudget;
                Period.Update(arg.CustomerToken, item);
            }
            return true;
        }
    }
}
