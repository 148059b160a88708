/*
 * Tests of teacher management: external and internal teachers, their level types and extensions,
 * teaching statistics exports, form-driven exports and Excel imports. The static constructor seeds
 * shared data once: a cost type used as teacher type (Type), a level type (Level) under it with a
 * class hour standard of 4, and the company TCS. Form registers a customer form and the use rule
 * that binds it to a target name, which form exports and imports look up. Sheet writes rows to a
 * temporary xlsx for imports, and Run executes an export synchronously and reads its first sheet
 * back as string rows. Ext and In add teachers with fixed year and unit data.
 */
using System;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.Teacher;
using TX = TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Export;
using TN = TortaVia.NetTrmp.TrainPlan.BLL.Teacher.ExportNew;
using TI = TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Import.Extemal;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using Imp = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class TeacherTests
    {
        private const string C = EnvironmentFixture.Customer;
        /// <summary>
        /// Fresh for each run and shared by every test through the static constructor and In.
        /// </summary>
        private static readonly Guid Level = Guid.NewGuid(), Type = Guid.NewGuid();

        /// <summary>
        /// The Add results are not asserted here, but the tests depend on these rows; for example,
        /// imports resolve the names in their sheets to Type and Level.
        /// </summary>
        static TeacherTests()
        {
            Common.CostType.Add(C, new Model.Common.CostType { Id = Type, ProjType = 603611, Name = "兼职", add_time = DateTime.Now });
            LevelType.Add(C, new M.LevelType { LevelTypeId = Level, TypeId = Type, LevelTypeName = "高级", ClassHourStandard = 4, AddTime = DateTime.Now });
            NetTrmp.Common.BLL.Company.Add(new NetTrmp.Common.Model.Company { ID = "TCS", Name = "Teach Co", Parent = "0", State = 1, LinkId = "9301" });
        }

        /// <summary>A form for the target (main database) and the rule giving it out; rules are "field:title" pairs.</summary>
        private static Guid Form(string target, params string[] rules)
        {
            var id = Guid.NewGuid();
            // Each "field:title" rule becomes one input rule object, and any third part adds a
            // required check with its message. For example, "RealName:姓名:required" gives
            // {"type":"input","field":"RealName","title":"姓名","validate":[...]}.
            string json = string.Join(",", rules.Select(r => r.Split(':')).Select(r => "{\"type\":\"input\",\"field\":\"" + r[0] + "\",\"title\":\"" + r[1] + "\"" + (r.Length > 2 ? ",\"validate\":[{\"required\":true,\"message\":\"不能为空\"}]" : "") + "}"));
            new CustomerForm.SQLServerDAL.FormInfo().Add(new FormInfo { FormId = id, Name = target, State = 1, CreatTime = DateTime.Now, Content = "{\"Title\":\"t\",\"Rules\":[" + json + "]}" });
            // The use rule points both the edit and the view form at the new form under the target
            // name, through the public share with priority 1.
            new CustomerForm.SQLServerDAL.UseInfo().Add(new UseInfo { UseId = Guid.NewGuid(), DirectShareId = PublicShare.Id, Priority = 1, TargetName = target, EditFormId = id, ViewFormId = id, CreatTime = DateTime.Now });
            return id;
        }

        private static string Sheet(string[][] rows)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("s");
            for (int i = 0; i < rows.Length; i++)
                for (int j = 0; j < rows[i].Length; j++) (sheet.GetRow(i) ?? sheet.CreateRow(i)).CreateCell(j).SetCellValue(rows[i][j]);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            using (var s = System.IO.File.Create(file)) book.Write(s);
            return file;
        }

        private static string[][] Run(Office.Excel.Export export)
        {
            export.SaveFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            // On failure, the assertion message joins each error's exception text, or its
            // ShowMessage when it has none.
            Assert.True(export.BeginWorkSynchronization(), string.Join(";", export.Errors.Select(e => e.Exception?.ToString() ?? e.ShowMessage)));
            using (var s = System.IO.File.OpenRead(export.SaveFilePath))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // Row 0 is the export header, so callers read data from index 1 on.
                return Enumerable.Range(0, sheet.LastRowNum + 1).Select(i => sheet.GetRow(i).Cells.Select(c => c.ToString()).ToArray()).ToArray();
            }
        }

        private static M.Extemal Ext(string name, string unit, int audit)
        {
            // All external teachers share year 2023, month 5 and company name "Univ", which the
            // statistics test expects among its details.
            var t = new M.Extemal { ExTeacherID = Guid.NewGuid(), RealName = name, CompanyName = "Univ", TeCompayId = unit, YearInfo = 2023, MonthInfo = 5, AuditState = audit, CreateTime = DateTime.Now };
            Assert.True(Extemal.Add(C, t));
            return t;
        }

        private static M.Inner In(string user, string company)
        {
            var t = new M.Inner { InTeacherId = Guid.NewGuid(), LevelTypeId = Level, Username = user, Company = company, CompanyName = "Teach Co", YearInfo = 2023, MonthInfo = 1, AddTime = DateTime.Now };
            Assert.True(Inner.Add(C, t));
            return t;
        }

        [Fact]
        public void ExternalTeacherIsKeptAndFoundByItsUnit()
        {
            var t = Ext("王五", "TU1", 1);
            t.Job = "讲师";
            Assert.True(Extemal.Update(C, t));
            Assert.Equal("讲师", Extemal.GetModelByCache(C, t.ExTeacherID).Job);
            Assert.Equal(t.ExTeacherID, Extemal.SearchList<M.Extemal>(C, Company: "TU1").Single().ExTeacherID);
            Assert.True(Extemal.Delete(C, t.ExTeacherID));
            Assert.Null(Extemal.GetModel(C, t.ExTeacherID));
        }

        /// <summary>State 10 keeps the passed teachers (usable for courses); isFilter drops the never submitted.</summary>
        [Fact]
        public void ExternalTeacherStatesFilterTheList()
        {
            // Unit TU2 is used only here, so states 1, 0 and 4 give exactly one kept teacher for
            // state 10 and two left after the filter.
            Ext("甲", "TU2", 1); Ext("乙", "TU2", 0); Ext("丙", "TU2", 4);
            Assert.Equal("甲", Extemal.SearchList<M.Extemal>(C, teacherState: 10, Company: "TU2").Single().RealName);
            Assert.Equal(2, Extemal.SearchList<M.Extemal>(C, isFilter: true, Company: "TU2").Count);
        }

        [Fact]
        public void CachedInnerTeacherFollowsUpdateAndDelete()
        {
            var t = In("tk07", "TU7");
            // A new teacher has no Job, so the first cached read is null; the second read must see
            // the update.
            Assert.Null(Inner.GetModelByCache(C, t.InTeacherId).Job);
            t.Job = "讲师";
            Assert.True(Inner.Update(C, t));
            Assert.Equal("讲师", Inner.GetModelByCache(C, t.InTeacherId).Job);
            Assert.True(Inner.Delete(C, t.InTeacherId));
            Assert.Null(Inner.GetModelByCache(C, t.InTeacherId));
        }

        [Fact]
        public void InnerTeacherWithLevelAndTypeIsKept()
        {
            var t = In("tk01", "TU3");
            Assert.True(Inner.Exists(C, t.InTeacherId));
            // Searching by Level, unit TU3 and year 2023 finds only this teacher.
            Assert.Single(Inner.SearchInnerList<M.Inner>(C, Level, null, "TU3", 2023, 0, null));
            Assert.Equal("TU3", Inner.GetWorkTeacher(C, "tk01").Rows[0]["Company"]);
            Assert.Equal(4m, LevelType.GetModelByCache(C, Level).ClassHourStandard);
            Assert.True(Teacher_Extend.Add(C, new M.Teacher_Extend { ExtendId = Guid.NewGuid(), InTeacherId = t.InTeacherId, TypeId = Type, LevelId = Level, AddTime = DateTime.Now }));
            // Teacher_Extend.GetModel is keyed by the teacher id, not by ExtendId.
            Assert.Equal(Level, Teacher_Extend.GetModel(C, t.InTeacherId).LevelId);
            Assert.True(Inner.Delete(C, t.InTeacherId));
            Assert.False(Inner.Exists(C, t.InTeacherId));
        }

        /// <summary>Courses of 2023-05 at TCS: internal tk02 2h at 100, external 3h at 50; the old and new statistics exports.</summary>
        [Fact]
        public void TeachingStatisticsExportsSumHoursAndFees()
        {
            In("tk02", "TCS");
            var ext = Ext("外教", "TCS", 1);
            // The implementation is dated May 2023 at TCS, so both courses fall in the month and
            // unit of the exports below.
            var imp = new Imp.TrainImplement { ImpId = Guid.NewGuid(), PlanDetailId = Guid.NewGuid(), CompanyId = "TCS", TrainingClassName = "安全班", AuditState = 1, CreateTime = new DateTime(2023, 5, 10), EndTime = new DateTime(2023, 5, 11) };
            Assert.True(new SQLServerDAL.TrainImplement.TrainImplement().Add(C, imp));
            // Internal courses carry the username and Level; the external one carries the
            // ExTeacherID as text and no level.
            foreach (var (id, name, type, hours, cost) in new[] { ("tk02", "张", 0, 2m, 100m), (ext.ExTeacherID.ToString(), "外教", 1, 3m, 50m) })
                Assert.True(new SQLServerDAL.TrainImplement.TrainImpCourse().Add(C, new Imp.TrainImpCourse { TrainCourseId = Guid.NewGuid(), TrainImpId = imp.ImpId, CourseName = "课", TeacherId = id, TeacherName = name, TeacherType = type, CountClassHour = hours, Cost = cost, BeginTime = imp.CreateTime, EndTime = imp.CreateTime, AddTime = DateTime.Now, Year = 2023, TeacherLevelId = type == 0 ? Level : (Guid?)null }));

            // Hours sum to 2 + 3 = 5 and fees to 2 × 100 + 3 × 50 = 350, so Cost counts per hour.
            // TeacherType -1 includes both kinds of teacher.
            Assert.Equal(new[] { "1", "2023-05", "5", "350" }, Run(new TX.ExportTime { CustomerToken = C, CompanyId = "TCS", StatisticsType = "month", TeacherType = -1 })[1]);
            Assert.Equal(new[] { "1", "TCS", "Teach Co", "5", "350" }, Run(new TX.ExportCompany { CustomerToken = C, CompanyId = "TCS", TeacherType = -1 })[1]);
            Assert.Equal(new[] { "1", "TCS", "Teach Co", "5", "350" }, Run(new TN.ExportCompany { CustomerToken = C, CompanyId = "TCS", TeacherType = -1, employmentType = -1 })[1]);
            // The three rows are the header plus one per teacher.
            Assert.Equal(3, Run(new TX.ExportTeacherName { CustomerToken = C, CompanyId = "TCS", TeacherType = -1 }).Length);
            Assert.Equal(3, Run(new TN.ExportTeacherName { CustomerToken = C, CompanyId = "TCS", TeacherType = -1, employmentType = -1 }).Length);
            Assert.Equal("5", Run(new TN.ExportTime { CustomerToken = C, CompanyId = "TCS", TeacherType = -1, employmentType = -1 })[1][2]);
            var details = Run(new TN.ExportTeacherInfoDetails { CustomerToken = C, CompanyId = "TCS", TeacherType = -1, employmentType = -1, SortField1s = "TeacherName" });
            Assert.Equal(3, details.Length);
            // The row containing "外聘" is the external teacher's; its fee is 3 × 50 = 150.
            Assert.Subset(new System.Collections.Generic.HashSet<string>(details.Single(r => r.Contains("外聘"))), new System.Collections.Generic.HashSet<string> { "安全班", "课", "外教", "Univ", "3", "150" });
            var rate = Inner.GetTClassHourComplianceRateNew(C, 2023, null, null, "TCS");
            // The expected 0.5 fits tk02's 2 hours against the level's standard of 4.
            Assert.Equal(0.5m, rate.Rows.Cast<System.Data.DataRow>().Single()["ComplianceRate"]);
        }

        [Fact]
        public void FormExportsWriteTeachersWithTheirTypeAndLevel()
        {
            var form = Form("Test.InnerTeacher", "Username:账号", "CompanyName:所在单位", "TypeName:教师类型", "LevelName:级别", "DegreeName:现学历");
            var t = CustomerFormBase.Parse<M.Inner>("{\"Username\":\"tk03\",\"CompanyName\":\"Teach Co\",\"LevelTypeId\":\"" + Level + "\",\"TypeId\":\"" + Type + "\"}");
            t.ViewFormId = form;
            t.TypeId = null; // read from the form data (ExtendData)
            var rows = Run(new TX.ExportInner(new[] { t }.ToList(), C));
            // The type and level names come from the seeded cost type and level type, the degree
            // cell is empty, and the row ends with the username again.
            Assert.Equal(new[] { "tk03", "Teach Co", "兼职", "高级", "", "tk03" }, rows[1]);
            var e = new M.Extemal { RealName = "赵", ViewFormId = Form("Test.ExtTeacher", "RealName:姓名") };
            Assert.Equal("赵", Run(new TX.ExportExtemal(new[] { e }.ToList(), C))[1][0]);
        }

        [Fact]
        public void ExternalTeacherImportRejectsARowWithoutName()
        {
            Form("Test.ExtImport", "RealName:姓名:required", "IDCard:身份证号");
            string[] head = { "姓名", "身份证号" }, good = { "钱七", "11010519491231002X" };
            // Sheet row 3 (the header is row 1) has a name of one space, which counts as empty, so
            // the whole import fails with a single error.
            var bad = new TI.TeacherImport("Test.ExtImport", "admin", "TCS", null, C, 2023) { OpenFilePath = Sheet(new[] { head, good, new[] { " ", "110105194912310021" } }) };
            Assert.False(bad.BeginWorkSynchronization());
            Assert.Equal("第3行【姓名】不能为空", bad.Errors.Single().ShowMessage);
            // The same import without the bad row succeeds.
            Assert.True(new TI.TeacherImport("Test.ExtImport", "admin", "TCS", null, C, 2023) { OpenFilePath = Sheet(new[] { head, good }) }.BeginWorkSynchronization());
            // The sheet has no sex column; the import is expected to fill it in from the ID card
            // number.
            Assert.Equal("女", Extemal.Search<M.Extemal>(C, RealName: "钱七").Single().Sex);
        }

        [Fact]
        public void InnerTeacherImportRejectsAnUnknownSex()
        {
            Form("Test.InnerImport", "Username:账号", "Sex:性别", "TypeId:教师类型", "LevelTypeId:级别", "Companyer:单位");
            string[] head = { "账号", "性别", "教师类型", "级别", "单位" }, good = { "tk04", "男", "兼职", "高级", "TCS" };
            // Row 3 gives the sex "X", which fails the rule that only 男 or 女 may pass.
            var bad = new InnerEmpInfoImport("Test.InnerImport", "admin", "TCS", null, C, 2023, Guid.Empty) { OpenFilePath = Sheet(new[] { head, good, new[] { "tk05", "X", "兼职", "高级", "TCS" } }) };
            Assert.False(bad.BeginWorkSynchronization());
            Assert.Equal("第3行【性别】信息只能为男或女！", bad.Errors.Single().ShowMessage);
            Assert.True(new InnerEmpInfoImport("Test.InnerImport", "admin", "TCS", null, C, 2023, Guid.Empty) { OpenFilePath = Sheet(new[] { head, good }) }.BeginWorkSynchronization());
            // The names 兼职 and 高级 in the sheet are resolved to the seeded Type and Level.
            Assert.Equal(Level, Inner.Search<M.Inner>(C, Username: "tk04").Single().LevelTypeId);
        }

        [Fact]
        public void InnerTeacherImportKeepsTheDegreeOfAnExistingTeacher()
        {
            var degree = Guid.NewGuid();
            // A degree is a cost type under its own project type, and the import finds it by its
            // name 硕士.
            Assert.True(Common.CostType.Add(C, new Model.Common.CostType { Id = degree, ProjType = 603612, Name = "硕士", add_time = DateTime.Now }));
            In("tk06", "TCS");
            Form("Test.InnerDegree", "Username:账号", "Sex:性别", "TypeId:教师类型", "LevelTypeId:级别", "Companyer:单位", "Degree:现学历");
            string[] head = { "账号", "性别", "教师类型", "级别", "单位", "现学历" }, row = { "tk06", "男", "兼职", "高级", "TCS", "硕士" };
            Assert.True(new InnerEmpInfoImport("Test.InnerDegree", "admin", "TCS", null, C, 2023, Guid.Empty) { OpenFilePath = Sheet(new[] { head, row }) }.BeginWorkSynchronization());
            // Single shows that tk06 was updated in place rather than added again, and that the
            // degree name became the new id.
            Assert.Equal(degree, Inner.Search<M.Inner>(C, Username: "tk06").Single().Degree);
        }
    }
}
