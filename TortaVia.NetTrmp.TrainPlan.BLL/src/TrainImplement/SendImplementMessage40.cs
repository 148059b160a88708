/*
 * Builds a SyncMessage describing a training class (project, company, organizer and participants
 * with default study results) from program, company, plan-detail, year-plan and roster lookups,
 * and publishes it with route key "*" through the Publisher inherited from PublishBase. Add and
 * TecherAdd follow the same path: they load the data for the class, fill the message fields, build
 * a SyncMessageStudent list, wrap the message in a DataHoldler and publish it. Add also chooses
 * the project type by customer and plan level, and appends course teachers as participants.
 * TecherAdd always sends type "Plan" and lists students only.
 */
using TortaVia.Logger;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp40.BLL.MessageQueue;
using NPOI.Util;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement
{
    public sealed class SendImplementMessage40 : PublishBase<SyncMessage>
    {
        //queue比如叫TrainPlanProjectSyncAdd，routeKey比如写为*
        public static string RouteKeyAdd => "*";

        /// <summary>
        /// Set by the constructor, so it refers to the most recently created instance and stays
        /// null until one is constructed.
        /// </summary>
        public static SendImplementMessage40 Instance { get; private set; }
        public SendImplementMessage40()
        {
            Instance = this;
        }

        //从课程中心，增加绑定的项目，发起此方
        public void Add(string customerToken, Model.TrainImplement.TrainImplement model)
        {
            var message = new SyncMessage();
            message.ProjectId = model.ImpId;
            var plan = ImplementProcess.TrainingProgram.GetModel(customerToken, model.TrainProgramId);
            // When the training program is not found, nothing is published and no further lookups
            // run.
            if (plan == null)
            {
                return;
            }
            message.ProjectName = plan.TrainingProgramName;
            var company = NetTrmp.Common.BLL.Company.GetModel(model.CompanyId);
            var PlanDetail = TrainPlan.BLL.Plan.PlanDetail.GetModel(customerToken, model.PlanDetailId, null, null, null, 0);

            var yearPlan = YearResolve.YearResolveDetail.GetModel(customerToken, model.ResolveDetailId);
            // Defaults to 100000 when the company's LinkId is not an integer. For example, LinkId
            // "42" gives 42, while "abc" or null gives 100000.
            int? linkId = 100000;
            if (int.TryParse(company.LinkId, out var parsedLinkId) == true)
            {
                linkId = parsedLinkId;
            }
            message.ProjectCompany = linkId;
            message.ProjectCompanyName = company.Name;
            if (PlanDetail != null)
            {
                NetTrmpEnvironment.Logger.Error("aaa0.5" + model.PlanDetailId);
                // The project type depends on the customer. Any other token gives "Plan". For this
                // token, plan details at the fixed level id give "PlanBM" and all others give
                // "PlanGS".
                if (customerToken != "nettrmp.app.customer.braratia")
                {
                    NetTrmpEnvironment.Logger.Error("aaaa1");
                    message.ProjectType = "Plan";
                }
                else
                {
                    NetTrmpEnvironment.Logger.Error("aaaa2" + PlanDetail.LevelPlanId);
                    if (PlanDetail.LevelPlanId.ToString() == "a9f31acb-ec88-47c1-8568-3b4b4a07e6e9")
                    {
                        NetTrmpEnvironment.Logger.Error("aaaa3PlanBM");
                        message.ProjectType = "PlanBM";
                    }
                    else
                    {
                        NetTrmpEnvironment.Logger.Error("aaaa3Plangs");
                        message.ProjectType = "PlanGS";
                    }
                }
                // The tag is the text before the first '|', so Remark "Safety|extra" gives
                // "Safety". Split on a non-null string returns at least one element, so a Remark
                // without '|' becomes the whole tag and an empty Remark gives "". Only a null
                // Remark takes the else branch.
                var remarkParts = PlanDetail.Remark?.Split('|');
                if (remarkParts != null && remarkParts.Length > 0)
                {
                    NetTrmpEnvironment.Logger.Error("aaaa4" + remarkParts[0]);
                    message.TagName = remarkParts[0];
                }
                else
                {
                    NetTrmpEnvironment.Logger.Error("aaaa4.5");
                    message.TagName = "";
                }

            }
            else
            {
                // With no plan detail, the project is sent as "PlanGS" with an empty tag.
                NetTrmpEnvironment.Logger.Error("aaaa5");
                message.ProjectType = "PlanGS";
                message.TagName = "";
            }
            message.LastTime = model.EndTime.Value;

            // The organizer is the applicant of the year-plan entry, and the name comes from a
            // People lookup on that id.
            message.Organizer = yearPlan.ApplyId;

            message.OrganizerName = NetTrmp.Common.BLL.People.GetModel(yearPlan.ApplyId).Name;
            message.HoursAddTime = plan.BeginTime.Value;
            List<SyncMessageStudent> mstuList = new List<SyncMessageStudent>();
            // Students are searched by class id with DelSign 0 and no paging.
            var list = TrainImpStudent.Search<Model.TrainImplement.TrainImpStudent>(customerToken, null, model.ImpId, DelSign: 0, pageInfo: null);
            foreach (var item in list)
            {
                // Each student is sent with one attendance, zero scores and study times, and is
                // marked passed and online. PassHour and Hours take CountClassHour, or 0 when it
                // is null.
                var st = new SyncMessageStudent();
                st.Username = item.StudentId;
                st.Times = 1;
                st.Duration = 0;
                st.StudyTime = 0;
                st.ValidStudyTime = 0;
                st.QuestionCount = 0;
                st.QuestionCorrect = 0;
                st.SumScore = 0;
                st.MaxScore = 0;
                st.MinScore = 0;
                st.ProjectIsPass = true;
                st.PassHour = item.CountClassHour.HasValue ? item.CountClassHour : 0;
                st.Hours = item.CountClassHour.HasValue ? item.CountClassHour : 0;
                st.IsHideResult = false;
                st.IsOnLine = true;
                mstuList.Add(st);
            }
            // Course records of the same class add their teachers to the same participant list
            // with the same defaults, and their CountClassHour is copied directly.
            var courses = TrainImpCourse.Search<Model.TrainImplement.TrainImpCourse>(customerToken, null, model.ImpId, null, null, null, null, null, 0, null, null, null, DelSign: 0, pageInfo: null);
            foreach (var item in courses)
            {
                var st = new SyncMessageStudent();
                st.Username = item.TeacherId;
                st.Times = 1;
                st.Duration = 0;
                st.StudyTime = 0;
                st.ValidStudyTime = 0;
                st.QuestionCount = 0;
                st.QuestionCorrect = 0;
                st.SumScore = 0;
                st.MaxScore = 0;
                st.MinScore = 0;
                st.ProjectIsPass = true;
                st.PassHour = item.CountClassHour;
                st.Hours = item.CountClassHour;
                st.IsHideResult = false;
                st.IsOnLine = true;
                mstuList.Add(st);
            }
            message.Students = mstuList;
            DataHoldler<SyncMessage> holder = new DataHoldler<SyncMessage> { Data = message };
            // Both methods publish with RouteKeyAdd, so both kinds of message go out under the
            // same route key.
            Publisher.MessagePublish(holder, RouteKeyAdd);
        }
        //课程表在数据中心发起请求
        public void TecherAdd(string customerToken, Model.TrainImplement.TrainImplement model)
        {
            var message = new SyncMessage();
            message.ProjectId = model.ImpId;
            // Unlike Add, this method continues even when the program lookup returns nothing.
            var plan = ImplementProcess.TrainingProgram.GetModel(customerToken, model.TrainProgramId);
            message.ProjectName = plan.TrainingProgramName;
            // Always "Plan", whatever the customer token or plan level.
            message.ProjectType = "Plan";
            var company = NetTrmp.Common.BLL.Company.GetModel(model.CompanyId);
            var PlanDetail = TrainPlan.BLL.Plan.PlanDetail.GetModel(customerToken, model.PlanDetailId, null, null, null, 0);
            var yearPlan = YearResolve.YearResolveDetail.GetModel(customerToken, model.ResolveDetailId);
            int? linkId = 100000;
            if (int.TryParse(company.LinkId, out var parsedLinkId) == true)
            {
                linkId = parsedLinkId;
            }
            message.ProjectCompany = linkId;
            message.ProjectCompanyName = company.Name;
            // Unlike Add, a missing plan detail leaves TagName unset rather than empty.
            if (PlanDetail != null)
            {
                var remarkParts = PlanDetail.Remark?.Split('|');
                if (remarkParts != null && remarkParts.Length > 0)
                {
                    message.TagName = remarkParts[0];
                }
                else
                {
                    message.TagName = "";
                }
            }
            message.LastTime = model.EndTime.Value;
            message.Organizer = yearPlan.ApplyId;
            message.OrganizerName = NetTrmp.Common.BLL.People.GetModel(yearPlan.ApplyId).Name;
            message.HoursAddTime = plan.BeginTime.Value;
            List<SyncMessageStudent> mstuList = new List<SyncMessageStudent>();
            // Only students are listed here; course teachers are not added.
            var list = TrainImpStudent.Search<Model.TrainImplement.TrainImpStudent>(customerToken, null, model.ImpId, DelSign: 0, pageInfo: null);
            foreach (var item in list)
            {
                var st = new SyncMessageStudent();
                st.Username = item.StudentId;
                st.Times = 1;
                st.Duration = 0;
                st.StudyTime = 0;
                st.ValidStudyTime = 0;
                st.QuestionCount = 0;
                st.QuestionCorrect = 0;
                st.SumScore = 0;
                st.MaxScore = 0;
                st.MinScore = 0;
                st.ProjectIsPass = true;
                st.PassHour = item.CountClassHour.HasValue ? item.CountClassHour : 0;
                st.Hours = item.CountClassHour.HasValue ? item.CountClassHour : 0;
                st.IsHideResult = false;
                st.IsOnLine = true;
                mstuList.Add(st);
            }
            message.Students = mstuList;
            DataHoldler<SyncMessage> holder = new DataHoldler<SyncMessage> { Data = message };
            Publisher.MessagePublish(holder, RouteKeyAdd);
        }
    }
}
