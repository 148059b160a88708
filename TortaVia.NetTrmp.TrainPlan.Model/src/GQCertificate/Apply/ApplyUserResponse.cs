/*
 * Plain data holder with no logic: company, work type and work item each as an id plus a name,
 * along with a user name, a real name and a creation time.
 */
using System;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply
{
    public class ApplyUserResponse
    {
        public Guid Id { get; set; }

        public string CompanyName { get; set; }

        public string CompanyId { get; set; }

        public Guid WorkTypeId { get; set; }

        public string WorkTypeName { get; set; }

        public Guid WorkId { get; set; }

        public string WorkName { get; set; }

        public string UserName { get; set; }

        public string RealName { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
