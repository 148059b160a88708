using System;
using System.Linq;
using System.Threading.Tasks;
using TortaVia.NetTrmp40.Api;
using TortaVia.NetTrmp40.Api.Model;
using Xunit;

namespace TortaVia.NetTrmp40.Tests
{
    /// <summary>
    /// Only the two properties the test reads back; used as the item type of ListResponse.
    /// </summary>
    public class Exam
    {
        public Guid ProjectId { get; set; }
        public decimal TotalScore { get; set; }
    }

    [Collection("environment")]
    public class NetTrmpClientTests
    {
        private readonly EnvironmentFixture env;
        public NetTrmpClientTests(EnvironmentFixture env) { this.env = env; }

        [Fact]
        public async Task SendRequestCarriesTheRequestAndAnswerEncrypted()
        {
            var exam = new Exam { ProjectId = Guid.NewGuid(), TotalScore = 100 };
            // The answer carries a List and a TotalCount.
            env.Api.Answer("Api/Examination/TheoryExamManageList/GetExamList", new { List = new[] { exam }, TotalCount = 1 });
            var token = Guid.NewGuid();

            var result = await NetTrmpClient.SendRequest<ListResponse<Exam>>(token, "Api/Examination/TheoryExamManageList/GetExamList", new { Company = 100000 });

            Assert.Equal(exam.ProjectId, result.List.Single().ProjectId);
            // Picking the last request with this test's token keeps other tests in the collection
            // that call the same path from being matched.
            var request = env.Api.Requests.Last(r => r.Token == token);
            Assert.Equal(100000, (int)request.Data["Company"]);
        }

        [Fact]
        public async Task SendRequestGivesDefaultWhenStateIsNotOkOrTheCallFails()
        {
            // The third argument gives the answer a state other than OK, so the client is expected
            // to return null.
            env.Api.Answer("Api/Tests/Refused", new { List = new[] { 1 } }, "Error");
            Assert.Null(await NetTrmpClient.SendRequest<ListResponse<int>>(Guid.NewGuid(), "Api/Tests/Refused", null));
            // No answer is registered for this path, and the failed call is expected to give null
            // as well.
            Assert.Null(await NetTrmpClient.SendRequest<ListResponse<int>>(Guid.NewGuid(), "Api/Tests/Unknown", null));
        }

        [Fact]
        public void LoginReturnsTheTokenAndCachesTheUser()
        {
            var token = Guid.NewGuid();
            // The answer depends on the posted Username: only "sync.user" gets the test token, and
            // any other name gets Guid.Empty.
            env.Api.Answer("Api/Common/Login/Login", r => new { State = "OK", Token = (string)r.Data["Username"] == "sync.user" ? token : Guid.Empty });
            env.Api.Answer("Api/Common/Account/GetMyInfo", r => new { Info = new { UserId = 7, Username = "sync.user" } });

            Assert.Equal(token, Account.Login("sync.user", "secret").Token);
            Assert.Equal(7, Account.GetUserInfo(token).UserId);
            // Exactly one GetMyInfo request carries the token, so Login and GetUserInfo together
            // fetch the user once.
            Assert.Single(env.Api.Requests, r => r.Token == token && r.Path.EndsWith("GetMyInfo"));
        }

        [Fact]
        public void AssessStuDetailOfAnotherCompanyIsNotServedFromTheCache()
        {
            // The answer echoes CompanyId into UserName, e.g. CompanyId 2 gives "u2", so a result
            // cached for company 1 would show up as "u1" on the second call.
            env.Api.Answer("Api/TrainingAssess/AssessmentManage/GetComapnyAssessStuDetail", r => new { List = new[] { new { UserName = "u" + (int)r.Data["CompanyId"] } } });
            var project = Guid.NewGuid();

            Assert.Equal("u1", Account.GetComapnyAssessStuDetail(Guid.NewGuid(), new AssessementTrackRequest { ProjId = project, CompanyId = 1 }).Single().UserName);
            // Same project as the call above, only the company differs.
            Assert.Equal("u2", Account.GetComapnyAssessStuDetail(Guid.NewGuid(), new AssessementTrackRequest { ProjId = project, CompanyId = 2 }).Single().UserName);
        }
    }
}
