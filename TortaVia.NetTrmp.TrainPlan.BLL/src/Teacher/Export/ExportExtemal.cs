/*
 * Exports external teachers through the generic form-data export, handing the list to the base
 * class as its data. The extension step adds no columns and reports success, so the output holds
 * what the base export produces.
 */
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Train;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using TortaVia.NetTrmp.Evaluation.Model;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using static TortaVia.NetTrmp.TrainPlan.BLL.Common.CostType;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Export
{
    /// <summary>
    /// 外部教师数据导出
    /// </summary>
    public class ExportExtemal : TortaVia.NetTrmp.CustomerForm.BLL.ExportFormData<Model.Teacher.Extemal>
    {
        private List<Model.Teacher.Extemal> _data;
        private string _customerToken;
        /// <summary>
        /// The list goes to the base export as its fourth argument, with the other three passed as
        /// null.
        /// </summary>
        public ExportExtemal(List<Model.Teacher.Extemal> data, string customerToken) : base(null, null, null, data)
        {
            _data = data;
            _customerToken = customerToken;
        }

        protected override bool WriteExtendData()
        {
            int index = 0;
            while (index < base.TableValue.Rows.Count)
            {
                index++;
            }

            return true;
        }
    }
}
