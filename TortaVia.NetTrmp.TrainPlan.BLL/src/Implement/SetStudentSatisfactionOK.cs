/*
 * Marks a student as having completed the satisfaction survey once their answers are saved. On
 * MiddlePort only, OnApplicationInit subscribes Calculate to UserSaveResultOkMessage on the
 * Implement route. Calculate maps the username to a company and then to a customer token, finds
 * the student's record for the period and sets IsAssess to 1.
 */
using System;
using System.Linq;
using TortaVia.Init;

using TortaVia.NetTrmp.Evaluation.Model.Satisfaction;
namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    /// <summary>
    /// 设置学员已完成满意度测评
    /// </summary>
    public sealed class SetStudentSatisfactionOK : IAssemblyInit
    {
        public string InitId => typeof(SetStudentSatisfactionOK).FullName;
        public string[] DenpendInitId => null;

        public void OnApplicationEnd()
        { }

        public void OnApplicationInit()
        {
            if (NetTrmpEnvironment.PlatformType != PlatformTypeEnum.MiddlePort) return;
            NetTrmpEnvironment.MessageQueue.SetCustomer(new MessageQueue.CustomerSetting<UserSaveResultOkMessage>()
            {
                MessageTypeId = UserSaveResultOkMessage.MessageTypeId,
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
        private bool Calculate(string routeKey, UserSaveResultOkMessage arg)
        {
            if (arg == null) return true;
            string customer = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(NetTrmp.Common.BLL.People.GetCompanyIDByUsername(arg.Username));
            Guid impId, periodId;//Period class
            // Here Proj2ID carries the implementation id and ProjID the period id, the reverse of
            // the order SaveSatisfactionResult reads from its message; a non-GUID value throws.
            if (!Guid.TryParse(arg.Proj2ID, out impId) ||
                !Guid.TryParse(arg.ProjID, out periodId))
            {
                throw new Exception($"指定的转换无效！id1={arg.ProjID},id2={arg.Proj2ID}");
            }

            // Only the first matching student for this implementation, period and username is
            // updated; if none is found, the handler returns false.
            var student = Student.Search< Model.Implement.Student>(customer, null, impId, periodId,
                arg.Username).FirstOrDefault();
            if (student == null)
            {
                return false;
            }
            student.IsAssess = 1;
            // The handler's result is whatever Student.Update reports.
            return Student.Update(customer, student);
        }
    }
}
