/*
 * Turns a finished satisfaction calculation into stored assessment scores for one class period. On
 * MiddlePort only, OnApplicationInit subscribes Calculate to CalculateResultOkMessage on the
 * Implement route. Calculate resolves the customer token from the message's company id and loads
 * the period. If the period has assessment switched on and uses the same satisfaction table, it
 * saves one score per satisfaction type and teacher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TortaVia.Init;

using TortaVia.NetTrmp.Evaluation.Model.Satisfaction;
namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    /// <summary>
    /// 保存满意度结果
    /// </summary>
    public sealed class SaveSatisfactionResult : IAssemblyInit
    {
        public string InitId => typeof(SaveSatisfactionResult).FullName;
        public string[] DenpendInitId => null;

        public void OnApplicationEnd()
        { }

        public void OnApplicationInit()
        {
            if (NetTrmpEnvironment.PlatformType != PlatformTypeEnum.MiddlePort) return;
            NetTrmpEnvironment.MessageQueue.SetCustomer(new MessageQueue.CustomerSetting<CalculateResultOkMessage>()
            {
                MessageTypeId = CalculateResultOkMessage.MessageTypeId,
                Action = Calculate,
                CustomerQueueId = InitId,
                ExchangeType = MessageQueue.ExchangeTypeEnum.Direct,
                RouteKey = ((int)Model.Enums.MoudleId.Implement).ToString()
            });
        }
        /// <summary>
        /// 学员打分后来这导出结果
        /// </summary>
        /// <returns></returns>
        private bool Calculate(string routeKey, CalculateResultOkMessage arg)
        {
            if (arg == null) return true;
            string customer = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(arg.CompnyId);
            Guid impId, periodId;//Period class
            // ProjID holds the implementation id and Proj2ID holds the period id; if either is not
            // a GUID, the message fails with an exception rather than a false result.
            if (!Guid.TryParse(arg.ProjID, out impId) ||
                !Guid.TryParse(arg.Proj2ID, out periodId))  
            {
                throw new Exception($"指定的转换无效！id1={arg.ProjID},id2={arg.Proj2ID}");
            }

            var period = Period.GetModel(customer, periodId, impId);
            // A missing period, a period without assessment enabled, or a period with a different
            // table is acknowledged as successful without writing anything.
            if (period == null)
            {
                return true;//先让他成功
            }
            
            if (period.AssessSwitch != 1 || period.SatifyTableId != arg.SatifyTableID)
            {
                return true;//不需要满意度或表不对，先返回成功，但是如果数据有问题，要手动处理下
            }
            // Entries are grouped by satisfaction type and teacher, and each group's score is the
            // sum of SumScore divided by UserCount per entry: entries of 90/3 and 80/2 in one
            // group give 30 + 40 = 70.
            List<Model.Implement.AssessScore> list = arg.SumData.GroupBy(a => new
            {
                a.SatifyTypeID,
                a.TeacherId
            }).Select(a => new Model.Implement.AssessScore()
            {
                ImpId = impId,
                PeriodId = periodId,
                Id = Guid.NewGuid(),
                ResultScore = a.Sum(b => b.SumScore / b.UserCount),
                TeacherId = a.Key.TeacherId,
                SatisfyTypeId = a.Key.SatifyTypeID,
                CreateTime = DateTime.Now,
                DeleteSign = 0,
                Creator = ""
            }).ToList();
            // Each call builds fresh ids and creation times, and the result of SaveList becomes
            // the handler's return value.
            return AssessScore.SaveList(customer, impId, list, periodId);
        }
    }
}
