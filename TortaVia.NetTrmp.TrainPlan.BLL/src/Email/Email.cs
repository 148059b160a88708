/*
 * Builds and sends reminder emails about pending work for each user. It collects four counts per
 * user: audits waiting (type 0), and three kinds of entries waiting to be filled in (type 1
 * program, type 2 implementation, type 3 outside-training completion). Each count comes from
 * grouping source rows by a user id into EmailModel entries, and all entries go into one list. It
 * then loops over that list, looks up each user's email address, and writes an HTML body from that
 * user's counts. A mail is sent only when at least one count is positive. ConvertEmail turns the
 * raw audit table into typed rows for the grouping.
 */
using TortaVia.NetTrmp.Common;
using TortaVia.Logger;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Email
{

    /// <summary>
    /// 邮件
    /// </summary>
    public class Email
    {

        public static void GetAudtInfo()
        {

           
            NetTrmpEnvironment.Logger.Info("开始1");
            // The same customer code is passed to every source query below.
            string customerCode = "nettrmp.app.customer.miralix.json";
            List<EmailModel> list = new List<EmailModel>();
            List<TortaVia.NetTrmp.TrainPlan.Model.Email.Audit> auditList = ConvertEmail(TortaVia.NetTrmp.Audit.BLL.Audit.GetToAuditList(customerCode));


            // Produces one type-0 entry per emp_id, whose count is that user's number of audit
            // rows.
            var audtlist = auditList.GroupBy(p => new { p.emp_id }).Select(grp => new EmailModel { user = grp.Key.emp_id, count = grp.Count(), type = 0 }).ToList();
            list.AddRange(audtlist);
            NetTrmpEnvironment.Logger.Info("开始1.1"+ JsonConvert.SerializeObject(list));
            var programList = ImplementProcess.TrainingProgram.TrainingProgramData(customerCode, null, false, null, null, null, null, null, false, null, null, 0, null, null, null, null, null, null, null, null, null).AsEnumerable().Select(t => new { ApplyId = t.Field<string>("ApplyId"), TrainingProgramId = t.Field<Guid>("TrainingProgramId") }).ToList();
            // Keeps only rows whose TrainingProgramId equals Guid.Empty (new Guid()). These are
            // counted as program entries still to be filled in.
            programList = programList.Where(a => a.TrainingProgramId == new Guid()).ToList();
            var programCounts = programList.GroupBy(p => new { p.ApplyId })
       .Select(grp => new EmailModel { user = grp.Key.ApplyId, count = grp.Count(), type = 1 })
       .ToList();
            list.AddRange(programCounts);

            NetTrmpEnvironment.Logger.Info("开始1.2");
            var implementList = TrainImplement.TrainImplement.GetList(customerCode).AsEnumerable().Select(g => new { ImpId = g.Field<Guid?>("ImpId"), ClassManagerId = g.Field<string>("ClassManagerId") }).ToList();
            // ImpId is read as nullable, so rows with either an empty or a missing ImpId count as
            // pending.
            implementList = implementList.Where(a => a.ImpId == new Guid() ||a.ImpId == null).ToList();
            var implementCounts = implementList.GroupBy(p => new { p.ClassManagerId })
                        .Select(grp => new EmailModel { user = grp.Key.ClassManagerId, count = grp.Count(), type = 2 })
                        .ToList();
            list.AddRange(implementCounts);


            NetTrmpEnvironment.Logger.Info("开始1.3");
            var trainOutList = TrainOut.TrainOutEmpInfo.GetMyJoinedTrainoutInfo(customerCode, null, null, 0, true, null, null)
          .AsEnumerable()
          .Select(t => new { Username = t.Field<string>("Username"), TrainOutResultId = t.Field<Guid>("TrainOutResultId") })
          .ToList();
            trainOutList = trainOutList.Where(a => a.TrainOutResultId == new Guid() || a.TrainOutResultId == null).ToList();
            var trainOutCounts = trainOutList.GroupBy(p => new { p.Username })
        .Select(grp => new EmailModel { user = grp.Key.Username, count = grp.Count(), type = 3 })
        .ToList();
            list.AddRange(trainOutCounts);
            NetTrmpEnvironment.Logger.Info("开始1.4");

            // Excludes type 0, so fillInCounts holds only types 1 to 3. The audit count is read
            // from the loop item itself instead.
            var data = list.Where(a => a.type != 0);
            NetTrmpEnvironment.Logger.Info("开始2"+JsonConvert.SerializeObject(data));
            List<EmailModel> fillInCounts = new List<EmailModel>(data);
            string subject = "示例企业培训平台待办提醒";
            NetTrmpEnvironment.Logger.Info("数据data728——1" + Newtonsoft.Json.JsonConvert.SerializeObject(fillInCounts.Where(a => a.type == 0)));
            // Iterates every entry of every type, so a user can be visited once per type they
            // have.
            foreach (var item in list)//发送邮件
            {

                string body = "";
                string email = NetTrmp.Common.BLL.People.GetModel(item.user)?.Email;
                if (!string.IsNullOrEmpty(email))
                {
                    body += "您好：<br>";
                  // FirstOrDefault yields null when the user has no entry of that type, and the ??
                  // then turns it into a count of 0.
                  int fangan = fillInCounts.Where(a => a.user == item.user && a.type == 1)?.FirstOrDefault()?.count ?? 0;
                    int shishi = fillInCounts.Where(a => a.user == item.user && a.type == 2)?.FirstOrDefault()?.count ?? 0;
                    // Read from trainOutCounts, not fillInCounts, so the removal below does not
                    // change this value.
                    int waichu = trainOutCounts.Where(a => a.user == item.user && a.type == 3)?.FirstOrDefault()?.count ?? 0;


                    int niidaishenhe = 0;
                      
                    // Only a type-0 entry adds the audit sentence. For other types niidaishenhe
                    // stays 0.
                    if (item.type ==0)
                    {
                        niidaishenhe = item.count;
                        body += string.Format("您有{0}条项目代待审核。", niidaishenhe);

                    }
                    int mlchu  = 0;
                    mlchu = fangan + shishi + waichu;
                    if (mlchu > 0 )
                    {
                        body += string.Format("有{0}条待填写：", mlchu);
                        if (fangan > 0)
                        {
                            body += string.Format("方案{0}条，", fangan);
                        }
                        if (shishi > 0)
                        {
                            body += string.Format("实施{0}条，", shishi);
                        }
                        if (waichu > 0)
                        {
                       
                           body += string.Format("外出结业{0}条，", waichu) ;
                        }
                        // Every count is non-negative, so a positive sum means at least one part
                        // was written and the body ends with a "，". For example, fangan 2 and
                        // shishi 1 give "有3条待填写：方案2条，实施1条，", and this step trims it to "…实施1条".
                        body = body.Substring(0, body.Length - 1);
                    }
                    string gz = "http://training-portal.example:9001/";
                    body += "<br>此为待审核任务提醒（请不要回复此邮件）"+ "<a href=" + gz + " target='_blank'>" + "点击查看..." + "</a>";
                    if (niidaishenhe > 0 || (mlchu) > 0)
                    {
                        NetTrmpEnvironment.Logger.Info("准备728" + item.user);
                        NetTrmp.Common.BLL.Email.SendEmail.SendEmailResult(email, subject, body, true);
                        // Removing the sent entry makes later visits to the same user find 0 for
                        // that type. A type-0 item is never in fillInCounts, so removing it
                        // changes nothing.
                        fillInCounts.Remove(item);
                    }



                }
            }
            NetTrmpEnvironment.Logger.Info("数据data728——2"+Newtonsoft.Json.JsonConvert.SerializeObject(fillInCounts));



        }

        /// <summary>
        /// Field&lt;Guid&gt; and Field&lt;DateTime&gt; throw when a column holds DBNull, so
        /// proj_id, type_id and add_date must be non-null in every row.
        /// </summary>
        public static List<TortaVia.NetTrmp.TrainPlan.Model.Email.Audit> ConvertEmail(DataTable table)
        {
            List<TortaVia.NetTrmp.TrainPlan.Model.Email.Audit> list = new List<TortaVia.NetTrmp.TrainPlan.Model.Email.Audit>();
            foreach (DataRow dr in table.AsEnumerable())
            {
                TortaVia.NetTrmp.TrainPlan.Model.Email.Audit model = new TortaVia.NetTrmp.TrainPlan.Model.Email.Audit();
                model.table_name = dr.Field<string>("table_name");
                model.emp_id = dr.Field<string>("emp_id");
                model.proj_id = dr.Field<Guid>("proj_id");
                model.proj_name = dr.Field<string>("proj_name");
                model.company_id = dr.Field<string>("company_id");
                model.type_id = dr.Field<Guid>("type_id");
                model.add_date = dr.Field<DateTime>("add_date");
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// One grouped count: user is the id the rows were grouped by, and type is the code 0 to 3
        /// used throughout GetAudtInfo.
        /// </summary>
        public class EmailModel
        {
            public string user { get; set; }
            public int count { get; set; }
            public int type { get; set; }
        }


    }
}
