/*
 * Exports plan-year details and, after the base class has written its rows, appends columns for
 * project code, organization type and clearing reason. Row i is filled from the i-th detail and
 * the i-th row of a separate clear table.
 */
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    /// <summary>
    /// DataTable导出为acc文件
    /// </summary>
    public class PlanYearClearExport : ExportFormData<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail>
    {
        private List<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail> planYearDetails;
        DataTable ClearPlanYearTable = null;

        public PlanYearClearExport(string target, string username, string companyId, DataTable clearPlanYearList,List<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail> planYearDetails) : base(target, username, companyId, planYearDetails)
        {
            // Read by row position only, so its row order must match the detail list.
            ClearPlanYearTable = clearPlanYearList;
            this.planYearDetails = planYearDetails;
        }

        protected override bool WriteExtendData()
        {
            TableValue.Columns.Add("项目代码");
            TableValue.Columns.Add("机构属性");
            TableValue.Columns.Add("取消原因");
            // Row i takes values from planYearDetails[i] and ClearPlanYearTable.Rows[i]; if either
            // has fewer entries than TableValue has rows, the indexing throws.
            for (var i = 0; i < TableValue.Rows.Count; i++)
            {
                var row = TableValue.Rows[i];
                row.SetField("项目代码", planYearDetails[i].ClassCode);
                row.SetField("机构属性", planYearDetails[i].CompanyType);
                row.SetField("取消原因", ClearPlanYearTable.Rows[i]["Reason"]);
            }
            return true;
        }
    }
}
