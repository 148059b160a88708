/*
 * Builds a message describing a training project's course list and summed extra cost and publishes
 * it, then receives such messages to write the totals back onto the project. OnChange loads the
 * project's course rows and cost rows, packs them into a ClassHourOrCostChange, and publishes it
 * on a routing exchange under the module id as route key. OnClassHourOrCostChange registers a
 * consumer at application start that is bound to one route key, and its handler UpdateHour reloads
 * the implement record and stores the cost and the summed class hours.
 */
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.Message;
using System;
using System.Linq;
using TortaVia.Init;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.Ex
{
    public class ClassHourOrCostChangeEvent
    {
        /// <summary>
        /// 课程内容或者课时和费用到了变化
        /// </summary>
        public static void OnChange(string customerToken, int year, Guid projId, int moudleID)
        {
            // The message carries the caller's token, year and project id so the consumer can
            // reload the same implement record.
            ClassHourOrCostChange arg = new ClassHourOrCostChange()
            {
                CustomerToken = customerToken,
                Year = year,
                ProjId = projId
            };

            // Only the project id filter is supplied and every other filter is null, so all course
            // rows of the project are sent.
            arg.CourseData = TrainImpCourse.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse>(customerToken, null, projId, null, null, null, null, null, null, null, null, null, null, null, null, null, null, 0).ToList();

            // Costs of all cost rows for the project are added up. For example, rows of 200 and
            // 350 give RestsCost 550.
            arg.RestsCost = TrainingImpCost.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainingImpCost>(customerToken, null, projId, null, null, null, null, null, null, null, 0).ToList().Sum(t => t.Cost.Value);

            // A new publisher is created on every call, with the message type id and routing
            // exchange that the consumer registered in OnApplicationInit also uses.
            TortaVia.MessageQueue.IPublisher<ClassHourOrCostChange> publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<ClassHourOrCostChange>(new MessageQueue.PublishSetting<ClassHourOrCostChange>() { MessageTypeId = ClassHourOrCostChange.MessageTypeId, ExchangeType = MessageQueue.ExchangeTypeEnum.Routing });
            // The module id becomes the route key, so only consumers bound to that same number
            // receive the message.
            publisher.MessagePublish(arg, moudleID.ToString());
        }
    }
    /// <summary>
    /// 初始化 计划课时被总学分卡数据计算函数初始化相关
    /// </summary>
    public sealed class OnClassHourOrCostChange : IAssemblyInit
    {
        /// <summary>系统初始化编号</summary>
        public string InitId { get => typeof(OnClassHourOrCostChange).FullName; }
        /// <summary>依赖项初始化列表</summary>
        public string[] DenpendInitId { get => null; }

        /// <summary>应用程序结束时被调用</summary>
        public void OnApplicationEnd() { }

        /// <summary>应用程序初始化时被调用,用于对数据缓存和事件的处理代码都都在这里加入</summary>
        public void OnApplicationInit()
        {
            // Bound only to the TrainImp route key (602600), so only OnChange calls made with that
            // code reach UpdateHour.
            NetTrmpEnvironment.MessageQueue.SetCustomer<ClassHourOrCostChange>(new MessageQueue.CustomerSetting<ClassHourOrCostChange>()
            {
                MessageTypeId = ClassHourOrCostChange.MessageTypeId,
                Action = UpdateHour,
                CustomerQueueId = InitId,
                ExchangeType = MessageQueue.ExchangeTypeEnum.Routing,
                RouteKey = ((int)TortaVia.NetTrmp.Common.Enums.NetTrmpDataTypeEnum.TrainImp).ToString()
            });
        }

        /// <summary>
        /// Handler for received messages; its return value reports to the queue whether the message
        /// was processed.
        /// </summary>
        private bool UpdateHour(string routeKey, ClassHourOrCostChange arg)
        {
            // An empty message is treated as processed and changes nothing.
            if (arg == null) return true;
            // The implement is looked up by the project id the publisher put in the message.
            TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImplement implement = TrainImplement.GetModel(arg.CustomerToken, arg.ProjId, null);
            if (implement == null)
            {
                // With no implement for that project, nothing is written and false is returned.
                return false;
            }
            implement.Cost = arg.SumCost;
            // Class hours are recomputed from the course rows in the message. For example, courses
            // of 2 and 3.5 hours give 5.5, and an empty course list gives 0.
            implement.CountClassHour = arg.CourseData.Sum(a => a.CountClassHour);
            // Cost and hours are written in a single update of the reloaded record.
            TrainImplement.Update(arg.CustomerToken, implement);
            return true; ;
        }
    }
}
