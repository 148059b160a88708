namespace TortaVia.NetTrmp.TrainPlan.Model.PlanYear
{
    /// <summary>
    /// 年度计划明细的操作记录状态（OperationRecord.State）；取值与 PlanLifeType 的 新增/修改 一致
    /// </summary>
    public enum PlanYearDetailState
    {
        /// <summary>
        /// 修改
        /// </summary>
        Changed = 2,
        /// <summary>
        /// 新增
        /// </summary>
        Added = 3
    }
}
