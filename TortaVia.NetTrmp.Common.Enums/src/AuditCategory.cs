namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 审核类型
    /// 类型 1W-1=MS模块 2W-2=题库  30000=Courseware 40000=ExamOnlie
    /// </summary>
    public enum AuditCategory
    {         
        /// <summary>
        /// 岗位知识体系
        /// </summary>
        PositionKnowledgeSystem = 95,
        /// <summary>
        /// 课件
        /// </summary>
        Courseware = 30000,

        /// <summary>
        /// 题库
        /// </summary>
        QuestionBatch =20000,
        /// <summary>
        /// 设备
        /// </summary>
        SimEquip = 10000,

    }
}
