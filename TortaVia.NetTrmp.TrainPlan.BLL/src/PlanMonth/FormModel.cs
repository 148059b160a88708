/*
 * Pairs a form title with a list of rule entries, both freely settable.
 */
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
   /// <summary>
   /// Internal, so only code in the same assembly can use it.
   /// </summary>
   internal class FormModel
    {
        /// <summary>
        /// 表单名称
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 表单详细规则
        /// </summary>
        public List<Rules> Rules { get; set; }
    }
}
