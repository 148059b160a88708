namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// The value picks which kind of message is sent. Values 0–2 are for login and password flows;
    /// 3–6 are for notices.
    /// </summary>
    public enum SendMoudle
    {
        /// <summary>
        /// 手机号密码登录
        /// </summary>
        PhoneLogin = 0,

        /// <summary>
        /// 绑定手机
        /// </summary>
        BindPhone = 1,

        /// <summary>
        /// 找回密码
        /// </summary>
        RecoverPassWord =2,

        /// <summary>
        /// 培训班通知瑞普侠
        /// </summary>
        TrainClassNotice = 3,

        /// <summary>
        /// 考试通知瑞普侠
        /// </summary>
        ExamNotice = 4,

        /// <summary>
        /// 前置竞赛通知瑞普侠
        /// </summary>
        PreExamNotice = 5,

        /// <summary>
        /// 红包消息通知发送给瑞普侠
        /// </summary>
        RedPocketNotice = 6
    }
}
