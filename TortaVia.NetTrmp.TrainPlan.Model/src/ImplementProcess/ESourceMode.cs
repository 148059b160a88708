namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    /// <summary>
    /// 培训学员来源（TrainingStudent.Source）：0 手工录入，1 线上报名
    /// </summary>
    public enum ESourceMode
    {
        /// <summary>手工录入</summary>
        Manually = 0,
        /// <summary>线上报名</summary>
        StudentSelf = 1
    }
}
