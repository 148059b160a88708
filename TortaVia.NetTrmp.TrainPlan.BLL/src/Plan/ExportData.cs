/*
 * Wraps a ready list of PlanDetailExport rows for the ExportFormData base, passing the list as its
 * fourth constructor argument and adding no extended data.
 */
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
    public class ExportData : ExportFormData<PlanDetailExport>
    {
        /// <summary>
        /// 计划详情数据
        /// </summary>
        private List<PlanDetailExport> _periodid_real;

        public ExportData(List<PlanDetailExport> data) : base(null, null, null, data)
        {
            _periodid_real = data;
        }

        /// <summary>
        /// 写入扩展数据
        /// </summary>
        protected override bool WriteExtendData()
        {
            // Writes nothing extra and reports true.
            return true;
        }
    }
}
