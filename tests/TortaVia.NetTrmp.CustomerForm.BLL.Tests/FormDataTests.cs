/*
 * Tests form import and export against the form and rule that FormDatabaseFixture stores for the
 * target. Trainee is a form record with typed Name, Age and ClassId; any other field, such as Sex,
 * lives in its extended data. TraineeImport reads a sheet for the target as user u1 of company c1
 * and keeps the parsed rows. TraineeExport writes items to a sheet and adds one extra column. The
 * tests build sheets, run the work synchronously and read the written workbook back with NPOI.
 */
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.CustomerForm.Model;
using Xunit;

namespace TortaVia.NetTrmp.CustomerForm.BLL.Tests
{
    public class Trainee : CustomerFormBase
    {
        public string Name { get; set; }
        public int Age { get; set; }
        public Guid ClassId { get; set; }
    }

    public class TraineeImport : FormImportBase
    {
        public List<Trainee> Rows;
        /// <summary>
        /// u1 of c1 falls under the fixture's company share, so the import is given the fixture's
        /// form.
        /// </summary>
        public TraineeImport(string file) : base(FormDatabaseFixture.Target, "u1", "c1", null) { OpenFilePath = file; }
        /// <summary>
        /// GetData reads the rows against the form and records rule failures in Errors; returning
        /// false when any exist makes BeginWorkSynchronization report failure while Rows still
        /// holds the valid rows.
        /// </summary>
        protected override bool CheckData()
        {
            Rows = GetData<Trainee>();
            return Errors.Count == 0;
        }
    }

    public class TraineeExport : ExportFormData<Trainee>
    {
        public TraineeExport(List<Trainee> data, string target = null, string username = null, string companyId = null) : base(target, username, companyId, data) { }
        /// <summary>
        /// Adds a column after the form's columns and fills it only on the first data row, so it
        /// expects at least one row in TableValue.
        /// </summary>
        protected override bool WriteExtendData()
        {
            TableValue.Columns.Add("备注");
            TableValue.Rows[0]["备注"] = "已结业";
            return true;
        }
    }

    [Collection("form database")]
    public class FormDataTests
    {
        private readonly FormDatabaseFixture db;
        public FormDataTests(FormDatabaseFixture db) { this.db = db; }

        /// <summary>
        /// Each inner array becomes one sheet row of text cells from column 0, so the first array
        /// is the header; the file is written to a new temp path.
        /// </summary>
        private static string Sheet(params string[][] rows)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("学员");
            for (int i = 0; i < rows.Length; i++)
            {
                var row = sheet.CreateRow(i);
                for (int j = 0; j < rows[i].Length; j++) row.CreateCell(j).SetCellValue(rows[i][j]);
            }
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            using (var stream = File.Create(file)) book.Write(stream);
            return file;
        }

        /// <summary>Rows are read by the target's form: labels become option values, a row failing a rule is rejected with its sheet row number.</summary>
        [Fact]
        public void ImportReadsRowsByTheTargetsForm()
        {
            // A header, a valid row, and a row whose name is a single space, which the required
            // rule rejects.
            var import = new TraineeImport(Sheet(new[] { "姓名", "年龄", "性别" }, new[] { "张三", "30", "女" }, new[] { " ", "20", "男" }));

            Assert.False(import.BeginWorkSynchronization());

            var error = Assert.Single(import.Errors);
            // The rejected row is the third sheet row counting the header as row 1, and the
            // message joins that number, the field's title and the rule's message from the form.
            Assert.Equal((1, "第3行【姓名】不能为空"), (error.IntValue, error.ShowMessage));
            var row = Assert.Single(import.Rows);
            // The label 女 is stored as its option value 2, and both form IDs come from the
            // fixture's rule.
            Assert.Equal(("张三", 30, "2", db.FormId, db.FormId), (row.Name, row.Age, row.GetValueByXmlNodeName("Sex"), row.EditFormId, row.ViewFormId));
        }

