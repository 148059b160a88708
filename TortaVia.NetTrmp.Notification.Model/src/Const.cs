using System.ComponentModel;

namespace TortaVia.NetTrmp.Notification.Model.Warning
{
    /// <summary>
    /// 消息类型
    /// </summary>
    public enum WarningTypeEnum
    {
        #region 合同审查
        /// <summary>
        /// 合同审查:审核中
        /// </summary>
        [Description("审核中")]
        AuditWaiting = 111101,
        /// <summary>
        /// 合同审查:审核通过
        /// </summary>
        [Description("审核通过")]
        AuditAgree = 111102,
        /// <summary>
        /// 合同审查:审核打回
        /// </summary>
        [Description("审核打回")]
        AuditDisagree = 111103,
        #endregion
        #region 模板设置
        /// <summary>
        /// 模板设置:模板应用推送
        /// </summary>
        [Description("模板应用推送")]
        TemplateAdhibitionPush = 901010,
        #endregion

        #region 培训计划
        #region 培训实施
        /// <summary>
        /// 培训实施:培训通知
        /// </summary>
        [Description("外出培训通知")]
        TrainPlanTrainOut = 603000,
        /// <summary>
        /// 培训实施:结业通知
        /// </summary>
        [Description("外出结业通知")]
        TrainPlanTrainOutResult = 603012,
        #endregion
        #region 年度计划
        /// <summary>
        /// 年度计划:年度计划汇总
        /// </summary>
        [Description("年度计划汇总")]
        TrainPlanTrainYearSummary = 602210,
        #endregion
        #region 师带徒管理
        /// <summary>
        /// 师带徒管理:师带徒申请
        /// </summary>
        [Description("师带徒申请")]
        TrainPlanAppernticeApply = 603121,
        /// <summary>
        /// 师带徒管理:师带徒评价
        /// </summary>
        [Description("师带徒评价")]
        TrainPlanAppernticeImplement = 603122,
        #endregion
        #endregion
    }
    /// <summary>
    /// 接收人的选择类型(个人 ， 企业)
    /// </summary>
    public enum RecipientTypeEnum
    {
        /// <summary>
        /// 个人
        /// </summary>
        Persons,
        /// <summary>
        /// 企业
        /// </summary>
        Company
    }
    /// <summary>
    /// 消息的处理状态
    /// </summary>
    public enum HandleStatusEnum
    {
        /// <summary>
        /// 未处理
        /// </summary>
        None,
        /// <summary>
        /// 已办理
        /// </summary>
        HasHandled,
        /// <summary>
        /// 已撤销
        /// </summary>
        HasCanceled
    }
}
