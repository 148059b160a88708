/*
 * A plain data holder that pairs a company type string with a level plan Guid.
 */
using System;

namespace TortaVia.NetTrmp.Setting.Platform.CustomConfiguration
{
    public class RuleModel
    {
        /// <summary>
        /// 企业性质.
        /// </summary>
        public string CompanyType { get; set; }

        /// <summary>
        /// 方案id.
        /// </summary>
        public Guid LevelPlanId { get; set; }
    }
}
