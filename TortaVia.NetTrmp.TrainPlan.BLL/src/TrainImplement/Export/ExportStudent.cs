/*
 * Exports a training class roster with one score column per exam. PrepareData loads the
 * implementation's exams (DelSign 0) ordered by begin time. It builds fixed columns around one
 * "[考试]"-prefixed column per exam, then loads the students (paged) and all scores for the
 * implementation. Students can be narrowed by SearchText, and each one becomes a row with a score
 * looked up for every exam. The finished table is left in TableValue for the base class to write.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.Export
{
    /// <summary>
    /// Excel导出班级学员
    /// </summary>
    public class ExportStudent : Office.Excel.Export
    {
        public string CustomerToken { get; set; }
        /// <summary>
        /// 培训实施主键
        /// </summary>
        public Guid ImpId { get; set; }
        /// <summary>
        /// 查询条件
        /// </summary>
        public string SearchText { get; set; }
        /// <summary>
        /// 分页参数
        /// </summary>
        public PageInfo PageInfo { get; set; }

        protected override bool PrepareData()
        {
            // Ordering by BeginTime sets the left-to-right order of the exam columns. The inner
            // loop at row level walks the same list, so columns and values line up.
            List<Model.TrainImplement.TrainImpExam> examList = TrainImpExam.Search<Model.TrainImplement.TrainImpExam>(CustomerToken, TrainImpId: ImpId, DelSign: 0)
                                                       ?.OrderBy(p => p.BeginTime)?.ToList();
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("员工号");
            TableValue.Columns.Add("学员名称");
            TableValue.Columns.Add("部门编码");
            TableValue.Columns.Add("部门名称");
            TableValue.Columns.Add("学时");
            foreach (Model.TrainImplement.TrainImpExam item in examList)
            {
                // The column name is rebuilt the same way when rows are filled, so exam names need
                // to be distinct. DataTable rejects a second column with the same name.
                TableValue.Columns.Add("[考试]" + item.ExamName);
            }
            TableValue.Columns.Add("身份证号码");
            TableValue.Columns.Add("性别");
            TableValue.Columns.Add("职称/技能等级");
            TableValue.Columns.Add("岗位");
            TableValue.Columns.Add("来源");

            // Paging is applied here, before the SearchText filter below. The filter therefore
            // narrows only the current page, and row numbers restart at 1 for each export.
            List<Model.TrainImplement.TrainImpStudent> trainStudentLists = TrainImpStudent.Search<Model.TrainImplement.TrainImpStudent>(CustomerToken, TrainImpId: ImpId, DelSign: 0, pageInfo: PageInfo);
            var trainScoreLists = TrainImpExamScore.Search<Model.TrainImplement.TrainImpExamScore>(CustomerToken, TrainImpId: ImpId, DelSign: 0);

            //学员搜索姓名和账号
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                // A student matches when the search text equals, or is contained in, StudentId or
                // StudentName. For example, "张" matches the name "张三". string.Contains is
                // case-sensitive.
                trainStudentLists = trainStudentLists
                    .Where(g => g.StudentId == SearchText ||
                                (g.StudentId.Contains(SearchText)) ||
                                (g.StudentName == SearchText ||
                                ( g.StudentName.Contains(SearchText)))).ToList();
            }
            if (trainStudentLists != null)
            {
                int count = 0;
                foreach (var students in trainStudentLists)
                {
                    count++;
                    var dr = TableValue.NewRow();
                    dr.SetField<int>("序号", count);
                    dr.SetField<string>("员工号", students.StudentId);
                    dr.SetField<string>("学员名称", students.StudentName);
                    dr.SetField<string>("部门编码", students.CompanyId);
                    dr.SetField<string>("部门名称", students.CompanyName);
                    dr.SetField<decimal?>("学时", students.CountClassHour);
                    foreach (var item in examList)
                    {
                        var itemName = "[考试]" + item.ExamName;
                        // Scores are matched on both exam id and the student's TrainStudentId, and
                        // only the first match is used.
                        var list = trainScoreLists.Where(p => p.TrainExamId == item.TrainExamId && p.TrainStudentId == students.TrainStudentId)?.ToList();
                        if (list.Count > 0)
                        {
                            dr.SetField<decimal?>(itemName, list[0].ExamScore);
                        }
                        else
                        {
                            // When no score exists, 0 is written, so a missing score and a real
                            // score of 0 look the same in the export.
                            dr.SetField<int>(itemName, 0);
                        }
                    }
                    dr.SetField<string>("身份证号码", students.RealIDCard);
                    dr.SetField<string>("性别", students.Sex);
                    dr.SetField<string>("职称/技能等级", students.Job);
                    dr.SetField<string>("岗位", students.WorkType);
                    string source = "";
                    // Source 0 becomes manual entry and 1 becomes online registration. Any other
                    // value leaves the column as an empty string.
                    switch (students.Source)
                    {
                        case 0:
                            source = "手工录入";
                            break;
                        case 1:
                            source = "线上报名";
                            break;
                    }
                    dr.SetField<string>("来源", source);
                    TableValue.Rows.Add(dr);
                }
            }
            return true;
        }
    }
}
