/*
 * Turns a list of year-plan rows into a flat table for export. The caller sets planYearTable, and
 * PrepareData, which overrides the Export base, builds TableValue with one numbered row per item.
 * Names, term counts, completion figures and cost are copied from item properties as they are. The
 * descriptive fields are fetched by node name through GetValueByXmlNodeName. Nothing is filtered
 * or sorted, so the rows keep the list's order.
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
    /// <summary>
    /// 年度计划明细
    /// </summary>
    public class ExportPlanYear : Export
    {
        /// <summary>
        /// The input rows. This must be assigned before PrepareData runs, because the loop
        /// enumerates it directly and a null list throws NullReferenceException. An empty list
        /// yields a table with headers and no rows.
        /// </summary>
        public List<PlanyearSearch.planYearTable> planYearTable
        {
            get; set;
        }
        protected override bool PrepareData()
        {

            // A fresh table is built on each call, so running PrepareData twice does not append
            // duplicate rows. Columns added by name alone are of type string, so the numeric
            // values set below are stored in string form.
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("计划名称");
            TableValue.Columns.Add("申报单位");
            TableValue.Columns.Add("三支队伍");
            TableValue.Columns.Add("培训类别");
            TableValue.Columns.Add("专业分类");
            TableValue.Columns.Add("培训分类");
            TableValue.Columns.Add("培训方式");
            TableValue.Columns.Add("培训对象");
            TableValue.Columns.Add("培训目的");
            TableValue.Columns.Add("培训内容");
            TableValue.Columns.Add("办班月份");
            TableValue.Columns.Add("项目负责人");
            TableValue.Columns.Add("实施负责人");
            TableValue.Columns.Add("联系电话");
            TableValue.Columns.Add("办班总人数");
            TableValue.Columns.Add("分公司人数");
            TableValue.Columns.Add("有限人数");
            TableValue.Columns.Add("计划总期数");
            TableValue.Columns.Add("实际完成期数");
            TableValue.Columns.Add("实际完成率");
            TableValue.Columns.Add("计划培训人数");
            TableValue.Columns.Add("实际培训人数");
            TableValue.Columns.Add("计划课时数");
            TableValue.Columns.Add("实际课时数");
            TableValue.Columns.Add("计划费用");

            // The serial number is bumped before each row is written, so three items are numbered
            // 1, 2, 3.
            int index = 0;
            foreach (var item in planYearTable)
            {
                index++;
                DataRow tableRow = TableValue.NewRow();
                tableRow.SetField("序号", index);
                tableRow.SetField("计划名称", item.planYearName);
                tableRow.SetField("申报单位", item.companyName);
                // From here these columns are not item properties; each is looked up by a node
                // name that differs from its header, e.g. 三支队伍 is read from Three_Teams and 培训类别
                // from TrainingCategory.
                tableRow.SetField("三支队伍", item.GetValueByXmlNodeName("Three_Teams"));
                tableRow.SetField("培训类别", item.GetValueByXmlNodeName("TrainingCategory"));
                tableRow.SetField("专业分类", item.GetValueByXmlNodeName("Major_Type"));
                tableRow.SetField("培训分类", item.GetValueByXmlNodeName("Training_Class"));
                tableRow.SetField("培训方式", item.GetValueByXmlNodeName("TrainingMethods"));
                tableRow.SetField("培训对象", item.GetValueByXmlNodeName("Trainee"));
                tableRow.SetField("培训目的", item.GetValueByXmlNodeName("Purpose"));
                tableRow.SetField("培训内容", item.GetValueByXmlNodeName("Content"));
                tableRow.SetField("办班月份", item.GetValueByXmlNodeName("PlanTime"));
                tableRow.SetField("项目负责人", item.PlanChargerName);
                tableRow.SetField("实施负责人", item.ClassManagerName);
                tableRow.SetField("联系电话", item.GetValueByXmlNodeName("ChargerPhone"));
                tableRow.SetField("办班总人数", item.GetValueByXmlNodeName("ClassNumber"));
                tableRow.SetField("分公司人数", item.GetValueByXmlNodeName("MaxCountTrainee"));
                tableRow.SetField("有限人数", item.GetValueByXmlNodeName("MinCountTrainee"));
                tableRow.SetField("计划总期数", item.countTerm);
                tableRow.SetField("实际完成期数", item.completePlanStages);
                tableRow.SetField("实际完成率", item.completePlanPercent);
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
