/*
 * Checks an uploaded sheet of attendance hours, final results and per-exam grades against one
 * period's existing students and scores, then saves the differences in one batch. GetColomns loads
 * the period's students, scores, exams and class-hour total through PrepareData and builds the
 * expected columns from the exam names. CheckData reads those lists, so GetColomns has to run
 * first. CheckData walks each row, finds or creates the student and one score per exam, and sorts
 * changed records into the shared add and update lists. SavaData hands all four lists to
 * Student.ImportStudent in a single call.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using StudentModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Student;
using ExamScoreModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore;
using ExamModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Exam;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    public class ScoreImport : TraMSImportBase
    {
        /// <summary>
        /// 评估ID
        /// </summary>
        public Guid PeriodID { get; set; }

        /// <summary>
        /// 导入模板ID
        /// </summary>
        public Guid ImpID { get; set; }



        /// <summary>
        /// 学员表
        /// </summary>
        private List<StudentModel> oldStudentList;

        /// <summary>
        ///成绩表
        /// </summary>
        private List<ExamScoreModel> oldExamScoreList;

        /// <summary>
        /// 考试表
        /// </summary>
        private List<ExamModel> oldExamList;

        /// <summary>
        /// 需要新增的成绩
        /// </summary>
        private List<ExamScoreModel> addExamScoreList;

        /// <summary>
        /// 需要修改的成绩
        /// </summary>
        private List<ExamScoreModel> updateExamScoreList;

        /// <summary>
        /// 需要新增的学员
        /// </summary>
        private List<StudentModel> addStudentList;

        /// <summary>
        /// 需要修改的学员
        /// </summary>
        private List<StudentModel> updateStudentList;

        /// <summary>
        /// Class-hour total of the period, read in PrepareData, is the upper bound for the
        /// attendance column. When it is null, ClassHour &gt; TotalCourse evaluates to false, so
        /// only the lower bound of zero applies.
        /// </summary>
        private decimal? TotalCourse;

        /// <summary>
        /// Every Search, Period lookup and the final save are scoped by this token.
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// 准备数据
        /// </summary>
        private void PrepareData()
        {
            // Each Search is filtered only by PeriodID, so every later lookup by username, exam or
            // student runs over the whole period in memory instead of querying per row.
            oldStudentList = Student.Search<StudentModel>(CustomerToken, null, null, PeriodID);
            oldExamScoreList = ExamScore.Search<ExamScoreModel>(CustomerToken, null, null, PeriodID);
            oldExamList = Exam.Search<ExamModel>(CustomerToken, null, null, PeriodID);

            // These lists are recreated on every call, so a repeated GetColomns discards anything
            // queued by an earlier check.
            addExamScoreList = new List<ExamScoreModel>();
            updateExamScoreList = new List<ExamScoreModel>();
            addStudentList = new List<StudentModel>();
            updateStudentList = new List<StudentModel>();
            
            TotalCourse = Period.GetModel(CustomerToken, PeriodID).CountClassHour;
        }

        /// <summary>
        /// 需要导入的列名
        /// </summary>
        /// <returns></returns>
        protected override string[] GetColomns()
        {
            PrepareData();
            // Exam names come first, then the three fixed columns. Example: exams A and B give A,
            // B, 用户名, 考勤课时, 最终结果. Each exam name is later used as the column key for that exam's
            // grade.
            return oldExamList.Select(a => a.ExamName).Concat(new string[] { "用户名", "考勤课时", "最终结果" }).ToArray();
        }

        /// <summary>
        /// 设置结果
        /// </summary>
        /// <param name="row">excel</param>
        /// <param name="student">学员</param>
        /// <param name="Index"></param>
        private void SetResultAndClassHour(DataRow row, StudentModel student, int Index, bool IsAdd)
        {
            // This flag is set only when a value actually differs from the student's current one,
            // so a row matching the stored student queues nothing.
            bool needUpdate = false;
            //考勤课时
            if (decimal.TryParse(row["考勤课时"].ToString(), out decimal ClassHour))
            {
                // Zero and TotalCourse itself are both allowed. Example: with a total of 40 hours,
                // 0 and 40 pass, while -1 and 40.5 are reported.
                if (ClassHour < 0 || ClassHour > TotalCourse)
                {
                    ShowError(Index, "考勤课时超出范围");
                }
                else
                {
                    if (student.CountClassHour != ClassHour)
                    {
                        student.CountClassHour = ClassHour;
                        needUpdate = true;
                    }
                }
            }
            else
            {
                ShowError(Index, "考勤课时不合法");
            }
            
            //结果
            if (Enum.TryParse(row["最终结果"].ToString().Trim(), out StudentModel.ResultEnum result))
            {
                // Enum.TryParse accepts a member name or its numeric text, and this overload
                // matches names case-sensitively. The parsed value is compared and stored as its
                // int.
                if (student.Result != (int)result)
                {
                    student.Result = (int)result;
                    needUpdate = true;
                }
            }
            else
            {
                ShowError(Index, "最终结果不是有效的内容");
            }
            // Students being added are skipped here because the same object already sits in
            // addStudentList and is inserted with the new values. Only stored students go on the
            // update list.
            if(needUpdate && IsAdd==false)
            {
                updateStudentList.Add(student);
            }
        }

        /// <summary>
        /// Returns false at once if the base check fails. Otherwise no row or cell stops the loop,
        /// so one pass reports every bad value, and the check passes only when ErrorCount is zero.
        /// </summary>
        protected override bool CheckData()
        {

            //是否通过了必要的内容检查
            if (!base.CheckData())
                return false;

            //遍历所有的数据
            int Index = -1;
            foreach (DataRow row in DataInExcel.Rows)
            {
                // Index is the zero-based position of the row in DataInExcel and is the value
                // handed to ShowError.
                Index++;
                //读取用户名
                string username = row.Field<string>("用户名");
                //是否已经存在
                var student = oldStudentList.FirstOrDefault(a => string.Equals(a.Username, username, StringComparison.OrdinalIgnoreCase));
                // A username repeated in the sheet, if it is not already in the period, reuses
                // the student queued for insert by its earlier row.
                bool isAdd = student == null;
                if (isAdd)
                    student = addStudentList.FirstOrDefault(a => string.Equals(a.Username, username, StringComparison.OrdinalIgnoreCase));
                if (student == null)
                {
                    //进行新的增加
                    student = new StudentModel();
                    var p = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(username);
                    // A username missing from the people records skips the rest of the row, so its
                    // hours, result and grades are not checked.
                    if (p == null)
                    {
                        this.ShowError(Index, string.Format("用户名“{0}”不存在在人员表中", username));
                        continue;
                    }
                    student.CompanyId = p.Company;
                    student.Job = string.IsNullOrWhiteSpace(p.Job) ? string.Empty : p.Job.Trim();
                    student.PeriodId = PeriodID;
                    student.StudentId = Guid.NewGuid();
                    student.Username = p.Username;
                    student.CreateTime = DateTime.Now;
                    student.Creator = p.Username;
                    student.ImpId = ImpID;
                    // The student is queued before its hours and grades are read, so a later row
                    // with the same username finds it and edits the same object.
                    addStudentList.Add(student);
                }

                //读取课时和结果
                SetResultAndClassHour(row, student, Index, isAdd);

                //对于通过的每次考试
                foreach (var exam in oldExamList)
                {
                    //查找分数
                    var score = oldExamScoreList.FirstOrDefault(a => a.ExamId == exam.ExamId && a.StudentId == student.StudentId);
                    // This is also true when the score is found among those queued earlier in this
                    // check, so such a score never reaches the update list and its insert carries
                    // the latest grade.
                    bool isScoreAdd = score == null;
                    if (isScoreAdd)
                        score = addExamScoreList.FirstOrDefault(a => a.ExamId == exam.ExamId && a.StudentId == student.StudentId);
                    // New students get fresh IDs, so none of their scores can be found and every
                    // exam gets a new score record.
                    //是否是需要增加
                    if (score == null)
                    {
                        // This lookup succeeded for new students. For existing students no longer
                        // in the staff records, the student's username is used.
                        var p = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(username);
                        score = new ExamScoreModel();
                        score.ExamId = exam.ExamId;
                        score.ExamScoreID = Guid.NewGuid();
                        score.PeriodId = PeriodID;
                        score.StudentId = student.StudentId;
                        score.CreateTime = DateTime.Now;
                        score.Creator = p?.Username ?? student.Username;
                        score.ImpId = ImpID;
                        addExamScoreList.Add(score);
                    }

                    // Grades from 0 to 100 inclusive are accepted. Example: 85.5 is stored, while
                    // 101 is reported. An empty cell converts to an empty string, fails to parse
                    // and is reported too.
                    if (decimal.TryParse(row[exam.ExamName].ToString(), out decimal Newscore) && Newscore >= 0 && Newscore <= 100 )
                    {
                        //对比是否有变化
                        if (Newscore != score.Grade)
                        {
                            score.Grade = Newscore;
                            // Only records that came from oldExamScoreList are updated. A new one
                            // is already in addExamScoreList.
                            if(!isScoreAdd)
                                updateExamScoreList.Add(score);
                        }
                    }
                    else
                    {
                        ShowError(Index, string.Format("“{0}”成绩不合法", exam.ExamName));
                    }
                }
            }
            //是否有错误
            return ErrorCount == 0;
        }

        /// <summary>
        /// Uses the lists CheckData filled. ShowError gets -2 in place of a row index, since the
        /// failure belongs to the whole save rather than to one row.
        /// </summary>
        protected override bool SavaData()
        {
            //执行添加和更新

            if(Student.ImportStudent(CustomerToken, addStudentList, updateStudentList, addExamScoreList, updateExamScoreList))
                return true;
            else
            {
                ShowError(-2, "保存数据失败");
                return false;
            }
        }

    }
}
