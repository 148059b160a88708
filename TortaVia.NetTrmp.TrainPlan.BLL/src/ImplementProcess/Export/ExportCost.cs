/*
 * Builds a four-column table of the budget entries for one training program, fetching only entries
 * whose DelSign is 0, and stores it in the inherited TableValue for the export.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.Office.Excel;
using System;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Export
{
    /// <summary>
    /// 导出年度补助明细
    /// </summary>
    public class ExportCost : Office.Excel.Export
    {
        public string CustomerToken { get; set; }
        public Guid TrainingProgramIds { get; set; }
        protected override bool PrepareData()
        {
            TableValue = new System.Data.DataTable();


            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("费用类型");
            TableValue.Columns.Add("费用金额");
            TableValue.Columns.Add("备注");

            // TrainingProgramIds holds a single Guid, and the search is limited to that program's
            // entries with DelSign 0.
            var budgets = TrainingBudget.Search<Model.ImplementProcess.TrainingBudget>(CustomerToken, TrainingProgramId: TrainingProgramIds, DelSign: 0);
            int i = 0;
            foreach (var item in budgets)
            {
                // The counter is incremented before it is written, so the sequence numbers start
                // at 1.
                i++;
                var row = TableValue.NewRow();
                row.SetField("序号", i);
                // The cost type name is looked up once per row, and CostTypeId must have a value,
                // because reading Value on an empty nullable throws InvalidOperationException.
                row.SetField("费用类型", TortaVia.NetTrmp.TrainPlan.BLL.Common.CostType.GetModel(CustomerToken, item.CostTypeId.Value).Name);
                row.SetField("费用金额", item.Cost);
                row.SetField("备注", item.Remark);
                TableValue.Rows.Add(row);
            }
            return true;
        }
    }

}
