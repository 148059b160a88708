/*
 * Builds the master–apprentice export table, TableValue, for the Excel export base class in
 * PrepareData. The public properties carry the filter and sort inputs and must be set before the
 * export runs. PrepareData parses the month list and fetches rows through
 * ApplicationInfo.GetTrainAppernticeList. It then adds helper columns and fills them per row with
 * the relation type, company names and application state, plus plan feedback figures from
 * GetDelayCount for the gqsh customer token. Finally it sorts the fetched table and copies each
 * row into TableValue, turning state codes into display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TortaVia.Office;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Audit.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    public class ExportApplicationInfo : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 项目标识
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// 当前登录用户
        /// </summary>
        public string Usernames { get; set; }

        /// <summary>
        /// 公司编号
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// 搜索文本
        /// </summary>
        public string SrchText { get; set; }

        /// <summary>
        /// 年份
        /// </summary>
        public int Yearinfo { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int ContractType { get; set; }

        /// <summary>
        /// 月份
        /// </summary>
        public string MonthValue { get; set; }

        /// <summary>
        /// 表格显示类型
        /// </summary>
        public string RadioGroupCount { get; set; }

        /// <summary>
        /// 当前页记录数
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 当前页
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// 排序字段
        /// </summary>
        public string SortField1s { get; set; }

        /// <summary>
        /// 排序格式
        /// </summary>
        public string SortTypes { get; set; }



        /// <summary>
        /// 查询师带徒信息方法
        /// </summary>
        /// <returns></returns>
        protected override bool PrepareData()
        {
            // TableValue is rebuilt on every call, and these column names are the exact keys the
            // SetField calls below write to, so renaming one means renaming both.
            this.TableValue = new DataTable();
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("师傅姓名");
            this.TableValue.Columns.Add("师傅员工号");
            this.TableValue.Columns.Add("师傅单位编号");
            this.TableValue.Columns.Add("师傅单位");
            this.TableValue.Columns.Add("徒弟姓名");
            this.TableValue.Columns.Add("徒弟员工号");
            this.TableValue.Columns.Add("徒弟单位编号");
            this.TableValue.Columns.Add("徒弟单位");
            this.TableValue.Columns.Add("协议类型");
            this.TableValue.Columns.Add("协议开始时间");
            this.TableValue.Columns.Add("协议结束时间");
            this.TableValue.Columns.Add("申请状态");
            this.TableValue.Columns.Add("实施状态");
            // The last columns depend on the customer token: other tokens get three appraisal
            // columns and the gqsh token gets one feedback-status column. The same test at the
            // row-filling step must stay in step, or SetField fails on a missing column.
            if (CustomerToken != "nettrmp.app.customer.gqsh")
            {
                this.TableValue.Columns.Add("总评");
                this.TableValue.Columns.Add("总评_师父对徒弟评价得分");
                this.TableValue.Columns.Add("总评_单位评价得分");
            }
            else
            {
                this.TableValue.Columns.Add("反馈状态");
            }


            bool isAudit = false;


            // MonthValue is a comma-separated list, and "0" or an empty string means no month
            // filter, leaving the list empty. Entries that are not integers, or that equal -1, are
            // skipped, so "3,x,-1,5" yields [3, 5].
            List<int> yueList = new List<int>();
            if (this.MonthValue != "0" && this.MonthValue != "")
            {
                string[] monthAttr = MonthValue.Trim().Split(',');

                foreach (string monthinfo in monthAttr)
                {
                    int monthValue;
                    if (int.TryParse(monthinfo, out monthValue))
                    {
                        if (monthValue != -1)
                        {
                            yueList.Add(monthValue);
                        }
                    }
                }
            }
            if (this.RadioGroupCount == "3")
            {
                isAudit = false;
            }
            // Most filter arguments are passed as null. Only the token, audit flag, search text,
            // display type, company, contract type, year and months narrow the query.
            DataTable dt = ApplicationInfo.GetTrainAppernticeList(CustomerToken, isAudit, SrchText, null, null, null, RadioGroupCount, "", null, CompanyId, ContractType, null, null, null, null, null, null, null, null, Yearinfo.ToString(), null, null, 0, null, null, yueList, null);


            // Helper columns go on the fetched table, not on TableValue, so per-row lookups sit
            // next to the data and can serve as sort keys. Columns added by name only are
            // string-typed.
            dt.Columns.Add("RelationTypeText");
            dt.Columns.Add("AuditStateText");
            dt.Columns.Add("CompanyName");
            dt.Columns.Add("AppCompanyName");

            dt.Columns.Add("applyAuditState");
            dt.Columns.Add("applyAuditStateText");
            // These three columns exist only for the gqsh token and are filled in the loop below.
            // Reading them for any other token would fail.
            if (CustomerToken == "nettrmp.app.customer.gqsh")
            {
                dt.Columns.Add("DelayCount");
                dt.Columns.Add("StageStatus");
                dt.Columns.Add("MasterNum");
            }
            foreach (DataRow row in dt.Rows)
            {
                // RelationType must be a non-null int in the query result, because it is unboxed
                // directly.
                row["RelationTypeText"] = ApplicationInfo.GetTypeNameBYID(CustomerToken, (int)row["RelationType"]);
                row["CompanyName"] = Company.GetCompanyNameByID(row["CompanyID"].ToString());
                row["AppCompanyName"] = Company.GetCompanyNameByID(row["AppCompanyID"].ToString());

                //审核状态
                row["applyAuditState"] = ApplicationInfo.GetModel(CustomerToken, row.Field<Guid>("ApplicationID")).AuditState;



                if (isAudit)
                {
                    row["AuditStateText"] = TortaVia.NetTrmp.Audit.BLL.AuditProj.SetAuditButtonStatus(CustomerToken, row.Field<int>("AuditState"), row.Field<Guid>("ApplicationID"));
                }
                else
                {
                    // A row with no AppraiseID has no appraisal yet, so it is labelled as not
                    // filled in and its AuditState is forced to "0". Sorting by AuditState then
                    // groups these rows with state 0. Otherwise the label comes from
                    // AuditProj.SetAuditButtonStatus keyed by the appraisal ID, with a null state
                    // read as 0.
                    if (row["AppraiseID"] == DBNull.Value)
                    {
                        row["AuditStateText"] = "未填写";
                        row["AuditState"] = "0";
                    }
                    else
                    {
                        row["AuditStateText"] = TortaVia.NetTrmp.Audit.BLL.AuditProj.SetAuditButtonStatus(CustomerToken, row["AuditState"] == DBNull.Value ? 0 : row.Field<int>("AuditState"), row.Field<Guid>("AppraiseID"));
                    }
                }

                if (CustomerToken == "nettrmp.app.customer.gqsh")
                {
                    // All plan records of the application are fetched once here and reused for the
                    // three feedback figures.
                    var data = PlanInfo.Search<TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo>(CustomerToken, null, row.Field<Guid>("ApplicationID"), null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, 0, null).ToList();

                    // This stores the string that GetDelayCount returns, which is read back with
                    // Convert.ToInt32 when the row is written.
                    row["DelayCount"] = GetDelayCount(data, CustomerToken);

                    // StageStatus counts the plans where both apprentice and master have
                    // submitted, and MasterNum is the total plan count. For example, 2 of 5 plans
                    // fully submitted gives StageStatus 2 and MasterNum 5.
                    row["StageStatus"] = data.Count == 0 ? 0 : data.Where(p => (p.ApprenticeIsSubmit == 1 && p.MasterIsSubmit == 1)).Count();

                    row["MasterNum"] = data.Count;
                }
            }

            // Sort names from the caller are mapped to dt's real column names. Any other name is
            // used as given and must match a column of dt.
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
            // Only "DESC" sorts descending; any other value, including null, sorts ascending.
            // ToTable returns a new table in view order, so dt now refers to the sorted copy and
            // rows are numbered in that order.
            if (SortTypes == "DESC")
            {
                dt.DefaultView.Sort = SortField1s + " DESC";
                dt = dt.DefaultView.ToTable();
            }
            else
            {
                dt.DefaultView.Sort = SortField1s + " ASC";
                dt = dt.DefaultView.ToTable();
            }

            if (dt != null)
            {
                int i = 0;
                foreach (DataRow row in dt.Rows)
                {
                    i++;
                    DataRow r = this.TableValue.NewRow();
                    r.SetField("序号", i);
                    r.SetField("师傅姓名", row["Name"]);
                    r.SetField("师傅员工号", row["UserName"]);
                    r.SetField("师傅单位编号", row["CompanyID"]);
                    r.SetField("师傅单位", row["CompanyName"]);

                    r.SetField("徒弟姓名", row["AppName"]);
                    r.SetField("徒弟员工号", row["AppUserName"]);
                    r.SetField("徒弟单位编号", row["AppCompanyID"]);
                    r.SetField("徒弟单位", row["AppCompanyName"]);
                    r.SetField("协议类型", row["RelationTypeText"]);
                    r.SetField("协议开始时间", row["TimeStart"]);
                    r.SetField("协议结束时间", row["TimeEnd"]);
                    string strAppState = "";
                    // applyAuditState sits in a string column, so it is converted back to int.
                    // Codes other than 4, 5, 0, -2 and 1 leave the application state blank.
                    int appState = Convert.ToInt32(row["applyAuditState"]);
                    switch (appState)
                    {
                        case 4:
                            strAppState = "待审核";
                            break;
                        case 5:
                            strAppState = "审核中";
                            break;
                        case 0:
                            strAppState = "未提交";
                            break;
                        case -2:
                            strAppState = "已取消提交";
                            break;
                        case 1:
                            strAppState = "通过";
                            break;
                    }
                    r.SetField("申请状态", strAppState);
                    //审核状态
                    switch (row["AuditState"] == DBNull.Value ? 0 : row.Field<int>("AuditState"))
                    {
                        case 4:
                            row["AuditStateText"] = "实施中";
                            break;
                        case 5:
                            row["AuditStateText"] = "审核中";
                            break;
                        case 0:
                            row["AuditStateText"] = "实施中";
                            break;
                        case -2:
                            row["AuditStateText"] = "实施中";
                            break;
                        case 1:
                            row["AuditStateText"] = "通过";
                            break;
                        default:
                            row["AuditStateText"] = "";
                            break;
                    }
                    // Implementation state is shown only for applications that have passed (state
                    // 1). Every other application is reported as not started, whatever its
                    // AuditState.
                    if (appState != 1)
                    {
                        r.SetField("实施状态", "未开始");
                    }
                    else
                    {
                        r.SetField("实施状态", row["AuditStateText"]);

                    }
                    //总评
                    string Status = "";
                    // IFQualified is boxed, so anything that is not an int, including DBNull, maps
                    // to -1 and reads as not yet evaluated. Codes 1 to 4 all read as qualified,
                    // and 5 reads as not qualified.
                    object obj = row["IFQualified"];
                    switch (obj is int ? (int)obj : -1)
                    {
                        case 1:
                            Status = "合格";
                            break;
                        case 2:
                            Status = "合格";
                            break;
                        case 3:
                            Status = "合格";
                            break;
                        case 4:
                            Status = "合格";
                            break;
                        case 5:
                            Status = "未合格";
                            break;
                        default:
                            Status = "暂未评价";
                            break;
                    }
                    if (CustomerToken != "nettrmp.app.customer.gqsh")
                    {
                        r.SetField("总评", Status);
                        r.SetField("总评_师父对徒弟评价得分", row["MasterAppraiseScore"]);
                        r.SetField("总评_单位评价得分", row["CompanyrAppraiseScore"]);
                    }
                    else
                    {
                        string DelayStr = string.Empty;
                        //延期
                        var DelayCount = Convert.ToInt32(row["DelayCount"]);

                        var SArStageStatus = Convert.ToInt32(row["StageStatus"]);
                        var MasterNum = Convert.ToInt32(row["MasterNum"]);
                        // No fully submitted plan gives "not fed back". A count equal to the row's
                        // Periods gives "completed", with the delay count appended when it is
                        // non-zero. Otherwise the text shows submitted/total: 2 of 5 with no delay
                        // gives "反馈中（2/5）", and a delay switches to the delayed wording with the
                        // same figures.
                        if (SArStageStatus == 0)
                        {
                            DelayStr = "未反馈";
                        }
                        else if (SArStageStatus == Convert.ToInt32(row["Periods"]))
                        {
                            DelayStr = DelayCount == 0 ? "已完成" : "已完成有延期（" + DelayCount + "）";
                        }
                        else
                        {
                            DelayStr = DelayCount == 0 ? $"反馈中（{SArStageStatus}/{MasterNum}）" : $"反馈延期中（{SArStageStatus}/{MasterNum}）";
                        }
                        r.SetField("反馈状态", DelayStr);
                    }
                    this.TableValue.Rows.Add(r);

                }
            }


            return true;
        }



        /// <summary>
        /// 获取20230308新增延期反馈数据
        /// </summary>
        /// <param name="planData"></param>
        /// <param name="toke"></param>
        /// <returns></returns>
        public string GetDelayCount(List<TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo> planData, string toke)
        {
            // Returns "1" as soon as one plan is found late and "0" otherwise, including for an
            // empty list, so the result is a flag rather than a total. For each plan, the first
            // TdTraMSRecord found by plan ID supplies the sign date; with no record, the current
            // time is used.
            DateTime dateTimeNow = DateTime.Now;
            int DelayStr = 0;
            foreach (var item in planData)
            {
                var MSRecord = TdTraMSRecord.Search<TortaVia.NetTrmp.TrainPlan.Model.Apprentice.TdTraMSRecord>(toke, null, item.ID, null, null, null, null, null).FirstOrDefault();
                DateTime SignDate = MSRecord?.AddTime ?? dateTimeNow;
                // TotalDays is fractional, so 14.5 days past TimeEnd counts as late but exactly 14
                // does not. A plan ending on day 1 whose record was added on day 20 is 19 days
                // late and counts.
                if ((SignDate - item.TimeEnd).TotalDays > 14)
                {
                    DelayStr++;
                    break;
                }
            }
            return DelayStr.ToString();
        }
    }
}
