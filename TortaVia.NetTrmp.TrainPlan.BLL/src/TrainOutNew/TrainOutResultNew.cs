/*
 * Business layer for the completion results of external trainings, plus the notices sent when a
 * result is done. Basic calls go to one data access instance, and Update and Delete clear the
 * cached result first. The audit callbacks load a result by TrainOutResultId and publish it on a
 * topic exchange keyed by token and AuditState. SendEmail mails the applicant and configured
 * finance users about the parent training. The nested publisher turns a result and its parent
 * training into a sync message with at most one student entry.
 */
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.BLL.Email;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainPlanNew;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using TortaVia.NetTrmp40.BLL.MessageQueue;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using StepResult = TortaVia.NetTrmp.Audit.Model.Constants.StepResult;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew
{
    public class TrainOutResultNew : IAuditable
    {
        private static readonly ITrainOutResultNew dal = DataAccess.CreatDalInstace<ITrainOutResultNew>();

        #region  基本方法

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew model)
        {
            // The cache is cleared before the write, so the next cached read reloads the changed
            // result.
            DeleteCache(customerToken, model.TrainOutResultId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid TrainOutResultId)
        {
            // Cache removal runs whether or not the database delete succeeds.
            DeleteCache(customerToken, TrainOutResultId);
            return dal.Delete(customerToken, TrainOutResultId);
        }
        public static TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew GetModel(string customerToken, Guid? TrainOutResultId = null, Guid? TrainOutId = null)
        {
            // Either id can drive the lookup; DelSign is fixed at 0, and the first match or null
            // is returned. Passing only TrainOutId finds a result for a training, which is how the
            // export decides whether a training is finished.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew>(customerToken, TrainOutResultId, TrainOutId, null, null, null, null, null, null, null, null, null, 0)?.FirstOrDefault();
        }

        /// <summary>
        /// 从缓存中删除一条数据
        /// </summary>
        public static void DeleteCache(string customerToken, Guid TrainOutResultId)
        {
            // The key is built from TrainOutResultId alone; customerToken is not used.
            var cacheKey = "TrainOutResultNewModel-" + TrainOutResultId;
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }
        public static List<T> Search<T>(string customerToken, Guid? TrainOutResultId = null, Guid? TrainOutId = null, string ProjCompany = null, int? Treaty = null, int? TrainDay = null, string TrainType = null, int? AuditState = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew, new()
        {
            return dal.Search<T>(customerToken, TrainOutResultId, TrainOutId, ProjCompany, Treaty, TrainDay, TrainType, AuditState, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, ViewFormId, pageInfo);
        }
        /// <summary>
        /// Removal by TrainOutId is left entirely to the data access layer; no cache entry is
        /// cleared here.
        /// </summary>
        public static bool DeleteTrainOut(string customerToken, Guid TrainOutId) => dal.DeleteTrainOut(customerToken, TrainOutId);
        #endregion  基本方法

        #region 工作流Audit
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            // proj_id is read as TrainOutResultId. The token comes from the customer linked to
            // companyId and is null when none is found.
            return GetModel(customerToken, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            var model = GetModel(customerToken, proj_id);
            var pub = NetTrmpEnvironment.MessageQueue.CreatPublisher(new TortaVia.MessageQueue.PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew>()
            {
                ExchangeType = TortaVia.MessageQueue.ExchangeTypeEnum.Topic,
                MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew.MessageTypeId
            });

            // The route key is the token, a dot, then the StepResult member name of AuditState; a
            // value with no member renders as digits.
            var routeKey = customerToken + "." + ((StepResult)model.AuditState).ToString();
            pub.MessagePublish(model, routeKey);
        }
        #endregion

        #region 发送邮件
        public void SendEmail(Guid guid, string customerToken)
        {
            // guid is a TrainOutId: the parent training supplies the applicant, company and
            // creator named in the mail.
            var model = TrainOutNew.GetModel(customerToken, guid);
            var cfg = NetTrmpEnvironment.Setting.Connection.EmailUrlSetting;
            // The email settings section is bound into a Setting object, whose FinanceInfo list
            // names the recipients.
            var setting = cfg.Setting.Get<Setting>();
            FinanceInfo financeInfo = new FinanceInfo();
            financeInfo.Username = model.Username;
            // The applicant is appended to the configured list, so they get the same mail as each
            // configured user.
            setting.FinanceInfo.Add(financeInfo);
            // Title and body both stamp the current local time, the training's company name and
            // the creator's names.
            string title = string.Format("{0},{1}{2}外出结业完成，请查看。", DateTime.Now, NetTrmp.Common.BLL.Company.GetCompanyNameByID(model.CompanyId), NetTrmp.Common.BLL.People.GetPeopleNames(model.Creator));
            foreach (var item in setting.FinanceInfo)
            {
                // Each recipient's address comes from their People record, looked up by user name;
                // a name listed twice receives two mails.
                NetTrmp.Common.Model.People people = NetTrmp.Common.BLL.People.GetModel(item.Username);
                string loginUrl = "\"http://203.0.113.10:8520/Common/Login/LoginNoPass.aspx?type=audit\"";
                // The body repeats the title text and adds an HTML anchor to a fixed login page.
                string emailBody = String.Format("您好，<br> {0}，{1}{2}外出结业完成，请查看。<br>点击以下链接查看详细信息,{3}，结业完成（请不要回复此邮件）", DateTime.Now, NetTrmp.Common.BLL.Company.GetCompanyNameByID(model.CompanyId), NetTrmp.Common.BLL.People.GetPeopleNames(model.Creator), "<a href=" + loginUrl + " target='_blank'>点击查看....</a><br>");
                NetTrmp.Common.BLL.Email.SendEmail.SendEmailResult(people.Email, title, emailBody);
            }
        }
        #endregion

        /// <summary>
        /// This is the shape of the email settings section; configuration binding fills the list.
        /// </summary>
        [Serializable]
        public class Setting
        {
            public List<FinanceInfo> FinanceInfo { get; set; }
        }

        public class FinanceInfo
        {
            public string Username { get; set; }
        }

        public sealed class SendTrainOutMessage40 : PublishBase<SyncMessage>
        {
            /// <summary>
            /// Every message this publisher sends uses the * route key.
            /// </summary>
            public static string RouteKeyAdd { get => "*"; }

            public static SendTrainOutMessage40 Instance { get; private set; }

            /// <summary>
            /// Each construction replaces Instance, so Instance refers to the most recently created
            /// publisher.
            /// </summary>
            public SendTrainOutMessage40()
            {
                Instance = this;
            }

            public void Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew model)
            {
                SyncMessage res = new SyncMessage();
                res.ProjectId = model.TrainOutResultId;
                // The parent training supplies the project name, company and organizer, while the
                // result supplies the id and the dates.
                var outModel = TrainOutNew.GetModel(customerToken, model.TrainOutId);
                // This loads the first stored result for the same training, which may not be the
                // record in model. Whether it exists decides if a student entry is sent.
                var oModel = TrainOutResultNew.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew>(customerToken, null, model.TrainOutId).FirstOrDefault();


                res.ProjectName = outModel.ProjName;
                res.ProjectType = "OutTrain";
                NetTrmp.Common.Model.Company company = NetTrmp.Common.BLL.Company.GetModel(outModel.CompanyId);
                // A LinkId that parses as an int becomes the company number, e.g. "250" gives 250.
                // An empty, null or non-numeric LinkId leaves the default 100000.
                int? linkId = 100000;
                if (int.TryParse(company.LinkId, out int parsedLinkId))
                {
                    linkId = parsedLinkId;
                }
                res.ProjectCompany = linkId;
                res.ProjectCompanyName = company.Name;
                // EndTime must have a value; reading Value on an empty nullable throws before
                // anything is published.
                res.HoursAddTime = model.EndTime.Value;
                // Only TrainType "1" gets the first tag; every other value, null included, gets
                // the second.
                if (outModel.TrainType == "1")
                {
                    //通知培训
                    res.TagName = "通知培训";
                }
                else
                {
                    //同类装置外出
                    res.TagName = "同类装置外出";
                }
                res.LastTime = model.EndTime.Value;
                res.Organizer = outModel.Username;
                // The organizer name comes from the People record for the training's user name.
                res.OrganizerName = NetTrmp.Common.BLL.People.GetModel(outModel.Username).Name;
                List<SyncMessageStudent> students = new List<SyncMessageStudent>();

                //进行添加修改培训班学员学时（game 与学员相关）
                if (oModel != null)
                {
                    // One student is sent only when a result exists for the training. It is the
                    // training's user, marked passed, with counters and scores at zero and both
                    // hour fields set to that result's CountClassHour.
                    SyncMessageStudent student = new SyncMessageStudent();
                    student.Username = outModel.Username;
                    student.Times = 1;
                    student.Duration = 0;
                    student.StudyTime = 0;
                    student.ValidStudyTime = 0;
                    student.QuestionCount = 0;
                    student.QuestionCorrect = 0;
                    student.SumScore = 0;
                    student.MaxScore = 0;
                    student.MinScore = 0;
                    student.ProjectIsPass = true;
                    student.PassHour = oModel.CountClassHour;
                    student.Hours = oModel.CountClassHour;
                    student.IsHideResult = false;
                    student.IsOnLine = true;
                    students.Add(student);
                }
                // Without a stored result, Students is an empty list rather than null.
                res.Students = students;



                DataHoldler<SyncMessage> msg = new DataHoldler<SyncMessage> { Data = res };
                // The message is wrapped in a DataHoldler and sent through the base class
                // publisher.
                Publisher.MessagePublish(msg, SendTrainOutMessage40.RouteKeyAdd);
            }
        }

    }
}
