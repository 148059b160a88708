/*
 * ExportCompanyData, nested in the otherwise empty QueryExportData, turns a caller-supplied list
 * of per-company QueryOutPlan summaries into an export table with one row per entry, in list
 * order. No totals are calculated here; the values are copied as given, and only a percent sign is
 * appended to the completion rate. ResultNew holds the completion count, actual cost and training
 * days under the same names and types as QueryOutPlan.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using TortaVia.Office.Excel;
using System.Data;

using System.Collections.Generic;
using TortaVia.Logger;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew
{
    /// <summary>
    /// 查询统计数据
    /// </summary>
    public  class QueryExportData
    {
        public QueryExportData()
        {
        }

        /// <summary>
        /// queryOutPlans must be assigned before export, because PrepareData iterates it without a
        /// null check.
        /// </summary>
        public class ExportCompanyData : Export
        {
            public List<QueryOutPlan> queryOutPlans { get; set; }
            
            protected override bool PrepareData()
            {

                // The table is rebuilt on each call, so repeated exports do not accumulate rows.
                TableValue = new DataTable();

                TableValue.Columns.Add("序号");
                TableValue.Columns.Add("机构名称");

                TableValue.Columns.Add("外出申请数");
                TableValue.Columns.Add("外出结业数");
                TableValue.Columns.Add("实际完成率");
                TableValue.Columns.Add("预算费用");
                TableValue.Columns.Add("实际费用");
                TableValue.Columns.Add("实际培训天数");


                // The row number counts from 1 in list order.
                int x = 0;
                foreach (var item in queryOutPlans)
                {
                    x++;

                    DataRow dr = TableValue.NewRow();
                    dr.SetField("序号", x);
                    dr.SetField("机构名称", item.CompanyName);
                    dr.SetField("外出申请数", item.TrainingApplicationNum);
                    dr.SetField("外出结业数", item.ActualCompletionNum);
                    // The rate is not multiplied by 100, so a stored value of 85.5 prints as
                    // "85.5%" and 0.855 prints as "0.855%".
                    dr.SetField("实际完成率", item.CompletionRateing+"%");
                    dr.SetField("预算费用", item.CostBudgeting);
                    dr.SetField("实际费用", item.ActualCost);
                    dr.SetField("实际培训天数", item.TranOutDay);
                    
                    TableValue.Rows.Add(dr);
                }
                return true;
            }
        }
    }
    /// <summary>
    /// One summary per company. CompanyID is carried along but is not written to the export table.
    /// </summary>
    public class QueryOutPlan {

        //机构名称   外出申请数  外出结业数   实际完成率(%)  预算费用  实际费用  实际培训天数

        /// <summary>
        /// 机构名称
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 机构ID
        /// </summary>
        public string CompanyID { get; set; }
        /// <summary>
        /// 外出申请数
        /// </summary>
        public int TrainingApplicationNum { get; set; }
        /// <summary>
        /// 外出结业数
        /// </summary>
        public int ActualCompletionNum { get; set; }
        /// <summary>
        /// 实际完成率
        /// </summary>
        public decimal CompletionRateing { get; set; }
        /// <summary>
        /// 费用预算
        /// </summary>
        public decimal CostBudgeting { get; set; }
        /// <summary>
        /// 实际费用
        /// </summary>
        public decimal ActualCost { get; set; }
        /// <summary>
        /// 实际培训天数
        /// </summary>
        public int TranOutDay { get; set; }
    }

    /// <summary>
    /// This type has the same three property names and types as the matching fields on
    /// QueryOutPlan.
    /// </summary>
    public class ResultNew
    {

        /// <summary>
        /// 外出结业数
        /// </summary>
        public int ActualCompletionNum { get; set; }

        /// <summary>
        /// 实际费用
        /// </summary>
        public decimal ActualCost { get; set; }

        /// <summary>
        /// 实际培训天数
        /// </summary>
        public int TranOutDay { get; set; }

    }
}
