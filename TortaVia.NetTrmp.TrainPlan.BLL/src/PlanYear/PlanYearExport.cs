/*
 * Exports plan-year details and appends project code and organization type columns to the base
 * table, pairing row i with the i-th item of the list given to the constructor.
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
    public class PlanYearExport : ExportFormData<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail>
    {
        List<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail> _periodid_real;

        public PlanYearExport(string target, string username, string companyId, List<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail> data) : base(target, username, companyId, data)
        {
            // The same list handed to the base is kept here for lookup by row index.
            _periodid_real = data;
        }

        protected override bool WriteExtendData()
        {
            TableValue.Columns.Add("项目代码");
            TableValue.Columns.Add("机构属性");
            // Assumes the list has at least as many items as TableValue has rows; a longer table
            // throws on the index.
            for (var i = 0; i < TableValue.Rows.Count; i++)
            {
                var row = TableValue.Rows[i];
                row.SetField("项目代码", _periodid_real[i].ClassCode);
                row.SetField("机构属性", _periodid_real[i].CompanyType);
            }
            return true;
        }
    }
}
