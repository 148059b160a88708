/*
 * Adds two document evaluations for year 2041 and pages them one per page, sorted by Name. It then
 * updates, reads back and deletes the first one through the FileEvaluate business class for
 * customer demo.
 */
using System;
using TortaVia.NetTrmp.Common.Model;
using Evaluations = TortaVia.NetTrmp.TrainPlan.BLL.FileEvaluate.FileEvaluate;
using EvaluationModel = TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate.FileEvaluate;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class FileEvaluateTests
    {
        private const string C = EnvironmentFixture.Customer;

        [Fact]
        public void DocumentEvaluationsAreMaintainedAndPaged()
        {
            EvaluationModel Doc(string name) => new EvaluationModel { Id = Guid.NewGuid(), Name = name, FileType = 1, Evaluator = "admin", Payee = "admin", Cost = 100m, Creator = "admin", AddTime = DateTime.Now, Year = 2041 };
            var first = Doc("a.docx");
            Assert.True(Evaluations.Add(C, first));
            Assert.True(Evaluations.Add(C, Doc("b.docx")));

            // Year 2041 keeps other tests' evaluations out. The page of size 1 therefore holds one
            // record, while RecordCount, filled in on the passed PageInfo, reports both.
            var page = new PageInfo { IsPage = true, PageSize = 1, CurrentPageIndex = 1, SortField1 = "Name" };
            Assert.Equal("b.docx", Assert.Single(Evaluations.Search<EvaluationModel>(C, Year: 2041, pageInfo: page)).Name);
            Assert.Equal(2, page.RecordCount);

            first.Cost = 150m;
            Assert.True(Evaluations.Update(C, first));
            Assert.Equal(150m, Evaluations.GetModel(C, first.Id).Cost);
            Assert.True(Evaluations.Delete(C, first.Id));
            // After Delete, GetModel gives null rather than a row marked as deleted.
            Assert.Null(Evaluations.GetModel(C, first.Id));
        }
    }
}
