/*
 * Builds a Word notice document for one training notice from a .docx template and returns the
 * saved file's path relative to the application base directory. ExportNotice loads the notice and
 * its training program and picks one of two templates by customer token. It then fills an array of
 * merge-field names and a parallel array of values. For the second template it also builds a quota
 * table and a student table. ExportWord opens the template, writes any tables, merges the fields
 * and saves a copy under WordTemplate/temp, using ToFileName to make the program name usable in
 * that file name.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.Common;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess
{
    public class ExportNoticeWordTemplate
    {
        /// <summary>
        /// 导出通知文件
        /// </summary>
        /// <param name="CustomerToken"></param>
        /// <param name="TrainingNoticeId"></param>
        /// <returns></returns>
        public static string ExportNotice(string CustomerToken, Guid TrainingNoticeId)
        {
            // The notice must exist, because model is dereferenced on the next line; a missing
            // notice ends in a NullReferenceException.
            TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice model = TrainingNotice.GetModel(CustomerToken, TrainingNoticeId);

            TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingProgram program = TrainingProgram.GetModel(CustomerToken, model.TrainingProgramId, null);

            // One exact customer token selects the YZNotice template and its own field list; every
            // other token, null included, goes to the ZHNotice branch.
            if (CustomerToken == "nettrmp.app.customer.galdatec")
            {
                string TemplateName = "YZNotice.docx";
                // names and fieldValues are paired by index, so the first name receives
                // program.YearInfo and the last receives ApplicationDepartment; when a field is
                // added, both arrays must keep the same length and order.
                string[] names = new string[] { "年份", "部门", "项目", "目的", "培训内容", "对象1", "对象2", "培训教师", "培训时间", "培训地点", "报名须知", "通知时间", "单位" };
                // NoticeTime.Value throws InvalidOperationException when the notice has no
                // NoticeTime, and "D" formats the date with the current culture's long date
                // pattern.
                string[] fieldValues = {
                    program.YearInfo.ToString(),
                    Company.GetCompanyNameByID(program.PlanCompany),
                    program.TrainingProgramName,
                    model.TrainingPurpose,
                    model.TrainingContent,
                    model.TrainingObjectHead,
                    model.TrainingObjectTail,
                    model.TrainingTeachers,
                    model.TrainingTime,
                    model.TrainingLocation,
                    model.RegistrationInstructions,
                    model.NoticeTime.Value.ToString("D"),
                    model.ApplicationDepartment
                };
                // Passing null for both tables makes ExportWord skip table writing, so this
                // template is filled by merge fields only.
                return ExportWord(CustomerToken, TemplateName, TrainingNoticeId, names, fieldValues, null, null);
            }
            else
            {
                string TemplateName = "ZHNotice.docx";

                // The sequence number is one more than the count of notices the data layer returns
                // for AddTime set to the current time and DelSign 0; how AddTime is matched there
                // decides which notices count. With three such notices the number is 4, printed as
                // "04" by the "00" format, while 123 stays "123".
                int Sortnumber = TrainingNotice.Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice>(CustomerToken, null, null, null, default, null, null, null, null, null, null, null, null, null, null, null, DateTime.Now, null, default, 0, null).Count() + 1;

                // Twelve names pair by index with the twelve values below; the "培训对象" field takes
                // TrainingPurpose, and the form value is read from the notice's "TrainingForm" XML
                // node.
                string[] name = new string[] { "年份", "序号", "项目", "培训时间", "培训内容", "培训地点", "培训形式", "培训教师", "培训对象", "注意事项", "所属单位", "通知时间" };
                string[] values = {
                    program.YearInfo.ToString(),
                    Sortnumber.ToString("00"),
                    program.TrainingProgramName,
                    model.TrainingTime,
                    model.TrainingContent,
                    model.TrainingLocation,
                    model.GetValueByXmlNodeName("TrainingForm"),
                    model.TrainingTeachers,
                    model.TrainingPurpose,
                    model.RegistrationInstructions,
                    model.ApplicationDepartment,
                    model.NoticeTime.Value.ToString("D")
                };

                //***按计划分配人数
                var TrainingNoticeQuotaList = TrainingNoticeQuota.Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota>(
                    CustomerToken,
                    null,
                    TrainingNoticeId,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    0,
                    null);

                // Columns are added by name only, so they hold plain values without a declared
                // type. Rows are numbered from 1 in list order: two quota entries give rows
                // starting 1 and 2.
                DataTable NoticeData = new DataTable("Table");
                NoticeData.Columns.Add("Number");
                NoticeData.Columns.Add("CompanyName");
                NoticeData.Columns.Add("QuotaNum");
                int x = 0;
                foreach (var item in TrainingNoticeQuotaList)
                {
                    NoticeData.Rows.Add(++x, item.CompanyName, item.QuotaNum);
                }

                // Only whether a StuApply record exists for the program matters here; a null ID
                // leaves StudentData with its columns and no rows.
                var stuApplyId = StuApply.Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.StuApply>(
                    CustomerToken, null, program.TrainingProgramId, null, false, null, false, null, false, null,
                    null, null, false, null, null, null, false, null, null, null,
                    null, false, null, false, null, 0, false, null, null, null,
                    null, null, null, null, null
                    ).FirstOrDefault()?.ID;

                DataTable StudentData = new DataTable("Table1");
                StudentData.Columns.Add("Number");
                StudentData.Columns.Add("Name");
                StudentData.Columns.Add("Age");
                StudentData.Columns.Add("UserId");
                StudentData.Columns.Add("CompanyName");

                if (stuApplyId != null)
                {
                    //获取培训学生
                    var TrainingStudentList = TrainingStudent.Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingStudent>(
                        CustomerToken, null, program.TrainingProgramId, null, null, null, null, null, null, null,
                        null, null, null, null, null, null, 0, null, null);

                    var index = 0;
                    foreach (var item in TrainingStudentList)
                    {
                        // When RealIDCard is null or empty, the row keeps the Age of a freshly
                        // constructed BirthdayAgeSex rather than one derived from the ID card.
                        CostType.BirthdayAgeSex birthdayAgeSex = new CostType.BirthdayAgeSex();
                        //获取信息
                        if (!string.IsNullOrEmpty(item.RealIDCard))
                        {
                            birthdayAgeSex = CostType.GetBirthdayAgeSex(item.RealIDCard);
                        }

                        StudentData.Rows.Add
                            (
                            ++index,
                            item.StudentName,
                            birthdayAgeSex.Age.ToString(),
                            item.StudentId,
                            item.CompanyName
                            );
                    }
                }

                // Both tables are non-null here, so ExportWord writes NoticeData first and then
                // StudentData, even when StudentData has no rows.
                return ExportWord(CustomerToken, TemplateName, TrainingNoticeId, name, values, NoticeData, StudentData);
            }
        }

        /// <summary>
        /// Reloads the notice and its program by ID to name the output file, then fills the
        /// template through AsposeWordHelper. The returned string is the relative path without
        /// ".docx", while the file itself is saved with that extension.
        /// </summary>
        public static string ExportWord(string CustomerToken, string TemplateName, Guid TrainingNoticeId, string[] fieldNames, string[] fieldValues, DataTable table, DataTable table1)
        {

            // Templates are looked up in a WordTemplate folder under the application base
            // directory, not the current working directory.
            string templatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WordTemplate/" + TemplateName);
            System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
            TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice model = TrainingNotice.GetModel(CustomerToken, TrainingNoticeId, null);
            TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingProgram program = TrainingProgram.GetModel(CustomerToken, model.TrainingProgramId);

            // The file name is the sanitized program name plus an unpadded date. For 2024-03-05
            // the date part is "202435", which can collide with another date, such as 2024-11-1 →
            // "2024111" against 2024-1-11. A unique suffix keeps each export in its own file.
            var strPath = "WordTemplate/temp/" + ToFileName(program.TrainingProgramName) + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString() + "_" + Guid.NewGuid().ToString("N");
            string savePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strPath + ".docx");

            AsposeWordHelper aw = new AsposeWordHelper();
            aw.OpenTempelte(templatePath);
            // Only table is checked; when it is non-null, table1 is written too, so callers pass
            // either both tables or neither.
            if (table != null)
            {
                aw.WriteTable(table);
                aw.WriteTable(table1);
            }
            // Merge fields are filled after the tables are written and before the document is
            // saved to savePath.
            aw.Executefield(fieldNames, fieldValues);
            aw.SaveDoc(savePath);
            return strPath;
        }

        /// <summary>
        /// Replaces each character that Path.GetInvalidFileNameChars reports for the current
        /// platform with '_', so on Windows "A/B:C" becomes "A_B_C". Null and empty input come back
        /// unchanged.
        /// </summary>
        private static string ToFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            char[] invalid = Path.GetInvalidFileNameChars();
            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        public class NoticeData
        {
            /// <summary>
            /// 单位名称
            /// </summary>
            public string CompanyName { get; set; }

            /// <summary>
            /// 序号
            /// </summary>
            public int Number { get; set; }
        }
    }
}
