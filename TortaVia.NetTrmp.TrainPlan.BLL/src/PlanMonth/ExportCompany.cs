/*
 * Fills the inherited TableValue with one statistics row per host organization for the monthly
 * training plan export. PrepareData loads the year's plan detail rows and narrows them by the
 * filter properties. It then reads five classification values from each row's XML and filters on
 * those too. Next it lists the caller's organization and its active sub-organizations. For each
 * one it builds a PlanMonthStatistics from the plans it hosts, the implementation rows from
 * GetImplementNum, and one RestsCost search per plan. The results are sorted by a property named
 * at run time and written out as numbered rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.Office.Excel;
using DetailAllInfo = TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth.DetailAllInfo;
using PlanCost = TortaVia.NetTrmp.TrainPlan.BLL.PlanCost;
using RestsCost = TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
    /// <summary>
    /// 按各承办机构统计情况Excel模型
    /// </summary>
    public class ExportCompany : Export
    {
        #region Model
        /// <summary>
        /// Filter and sort inputs that PrepareData only reads, so each must be set before it runs.
        /// The XML-value filters (MajorType, TeachForm, TrainForm, TrainType, EvaluationMode) are
        /// skipped when null or blank. ModelCode, ApplicationStatus, ProjectSource and MonthValue
        /// are skipped only for their listed "all" value or an empty string.
        /// </summary>
        private string _CustomerToken;
        private string _CompanyId;
        private string _SrchText;
        private int _Yearinfo;
        private string _ModelCode;
        /// <summary>
        /// Guid.Empty turns off the level-plan filter; any other value keeps only plans with
        /// exactly this LevelPlanId.
        /// </summary>
        private Guid _LevelPlanId;
        /// <summary>
        /// Recognised texts are "所有" (all), "已完成", "未完成" and "已取消"; see the mapping in PrepareData.
        /// </summary>
        private string _ApplicationStatus;
        private string _ProjectSource;
        /// <summary>
        /// "0" or an empty string means every month; otherwise a comma-separated list of month
        /// numbers such as "3,4".
        /// </summary>
        private string _MonthValue;
        private string _MajorType;
        private string _TeachForm;
        private string _TrainForm;
        private string _TrainType;
        private string _EvaluationMode;
        /// <summary>
        /// Name of a PlanMonthStatistics property, for example TotalPlansNum, whose value orders
        /// the output rows.
        /// </summary>
        private string _SortField1s;
        /// <summary>
        /// Only the exact text "descend" sorts descending; any other value, null included, sorts
        /// ascending.
        /// </summary>
        private string _SortType;



        /// <summary>
        /// CustomerToken
        /// </summary>
        public string CustomerToken
        {
            set { _CustomerToken = value; }
            get { return _CustomerToken; }
        }

        /// <summary>
        /// CompanyId
        /// </summary>
        public string CompanyId
        {
            set { _CompanyId = value; }
            get { return _CompanyId; }
        }

        /// <summary>
        /// SrchText 搜索条件
        /// </summary>
        public string SrchText
        {
            set { _SrchText = value; }
            get { return _SrchText; }
        }

        /// <summary>
        /// Yearinfo 年份
        /// </summary>
        public int Yearinfo
        {
            set { _Yearinfo = value; }
            get { return _Yearinfo; }
        }

        /// <summary>
        /// ModelCode 计划类型
        /// </summary>
        public string ModelCode
        {
            set { _ModelCode = value; }
            get { return _ModelCode; }
        }

        /// <summary>
        /// LevelPlanId
        /// </summary>
        public Guid LevelPlanId
        {
            set { _LevelPlanId = value; }
            get { return _LevelPlanId; }
        }

        /// <summary>
        /// ApplicationStatus
        /// </summary>
        public string ApplicationStatus
        {
            set { _ApplicationStatus = value; }
            get { return _ApplicationStatus; }
        }

        /// <summary>
        /// ProjectSource
        /// </summary>
        public string ProjectSource
        {
            set { _ProjectSource = value; }
            get { return _ProjectSource; }
        }

        /// <summary>
        /// Month
        /// </summary>
        public string MonthValue
        {
            set { _MonthValue = value; }
            get { return _MonthValue; }
        }

        /// <summary>
        /// MajorType
        /// </summary>
        public string MajorType
        {
            set { _MajorType = value; }
            get { return _MajorType; }
        }

        /// <summary>
        /// TeachForm
        /// </summary>
        public string TeachForm
        {
            set { _TeachForm = value; }
            get { return _TeachForm; }
        }

        /// <summary>
        /// TrainForm
        /// </summary>
        public string TrainForm
        {
            set { _TrainForm = value; }
            get { return _TrainForm; }
        }

        /// <summary>
        /// TrainType
        /// </summary>
        public string TrainType
        {
            set { _TrainType = value; }
            get { return _TrainType; }
        }

        /// <summary>
        /// EvaluationMode
        /// </summary>
        public string EvaluationMode
        {
            set { _EvaluationMode = value; }
            get { return _EvaluationMode; }
        }

        /// <summary>
        /// SortField1
        /// </summary>
        public string SortField1s
        {
            set { _SortField1s = value; }
            get { return _SortField1s; }
        }

        /// <summary>
        /// SortType
        /// </summary>
        public string SortType
        {
            set { _SortType = value; }
            get { return _SortType; }
        }

        /// <summary>
        /// 按各承办机构统计实体类
        /// </summary>
        private class PlanMonthStatistics
        {
            /// <summary>
            /// 承办机构id
            /// </summary>
            public string CompanyId { get; set; }
            /// <summary>
            /// 承办机构名称
            /// </summary>
            public string CompanyName { get; set; }
            /// <summary>
            /// 总计划数
            /// </summary>
            public int TotalPlansNum { get; set; }
            /// <summary>
            /// 实际完成数
            /// </summary>
            public int CompletedNum { get; set; }
            /// <summary>
            /// 实际完成率
            /// </summary>
            public double ActualCompletion { get; set; }
            /// <summary>
            /// 变更率
            /// </summary>
            public double ChangeRate { get; set; }
            /// <summary>
            /// 取消率
            /// </summary>
            public double CancellationRate { get; set; }
            /// <summary>
            /// 计划培训人数
            /// </summary>
            public int PlanTrainingNum { get; set; }
            /// <summary>
            /// 实际培训人数
            /// </summary>
            public int PracticalTrainingNum { get; set; }
            /// <summary>
            /// 计划课时数
            /// </summary>
            public double PlanClassHoursNum { get; set; }
            /// <summary>
            /// 实际课时数
            /// </summary>
            public double ActualClassHours { get; set; }
            /// <summary>
            /// 计划费用数
            /// </summary>
            public double PlanningCostsNum { get; set; }
            /// <summary>
            /// 实际费用数
            /// </summary>
            public double ActualCost { get; set; }
        }

        /// <summary>
        /// 机构模型
        /// </summary>
        private class CompanyModel
        {
            /// <summary>
            /// 组织机构ID
            /// </summary>
            public string Id { get; set; }
            /// <summary>
            /// 组织机构名称
            /// </summary>
            public string Name { get; set; }
        }
        #endregion

        /// <summary>
        /// 准备数据
        /// </summary>
        /// <returns>是否成功</returns>
        protected override bool PrepareData()
        {
            // A new table is created on each call, so rows from an earlier run are dropped. The
            // column names added here are the keys SetField uses when the rows are written at the
            // end.
            TableValue = new System.Data.DataTable();
            TableValue.Columns.Add(new DataColumn("序号"));
            TableValue.Columns.Add(new DataColumn("机构名称"));
            TableValue.Columns.Add(new DataColumn("总计划数"));
            TableValue.Columns.Add(new DataColumn("实际完成数"));
            TableValue.Columns.Add(new DataColumn("实际完成率"));
            TableValue.Columns.Add(new DataColumn("变更率"));
            TableValue.Columns.Add(new DataColumn("取消率"));
            TableValue.Columns.Add(new DataColumn("计划培训人数"));
            TableValue.Columns.Add(new DataColumn("实际培训人数"));
            TableValue.Columns.Add(new DataColumn("计划课时数"));
            TableValue.Columns.Add(new DataColumn("实际课时数"));
            TableValue.Columns.Add(new DataColumn("计划费用数"));
            TableValue.Columns.Add(new DataColumn("实际费用数"));
            // Loads every plan detail row for the token and year. Each filter below narrows this
            // list in memory and materialises a new list.
            List<DetailAllInfo.DetailAllInfoWithImp> detailAllInfos = DetailAllInfo.GetImpList<DetailAllInfo.DetailAllInfoWithImp>(CustomerToken, Yearinfo).ToList();

            ///按照计划类别查询 -1或者空是查询全部
            if (ModelCode != "-1" && ModelCode != "")
            {
                // Only "-1" and the empty string skip this filter; any other value, null included,
                // keeps rows whose CompanyType equals it.
                detailAllInfos = detailAllInfos.Where(p => p.CompanyType == ModelCode).ToList();
            }
            if (LevelPlanId != Guid.Empty)
            {
                detailAllInfos = detailAllInfos.Where(p => p.LevelPlanId == LevelPlanId).ToList();
            }

            ///按照申报状态查询 所有或者空是查询全部
            if (ApplicationStatus != "所有" && ApplicationStatus != "")
            {
                // -10 is a marker for "not completed". Any status text other than the three cases
                // below also leaves it at -10, so unknown texts take the same branch as "未完成".
                int ImpAuditState = -10;
                switch (ApplicationStatus)
                {
                    case "已完成":
                        ImpAuditState = 1;
                        break;
                    case "未完成":
                        ImpAuditState = -10;
                        break;
                    case "已取消":
                        ImpAuditState = 3;
                        break;
                }
                if (ImpAuditState != -10)
                {
                    detailAllInfos = detailAllInfos.Where(p => p.ImpAuditState == ImpAuditState).ToList();
                }
                else
                {
                    // "Not completed" keeps every state except 1 (completed, from "已完成") and 3
                    // (cancelled, from "已取消").
                    detailAllInfos = detailAllInfos.Where(p => p.ImpAuditState != 1 && p.ImpAuditState != 3).ToList();
                }

            }
            ///按照计划来源查询 所有或者空是查询全部
            if (ProjectSource != "所有" && ProjectSource != "")
            {
                // "原始填报" keeps rows with no AMCType; any other source text keeps only rows that
                // carry an AMCType.
                if (ProjectSource == "原始填报")
                {
                    detailAllInfos = detailAllInfos.Where(p => p.AMCType == null).ToList();
                }
                else
                {
                    detailAllInfos = detailAllInfos.Where(p => p.AMCType != null).ToList();
                }
            }
            ///月份查询 所有或者空是查询全部
            if (MonthValue != "0" && MonthValue != "")
            {
                // Example: "3,4" becomes [3, 4] and keeps rows whose MonthInfo is 3 or 4. A piece
                // that is not an integer makes int.Parse throw FormatException, which ends the
                // export.
                string[] segment = MonthValue.Trim().Split(',');
                int[] monthValueTypeNum = Array.ConvertAll<string, int>(segment, int.Parse);

                detailAllInfos = detailAllInfos.Where(p => monthValueTypeNum.Contains(p.MonthInfo)).ToList();
            }

            // Keeps only the fields the statistics use and reads the five classification values
            // from each row's XML once, so the filters below compare plain strings.
            var tAllData = detailAllInfos.Select(t => new
            {
                t.PlanMonthDetailId,
                t.HostUnitID,
                t.ImpAuditState,
                t.AMCType,
                t.MaxCountTrainee,
                t.CountClassHour,
                t.CountTerm,
                t.ExpenseTotal,
                t.SrcID,
                TrainType = t.GetValueByXmlNodeName("TrainType"),
                MajorType = t.GetValueByXmlNodeName("MajorType"),
                TrainForm = t.GetValueByXmlNodeName("TrainForm"),
                TeachForm = t.GetValueByXmlNodeName("TeachForm"),
                EvaluationMode = t.GetValueByXmlNodeName("EvaluationMode"),
            }).ToList();

            // Each of these five filters is skipped when its property is null or whitespace;
            // otherwise it needs an exact, case-sensitive string match.
            if (!string.IsNullOrWhiteSpace(MajorType))
            {
                tAllData = tAllData.Where(p => p.MajorType == MajorType).ToList();
            }
            if (!string.IsNullOrWhiteSpace(TeachForm))
            {
                tAllData = tAllData.Where(p => p.TeachForm == TeachForm).ToList();
            }
            if (!string.IsNullOrWhiteSpace(TrainForm))
            {
                tAllData = tAllData.Where(p => p.TrainForm == TrainForm).ToList();
            }
            if (!string.IsNullOrWhiteSpace(TrainType))
            {
                tAllData = tAllData.Where(p => p.TrainType == TrainType).ToList();
            }
            if (!string.IsNullOrWhiteSpace(EvaluationMode))
            {
                tAllData = tAllData.Where(p => p.EvaluationMode == EvaluationMode).ToList();
            }

            // Ids of the plans that passed every filter. Implementation rows are counted only when
            // their PMID is in this array, so actual figures follow the same filters as planned
            // ones.
            Guid[] detailId = new Guid[tAllData.Count];
            for (int i = 0; i < tAllData.Count; i++)
            {
                detailId[i] = tAllData[i].PlanMonthDetailId;
            }
            // Active sub-organizations under the caller's organization, reduced to id and name.
            var company = NetTrmp.Common.BLL.Company.GetActiveSubCompanys(CompanyId).AsEnumerable().Select(t => new { Id = t.ID, t.Name })
                .ToList();

            List<CompanyModel> companyModels = new List<CompanyModel>();
            //如果是本级管理员
            CompanyModel companyModel;
            // With no sub-organizations, only the caller's own organization is reported, named
            // from the cached company model.
            if (company.Count == 0)
            {
                companyModel = new CompanyModel();
                companyModel.Id = CompanyId;
                companyModel.Name = NetTrmp.Common.BLL.Company.GetModelByCache(CompanyId).Name;
                companyModels.Add(companyModel);
            }
            else //如果是上级管理员
            {
                // The caller's own organization is added once, on the first pass, ahead of the
                // first sub-organization. For CompanyId A with subs B and C the list is [A, B, C].
                for (int i = 0; i < company.Count; i++)
                {
                    companyModel = new CompanyModel();
                    //加上管理的本级
                    if (i == 0)
                    {
                        companyModel.Id = CompanyId;
                        companyModel.Name = NetTrmp.Common.BLL.Company.GetModelByCache(CompanyId).Name;
                        companyModels.Add(companyModel);
                    }
                    companyModel = new CompanyModel();
                    companyModel.Id = company[i].Id;
                    companyModel.Name = company[i].Name;
                    companyModels.Add(companyModel);
                }
            }
            ///查询条件筛选
            if (!string.IsNullOrWhiteSpace(SrchText))
            {
                // Filters organizations, not plans: String.Contains is an ordinal, case-sensitive
                // substring test on the name.
                companyModels = companyModels.Where(p => p.Name.Contains(SrchText)).ToList();
            }


            // Implementation rows for the token, typed from their DataRow columns. Field<T> for
            // the value types used here throws InvalidCastException if a column holds DBNull.
            var planNumber = DetailAllInfo.GetImplementNum(CustomerToken)
                .AsEnumerable().Select(t => new
                {
                    AuditState = t.Field<int>("AuditState"),
                    PMID = t.Field<Guid>("PMID"),
                    ImpId = t.Field<Guid>("ImpId"),
                    HostUnitID = t.Field<string>("HostUnitID"),
                    CountClassHour = t.Field<decimal>("CountClassHour"),
                    Cost = t.Field<decimal>("Cost"),
                    PlanNum = t.Field<int>("planNum")
                }).ToList();


            // One PlanMonthStatistics per listed organization, in list order, including
            // organizations that end up with no plans.
            List<PlanMonthStatistics> exports = new List<PlanMonthStatistics>();
            foreach (CompanyModel item in companyModels)
            {
                // A plan belongs to an organization when HostUnitID equals its id or starts with
                // the id plus a colon. For id "A1", both "A1" and "A1:x" match but "A10" does not.
                var tCompanydata = tAllData.Where(p => p.HostUnitID == item.Id || (p.HostUnitID.StartsWith(item.Id + ":"))).ToList();
                // Implementation rows use the same host match and must also point to a filtered
                // plan through PMID.
                var plandata = planNumber.Where(p => (p.HostUnitID == item.Id || p.HostUnitID.StartsWith(item.Id + ":")) && detailId.Contains(p.PMID)).ToList();
                PlanMonthStatistics export = new PlanMonthStatistics();
                export.CompanyId = item.Id;
                export.CompanyName = item.Name;

                ///总计划数统计
                export.TotalPlansNum = tCompanydata.Count;
                ///实际完成数
                int count = tCompanydata.Count(a => a.ImpAuditState == 1);
                export.CompletedNum = count;
                ///实际完成率
                if (tCompanydata.Count > 0)
                {
                    // Completion is a percentage rounded to two decimals: 3 completed of 8 plans
                    // gives 3 / 8 * 100 = 37.5. The guard keeps an organization with no plans at 0
                    // instead of dividing by a zero count.
                    export.ActualCompletion = Math.Round((Convert.ToDouble(((Convert.ToDouble(count) / tCompanydata.Count) * 100).ToString())), 2);
                }
                else
                {
                    export.ActualCompletion = 0;
                }
                ///变更率
                if (tCompanydata.Count > 0)
                {
                    // Share of the organization's plans whose AMCType is "M", computed the same
                    // way; 2 of 8 gives 25.
                    export.ChangeRate = Math.Round((Convert.ToDouble(((Convert.ToDouble(tCompanydata.Where(p => p.AMCType == "M").ToList().Count()) / tCompanydata.Count) * 100).ToString())), 2);
                }
                else
                {
                    export.ChangeRate = 0;
                }
                ///取消率
                if (tCompanydata.Count > 0)
                {
                    // Share with AMCType "C"; 1 of 3 gives 33.333…, which rounds to 33.33.
                    export.CancellationRate = Math.Round((Convert.ToDouble(((Convert.ToDouble(tCompanydata.Where(p => p.AMCType == "C").ToList().Count()) / tCompanydata.Count) * 100).ToString())), 2);
                }
                else
                {
                    export.CancellationRate = 0;
                }
                ///计划培训人数
                export.PlanTrainingNum = tCompanydata.Sum(p => p.MaxCountTrainee);

                // Actual figures come from the implementation rows, not from the plans. They are
                // forced to 0 whenever the organization has no filtered plans.
                if (tCompanydata.Count == 0)
                {
                    export.PracticalTrainingNum = 0;
                }
                else
                {
                    ///实际培训人数
                    export.PracticalTrainingNum = plandata.Sum(p => p.PlanNum);
                }

                ///计划课时数
                export.PlanClassHoursNum = Math.Round(Convert.ToDouble(tCompanydata.Sum(P => P.CountClassHour * P.CountTerm)));
                // Planned hours above multiply each plan's CountClassHour by CountTerm (1.5 × 3 =
                // 4.5) and round to a whole number. Math.Round defaults to round-half-to-even, so
                // 4.5 becomes 4. Actual hours sum the implementation rows' CountClassHour and
                // round the same way.
                if (tCompanydata.Count == 0)
                {
                    export.ActualClassHours = 0;
                }
                else
                {
                    ///实际课时数
                    export.ActualClassHours = Math.Round(Convert.ToDouble(plandata.Sum(p => p.CountClassHour)));
                }
                // Planned cost is not taken from the plan row. It is summed from the RestsCost
                // records tied to each plan's SrcID, with one search per plan, so the number of
                // searches grows with the plans an organization hosts.
                decimal countRestFees = 0;
                foreach (var plan in tCompanydata)
                {
                    // Passes the token, the year, the PlanMonth module id and the plan's SrcID;
                    // the remaining positions are null or 0.
                    var restsCost = PlanCost.RestsCost.Search<RestsCost>(CustomerToken,
                       null,
                       Yearinfo,
                       (int)Model.Enums.MoudleId.PlanMonth,
                       plan.SrcID,
                       null,
                       null,
                       null,
                       null,
                       0,
                       null,
                       null,
                       null,
                       null,
                       null).ToList();
                    // Adds the OneCost of every record the search returned; a plan with no records
                    // adds nothing.
                    countRestFees += restsCost.Sum(p => p.OneCost);
                }

                ///计划费用数
                export.PlanningCostsNum = Math.Round(Convert.ToDouble(countRestFees));

                // Actual cost sums Cost over the matched implementation rows and is rounded to a
                // whole number like the planned cost.
                if (tCompanydata.Count == 0)
                {
                    ///实际费用数
                    export.ActualCost = 0;
                }
                else
                {
                    ///实际费用数
                    export.ActualCost = Math.Round(Convert.ToDouble(plandata.Sum(p => p.Cost)));
                }
                exports.Add(export);
            }


            // Sorts the typed statistics before they are turned into text. LINQ ordering is
            // stable, so ties keep the own-organization-first list order.
            if (SortType == "descend")
            {
                exports = exports.OrderByDescending(r => ClassExtend.GetPropertyValue(r, SortField1s)).ToList();
            }
            else
            {
                exports = exports.OrderBy(r => ClassExtend.GetPropertyValue(r, SortField1s)).ToList();
            }
            if (exports != null)
            {
                // Sequence numbers are assigned after sorting and start at 1, so they follow the
                // chosen order rather than the organization list.
                int i = 0;
                foreach (var r in exports)
                {
                    i++;
                    DataRow row = TableValue.NewRow();
                    row.SetField("序号", i);
                    row.SetField("机构名称", r.CompanyName);
                    row.SetField("总计划数", r.TotalPlansNum);
                    row.SetField("实际完成数", r.CompletedNum);
                    // Rates are already rounded and are written as text with a percent sign, so
                    // 37.5 becomes "37.5%".
                    row.SetField("实际完成率", Math.Round(r.ActualCompletion, 2) + "%");
                    row.SetField("变更率", Math.Round(r.ChangeRate, 2) + "%");
                    row.SetField("取消率", Math.Round(r.CancellationRate, 2) + "%");
                    row.SetField("计划培训人数", r.PlanTrainingNum);
                    row.SetField("实际培训人数", r.PracticalTrainingNum);
                    row.SetField("计划课时数", r.PlanClassHoursNum);
                    row.SetField("实际课时数", r.ActualClassHours);
                    row.SetField("计划费用数", r.PlanningCostsNum);
                    row.SetField("实际费用数", r.ActualCost);
                    TableValue.Rows.Add(row);
                }
            }
            // Returns true on every path that completes; errors such as a bad month list reach the
            // caller as exceptions, not as false.
            return true;
        }
    }
}
