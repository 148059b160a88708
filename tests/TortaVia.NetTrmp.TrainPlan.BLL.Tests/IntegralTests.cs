/*
 * Exercises the points business layer against the shared test environment: creating, paging,
 * summing and removing point records, exporting a year summary workbook, running the exam-points
 * job against stubbed platform API answers, and importing points from an Excel sheet. The
 * constructor seeds a parent category 901, its child 902 and the person jf01 once. The Score
 * helper builds unsaved records for that person and category. Each test reads back through the
 * same static API that wrote the data.
 */
using System;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.Integral.Export;
using TortaVia.NetTrmp.TrainPlan.BLL.Integral.Import;
using TortaVia.NetTrmp.TrainPlan.Model.Integral;
using Points = TortaVia.NetTrmp.TrainPlan.BLL.Integral.Integral;
using ExamPoints = TortaVia.NetTrmp.TrainPlan.BLL.Integral.IntegralExmDRANODEX;
using Categories = TortaVia.NetTrmp.TrainPlan.BLL.Integral.IntegralCategory;
using CategoryModel = TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralCategory;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// xUnit runs all classes in one collection one after another and hands them the same
    /// EnvironmentFixture, so these tests share one database and one stubbed API.
    /// </summary>
    [Collection("environment")]
    public class IntegralTests
    {
        /// <summary>
        /// Customer token passed to every points call, so all records written here land in the
        /// fixture's customer.
        /// </summary>
        private const string C = EnvironmentFixture.Customer;
        private readonly EnvironmentFixture env;

        public IntegralTests(EnvironmentFixture env)
        {
            this.env = env;
            // xUnit builds a new class instance for every test, so without this guard the
            // categories and person would be added again for each test after the first.
            if (Categories.GetModel(C, 901) != null) return;
            Categories.Add(C, new CategoryModel { ID = 901, Name = "培训" });
            // The import tests name this child as "（培训）授课", that is, the parent's name in
            // full-width parentheses followed by the child's name.
            Categories.Add(C, new CategoryModel { ID = 902, ParentId = 901, Name = "授课" });
            NetTrmp.Common.BLL.People.Add(new People { Username = "jf01", Name = "积分人", Company = "100", RegTime = DateTime.Now });
        }

        /// <summary>
        /// Builds an unsaved record with a fresh Guid, so repeated calls give separate rows. State
        /// 0 is the state the statistics count.
        /// </summary>
        private static IntegralPeople Score(int year, int month, decimal score) => new IntegralPeople
        { ID = Guid.NewGuid(), UserName = "jf01", RealName = "积分人", CompanyId = "100", FirstCategoryId = 901, SecondCategoryId = 902, Score = score, ScoreYear = year, ScoreMonth = month, State = 0 };

        [Fact]
        public void PointsAreRecordedPagedSummedAndRemoved()
        {
            var first = Score(2031, 1, 2.5m);
            Assert.True(Points.Add(C, first));
            Assert.True(Points.Add(C, Score(2031, 1, 1m)));
            Assert.True(Points.Add(C, Score(2031, 2, 4m)));

            // Three records exist for 2031 (months 1, 1 and 2). With two records per page sorted
            // by month, the test expects index 1 to be the second page, holding only the month 2
            // record.
            var page = new PageInfo { IsPage = true, PageSize = 2, CurrentPageIndex = 1, SortField1 = "ScoreMonth" };
            Assert.Equal(2, Assert.Single(Points.Search<IntegralPeople>(C, Year: 2031, pageInfo: page)).ScoreMonth);
            // The search writes the total match count back into the PageInfo it was given.
            Assert.Equal(3, page.RecordCount);
            // 2.5 + 1 + 4 = 7.5 across all users, with every filter except the year left null.
            Assert.Equal(7.5m, Convert.ToDecimal(Points.SearchStatistics(C, null, null, 2031, null, null, null).Rows[0]["TotalScore"]));

            first.State = 1; // only State 0 counts
            Assert.True(Points.Update(C, first));
            // Leaving out the 2.5 record that is now State 1 gives 1 + 4 = 5.
            Assert.Equal(5m, Convert.ToDecimal(Points.SearchStatistics(C, "jf01", null, 2031, null, null, null).Rows[0]["TotalScore"]));
            Assert.True(Points.Delete(C, first.ID));
            Assert.Null(Points.GetModel(C, first.ID));
        }

        [Fact]
        public void YearSummaryIsExportedWithMonthlyScores()
        {
            // Two March 2032 records, 2 + 1.5, which the export should show as a total of 3.5.
            Points.InsertList(C, new[] { Score(2032, 3, 2m), Score(2032, 3, 1.5m) }.ToList());
            var path = Path.Combine(env.Root, "year.xlsx");
            Assert.True(new ExportYearIntegral { CustomerToken = C, Year = 2032, SaveFilePath = path }.BeginWorkSynchronization());

            using (var stream = File.OpenRead(path))
            {
                // Row 2 is the first person row. Column 3 holds the year total and column 6 holds
                // March, so January sits in column 4.
                var row = WorkbookFactory.Create(stream).GetSheetAt(0).GetRow(2);
                Assert.Equal("jf01", row.GetCell(0).StringCellValue);
                // Cells come back as text that may carry trailing zeros. Trimming turns "3.50"
                // into "3.5", and "3.00" into "3.".
                Assert.Equal("3.5", row.GetCell(3).StringCellValue.TrimEnd('0').TrimEnd('.'));
                Assert.Equal("3.5", row.GetCell(6).StringCellValue.TrimEnd('0').TrimEnd('.')); // March
            }
        }

        /// <summary>The daily job scores yesterday's exams and mock exams of the 4.0 platform for the customer it names in code.</summary>
        [Fact]
        public void ExamPointsAreSavedForTheCustomerNamedInCode()
        {
            // The job writes to this customer token, not C, so results are read back through it.
            const string sjzlh = "nettrmp.app.customer.sjzlh";
            NetTrmp.Common.BLL.People.Add(new People { Username = "ex01", Name = "考试人", Company = "100", RegTime = DateTime.Now });
            Guid token = Guid.NewGuid();
            // Midday keeps the end time well inside yesterday's date, which is the day the job
            // scores.
            DateTime yesterday = DateTime.Today.AddDays(-1).AddHours(12);
            env.Api.Answer("Api/Common/Login/Login", new { }, "Fail");
            // Save returns a message string, here the login-failure text, and stops before any
            // exam is fetched.
            Assert.Equal("登录失败", ExamPoints.Save()); // a refused login ends the job
            env.Api.Answer("Api/Common/Login/Login", new { State = "OK", Token = token });
            env.Api.Answer("Api/Common/Account/GetMyInfo", new { Info = new { UserId = 9, Username = "integral.sync.user" } });
            // One stub serves both list requests and picks its answer from the request's IsSimExam
            // flag. The theory list carries a project and a total score of 100, while the mock
            // list carries neither.
            env.Api.Answer("Api/Examination/TheoryExamManageList/GetExamList", r => (bool)r.Data["IsSimExam"]
                ? new { List = new[] { new { ExamId = Guid.NewGuid(), Name = "Mock", EndTime = yesterday } } }
                : (object)new { List = new[] { new { ExamId = Guid.NewGuid(), ProjectId = Guid.NewGuid(), Name = "Theory", EndTime = yesterday, TotalScore = 100 } } });
            // ex01's best theory score of 80 yields the 1.5 record.
            env.Api.Answer("Api/Resource/Question/NetExam/Monitor/GetStudentStatistics", new { List = new[] { new { Username = "ex01", RealName = "考试人", MaxScore = 80 } } });
            // ex01's best mock-exam score of 72 yields the 1.1 record.
            env.Api.Answer("Api/Resource/Simulation/ExamStudyResult/ByStudentList", new { List = new[] { new { User = new { Username = "ex01", Realname = "考试人" }, MaxScore = 72 } } });

            // An empty message means the job finished.
            Assert.Equal("", ExamPoints.Save());

            // pass mark 60 of 100: 0.5 + 20 × 0.05; mock exam: 0.5 + 12 × 0.05
            Assert.Equal(new[] { 1.1m, 1.5m }, Points.Search<IntegralPeople>(sjzlh, UserName: "ex01", SecondCategoryId: 13, Year: DateTime.Now.Year).Select(p => p.Score).OrderBy(s => s));
        }

        [Fact]
        public void ImportRejectsTheWholeSheetWhenOneRowIsBad()
        {
            string path = Path.Combine(env.Root, "integral.xlsx");
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet();
            // A header row, one valid row for jf01, and one row whose user does not exist.
            string[][] rows = {
                new[] { "用户编码", "姓名", "年份", "月份", "积分类型", "得分", "备注" },
                new[] { "jf01", "积分人", "2033", "5月", "（培训）授课", "3", "ok" },
                new[] { "ghost", "无此人", "2033", "5月", "（培训）授课", "3", "" } };
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++) row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            using (var file = File.Create(path)) book.Write(file);

            // PeopleRange "100" matches jf01's company.
            var import = new IntegralImport { OpenFilePath = path, CustomerToken = C, CurUsername = "admin", PeopleRange = "100" };
            Assert.False(import.BeginWorkSynchronization());
            // The error message names the unknown user.
            Assert.Contains("ghost", Assert.Single(import.Errors).ShowMessage);
            // addStudentList keeps the record built from the good row even though saving was
            // skipped.
            Assert.Single(import.addStudentList); // the good row was built but not saved
            // Nothing for 2033 was stored, so one bad row stops the whole sheet.
            Assert.Empty(Points.Search<IntegralPeople>(C, Year: 2033));
        }

        [Fact]
        public void ImportReportsABadCategoryOrScoreCellAsAnErrorOfItsRow()
        {
            string path = Path.Combine(env.Root, "integral-cells.xlsx");
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet();
            // Rows 1 to 3 each fail in one cell: a category without parentheses, a category that
            // has no parent, and a score that is not a number.
            string[][] rows = {
                new[] { "用户编码", "姓名", "年份", "月份", "积分类型", "得分", "备注" },
                new[] { "jf01", "积分人", "2033", "5月", "授课", "3", "" }, // no closing parenthesis
                new[] { "jf01", "积分人", "2033", "5月", "（一级）培训", "3", "" }, // a top-level category
                new[] { "jf01", "积分人", "2033", "5月", "（培训）授课", "three", "" } };
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++) (sheet.GetRow(r) ?? sheet.CreateRow(r)).CreateCell(c).SetCellValue(rows[r][c]);
            using (var file = File.Create(path)) book.Write(file);

            var import = new IntegralImport { OpenFilePath = path, CustomerToken = C, CurUsername = "admin", PeopleRange = "100" };
            Assert.False(import.BeginWorkSynchronization());
            // IntValue carries the sheet row index of each error, with the header at 0, so every
            // bad row gives exactly one error.
            Assert.Equal(new[] { 1, 2, 3 }, import.Errors.Select(e => e.IntValue));
        }
    }
}
