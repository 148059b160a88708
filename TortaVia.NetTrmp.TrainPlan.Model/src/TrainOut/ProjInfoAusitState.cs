/*
 * Approval states for a project or result, kept as integer codes.
 */
namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOut
{
    /// <summary>
    /// 外训项目/结果的审核状态（与审核步骤结果的取值一致）
    /// </summary>
    public enum ProjInfoAusitState
    {
        未提交 = 0,
        审核通过 = 1,
        /// <summary>
        /// No member has the value 2, so casting 2 gives an unnamed state.
        /// </summary>
        审核不通过 = 3,
        审核中 = 4,
        待审核 = 5
    }
}
