/*
 * Gathers the hours and costs entered for one plan project and sends them as a single message.
 * Course rows are grouped by period into totals of hours and cost. Books and other costs are each
 * summed into one figure, and the message goes to a direct exchange routed by project type.
 */
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Message;
using System;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanCost.Message
{
    /// <summary>
    /// 课时或费用变化事件
    /// </summary>
    public static class ClassHourOrCostChangeEvent
    {
        /// <summary>
        /// 当计划项目概要的课程录入完成后
        /// </summary>
        public static void OnChange(string customerToken, int year, int projType, Guid projId, int? period = null)
        {
            // ChangePeriod only records the period passed in; the course totals below cover every
            // period returned.
            var cmd = new ClassHourOrCostChange
            {
                CustomerToken = customerToken,
                Year = year,
                ProjId = projId,
                ChangePeriod = period,
            };

            // Each tuple is (period, total class hours, sum of hours times cost). Two period 1
            // courses, 2 hours at 100 and 3 hours at 50, give (1, 5, 350). No courses give an
            // empty list.
            cmd.CourseData = BLL.PlanCost.Course
                .Search<Model.PlanCost.Course>(customerToken, null, year, projType, projId, null, null, null, null, null, null, null, null, 0)
                .GroupBy(a => a.Period).Select(a => new ValueTuple<int, decimal, decimal>(
                     a.Key, a.Sum(b => b.ClassHour), a.Sum(b => b.ClassHour * b.Cost)))
                .ToList();

            // Cost times number for each book, summed: 3 copies at 20 add 60. An empty result sums
            // to 0.
            cmd.BookCost = BLL.PlanCost.Book
                .Search<Model.PlanCost.Book>(customerToken, null, year, projType, projId, null, null, null, null, null, 0)
                .Sum(a => a.Cost * a.Number);

            // OneCost times Number for each row, summed; 0 when there are no rows.
            cmd.RestsCost = BLL.PlanCost.RestsCost
                .Search<Model.PlanCost.RestsCost>(customerToken, null, year, projType, projId, null, null, null, null, 0)
                .Sum(a => a.OneCost * a.Number);

            // On a direct exchange, only queues bound with exactly the project type string receive
            // the message.
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<ClassHourOrCostChange>(new PublishSetting<ClassHourOrCostChange>
            {
                MessageTypeId = ClassHourOrCostChange.MessageTypeId,
                ExchangeType = ExchangeTypeEnum.Direct,
            });
            // The routing key is the project type as text, so projType 2 routes with the key "2".
            publisher.MessagePublish(cmd, projType.ToString());
        }

    }
}
