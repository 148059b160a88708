using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model
{
    /// <summary>
    /// 权限模块的管理范围消息体
    /// </summary>
    public class RangeMessage
    {
        /// 用户id
        public int UserId { get; set; }
        /// 应用范围
        public List<CompanyModel> ApplyRange { get; set; }
        /// 管理范围
        public List<CompanyModel> ManageRange { get; set; }
    }
}
