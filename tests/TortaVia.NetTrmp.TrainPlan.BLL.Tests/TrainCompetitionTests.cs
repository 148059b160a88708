/*
 * Tests run the competition-record business layer against the shared "environment" fixture. They
 * cover add, update, lookup by ID, search by user names from a start date, and delete. They also
 * check that the cached lookup follows updates and deletes rather than keeping the first value it
 * saw.
 */
using System;
using System.Collections.Generic;
using Xunit;
using CompetitionModel = TortaVia.NetTrmp.TrainPlan.Model.Profile.TrainCompetition;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class TrainCompetitionTests
    {
        private const string C = EnvironmentFixture.Customer;

        [Fact]
        public void CompetitionRecordsAreKeptAndFoundByPeopleAndTime()
        {
            var early = new CompetitionModel { ID = Guid.NewGuid(), Username = "racer", MatchName = "Welding", MatchTime = new DateTime(2023, 3, 1), AddTime = DateTime.Now };
            var late = new CompetitionModel { ID = Guid.NewGuid(), Username = "racer", MatchName = "Lathe", MatchTime = new DateTime(2024, 3, 1), AddTime = DateTime.Now };
            Assert.True(TrainCompetition.Add(C, early));
            Assert.True(TrainCompetition.Add(C, late));
            late.Result = "first prize";
            Assert.True(TrainCompetition.Update(C, late));
            Assert.Equal("first prize", TrainCompetition.GetModel(C, late.ID).Result);

            // Only the 2024-03-01 record is on or after 2024-01-01, so the search returns one row;
            // the 2023 record is excluded and "other" has no records.
            var ids = TrainCompetition.GetCompetitionIds(C, new List<string> { "racer", "other" }, new DateTime(2024, 1, 1));
            Assert.Equal(late.ID, (Guid)ids.Rows[0]["ID"]);
            Assert.Equal(1, ids.Rows.Count);
            Assert.Equal(0, TrainCompetition.GetCompetitionIds(C, new List<string>()).Columns.Count); // no names: no query

            Assert.True(TrainCompetition.Delete(C, early.ID));
            Assert.Null(TrainCompetition.GetModel(C, early.ID));
        }

        [Fact]
        public void CachedCompetitionFollowsUpdateAndDelete()
        {
            var match = new CompetitionModel { ID = Guid.NewGuid(), Username = "racer2", MatchName = "Milling", MatchTime = new DateTime(2024, 5, 1), AddTime = DateTime.Now };
            Assert.True(TrainCompetition.Add(C, match));
            // Result was never set on the new record, so the cached model's Result is null at
            // first.
            Assert.Null(TrainCompetition.GetModelByCache(C, match.ID).Result);
            match.Result = "second prize";
            Assert.True(TrainCompetition.Update(C, match));
            // The cached lookup must show the updated Result, so an Update cannot leave an old
            // cached copy in place.
            Assert.Equal("second prize", TrainCompetition.GetModelByCache(C, match.ID).Result);
            Assert.True(TrainCompetition.Delete(C, match.ID));
            // After Delete the cached lookup returns null, so a deleted record is not served from
            // cache.
            Assert.Null(TrainCompetition.GetModelByCache(C, match.ID));
        }
    }
}
