/*
 * Builds the table for a score-import template of one training period. It adds columns for
 * username, name, attendance hours and final result, then one column per exam of the period. It
 * adds one row per student with only the username and name filled. PrepareData fills the inherited
 * TableValue and always returns true.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    /// <summary>
    /// 生成成绩导入模板
    /// </summary>
    public class CreatScoreImportTemplate : TraMSExportBase
    {
        /// <summary>
        /// 培训班标识
        /// </summary>
        public Guid PeriodID { set; get; }
        /// <summary>
        /// 用户token
        /// </summary>
        public string CustomerToken { set; get; }
        /// <summary>
        /// 考试列表
        /// </summary>
        List<Model.Implement.Exam> oldExamList;

        protected override bool PrepareData()
        {
            // Exams of the period, read on each call; their order sets the order of the exam
            // columns.
            oldExamList = Exam.Search<Model.Implement.Exam>(CustomerToken, PeriodId: PeriodID);



            // Column headers; entries 0 and 1 are reused below to fill the username and the name.
            var dt = new string[]
            {
                "用户名",
                "姓名",
                "考勤课时",
                "最终结果",
            }.Concat(oldExamList.Select(a => a.ExamName)).ToArray();

            this.TableValue = new DataTable();
            foreach (var item in dt)
            {
                // DataColumnCollection.Add throws DuplicateNameException when two exams share a
                // name or an exam name equals a fixed header.
                this.TableValue.Columns.Add(item);
            }

            var StudentList = Student.Search<Model.Implement.Student>(CustomerToken, PeriodId: PeriodID);
            foreach (Model.Implement.Student student in StudentList)
            {
                var row = this.TableValue.NewRow();
                row.SetField(dt[0], student.Username);
                // The display name is looked up once per student from the username.
                row.SetField(dt[1], TortaVia.NetTrmp.Common.BLL.People.GetPeopleNameByUsername(student.Username));

                this.TableValue.Rows.Add(row);
            }

            return true;
        }
    }
}
