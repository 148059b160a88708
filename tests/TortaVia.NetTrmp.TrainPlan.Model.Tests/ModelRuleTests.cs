using System.Collections.Generic;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using Xunit;
using CostChange = TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Message.ClassHourOrCostChange;
using ImpCostChange = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.Message.ClassHourOrCostChange;

namespace TortaVia.NetTrmp.TrainPlan.Model.Tests
{
    public class ModelRuleTests
    {
        [Fact]
        public void AuditOpensTheYearPlanPageByItsPublishState()
        {
            IAuditBase filling = new PlanYear.PlanYear { SumPublishState = 0 };
            IAuditBase summary = new PlanYear.PlanYear { SumPublishState = 1 };

            Assert.Equal("/trainplan/planyear/add/ListNew.vue", filling.View);
            Assert.Equal("/trainplan/planyear/summary/list.vue", summary.View);
            Assert.Contains("TaskType = 1", filling.VueViewData.ToString());
            Assert.DoesNotContain("TaskType", summary.VueViewData.ToString());
        }

        [Fact]
        public void CostChangeMessagesTotalTheirCosts()
        {
            var plan = new CostChange
            {
                CourseData = new List<(int, decimal, decimal)> { (1, 10m, 100m), (2, 20m, 50m) },
                BookCost = 7m,
                RestsCost = 3m
            };
            var imp = new ImpCostChange
            {
                CourseData = new List<TrainImpCourse>
                {
                    new TrainImpCourse { CountClassHour = 2m, Cost = 100m },
                    new TrainImpCourse { CountClassHour = 3m, Cost = 50m }
                },
                RestsCost = 20m
            };

            Assert.Equal(160m, plan.SumCost);
            Assert.Equal(370m, imp.SumCost);
        }
    }
}
