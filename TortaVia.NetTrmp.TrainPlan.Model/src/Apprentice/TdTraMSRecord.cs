using System;

namespace TortaVia.NetTrmp.TrainPlan.Model.Apprentice
{
    /// <summary>
    /// @doc 实体模型 
    /// @Name TdTraMSRecord（实体模型）
    /// @Code TortaVia.NetTrmp.TrainPlan.Model
    /// @Generate 2022年1月18日 11:37:25
    /// @Table TdTraMSRecord（）
    /// <returns></returns>
    /// </summary>
    public class TdTraMSRecord
    {
        /// <summary>
        /// ID
        /// </summary>
        /// <value></value>  
        public Guid ID { get; set; }

        /// <summary>
        /// 项目ID
        /// </summary>
        /// <value></value>  
        public Guid ProjID { get; set; }

        /// <summary>
        /// 项目类型
        /// </summary>
        /// <value></value>  
        public int Type { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        /// <value></value>  
        public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        /// <value></value>  
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        /// <value></value>  
        public int DelSign { get; set; }


    }
}
