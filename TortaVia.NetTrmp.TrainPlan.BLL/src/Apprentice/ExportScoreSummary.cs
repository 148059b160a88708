/*
 * Builds the table for a spreadsheet export of master–apprentice agreements, one row per agreement
 * with its stage evaluation scores and their average. PrepareData reads the public properties, so
 * callers set them first. It fetches the agreement list filtered by year, contract type, company,
 * group and months, then adds display text for type, company and state to each row. It sorts the
 * rows, then copies each into TableValue. For each row it loads that agreement's stage plans and
 * writes either the master's or the apprentice's score per stage, as UserType selects.
 */
using TortaVia.Logger;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    /// <summary>
    /// 信报汇总详细信息导出类
    /// </summary>
    public class ExportScoreSummary : Office.Excel.Export
    {
        /// <summary>
        /// Passed as the first argument to every lookup and search below.
        /// </summary>
        public string CustomerToken { get; set; }
        public string Usernames { get; set; }
        public string CompanyId { get; set; }
        public string SrchText { get; set; }
        /// <summary>
        /// Sent to the list query as a string, so 2023 becomes "2023".
        /// </summary>
        public int Yearinfo { get; set; }
        public int ContractType { get; set; }
        /// <summary>
        /// Comma-separated month numbers; parsed into the month list handed to the list query.
        /// </summary>
        public string MonthValue { get; set; }
        /// <summary>
        /// Passed to the list query as its group filter and compared with "3" before the query.
        /// </summary>
        public string RadioGroupCount { get; set; }
        public int PageSize { get; set; }
        public int PageIndex { get; set; }
        /// <summary>
        /// Column name for sorting; a few client names are rewritten to DataTable column names
        /// before use.
        /// </summary>
        public string SortField1s { get; set; }
        /// <summary>
        /// Only the exact text "DESC" sorts descending; null, "desc" or anything else sorts
        /// ascending.
        /// </summary>
        public string SortTypes { get; set; }
        /// <summary>
        /// Selects the stage column headings and which score field of each plan is read, so it has
        /// to be the same value for both.
        /// </summary>
        public int UserType { get; set; }

        /// <summary>
        /// Builds the export table: eleven fixed columns plus twenty stage columns whose headings
        /// depend on UserType, so the headings written later must match these strings exactly.
        /// </summary>
        protected override bool PrepareData()
        {
            // A new table is created on each call, so repeated calls do not stack rows or columns.
            this.TableValue = new DataTable();
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("师傅姓名");
            this.TableValue.Columns.Add("师傅员工号");
            this.TableValue.Columns.Add("徒弟姓名");
            this.TableValue.Columns.Add("徒弟员工号");
            this.TableValue.Columns.Add("协议类型");
            this.TableValue.Columns.Add("协议开始时间");
            this.TableValue.Columns.Add("协议结束时间");
            this.TableValue.Columns.Add("申请状态");
            this.TableValue.Columns.Add("实施状态");
            this.TableValue.Columns.Add("总均分");
            // Stages run 1 to 20; a plan whose Number is outside that range would have no matching
            // column.
            for (int i = 1; i < 21; i++)
            {
                if (this.UserType == (int)TrainPlanUserType.Master)
                {
                    // These headings are rebuilt letter for letter when scores and "无此阶段" are
                    // written, so any change has to be made in all three places.
                    this.TableValue.Columns.Add("第" + i.ToString() + "阶段师傅对徒弟的评价(满分100分)");
                }
                else
                {
                    this.TableValue.Columns.Add("第" + i.ToString() + "阶段徒弟对师傅的评价(满分25分)");
                }
            }
            bool isAudited = false;//是否是审核员查看
            List<int> monthValues = new List<int>();
            // "0" or empty means no month filter; -1 entries and non-numeric parts are dropped, so
            // "3,-1,x,5" gives [3, 5].
            if (this.MonthValue!="0"&&this.MonthValue != "")
            {
                string[] strs = this.MonthValue.Trim().Split(',');

                foreach (string s in strs)
                {
                    int m;
                    if (int.TryParse(s, out m))
                    {
                        if (m != -1)
                        {
                            monthValues.Add(m);
                        }
                    }
                }
            }
            
            // isAudited is already false, so the export never takes the audited branch below.
            if (this.RadioGroupCount == "3")
            {
                isAudited = false;
            }
            
            // The returned table has to provide RelationType, CompanyID, AppCompanyID,
            // ApplicationID, AppraiseID, AuditState, Name, UserName, AppName, AppUserName and
            // TimeStart, because the loops below read them by name.
            DataTable dtValue = ApplicationInfo.GetTrainAppernticeList(this.CustomerToken, isAudited, this.SrchText, null, null, null, this.RadioGroupCount, "", null, this.CompanyId, this.ContractType, null, null, null, null, null, null, null, null,this.Yearinfo.ToString(), null, null, 0, null, null, monthValues, null);
            // Extra text columns are added before the loop so each row can be filled in place.
            dtValue.Columns.Add("RelationTypeText");
            dtValue.Columns.Add("AuditStateText");
            dtValue.Columns.Add("CompanyName");
            dtValue.Columns.Add("AppCompanyName");
            dtValue.Columns.Add("applyAuditState");
            dtValue.Columns.Add("applyAuditStateText");
            dtValue.Columns.Add("MasterNum");
            dtValue.Columns.Add("MasterIsSubmit");
            dtValue.Columns.Add("ApprenticeNum");
            dtValue.Columns.Add("ApprenticeIsSubmit");
            foreach (DataRow dr in dtValue.Rows)
            {
                // The cast needs RelationType to hold a non-null int, or it throws.
                dr["RelationTypeText"] = ApplicationInfo.GetTypeNameBYID(this.CustomerToken, (int)dr["RelationType"]);
                dr["CompanyName"] = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameByID(dr["CompanyID"].ToString());
                dr["AppCompanyName"] = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameByID(dr["AppCompanyID"].ToString());
                // Each row needs its application record, because AuditState is read from the
                // returned model directly.
                var appModel = ApplicationInfo.GetModel(this.CustomerToken, dr.Field<Guid>("ApplicationID"));
                // The column was added without a type, so the state is stored as text and is
                // turned back into an int when the status is mapped below.
                dr["applyAuditState"] = appModel.AuditState;
                if (isAudited)
                {
                    dr["AuditStateText"] =  AuditProj.SetAuditButtonStatus(this.CustomerToken,dr.Field<Int32>("AuditState"), dr.Field<Guid>("ApplicationID"));
                }
                else
                {
                    // A row with no evaluation record gets AuditState "0", which later maps to
                    // "实施中" and is sorted as 0.
                    if (dr["AppraiseID"] == DBNull.Value)
                    {
                        dr["AuditStateText"] = "未填写";
                        dr["AuditState"] = "0";
                    }
                    else
                    {
                        // A null AuditState is passed as 0, and the evaluation id is used instead
                        // of the application id.
                        dr["AuditStateText"] = AuditProj.SetAuditButtonStatus(this.CustomerToken,dr["AuditState"] == DBNull.Value ? 0 : dr.Field<Int32>("AuditState"), dr.Field<Guid>("AppraiseID"));
                    }
                }
            }
            // Client sort names are mapped to real DataTable columns; an unknown SortField1s that
            // matches no column makes the Sort assignment throw.
            if (SortField1s == "applyAuditStateString")
            {
                SortField1s = "applyAuditState";
            }
            if (SortField1s == "AuditStateString")
            {
                SortField1s = "AuditState";
            }
            if (SortField1s == "time")
            {
                SortField1s = "TimeStart";
            }
            if (SortTypes == "DESC")
            {
                // The sort string is the column name followed by a direction, e.g. "TimeStart
                // DESC" for a client request of "time".
                dtValue.DefaultView.Sort = SortField1s + " DESC";
                // ToTable copies rows in view order, so numbering below follows the chosen sort.
                dtValue = dtValue.DefaultView.ToTable();
            }
            else
            {
                dtValue.DefaultView.Sort = SortField1s + " ASC";
                dtValue = dtValue.DefaultView.ToTable();
            }

            if (dtValue != null)
            {
                // Serial numbers start at 1 and follow the sorted order.
                int i = 0;
                foreach (DataRow dr in dtValue.Rows)
                {
                    i++;
                    var dataRow = this.TableValue.NewRow();
                    dataRow.SetField("序号", i);
                    dataRow.SetField("师傅姓名", dr["Name"]);
                    dataRow.SetField("师傅员工号", dr["UserName"]);
                    dataRow.SetField("徒弟姓名", dr["AppName"]);
                    dataRow.SetField("徒弟员工号", dr["AppUserName"]);
                    dataRow.SetField("协议类型", dr["RelationTypeText"]);
                    dataRow.SetField("协议开始时间", dr["TimeStart"]);
                    dataRow.SetField("协议结束时间", dr["TimeEnd"]);
                    string s = "";
                    // Application states outside 4, 5, 0, -2 and 1 leave the application status
                    // blank.
                    int k = Convert.ToInt32(dr["applyAuditState"]);
                    // k is the application's own audit state, which is separate from the
                    // evaluation state used for the implementation status.
                    switch (k)
                    {
                        case 4:
                            s = "待审核";
                            break;
                        case 5:
                            s = "审核中";
                            break;
                        case 0:
                            s = "未提交";
                            break;
                        case -2:
                            s = "已取消提交";
                            break;
                        case 1:
                            s = "通过";
                            break;
                    }
                    // For example k = 5 writes "审核中", and k = 3 writes an empty string.
                    dataRow.SetField("申请状态", s);
                    // This replaces the AuditStateText set in the first pass, so the text used for
                    // export depends only on the evaluation state. A null state counts as 0 and
                    // maps to "实施中".
                    switch (dr["AuditState"]==DBNull.Value ? 0 : dr.Field<Int32>("AuditState"))
                    {
                        case 4:
                            dr["AuditStateText"] = "实施中";
                            break;
                        case 5:
                            dr["AuditStateText"] = "审核中";
                            break;
                        case 0:
                            dr["AuditStateText"] = "实施中";
                            break;
                        case -2:
                            dr["AuditStateText"] = "实施中";
                            break;
                        case 1:
                            dr["AuditStateText"] = "通过";
                            break;
                        default:
                            dr["AuditStateText"] = "";
                            break;
                    }
                    // Implementation status is shown only for approved applications; all others
                    // read "未开始".
                    if (k != 1)
                    {
                        dataRow.SetField("实施状态", "未开始");
                    }
                    else
                    {
                        // For example, an approved application (k = 1) with evaluation state 5
                        // shows "审核中".
                        dataRow.SetField("实施状态", dr["AuditStateText"]);
                    }
                    // Plans are ordered by Number so ei ends as the highest stage that has a plan.
                    var plans = PlanInfo.Search<TrainPlan.Model.Apprentice.PlanInfo>(this.CustomerToken, null, new Guid?(dr.Field<Guid>("ApplicationID")), null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, 0, null).OrderBy(p => p.Number).ToList();
                    // j counts every plan, including plans whose score is null, and is the divisor
                    // for the average.
                    var j = 0;
                    decimal totalScore = 0;
                    // Stays 0 when the agreement has no plans, so padding then fills all twenty
                    // stages.
                    var ei = 0;
                    foreach (var plan in plans)
                    {
                        if (this.UserType == (int)TrainPlanUserType.Master)
                        {
                            // A null master score is written as 0 and still counts toward the
                            // average.
                            var masterScore = plan.MasterAppraiseScore ?? 0;
                            totalScore += masterScore;
                            dataRow.SetField("第" + plan.Number.ToString() + "阶段师傅对徒弟的评价(满分100分)", masterScore);
                            ei = plan.Number;
                            j++;
                        }
                        else
                        {
                            // A missing score string counts as five zeros; each part must parse as
                            // decimal or decimal.Parse throws.
                            plan.AppernticeingScore = plan.AppernticeingScore == null ? "0,0,0,0,0" : plan.AppernticeingScore;
                            string[] sc = plan.AppernticeingScore.Split(',');
                            // Missing parts count as zero, so "5,4" gives 5 and 4 for the first
                            // two parts and 0 for the rest. An empty part such as "5,,4" makes
                            // decimal.Parse throw.
                            plan.AppernticeAppraiseScore1 = sc.Length > 0 ? decimal.Parse(sc[0]) : 0;
                            plan.AppernticeAppraiseScore2 = sc.Length > 1 ? decimal.Parse(sc[1]) : 0;
                            plan.AppernticeAppraiseScore3 = sc.Length > 2 ? decimal.Parse(sc[2]) : 0;
                            plan.AppernticeAppraiseScore4 = sc.Length > 3 ? decimal.Parse(sc[3]) : 0;
                            plan.AppernticeAppraiseScore5 = sc.Length > 4 ? decimal.Parse(sc[4]) : 0;
                            // The stage score is the sum of up to five parts, e.g. "5,4,5,3,5"
                            // gives 22.
                            var appScore = plan.AppernticeAppraiseScore1 + plan.AppernticeAppraiseScore2 + plan.AppernticeAppraiseScore3 + plan.AppernticeAppraiseScore4 + plan.AppernticeAppraiseScore5;
                            totalScore += appScore;
                            // The apprentice column is chosen by the plan's Number, so plans with
                            // the same Number overwrite each other's cell while both totals still
                            // count.
                            dataRow.SetField("第" + plan.Number.ToString() + "阶段徒弟对师傅的评价(满分25分)", appScore);

                            ei = plan.Number;
                            j++;
                        }

                    }
                    //计算无评分阶段

                    for (int stageNumber = ei+1; stageNumber < 21; stageNumber++)
                    {
                        // Padding starts after the highest planned stage only, so gaps below it
                        // stay empty. For example, plans for stages 1 and 3 leave stage 2 blank
                        // and mark stages 4 to 20 "无此阶段".
                        if (this.UserType == (int)TrainPlanUserType.Master)
                        {
                            dataRow.SetField("第" + stageNumber.ToString() + "阶段师傅对徒弟的评价(满分100分)", "无此阶段");
                        }
                        else
                        {
                            dataRow.SetField("第" + stageNumber.ToString() + "阶段徒弟对师傅的评价(满分25分)","无此阶段");
                        }
                    }
                    // The average is over stages that have a plan, e.g. totals 80 and 90 over two
                    // stages give "85.00"; no plans gives "0".
                    if (j>0)
                    {
                        // For example, stage scores 22 and 19 give a total of 41 and j = 2, so the
                        // cell shows "20.50".
                        dataRow.SetField("总均分", (totalScore / j).ToString("#0.00"));
                    }
                    else { dataRow.SetField("总均分", "0"); }
                    // Rows go into the export table in the sorted order, with their serial number
                    // already set.
                    this.TableValue.Rows.Add(dataRow);
                }
            }
            // The only return value is true; errors from the lookups, the parsing or an unknown
            // sort column surface as exceptions instead.
            return true;
        }
    }
}
