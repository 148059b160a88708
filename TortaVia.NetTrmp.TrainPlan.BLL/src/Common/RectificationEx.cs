using System;
using TortaVia.NetTrmp.TrainPlan.Model.Common;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Common
{
    /// <summary>
    /// 扩展对象RectificationEx
    /// </summary>
    public class RectificationEx : TrainPlan.Model.Common.Rectification
    {
        /// <summary>
        /// 创建者NAME
        /// </summary>
        public String CreateName
        {
            // Each read looks the name up again from Creator; nothing is stored on the object.
            get
            {
                return TortaVia.NetTrmp.Common.BLL.People.GetPeopleNameByUsername(this.Creator);
            }
        }

        /// <summary>
        /// 是否能删除
        /// </summary>
        /// <value><c>true</c> if this instance is can delete; otherwise, <c>false</c>.</value>
        public Boolean IsCanDelete { set; get; }
    }
}
