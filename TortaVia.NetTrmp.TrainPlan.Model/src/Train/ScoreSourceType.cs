namespace TortaVia.NetTrmp.TrainPlan.Model.Train
{
    /// <summary>
    /// 成绩来源（EmployeeScore.ScoreSource 列）
    /// </summary>
    public enum ScoreSourceType
    {
        /// <summary>
        /// 作业平台导入
        /// </summary>
        作业平台 = 1
    }
}
