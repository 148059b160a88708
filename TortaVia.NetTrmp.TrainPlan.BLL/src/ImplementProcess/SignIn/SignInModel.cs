using System;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.SignIn
{
    /// <summary>
    /// 签到表模型
    /// </summary>
    public class SignInModel
    {
        /// <summary>
        /// 签到名称
        /// </summary>
        public string Name{ get; set; }

        /// <summary>
        /// 起始时间
        /// </summary>
        public DateTime Begin { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime End { get; set; }
    }
}
