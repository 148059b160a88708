/*
 * Adds new students to one period from a sheet of usernames and names, leaving usernames the
 * period already has untouched. GetColomns runs PrepareData, which loads the period's students
 * once, so it must precede CheckData. CheckData checks each new username against the people
 * records and the row's name column and queues matches in addStudentList. SavaData inserts them
 * through Student.ImportStudent and then calls ExamScore.UpdateSocreResult for the period.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using StudentModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Student;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    public class StudentImport : TraMSImportBase
    {
        
        /// <summary>
        /// 评估ID
        /// </summary>
        public Guid PeriodID { get; set; }

        /// <summary>
        /// 学员表
        /// </summary>
        private StudentModel[] oldStudentList;

        /// <summary>
        /// 需要新增的学员
        /// </summary>
        private List<StudentModel> addStudentList;

        private decimal? TotalCourse;
        public string CustomerToken { get; set; }

        /// <summary>
        /// 准备数据
        /// </summary>
        private void PrepareData()
        {
            // A snapshot taken once. Usernames added earlier in the same sheet are not in it, so they
            // are also looked up in addStudentList.
            oldStudentList = Student.Search<StudentModel>(CustomerToken, null, null, PeriodID).ToArray();
            addStudentList = new List<StudentModel>();
            TotalCourse = Period.GetModel(CustomerToken,PeriodID).CountClassHour;

        }

        /// <summary>
        /// 需要导入的列名
        /// </summary>
        /// <returns></returns>
        protected override string[] GetColomns()
        {
            PrepareData();
            // Only these two columns are required. No hours, results or grades are read by this
            // import.
            return new string[] { "用户名", "姓名" };
        }

        protected override bool CheckData()
        {

            //是否通过了必要的内容检查
            if (!base.CheckData())
                return false;

            //遍历所有的数据
            int Index = -1;
            foreach (DataRow row in DataInExcel.Rows)
            {
                // Index is the zero-based row position passed to ShowError.
                Index++;
                //读取用户名
                string username = row.Field<string>("用户名");
                //是否已经存在
                var student = oldStudentList.Concat(addStudentList).FirstOrDefault(a => string.Equals(a.Username, username, StringComparison.OrdinalIgnoreCase));

                // A username already in the period, or queued by an earlier row, needs no checks
                // and adds nothing.
                bool isAdd = student == null;
                if (isAdd)
                {
                    var p = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(username);
                    if (p == null)
                    {
                        this.ShowError(Index, string.Format("用户名“{0}”不存在在人员表中", username));
                        continue;
                    }
                    else if(string.Equals(row.Field<string>("姓名").Trim(), p.Name,StringComparison.OrdinalIgnoreCase) == false)
                    {
                        // The sheet name is trimmed and compared without case to the people
                        // record's name. A mismatch reports both names and skips the row.
                        this.ShowError(Index, string.Format("用户名“{0}”的用户姓名“{1}”与上传模版中的“{2}”不匹配", username, p.Name,row.Field<string>("姓名").Trim() ));
                        continue;
                    }
                    //进行新的增加
                    student = new StudentModel();
                    student.CompanyId = p.Company;
                    student.Job = string.IsNullOrWhiteSpace(p.Job) ? string.Empty : p.Job.Trim();
                    student.PeriodId = PeriodID;
                    student.StudentId = Guid.NewGuid();
                    student.Username = p.Username;
                    // The student is queued at once, so a later row with the same username matches
                    // it through the Concat lookup above.
                    addStudentList.Add(student);
                }
            }
                //是否有错误
            return ErrorCount == 0;
        }

        protected override bool SavaData()
        {
            //执行添加和更新
            if (Student.ImportStudent(CustomerToken, addStudentList, null, null, null))
            {
                // Scores are updated only after the insert succeeds. If this step fails, the
                // students have already been inserted, which the message reports.
                if (ExamScore.UpdateSocreResult(CustomerToken, PeriodID))
                    return true;
                ShowError(-2, "增加用户成功，但创建对应成绩失败，可重新上传进行处理");
                return false;
            }
            else
            {
                ShowError(-2, "保存数据失败");
                return false;
            }
        }

    }
}
