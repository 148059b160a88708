/*
 * Produces the spreadsheet table for an export of training classes. It loads the class overview
 * rows for the caller's token, search text, company, year, model code and plan, then turns each
 * row into a flat record. It narrows the records by every filter property that is set, sorts and
 * pages them, and writes one DataTable row per record. All input comes from the public properties,
 * which must be set before PrepareData runs, and the result is left in TableValue. Each filter
 * rebuilds the list, so a later filter only sees rows that passed the earlier ones.
 */
using TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth;
using TortaVia.Office.Excel;
using System;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.CustomerForm;
using System.Text.RegularExpressions;
using TortaVia.NetTrmp.TrainPlan.BLL;


namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Export
{
    /// <summary>
    /// Filter and paging settings are read only inside PrepareData; nothing is computed when a
    /// property is set.
    /// </summary>
    public class ExportTrainingStart : Office.Excel.Export
    {

        /// <summary>
        /// 登录Token
        /// </summary>
        public string customerToken { get; set; }

        /// <summary>
        /// 搜索框
        /// </summary>
        public string searchText { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string companyId { get; set; }

        /// <summary>
        /// 年份
        /// </summary>
        public int yearInfo { get; set; }

        /// <summary>
        /// Passed unchanged to the overview query together with the token, search text, company,
        /// year and plan id; this class does not read it otherwise.
        /// </summary>
        public string modelCode { get; set; }

        /// <summary>
        /// 培训计划ID
        /// </summary>
        public Guid levelPlanId { get; set; }

        /// <summary>
        /// 计划类型
        /// </summary>
        public int planTypes { get; set; }

        /// <summary>
        /// 审批状态
        /// </summary>
        public int planState { get; set; }

        /// <summary>
        /// 通知状态
        /// </summary>
        public int shiftNoticeState { get; set; }

        /// <summary>
        /// 结班通知状态
        /// </summary>
        public int closingShiftState { get; set; }

        /// <summary>
        /// 班次开始时间
        /// </summary>
        public string trainingStartTime { get; set; }

        /// <summary>
        /// 班次结束时间
        /// </summary>
        public string trainingEndTime { get; set; }

        /// <summary>
        /// 结束状态
        /// </summary>
        public int endStatus { get; set; }

        /// <summary>
        /// 月份
        /// </summary>
        public string monthValue { get; set; }

        /// <summary>
        /// 重点人群
        /// </summary>
        public string threeTeams { get; set; }

        /// <summary>
        /// 培训类型
        /// </summary>
        public string trainingCategory { get; set; }

        /// <summary>
        /// 专业类型
        /// </summary>
        public string majorType { get; set; }

        /// <summary>
        /// 班次分类选择
        /// </summary>
        public string trainingClass { get; set; }

        /// <summary>
        /// 培训方式分类选择
        /// </summary>
        public string trainingMethods { get; set; }

        /// <summary>
        /// 分页对象
        /// </summary>
        public PageInfo pageInfo { get; set; }


        /// <summary>
        /// Fills TableValue and always returns true. Bad input in monthValue or the date strings
        /// surfaces as an exception rather than a false result. Each source row triggers two
        /// Detail.GetModel loads, one for the class manager id and one for that manager's name. A
        /// missing model gives a null id and passes null to GetPeopleNames.
        /// </summary>
        protected override bool PrepareData()
        {

            // These column names are the exact keys used by the SetField calls below. Renaming one
            // needs the matching SetField changed too, or SetField throws for an unknown column.
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("计划名称");
            TableValue.Columns.Add("培训月份");
            TableValue.Columns.Add("培训项目名称");
            TableValue.Columns.Add("班主任账号");
            TableValue.Columns.Add("班主任名称");
            TableValue.Columns.Add("负责人账号");
            TableValue.Columns.Add("负责人名称");
            TableValue.Columns.Add("实际培训开始时间");
            TableValue.Columns.Add("实际培训结束时间");
            TableValue.Columns.Add("开班实际课时");
            TableValue.Columns.Add("开班实际费用");
            TableValue.Columns.Add("结班实际课时");
            TableValue.Columns.Add("结班实际费用");
            TableValue.Columns.Add("结束状态");
            TableValue.Columns.Add("开班状态");
            TableValue.Columns.Add("通知状态");
            TableValue.Columns.Add("结班状态");

            //导出内容
            var dt = TrainingProgram.OverviewTrainingCourse(customerToken, searchText, companyId, yearInfo, 0, modelCode, levelPlanId);

            //筛选导出内容
            var trainingAcc = dt.AsEnumerable().Select(t => new
            {
                PlanMonthDetailId = t.Field<Guid>("PlanMonthDetailId"),
                ClassName = t.Field<string>("ClassName"),
                TrainPlanId = t.Field<Guid>("PlanMonthDetailId"),
                TrainName = t.Field<string>("TrainName"),
                ApplyId = t.Field<string>("PlanChargerID"),
                AMCType = t.Field<string>("AMCType"),
                MonthInfo = t.Field<int>("MonthInfo"),
                ApplyName = TortaVia.NetTrmp.Common.BLL.People.GetPeopleNames(t.Field<string>("PlanChargerID"), '|'),
                ClassManagerId = ((CustomerFormBase)Detail.GetModel(this.customerToken, t.Field<Guid>("PlanMonthDetailId")))?.GetValueByXmlNodeName("ClassManagerId"),
                ClassManagerName = TortaVia.NetTrmp.Common.BLL.People.GetPeopleNames(((CustomerFormBase)Detail.GetModel(this.customerToken, t.Field<Guid>("PlanMonthDetailId")))?.GetValueByXmlNodeName("ClassManagerId"), '|'),
                TrainingProgramId = t.Field<Guid>("TrainingProgramId"),
                TrainingAuditState = t.Field<int>("TrainingAuditState"),
                TrainingNoticeId = t.Field<Guid>("TrainingNoticeId"),
                NoticeAuditState = t.Field<int>("NoticeAuditState"),
                TrainImplementsId = t.Field<Guid>("TrainImplementsId"),
                ImplementsAuditState = t.Field<int>("ImplementsAuditState"),
                TrainingCountClassHour = t.Field<decimal>("TrainingCountClassHour"),
                TrainingCost = t.Field<decimal>("TrainingCost"),
                ImplementsCountClassHour = t.Field<decimal>("ImplementsCountClassHour"),
                ImplementsCost = t.Field<decimal>("ImplementsCost"),
                BeginTime = t.Field<DateTime?>("BeginTime"),
                EndTime = t.Field<DateTime?>("EndTime"),
                EndStatus = t.Field<DateTime?>("EndTime") == null ? -1 : t.Field<DateTime?>("EndTime") < DateTime.Now ? 1 : 0,
                ThreeTeams = t.Field<string>("ThreeTeams"),
                TrainingCategory = t.Field<string>("TrainingCategory"),
                MajorType = t.Field<string>("MajorType"),
                TrainingClass = t.Field<string>("TrainingClass"),
                TrainingMethods = t.Field<string>("TrainingMethods")
            }).ToList();

            //筛选年月选择
            if (!string.IsNullOrEmpty(monthValue) && monthValue != "0")
            {
                // monthValue is a comma-separated list of month numbers. For example, "3,5" gives
                // ["3","5"] and keeps only rows whose MonthInfo is 3 or 5. "0" or an empty value
                // skips this filter.
                var sb = monthValue.Trim().Split(',');
                // int.Parse throws FormatException for any non-numeric part, such as the empty
                // piece left by a trailing comma in "3,".
                var monthValueTypeNum = Array.ConvertAll<string, int>(sb, delegate (string s) { return int.Parse(s); });
                trainingAcc = trainingAcc.Where(p => monthValueTypeNum.Contains(p.MonthInfo)).ToList();
            }

            //期间查询
            if (!string.IsNullOrWhiteSpace(trainingStartTime) && !string.IsNullOrWhiteSpace(trainingEndTime))
            {
                // Both bounds must be present, or no date filtering happens at all. A string that
                // is not in exact yyyy-MM-dd form makes ParseExact throw.
                DateTime beginTraining = DateTime.ParseExact(trainingStartTime, "yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture);
                DateTime endTraining = DateTime.ParseExact(trainingEndTime, "yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture);
                // Keeps only classes lying wholly inside the range. A row with a null BeginTime or
                // EndTime compares false and is dropped. The end day is included in full, so a
                // class ending later that same day is kept.
                trainingAcc = trainingAcc.Where(p => p.BeginTime >= beginTraining && p.EndTime < endTraining.AddDays(1)).ToList();
            }

            //班型筛选
            switch (planTypes)
            {
                // The value 10 means "all" in this and the following dropdown filters, leaving the
                // list unchanged.
                case 10:
                    break;
                // Type 0 keeps rows with no AMCType; null and the empty string count alike.
                case 0:
                    trainingAcc = trainingAcc.Where(p => p.AMCType == "" || p.AMCType == null).ToList();
                    break;
                // Any other type value, not just one specific code, keeps the rows that do have an
                // AMCType.
                default:
                    trainingAcc = trainingAcc.Where(p => p.AMCType != "" && p.AMCType != null).ToList();
                    break;
            }

            //根据下拉选择进行查询
            switch (endStatus)
            {
                // EndStatus was derived per row as -1 when EndTime is null, 1 when EndTime is
                // earlier than the current time, and 0 otherwise. For example, an EndTime of
                // tomorrow gives 0, and yesterday gives 1.
                case 10:
                    break;
                // Any value other than 10 must equal -1, 0 or 1 to match anything; any other value
                // empties the list.
                default:
                    trainingAcc = trainingAcc.Where(p => p.EndStatus == endStatus).ToList();
                    break;
            }

            //根据下拉选择进行查询
            switch (planState)
            {
                // planState groups the raw audit states: 0 keeps states 0, 2 and 3, 4 keeps 4 and
                // 5, and 1 keeps only 1. With no default branch, a value outside 10, 0, 4 and 1
                // applies no filter, unlike the endStatus switch.
                case 10:
                    break;
                case 0:
                    trainingAcc = trainingAcc.Where(p => p.TrainingAuditState == 0 || p.TrainingAuditState == 2 || p.TrainingAuditState == 3).ToList();
                    break;
                case 4:
                    trainingAcc = trainingAcc.Where(p => p.TrainingAuditState == 4 || p.TrainingAuditState == 5).ToList();
                    break;
                case 1:
                    trainingAcc = trainingAcc.Where(p => p.TrainingAuditState == 1).ToList();
                    break;
            }

            //根据下拉选择进行查询
            switch(shiftNoticeState)
            {
                // Same grouping as planState, applied to the notice audit state.
                case 10:
                    break;
                case 0:
                    trainingAcc = trainingAcc.Where(p => p.NoticeAuditState == 0 || p.NoticeAuditState == 2 || p.NoticeAuditState == 3).ToList();
                    break;
                case 4:
                    trainingAcc = trainingAcc.Where(p => p.NoticeAuditState == 4 || p.NoticeAuditState == 5).ToList();
                    break;
                case 1:
                    trainingAcc = trainingAcc.Where(p => p.NoticeAuditState == 1).ToList();
                    break;
            }

            //根据下拉选择进行查询
            switch (closingShiftState)
            {
                // Same grouping again, applied to the implements (closing) audit state.
                case 10:
                    break;
                case 0:
                    trainingAcc = trainingAcc.Where(p => p.ImplementsAuditState == 0 || p.ImplementsAuditState == 2 || p.ImplementsAuditState == 3).ToList();
                    break;
                case 4:
                    trainingAcc = trainingAcc.Where(p => p.ImplementsAuditState == 4 || p.ImplementsAuditState == 5).ToList();
                    break;
                case 1:
                    trainingAcc = trainingAcc.Where(p => p.ImplementsAuditState == 1).ToList();
                    break;
            }

            // These text filters compare whole values with ordinal, case-sensitive equality. So
            // "A" does not match "a" or a value with trailing spaces. A blank filter is skipped.
            if (!string.IsNullOrWhiteSpace(threeTeams))
            {
                trainingAcc = trainingAcc.Where(p => p.ThreeTeams == threeTeams).ToList();
            }

            if (!string.IsNullOrWhiteSpace(trainingCategory))
            {
                trainingAcc = trainingAcc.Where(p => p.TrainingCategory == trainingCategory).ToList();
            }

            if (!string.IsNullOrWhiteSpace(majorType))
            {
                trainingAcc = trainingAcc.Where(p => p.MajorType == majorType).ToList();
            }

            if (!string.IsNullOrWhiteSpace(trainingClass))
            {
                trainingAcc = trainingAcc.Where(p => p.TrainingClass == trainingClass).ToList();
            }

            if (!string.IsNullOrWhiteSpace(trainingMethods))
            {
                trainingAcc = trainingAcc.Where(p => p.TrainingMethods == trainingMethods).ToList();
            }

            //排序
            int totalItemCount = trainingAcc.Count;
            // Only one page of the filtered list is exported, and pageInfo must not be null here.
            // CurrentPageIndex is zero-based: with PageSize 20 and CurrentPageIndex 2, Skip passes
            // 40 records and records 41 to 60 are written.
            if (pageInfo.SortType1 == SortType.DESC)
            {
                // Orders descending by the property named in SortField1, read from each record
                // through GetPropertyValue.
                trainingAcc = trainingAcc.OrderByDescending(r => r.GetPropertyValue(pageInfo.SortField1)).Skip(pageInfo.PageSize * pageInfo.CurrentPageIndex).Take(pageInfo.PageSize).ToList();
            }
            else
            {
                // Any sort type other than DESC falls back to ascending order.
                trainingAcc = trainingAcc.OrderBy(r => r.GetPropertyValue(pageInfo.SortField1)).Skip(pageInfo.PageSize * pageInfo.CurrentPageIndex).Take(pageInfo.PageSize).ToList();
            }


            if (trainingAcc != null)
            {
                // Numbering restarts at 1 for the exported page. So the first row of page index 2
                // is numbered 1, not 41.
                int no = 0;
                foreach (var item in trainingAcc)
                {
                    no++;
                    var dr = TableValue.NewRow();
                    dr.SetField("序号", no);
                    dr.SetField("计划名称", item.ClassName);
                    dr.SetField("培训月份", item.MonthInfo);
                    dr.SetField("培训项目名称", item.TrainName);
                    dr.SetField("班主任账号", item.ClassManagerId);
                    dr.SetField("班主任名称", item.ClassManagerName);
                    dr.SetField("负责人账号", item.ApplyId);
                    dr.SetField("负责人名称", item.ApplyName);
                    // SetField stores a null begin or end time as DBNull, leaving the cell empty.
                    dr.SetField("实际培训开始时间", item.BeginTime);
                    dr.SetField("实际培训结束时间", item.EndTime);
                    dr.SetField("开班实际课时", item.TrainingCountClassHour);
                    dr.SetField("开班实际费用", item.TrainingCost);
                    dr.SetField("结班实际课时", item.ImplementsCountClassHour);
                    dr.SetField("结班实际费用", item.ImplementsCost);
                    // Turns the numeric EndStatus back into text: -1 is not started, 0 is in
                    // progress, and 1 is finished.
                    dr.SetField("结束状态", item.EndStatus == -1 ? "未开始" : item.EndStatus == 0 ? "进行中" : "已结束");
                    string trainingstatualtip = "";
                    // The audit status text can contain link markup. The two replacements below
                    // strip each opening <a ...> tag and each </a> but keep the link text, so only
                    // the status words reach the sheet. The lazy pattern stops at the first >, so
                    // adjacent tags are removed one by one.
                    trainingstatualtip = AuditProj.SetAuditStatusStringWithoutHref(customerToken, item.TrainingAuditState, item.TrainingProgramId);
                    trainingstatualtip = Regex.Replace(trainingstatualtip, @"<a (.*?)>", "", RegexOptions.Compiled);
                    trainingstatualtip = Regex.Replace(trainingstatualtip, @"</a>", "");
                    dr.SetField("开班状态", trainingstatualtip);
                    string noticestatualtip = "";
                    // Same link stripping, applied to the notice audit status looked up by
                    // TrainingNoticeId.
                    noticestatualtip = AuditProj.SetAuditStatusStringWithoutHref(customerToken, item.NoticeAuditState, item.TrainingNoticeId);
                    noticestatualtip = Regex.Replace(noticestatualtip, @"<a (.*?)>", "", RegexOptions.Compiled);
                    noticestatualtip = Regex.Replace(noticestatualtip, @"</a>", "");
                    dr.SetField("通知状态", noticestatualtip);
                    string implementsstatualtip = "";
                    // Same link stripping, applied to the implements audit status looked up by
                    // TrainImplementsId.
                    implementsstatualtip = AuditProj.SetAuditStatusStringWithoutHref(customerToken, item.ImplementsAuditState, item.TrainImplementsId);
                    implementsstatualtip = Regex.Replace(implementsstatualtip, @"<a (.*?)>", "", RegexOptions.Compiled);
                    implementsstatualtip = Regex.Replace(implementsstatualtip, @"</a>", "");
                    dr.SetField("结班状态", implementsstatualtip);
                    // Rows are appended in the sorted, paged order, which is the order they appear
                    // in the sheet.
                    TableValue.Rows.Add(dr);
                }
            }
            // Returns true even when no record passed the filters, leaving a table that has only
            // headers.
            return true;
        }
    }
}
