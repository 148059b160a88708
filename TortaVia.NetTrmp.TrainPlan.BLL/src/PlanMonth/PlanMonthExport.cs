/*
 * Extends the generic form-data export for plan-month details by filling the 办班时间 column of each
 * exported row with the detail's begin and end dates.
 */
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Audit.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
    public class PlanMonthExport : ExportFormData<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail>
    {
        List<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail> _periodid_real;
        public PlanMonthExport(string target, string username, string companyId, List<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail> data)
            : base(target, username, companyId, data)
        {
            // Kept so that table rows can be matched to details by index.
            _periodid_real = data;
        }
        protected override bool WriteExtendData()
        {
            //遍历行，追加内容
            for (int i = 0; i < this.TableValue.Rows.Count; i++)
            {
                DataRow dr = this.TableValue.Rows[i];
                // Row i is paired with the i-th item of the list, so the table must have no more
                // rows than the data and keep its order. Dates use DateTime.ToString() in the
                // current culture, joined by 至.
                dr.SetField("办班时间", _periodid_real[i].DateBegin.ToString() + "至" + _periodid_real[i].DateEnd.ToString());
            }
            return true;
        }
    }
}
