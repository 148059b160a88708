/*
 * Builds the per-organisation summary table for export from planYearTableGroup rows. PrepareData,
 * which overrides Export, creates TableValue and adds one numbered row per group, copying counts,
 * rates, class hours and cost straight from each item.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Office.Excel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System.Collections.Generic;
using System.Data;
using static TortaVia.NetTrmp.TrainPlan.BLL.PlanyearSearch;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    public class ExportPlanYearCompany : Export
    {
        /// <summary>
        /// This must be set before PrepareData runs: a null list throws when it is enumerated, and
        /// an empty one gives headers only.
        /// </summary>
        public List<PlanyearSearch.planYearTableGroup> planYearTable { get; set; }

        protected override bool PrepareData()
        {
            // The table is recreated on each call, so repeated PrepareData runs replace the table
            // rather than extend it. Columns added by name only hold string values.
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("机构名称");
            TableValue.Columns.Add("机构Id");
            TableValue.Columns.Add("总计划数");
            TableValue.Columns.Add("计划总期数");
            TableValue.Columns.Add("实际完成期数");
            TableValue.Columns.Add("实际完成率");
            TableValue.Columns.Add("计划取消率");
            TableValue.Columns.Add("计划培训人数");
            TableValue.Columns.Add("实际培训人数");
            TableValue.Columns.Add("计划课时数");
            TableValue.Columns.Add("实际课时数");
            TableValue.Columns.Add("计划费用");

            // Rows are numbered from 1 in list order. No sorting or grouping happens here, so
            // groups appear exactly as supplied.
            int index = 0;
            foreach (var item in planYearTable)
            {
                index++;
                DataRow tableRow = TableValue.NewRow();
                tableRow.SetField("序号", index);
                tableRow.SetField("机构名称", item.companyName);
                tableRow.SetField("总计划数", item.planCount);
                tableRow.SetField("计划总期数", item.countTerm);
                tableRow.SetField("实际完成期数", item.completePlanStages);
                // Completion and cancellation rates are copied as given; no percentage is computed
                // here.
                tableRow.SetField("实际完成率", item.completePlanPercent);
                tableRow.SetField("计划取消率", item.cancelPlanPercent);
                tableRow.SetField("计划培训人数", item.maxCountTraine);
                tableRow.SetField("实际培训人数", item.trainUserCount);
                tableRow.SetField("计划课时数", item.countClassHour);
                tableRow.SetField("实际课时数", item.trainClassCount);
                tableRow.SetField("计划费用", item.budgetCost);
                TableValue.Rows.Add(tableRow);

            }

            return true;
        }
    }
}
