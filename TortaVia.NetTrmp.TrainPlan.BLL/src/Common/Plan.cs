/*
 * Plain data holder for a plan record: plan, level-plan and level-flow ids, a publish-state count,
 * the publisher, and creation audit fields.
 */
using System;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Common
{
    public class Plan
    {
        public Guid PlanId { set; get; }


        public Guid LevelPlanId { set; get; }


        public Guid LevelFlowId { set; get; }


        public int SumPublishState { set; get; }


        public string PublishPerson { set; get; }


        public DateTime AddTime { set; get; }


        public string Creator { set; get; }
    }
}
