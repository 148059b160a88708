/*
 * Checks the month plan detail data access on the shared database: class codes assigned in a given
 * order, and which plans count as valid for a date range. The tests use the years 2043 and 2044
 * and the level plan AG. NewDetail builds a detail that isn't deleted for March 2043 with the
 * given dates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Tests
{
    [Collection("customer database")]
    public class DetailTests
    {
        private const string C = CustomerDatabaseFixture.Customer;

        private static Model.PlanMonth.Detail NewDetail(Guid id, DateTime begin, DateTime end) =>
            new Model.PlanMonth.Detail { PlanMonthDetailId = id, LevelPlan = "AG", YearInfo = 2043, MonthInfo = 3, DelSign = 0, DateBegin = begin, DateEnd = end, AddTime = DateTime.Now };

        [Fact]
        public void CodesFollowTheGivenOrder()
        {
            IDetail dal = DataAccess.CreatDalInstace<IDetail>();
            // Sorting the ids by their string form, then asking for the order ids[1], ids[0],
            // makes the requested order differ from the id order. The codes must follow the list.
            var ids = new[] { Guid.NewGuid(), Guid.NewGuid() }.OrderBy(g => g.ToString()).ToList();
            foreach (var id in ids) Assert.True(dal.Add(C, NewDetail(id, new DateTime(2043, 3, 5), new DateTime(2043, 3, 6))));

            Assert.True(dal.AutoGenerateCode(C, 2043, 3, "AG", new List<Guid> { ids[1], ids[0] }));
            var codes = dal.GetValidPlanByDate(C, new DateTime(2043, 3, 1), new DateTime(2043, 3, 31)).Rows.Cast<DataRow>()
                .ToDictionary(r => (Guid)r["PlanMonthDetailId"], r => (string)r["ClassCode"]);
            // A code is built from the level plan, the two-digit year and a three-digit place in
            // the list: AG, 43, then 001 and 002.
            Assert.Equal(("AG43-001", "AG43-002"), (codes[ids[1]], codes[ids[0]]));
        }

        [Fact]
        public void PlanSpanningThePeriodIsValid()
        {
            IDetail dal = DataAccess.CreatDalInstace<IDetail>();
            // The plan covers all of 2044 and the query asks for March. A plan that spans the
            // whole period must count as valid.
            var plan = NewDetail(Guid.NewGuid(), new DateTime(2044, 1, 1), new DateTime(2044, 12, 31));
            Assert.True(dal.Add(C, plan));

            var rows = dal.GetValidPlanByDate(C, new DateTime(2044, 3, 1), new DateTime(2044, 3, 31)).Rows.Cast<DataRow>();
            Assert.Contains(plan.PlanMonthDetailId, rows.Select(r => (Guid)r["PlanMonthDetailId"]));
        }
    }
}
