/*
 * Builds the data table behind an Excel export of outside-training (train-out) records, filling
 * the inherited TableValue inside PrepareData. The public properties act as search filters and
 * must be set before PrepareData runs. PrepareData defines the columns, runs the train-out search
 * and projects each result row, looking up the actual cost and the applicant's name for every row.
 * For the jlsh customer token it first tries one row per remaining trainee of each train-out, and
 * falls back to one row per train-out. The fallback is the only layout for other customers, which
 * use CompletedUser and UnearnedUser to fill their graduate columns.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using People = TortaVia.NetTrmp.Common.BLL.People;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
    /// <summary>
    /// 外送培训
    /// </summary>
    public class ExportTrainOut: TortaVia.Office.Excel.Export
    {
        
        /// <summary>
        /// CustomerToken is passed to every data call. It also picks the column layout: the jlsh
        /// token gets the trainee columns, and any other value gets the graduate-list columns.
        /// </summary>
        public string CustomerToken { get; set; }
        public int Archive { get; set; }
        public string CompanyId { get; set; }
        public int IsInnerOrOut { get; set; }
        public string ApplicationStatus { get; set; }
        public string BeginTrainingTime { get; set; }
        public string EndTrainingTime { get; set; }
        public string SrchText { get; set; }
        public string SortField1s { get; set; }
        public string SortType { get; set; }

        public string IsApplication { get; set; }
        public string UsernameText { get; set; }
        public int TrainOutStatus { get; set; }
        public string Username { get; set; }
        public string CreatorInfo { get; set; }

        /// <summary>
        /// Handed unchanged to GetTrainOutSearch, so that search decides whether the export is
        /// paged.
        /// </summary>
        public PageInfo PageInfo { get; set; }

        /// <summary>
        /// Creates a new TableValue on every call, so repeated calls do not add to old rows. It
        /// always returns true. Exceptions from the search or the per-row lookups are not caught
        /// here.
        /// </summary>
        protected override bool PrepareData()
        {
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("项目名称");
            TableValue.Columns.Add("申请人账号");
            TableValue.Columns.Add("申请人");
            TableValue.Columns.Add("申报单位");
            TableValue.Columns.Add("培训开始时间");
            TableValue.Columns.Add("培训结束时间");
            TableValue.Columns.Add("培训地点");
            TableValue.Columns.Add("主办单位");
            TableValue.Columns.Add("预算费用(元)");
            TableValue.Columns.Add("实际费用(元)");
            TableValue.Columns.Add("申请状态");

            // The rows below set cells by these exact column names. Renaming a column here means
            // renaming it in both passes as well.
            if(CustomerToken== "nettrmp.app.customer.jlsh")
            {
                TableValue.Columns.Add("项目类型");
                TableValue.Columns.Add("结业状态");
                TableValue.Columns.Add("参培结业人账号");
                TableValue.Columns.Add("参培结业人姓名");
            } 
            else
            {
                TableValue.Columns.Add("结业状态");
                TableValue.Columns.Add("已结业人");
                TableValue.Columns.Add("未结业人");
            }
                

            
            // Feeds every filter property into one search call and gets back a DataTable. The
            // search call also receives a fixed 0 between Username and TrainOutStatus.
            var dds = TrainOut.GetTrainOutSearch(CustomerToken, SrchText, CompanyId, Archive, IsInnerOrOut, ApplicationStatus, BeginTrainingTime, EndTrainingTime, IsApplication, CreatorInfo, Username,0, TrainOutStatus, PageInfo);
            // ToList runs the projection once. ActualCost and CreatorName each add one lookup per
            // result row, so export time grows with the row count. CreatorName comes out as
            // "name[creator]". Field<T> with a non-nullable type expects no DBNull in that column;
            // only WholeResultId is read as nullable.
            var dataSource = dds.AsEnumerable().Select(a => new {
                TrainOutId = a.Field<Guid>("TrainOutId"),
                ProjName = a.Field<string>("ProjName"),
                TrainClassCompanyInfo = a.Field<string>("TrainClassCompanyInfo"),
                HostUnit = a.Field<string>("HostUnit"),
                BeginTime = a.Field<DateTime>("BeginTime"),
                EndTime = a.Field<DateTime>("EndTime"),
                IsInnerOrOut = a.Field<int>("IsInnerOrOut"),
                TrainingLocation = a.Field<string>("TrainingLocation"),
                CostBudgeting = a.Field<decimal>("CostBudgeting"),
                ActualCost = TrainOut.GetActualCost(CustomerToken, a.Field<Guid>("TrainOutId")),
                AuditState = a.Field<int>("AuditState"),
                CompanyName = a.Field<string>("CompanyName"),
                CompanyId = a.Field<string>("CompanyId"),
                PeopleLimitNum = a.Field<int>("PeopleLimitNum"),
                NumberGraduates = a.Field<int>("NumberGraduates"),
                Creator = a.Field<string>("Creator"),
                CreatorName = People.GetPeopleNameByUsername(a.Field<string>("Creator")) + "[" + a.Field<string>("Creator") + "]",
                AddTime = a.Field<DateTime>("AddTime"),
                WholeResultId = a.Field<Guid?>("WholeResultId"),
                WholeAuditState = a.Field<int>("WholeAuditState"),
            }).ToList();


            // control stays true while the per-trainee layout is still in use. It starts true only
            // for the jlsh token.
            bool control = false;

            

            if (CustomerToken == "nettrmp.app.customer.jlsh")
            {
                control = true;
            }


            if (control)
            {
                if (dataSource != null)
                {
                    // i is declared outside the train-out loop, so serial numbers run on across
                    // train-outs. For example, train-out A with 2 trainees gets 1 and 2, and B's
                    // first trainee gets 3.
                    int i = 0;
                    foreach (var f in dataSource)
                    {
                        // Loads the participant records of this train-out. For each participant it
                        // resolves company id, company name and real name by username, which is
                        // three lookups per participant.
                        var empInfos = TrainOutEmpInfo.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo>(CustomerToken,null, f.TrainOutId, null, null, null, null, null, null, null, null, 0).Select(t => new {
                            CompanyId = TortaVia.NetTrmp.Common.BLL.People.GetCompanyIDByUsername(t.Username),
                            CompanyName = TortaVia.NetTrmp.Common.BLL.People.GetCompanyNameByUsername(t.Username),
                            CompanyPath = "",
                            Realname = TortaVia.NetTrmp.Common.BLL.People.GetPeopleNames(t.Username),
                            Username = t.Username,
                            PersonnelStatus = t.PersonnelStatus,
                            t.DelSign,
                        }).ToList();


                        // People whose PersonnelStatus is 1 are left out. Everyone else counts as
                        // a trainee and gets a row.
                        var trainees = empInfos.Where(p => p.PersonnelStatus != 1).ToList();

                        // An empty trainee list ends the per-trainee layout. The loop still runs
                        // over the later train-outs and adds their rows, but the second pass then
                        // clears the table.
                        if (trainees.Count > 0)
                        {



                            foreach (var trainee in trainees)
                            {
                                i++;

                                var status = "";

                                // The status depends only on the train-out. Every trainee row of
                                // the same train-out therefore gets the same text.
                                status = TortaVia.NetTrmp.Audit.BLL.AuditProj.SetAuditStatusStringWithoutHref(CustomerToken, f.AuditState, f.TrainOutId);


                                // Removes the opening anchor tags and then the closing ones,
                                // keeping the inner text. For example, "<a href='x'>审核中</a>"
                                // becomes "审核中". The lazy .*? stops each match at the first '>'.
                                status = Regex.Replace(status, @"<a (.*?)>", "", RegexOptions.Compiled);
                                status = Regex.Replace(status, @"</a>", "");

                                string completionStatus = "";
                                // Only exact equality counts as complete. With 3 graduates and a
                                // limit of 5 the text is "未完成(3/5)", with 5 and 5 it is
                                // "已完成(5/5)", and 6 against 5 also reads 未完成.
                                if (f.NumberGraduates != f.PeopleLimitNum)
                                {
                                    completionStatus = "未完成(" + f.NumberGraduates + "/" + f.PeopleLimitNum + ")";
                                }
                                else
                                {
                                    completionStatus = "已完成(" + f.NumberGraduates + "/" + f.PeopleLimitNum + ")";
                                }

                                DataRow dataRow = TableValue.NewRow();


                                dataRow.SetField<int>("序号", i);
                                dataRow.SetField<string>("项目名称", f.ProjName);
                                dataRow.SetField<string>("申请人账号", f.Creator);
                                dataRow.SetField<string>("申请人", f.CreatorName);
                                // This pass takes the declaring unit from GetCompanyNameWithParent
                                // using the company id. The per-train-out pass uses CompanyName
                                // from the search row instead.
                                dataRow.SetField<string>("申报单位", TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(f.CompanyId));
                                dataRow.SetField<DateTime>("培训开始时间", f.BeginTime);
                                dataRow.SetField<DateTime>("培训结束时间", f.EndTime);
                                dataRow.SetField<string>("培训地点", f.TrainingLocation);
                                dataRow.SetField<string>("主办单位", f.HostUnit);
                                dataRow.SetField<decimal>("预算费用(元)", f.CostBudgeting);
                                dataRow.SetField<double>("实际费用(元)", f.ActualCost);
                                dataRow.SetField<string>("申请状态", status);
                                if (CustomerToken == "nettrmp.app.customer.jlsh")
                                {
                                    // An IsInnerOrOut of 1 gives 系统内, and any other value gives
                                    // 系统外.
                                    dataRow.SetField<string>("项目类型", f.IsInnerOrOut == 1?"系统内":"系统外");
                                    string sate = "未提交";

                                    // Maps WholeAuditState values 0, 4, 5, 1 and 3 to text. Any
                                    // other value keeps the default 未提交.
                                    switch (f.WholeAuditState)
                                    {
                                        case 0: sate = "未提交"; break;
                                        case 4: sate = "待审核"; break;
                                        case 5: sate = "审核中"; break;
                                        case 1: sate = "审核完成"; break;
                                        case 3: sate = "已退回"; break;
                                    }

                                    dataRow.SetField<string>("结业状态", sate);
                                    // Each row holds exactly one trainee's account and name.
                                    dataRow.SetField<string>("参培结业人账号", trainee.Username);
                                    dataRow.SetField<string>("参培结业人姓名", trainee.Realname);
                                }
                                else
                                {
                                    dataRow.SetField<string>("结业状态", completionStatus);
                                    dataRow.SetField<string>("已结业人", CompletedUser(CustomerToken,f.TrainOutId));
                                    dataRow.SetField<string>("未结业人", UnearnedUser(CustomerToken, f.TrainOutId));
                                }
                                

                                TableValue.Rows.Add(dataRow);
                            }
                        } else
                        {
                            control = false;

                        }


                        
                    }
                }
            }

            // Second pass: writes one row per train-out. It runs when the customer is not jlsh, or
            // when the first pass met a train-out with no remaining trainees. In that case, rows
            // already added by the first pass are removed and this pass writes the whole table.
            if (!control)
            {
                TableValue.Rows.Clear();
                if (dataSource != null)
                {
                    // Numbering restarts at 1 and counts train-outs, because this pass writes one
                    // row per train-out.
                    int i = 0;
                    foreach (var f in dataSource)
                    {
                        i++;

                        var status = "";

                        status = TortaVia.NetTrmp.Audit.BLL.AuditProj.SetAuditStatusStringWithoutHref(CustomerToken, f.AuditState, f.TrainOutId);


                        status = Regex.Replace(status, @"<a (.*?)>", "", RegexOptions.Compiled);
                        status = Regex.Replace(status, @"</a>", "");

                        string completionStatus = "";
                        if (f.NumberGraduates != f.PeopleLimitNum)
                        {
                            completionStatus = "未完成(" + f.NumberGraduates + "/" + f.PeopleLimitNum + ")";
                        }
                        else
                        {
                            completionStatus = "已完成(" + f.NumberGraduates + "/" + f.PeopleLimitNum + ")";
                        }

                        DataRow dataRow = TableValue.NewRow();


                        dataRow.SetField<int>("序号", i);
                        dataRow.SetField<string>("项目名称", f.ProjName);
                        dataRow.SetField<string>("申请人账号", f.Creator);
                        dataRow.SetField<string>("申请人", f.CreatorName);
                        // This pass uses the CompanyName column from the search result, not a
                        // parent-qualified name.
                        dataRow.SetField<string>("申报单位", f.CompanyName);
                        dataRow.SetField<DateTime>("培训开始时间", f.BeginTime);
                        dataRow.SetField<DateTime>("培训结束时间", f.EndTime);
                        dataRow.SetField<string>("培训地点", f.TrainingLocation);
                        dataRow.SetField<string>("主办单位", f.HostUnit);
                        dataRow.SetField<decimal>("预算费用(元)", f.CostBudgeting);
                        dataRow.SetField<double>("实际费用(元)", f.ActualCost);
                        dataRow.SetField<string>("申请状态", status);
                        if (CustomerToken == "nettrmp.app.customer.jlsh")
                        {
                            dataRow.SetField<string>("项目类型", f.IsInnerOrOut == 1 ? "系统内" : "系统外");
                            string sate = "未提交";

                            switch (f.WholeAuditState)
                            {
                                case 0: sate = "未提交"; break;
                                case 4: sate = "待审核"; break;
                                case 5: sate = "审核中"; break;
                                case 1: sate = "审核完成"; break;
                                case 3: sate = "已退回"; break;
                            }

                            dataRow.SetField<string>("结业状态", sate);

                            // Collects every remaining trainee as "name[username];". For example,
                            // two trainees give "A[a];B[b];". With no trainees the cells are empty
                            // strings.
                            var traineeNames = "";

                            var empInfos = TrainOutEmpInfo.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo>(CustomerToken, null, f.TrainOutId, null, null, null, null, null, null, null, null, 0).Select(t => new {
                                CompanyId = TortaVia.NetTrmp.Common.BLL.People.GetCompanyIDByUsername(t.Username),
                                CompanyName = TortaVia.NetTrmp.Common.BLL.People.GetCompanyNameByUsername(t.Username),
                                CompanyPath = "",
                                Realname = TortaVia.NetTrmp.Common.BLL.People.GetPeopleNames(t.Username),
                                Username = t.Username,
                                PersonnelStatus = t.PersonnelStatus,
                                t.DelSign,
                            }).ToList();


                            // Uses the same rule as the first pass: people with PersonnelStatus 1
                            // are not listed.
                            var trainees = empInfos.Where(p => p.PersonnelStatus != 1).ToList();

                            foreach(var trainee in trainees)
                            {
                                traineeNames = traineeNames + trainee.Realname + "[" + trainee.Username + "];";
                            }

                            // Both trainee columns receive the same combined string.
                            dataRow.SetField<string>("参培结业人账号", traineeNames);
                            dataRow.SetField<string>("参培结业人姓名", traineeNames);
                        }
                        else
                        {
                           
                            dataRow.SetField<string>("结业状态", completionStatus);
                            // Each call runs its own result query for this train-out, so a
                            // non-jlsh row costs two extra queries.
                            dataRow.SetField<string>("已结业人", CompletedUser(CustomerToken, f.TrainOutId));
                            dataRow.SetField<string>("未结业人", UnearnedUser(CustomerToken, f.TrainOutId));
                        }

                            

                        TableValue.Rows.Add(dataRow);
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Fetches the result rows GetResultSituation returns for this train-out with the flag -1.
        /// It joins them as "name[username];" and returns an empty string when there are none. The
        /// real name comes from a per-row lookup.
        /// </summary>
        public string UnearnedUser(string customerToken, Guid trainOutIds)
        {
            var auditEmpInfo = TrainOutEmpInfo.GetResultSituation(customerToken, trainOutIds, -1,null).AsEnumerable().Select(t => new {
                TrainOutId = t.Field<Guid>("TrainOutId"),
                TrainOutEmpInfoId = t.Field<Guid>("TrainOutEmpInfoId"),
                TrainOutResultId = t.Field<Guid>("TrainOutResultId"),
                Username = t.Field<string>("Username"),
                UsernameText = People.GetPeopleNameByUsername(t.Field<string>("Username")),
                CompanyId = t.Field<string>("CompanyId"),
                CompanyName = People.GetCompanyNameByUsername(t.Field<string>("Username")),
            }).ToList();


            string Realname = "";

            foreach (var t in auditEmpInfo)
            {
                // Every entry ends with ";", including the last one.
                Realname = Realname + t.UsernameText + "[" + t.Username + "];";
            }

            return Realname;
        }





        /// <summary>
        /// Works like UnearnedUser but passes 1 to GetResultSituation. Its output fills the 已结业人
        /// column for non-jlsh customers.
        /// </summary>
        public string CompletedUser(string customerToken, Guid trainOutIds)
        {
            var auditEmpInfo = TrainOutEmpInfo.GetResultSituation(customerToken, trainOutIds, 1,null).AsEnumerable().Select(t => new {
                TrainOutId = t.Field<Guid>("TrainOutId"),
                TrainOutEmpInfoId = t.Field<Guid>("TrainOutEmpInfoId"),
                TrainOutResultId = t.Field<Guid>("TrainOutResultId"),
                Username = t.Field<string>("Username"),
                UsernameText = People.GetPeopleNameByUsername(t.Field<string>("Username")),
                CompanyId = t.Field<string>("CompanyId"),
                CompanyName = People.GetCompanyNameByUsername(t.Field<string>("Username")),
            }).ToList();


            string Realname = "";
             
            foreach(var t in auditEmpInfo)
            {
                Realname = Realname + t.UsernameText + "[" + t.Username + "];";
            }

            return Realname;
        }

    }
}
