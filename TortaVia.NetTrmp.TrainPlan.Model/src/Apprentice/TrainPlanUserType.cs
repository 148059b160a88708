namespace TortaVia.NetTrmp.TrainPlan.Model.Apprentice
{
    /// <summary>
    /// 导师带徒中的用户类型（成绩汇总导出的 UserType：师傅看到"师傅对徒弟的评价"列）
    /// </summary>
    public enum TrainPlanUserType
    {
        /// <summary>
        /// 师傅
        /// </summary>
        Master = 1
    }
}
