/*
 * Tests of the summary audit setup: company types, module types, summary nodes with their audit
 * levels, and the managers assigned to a level per company. Each test adds its own rows with fresh
 * Guids and distinct codes, because all tests share the customer database through the
 * "environment" collection. NodeWithTwoLevels builds a node with two level types. The level tests
 * then turn a (node, level type) pair into a SummaryLevel id with GetId, which the audit type and
 * manager calls take.
 */
using System;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.BLL.Summary;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.Summary;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class SummaryTests
    {
        private const string C = EnvironmentFixture.Customer;

        [Fact]
        public void CompanyTypesAreMaintained()
        {
            var plant = new M.CompanyType { CompanyTypeId = Guid.NewGuid(), CompanyTypeCode = "CT-P", CompanyTypeName = "Plant", Creator = "admin", AddTime = DateTime.Now };
            Assert.True(CompanyType.Add(C, plant));
            Assert.True(CompanyType.Add(C, new M.CompanyType { CompanyTypeId = Guid.NewGuid(), CompanyTypeCode = "CT-O", CompanyTypeName = "Office", Creator = "admin", AddTime = DateTime.Now }));
            // The test expects the code "CT-%" to match both added types as a pattern; sorting
            // makes the comparison independent of search order.
            Assert.Equal(new[] { "Office", "Plant" }, CompanyType.Search<M.CompanyType>(C, CompanyTypeCode: "CT-%").Select(t => t.CompanyTypeName).OrderBy(n => n));

            plant.Remark = "factories";
            Assert.True(CompanyType.Update(C, plant));
            Assert.Equal("factories", CompanyType.GetModelByCache(C, plant.CompanyTypeId).Remark);
            Assert.True(CompanyType.Delete(C, plant.CompanyTypeId));
            Assert.Null(CompanyType.GetModel(C, plant.CompanyTypeId));
        }

        [Fact]
        public void ModuleTypesAreMaintained()
        {
            var plan = new M.ModuleType { MoudleId = Guid.NewGuid(), MoudleCode = 9101, MoudleName = "Year plan", IsNeedCompanyType = 1, Creator = "admin", AddTime = DateTime.Now };
            Assert.True(ModuleType.Add(C, plan));
            Assert.True(ModuleType.Add(C, new M.ModuleType { MoudleId = Guid.NewGuid(), MoudleCode = 9102, MoudleName = "Month plan", Creator = "admin", AddTime = DateTime.Now }));
            // Only "Year plan" needs a company type and ends in "plan"; the MoudleCode > 9100
            // check keeps other matching rows out of Single.
            Assert.Equal("Year plan", ModuleType.Search<M.ModuleType>(C, IsNeedCompanyType: 1, MoudleName: "%plan").Single(m => m.MoudleCode > 9100).MoudleName);

            plan.MoudleName = "Yearly plan";
            Assert.True(ModuleType.Update(C, plan));
            Assert.Equal("Yearly plan", ModuleType.GetModel(C, plan.MoudleId).MoudleName);
            Assert.True(ModuleType.Delete(C, plan.MoudleId));
            Assert.Null(ModuleType.GetModel(C, plan.MoudleId));
        }

        /// <summary>A summary node of module <paramref name="module"/> with the audit levels "Unit" and "Group".</summary>
        private static (Guid node, Guid unit, Guid group) NodeWithTwoLevels(int module)
        {
            // The node's MoudleCode is the module argument, so each caller passes its own code
            // (9201, 9301) and later lookups by module stay apart.
            var node = new M.SummaryNode { SummaryNodeId = Guid.NewGuid(), SummaryNodeName = "Node " + module, MoudleCode = module, AddTime = DateTime.Now };
            Assert.True(SummaryNode.Add(C, node));
            Guid unit = Guid.NewGuid(), group = Guid.NewGuid();
            foreach (var (id, name) in new[] { (unit, "Unit"), (group, "Group") })
            {
                Assert.True(LevelType.Add(C, new M.LevelType { LevelTypeId = id, LevelTypeName = name, AddTime = DateTime.Now }));
                Assert.True(SummaryLevel.Add(C, new M.SummaryLevel { SummaryLevelId = Guid.NewGuid(), SummaryNodeId = node.SummaryNodeId, LevelTypeId = id, Creator = "admin", AddTime = DateTime.Now }));
            }
            // Returns level type ids, not SummaryLevel ids; callers get the latter through
            // SummaryLevel.GetId.
            return (node.SummaryNodeId, unit, group);
        }

        [Fact]
        public void AuditLevelsOfANodeAreSetAndRemovedWithTheirManagers()
        {
            var (node, unit, group) = NodeWithTwoLevels(9201);
            Assert.True(SummaryLevel.Exists(C, node, unit));
            Assert.Equal(new[] { "Group", "Unit" }, SummaryLevel.GetLevelAuditInfoOfSummaryNode(C, node).AsEnumerable().Select(r => r.Field<string>("LevelTypeName")).OrderBy(n => n));

            Guid unitLevel = SummaryLevel.GetId(C, node, unit), auditType = Guid.NewGuid();
            Assert.Equal(unit, SummaryLevel.GetModel(C, node, unit).LevelTypeId);
            Assert.True(SummaryLevel.UpdateAuditTypeOfSummaryLevel(C, unitLevel, auditType));
            Assert.Equal(auditType, SummaryLevel.GetAuditTypeID(C, node, unit));
            // A level whose audit type was never set yields Guid.Empty rather than failing.
            Assert.Equal(Guid.Empty, SummaryLevel.GetAuditTypeID(C, node, group));

            // A manager is added first, so the deletion below shows that managers of the removed
            // level go with it while the "Group" level stays.
            Assert.True(SummaryManager.AddEmpRange(C, unitLevel, "sm01", "SMC:1"));
            Assert.True(SummaryLevel.Delete(C, node, unit));
            Assert.False(SummaryLevel.Exists(C, node, unit));
            Assert.Empty(SummaryManager.Search<M.SummaryManager>(C, SummaryLevelId: unitLevel));
            Assert.True(SummaryLevel.Exists(C, node, group));
        }

        [Fact]
        public void ManagerIsGivenTheCompaniesHeAuditsAtALevel()
        {
            var (node, unit, _) = NodeWithTwoLevels(9301);
            Guid level = SummaryLevel.GetId(C, node, unit);
            // The company list is '|'-separated. Calling again for the same user replaces his set,
            // so SMC:1 drops out and SMC:2 and SMC:3 remain.
            Assert.True(SummaryManager.AddEmpRange(C, level, "sm02", "SMC:1|SMC:2"));
            Assert.True(SummaryManager.AddEmpRange(C, level, "sm02", "SMC:2|SMC:3")); // replaces his earlier range

            Assert.True(SummaryManager.HasManager(C, level, "sm02"));
            Assert.Equal(new[] { "SMC:2", "SMC:3" }, SummaryManager.Search<M.SummaryManager>(C, SummaryLevelId: level, DelSign: 0).Select(m => m.CompanyId).OrderBy(c => c));
            // GetEmpIDs finds the managers of a node and level type for one company: SMC:3 gives
            // sm02, and the dropped SMC:1 gives no row.
            Assert.Equal("sm02", SummaryManager.GetEmpIDs(C, node, unit, "SMC:3").Rows.Cast<DataRow>().Single()["Username"]);
            Assert.Equal(0, SummaryManager.GetEmpIDs(C, node, unit, "SMC:1").Rows.Count);
            // The two rows match sm02's two current companies.
            Assert.Equal(2, SummaryLevel.GetManagers(C, node, unit).Rows.Count);
            // Looking up by user and module code 9301 reaches the node built above and lists the
            // companies sm02 audits there.
            Assert.Equal(new[] { "SMC:2", "SMC:3" }, SummaryNode.GetAllMySummaryNodeInfo(C, "sm02", 9301).AsEnumerable().Select(r => r.Field<string>("CompanyId")).OrderBy(c => c));

            var manager = SummaryManager.Search<M.SummaryManager>(C, SummaryLevelId: level, CompanyId: "SMC:3").Single();
            manager.CompanyId = "SMC:4";
            Assert.True(SummaryManager.Update(C, manager));
            Assert.Equal("SMC:4", SummaryManager.GetModel(C, manager.SummaryManagerId).CompanyId);
            Assert.True(SummaryManager.Delete(C, manager.SummaryManagerId));
            Assert.Null(SummaryManager.GetModel(C, manager.SummaryManagerId));
        }
    }
}