        /// <summary>The rule of the highest priority whose share holds the user: user u2's own share (priority 5) before company c1's; none for others.</summary>
        [Fact]
        public void GetModelForTargetTakesTheRuleOfTheUsersShare()
        {
            Guid share = Guid.NewGuid(), rule = Guid.NewGuid();
            new Common.SQLServerDAL.DirectShare.DirectShare().Add(new Common.Model.DirectShare.DirectShare { ID = share, Type = (int)DirectionalType.People });
            Common.DBUtility.SqlHelper.ExecuteNonQuery("insert into DirectShare_User (ID, Username) values (@ID, 'u2')", new[] { new SqlParameter("@ID", share) });
            // This rule and share stay in the collection's database; only u2 is inside the share,
            // so other tests are unaffected.
            new SQLServerDAL.UseInfo().Add(new Model.UseInfo { UseId = rule, DirectShareId = share, Priority = 5, TargetName = FormDatabaseFixture.Target,
                EditFormId = db.FormId, ViewFormId = db.FormId, CreatTime = DateTime.Now });

            // u2 of c1 is inside both the company rule at priority 1 and this rule at priority 5,
            // and the higher number wins.
            Assert.Equal(rule, UseInfo.GetModelForTarget(FormDatabaseFixture.Target, "u2", "c1").UseId);
            // u1 has only the company rule, and u3 of c9 matches no share, so null is returned.
            Assert.Equal(db.UseId, UseInfo.GetModelForTarget(FormDatabaseFixture.Target, "u1", "c1").UseId);
            Assert.Null(UseInfo.GetModelForTarget(FormDatabaseFixture.Target, "u3", "c9"));
        }

        /// <summary>With a target the export takes the view form of the user's rule; a user outside every share gets no export.</summary>
        [Fact]
        public void ExportForATargetUsesTheFormOfTheUsersRule()
        {
            // Sex has no property on Trainee, so Parse keeps it as extended data; its value 2 is
            // exported as its label.
            var data = new List<Trainee> { CustomerFormBase.Parse<Trainee>("{\"Name\":\"王五\",\"Age\":25,\"Sex\":\"2\"}") };
            var export = new TraineeExport(data, FormDatabaseFixture.Target, "u1", "c1") { SaveFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx") };
            // With a target given, the columns come from the view form of u1's rule: name, age,
            // the label for 2, then the extra column.
            Assert.True(export.BeginWorkSynchronization());
            using (var stream = File.OpenRead(export.SaveFilePath))
                Assert.Equal(new[] { "王五", "25", "女", "已结业" }, new XSSFWorkbook(stream).GetSheetAt(0).GetRow(1).Cells.Select(c => c.ToString()));

            var outside = new TraineeExport(data, FormDatabaseFixture.Target, "u3", "c9") { SaveFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx") };
            // u3 of c9 gets no rule, so the export fails with one error naming the target.
            Assert.False(outside.BeginWorkSynchronization());
            Assert.Equal("未找到【Test.Trainee】可用的自定义表单！", Assert.Single(outside.Errors).ShowMessage);
        }

        /// <summary>A typed Guid field shown by the form (like an inner teacher's LevelTypeId) is exported as its text.</summary>
        [Fact]
        public void ExportWritesATypedGuidFieldAsText()
        {
            var classId = Guid.NewGuid();
            var item = CustomerFormBase.Parse<Trainee>("{\"ClassId\":\"" + classId + "\"}");
            // No target is passed below, so the columns follow the item's own ViewFormId, here a
            // new form with one ClassId field.
            item.ViewFormId = Guid.NewGuid();
            new SQLServerDAL.FormInfo().Add(new Model.FormInfo { FormId = item.ViewFormId, Name = "班级", State = 1, CreatTime = DateTime.Now, Content = "{\"Rules\":[{\"type\":\"input\",\"field\":\"ClassId\",\"title\":\"班级\"}]}" });
            var export = new TraineeExport(new List<Trainee> { item }) { SaveFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx") };

            Assert.True(export.BeginWorkSynchronization());

            using (var stream = File.OpenRead(export.SaveFilePath))
                Assert.Equal(classId.ToString(), new XSSFWorkbook(stream).GetSheetAt(0).GetRow(1).GetCell(0).ToString());
        }

        /// <summary>One column per form field titled as the form, values shown by their labels, then the subclass's extra column.</summary>
        [Fact]
        public void ExportWritesOneRowPerItemInTheFormsColumns()
        {
            var item = CustomerFormBase.Parse<Trainee>("{\"Name\":\"李四\",\"Age\":41,\"Sex\":\"1\"}");
            // Pointing ViewFormId at the fixture's form makes its three fields the columns.
            item.ViewFormId = db.FormId;
            var export = new TraineeExport(new List<Trainee> { item }) { SaveFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx") };

            Assert.True(export.BeginWorkSynchronization());

            using (var stream = File.OpenRead(export.SaveFilePath))
            {
                var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                string[] Row(int i) => sheet.GetRow(i).Cells.Select(c => c.ToString()).ToArray();
                Assert.Equal(new[] { "姓名", "年龄", "性别", "备注" }, Row(0));
                // Sex 1 shows as its label 男, and Age 41 becomes text.
                Assert.Equal(new[] { "李四", "41", "男", "已结业" }, Row(1));
                // One item gives exactly one data row after the header.
                Assert.Null(sheet.GetRow(2));
            }
        }
    }
}
