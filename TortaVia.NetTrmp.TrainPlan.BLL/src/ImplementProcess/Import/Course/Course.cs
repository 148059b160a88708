/*
 * Imports course arrangements for a training program from Excel: ImportTemplete gives an empty
 * table with eight headings, and SaveCourse validates uploaded rows and then saves them. CheckData
 * reads each row, checks required cells, numbers, dates and the pay source, and matches the
 * teacher against internal and external teacher lists. It then queues a new arrangement in
 * courses, and every problem is recorded through ShowError. SavaData relies on courses already
 * being filled by CheckData. It adds each queued course and updates the program's hour and cost
 * totals only when every add succeeds.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Import.Course
{

    /// <summary>
    /// 完整版导入模板：竖排
    /// </summary>
    public class ImportTemplete : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            // These are the same eight column names that SaveCourse.GetColomns returns and that
            // CheckData reads.
            string[] columns = new string[] { "课程名称", "授课教师（工号/身份证号）", "课酬（每课时）", "授课课时","课酬来源", "开始时间", "结束时间", "备注" };
            TableValue = new System.Data.DataTable();
            foreach (var item in columns)
            {
                TableValue.Columns.Add(item);
            }
            return true;
        }
    }
    /// <summary>
    /// 保存课程
    /// </summary>
    public class SaveCourse : TraMSImportBase
    {
        public Guid TrainingProgramId { get; set; }
        public string CustomerToken { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// 导入人员的权限范围
        /// </summary>
        public string PeopleRange { get; set; }

        protected override string[] GetColomns()
        {
            return new string[] { "课程名称", "授课教师（工号/身份证号）", "课酬（每课时）", "授课课时", "课酬来源", "开始时间", "结束时间", "备注" };
        }

        protected override bool CheckData()
        {
            if (!base.CheckData())
                return false;
            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }
            // The program is loaded first because its YearInfo narrows both teacher searches, and
            // a missing program stops the whole import.
            var train = TrainingProgram.GetModel(CustomerToken, TrainingProgramId: this.TrainingProgramId);
            if (train != null)
            {
                var existingCourses = TrainingCourseArrangement.Search<Model.ImplementProcess.TrainingCourseArrangement>(CustomerToken, TrainingProgramId: TrainingProgramId, DelSign: 0);
                // Both teacher lists are fetched once before the loop, so each row is matched in
                // memory, and only internal teachers are also narrowed by PeopleRange.
                var innerTeachers = Teacher.Inner.Search<Model.Teacher.Inner>(CustomerToken, null, null, null, null, null, null, null, null, null, null, null, null, null, this.PeopleRange, null, train.YearInfo, null, null, null, null, null, 0, null, null, null, null);
                var externalTeachers = Teacher.Extemal.Search<Model.Teacher.Extemal>(CustomerToken, null, null, null, null, null, null, null, null, null, null, null, null, null, null, train.YearInfo, null, null, null, null, null, null, 0, null, null, null, null, 10, null, null);
                int orders = 0;
                // New order numbers continue after the highest existing Orders value. For example,
                // an existing maximum of 4 gives 5, 6 and 7 for three rows, and with no existing
                // courses they start at 0.
                if (existingCourses.Count > 0)
                    orders = existingCourses.Max(p => p.Orders) + 1;
                for (int i = 0; i < DataInExcel.Rows.Count; i++)
                {
                    #region 必填项
                    var Title = DataInExcel.Rows[i]["课程名称"].ToString().Trim();//课程名称
                    // An empty title only adds an error, and the rest of the row is still
                    // processed.
                    IsNullResult(Title, i, "课程名称");

                    var teacherId = DataInExcel.Rows[i]["授课教师（工号/身份证号）"].ToString().Trim();//授课教师（工号/身份证号）
                    var fee = DataInExcel.Rows[i]["课酬（每课时）"].ToString().Trim();//课酬（每课时）
                    // These defaults of 0 stay in place when a cell is empty or fails to parse,
                    // because each failure only records an error.
                    decimal countClassHour = 0;//授课课时
                    decimal classRemuneration = 0;//课酬（每课时）
                    if (!IsNullResult(fee, i, "课酬（每课时）"))
                    {
                        classRemuneration = IsNumResult(fee, i, "课酬（每课时）");
                    }
                    var hour = DataInExcel.Rows[i]["授课课时"].ToString().Trim();//授课课时
                    if (!IsNullResult(hour, i, "授课课时"))
                    {
                        countClassHour = IsNumResult(hour, i, "授课课时");
                    }


                    var begin = DataInExcel.Rows[i]["开始时间"].ToString().Trim();//开始时间
                    var end = DataInExcel.Rows[i]["结束时间"].ToString().Trim();//结束时间
                    DateTime BeginTime = DateTime.MinValue;
                    DateTime EndTime = DateTime.MinValue;
                    if (!IsNullResult(begin, i, "开始时间"))
                    {
                        BeginTime = IsDateResult(begin, i, "开始时间");
                    }
                    if (!IsNullResult(end, i, "结束时间"))
                    {
                        EndTime = IsDateResult(end, i, "结束时间");
                    }
                    if (BeginTime > EndTime)
                    {

                        ShowError(1, "第" + (i + 2) + "行【开始时间】开始日期不能大于结束日期！！");
                    }
                    var source = DataInExcel.Rows[i]["课酬来源"].ToString().Trim();//课酬来源
                    if (!IsNullResult(source, i, "课酬来源"))
                    {

                        // The comparison is exact and case-sensitive on the trimmed cell, so only
                        // these two strings pass.
                        string[] arr = new string[] {"培训费","工资" };
                        if (!arr.Contains(source))
                        {
                            ShowError(1, "第" + (i + 2) + "行【课酬来源】列只能为(培训费/工资)！");
                        }
                    }

                    #endregion
                    #region 可选项


                    var Remark = DataInExcel.Rows[i]["备注"].ToString().Trim();//备注

                    #endregion

                    #region 导入为内部人员
                    //导入为内部人员
                    string teacherName = "";
                    int ty = 0;
                    // A non-empty value is tried first as an internal teacher's Username, then as
                    // an external teacher's IDCard, and an internal match wins if both match.
                    if (!IsNullResult(teacherId, i, "授课教师（工号/身份证号）"))
                    {
                        var innerTeacher = innerTeachers.Where(s => s.Username == teacherId).FirstOrDefault();
                        var exTeacher = externalTeachers.Where(e => e.IDCard == teacherId).FirstOrDefault();
                        if (innerTeacher != null)
                        {
                            // For an internal teacher, TeacherId stays the entered username and
                            // the name comes from the people record.
                            teacherName = TortaVia.NetTrmp.Common.BLL.People.GetModel(innerTeacher.Username).Name;
                            ty = 0;
                        }
                        else if (exTeacher != null)
                        {
                            // For an external teacher, the entered ID card is replaced by the
                            // ExTeacherID, and TeacherType becomes 1.
                            teacherId = exTeacher.ExTeacherID.ToString();
                            teacherName = exTeacher.RealName;
                            ty = 1;
                        }
                        else
                        {
                            // An unmatched teacher keeps the entered text, an empty name and type
                            // 0, but the recorded error makes CheckData return false.
                            ShowError(1, "第" + (i + 2) + "行【授课教师（工号/身份证号）】列未找到该教师信息！");
                        }

                    }

                    #endregion
                    // Each row gets a new Guid and is only queued in courses; nothing is written
                    // to the database during checking.
                    var courseArr = new Model.ImplementProcess.TrainingCourseArrangement();
                    courseArr.TrainingCourseId = Guid.NewGuid();
                    courseArr.TrainingProgramId = this.TrainingProgramId;
                    courseArr.Orders = orders;
                    courseArr.Creator = this.UserName;
                    courseArr.AddTime = DateTime.Now;
                    courseArr.DelSign = 0;

                    #region 添加课程基本信息
                    courseArr.CourseTitle = Title;
                    courseArr.BeginTime = BeginTime;
                    courseArr.EndTime = EndTime;
                    courseArr.TeacherId =teacherId;//授课教师id
                    courseArr.TeacherName = teacherName;//授课教师姓名
                    courseArr.TeacherType = ty;
                    courseArr.SourceRemuneration = source;
                    courseArr.CountClassHour =countClassHour;//授课课时
                    courseArr.ClassRemuneration = classRemuneration;//课酬（每课时）
                    courseArr.Remark = Remark;

                    #endregion

                    courses.Add(courseArr);

                    orders++;
                }
            }
            else
            {
                ShowError(-2, "当前项目未找到，请刷新页面重新导入！");
                return false;
            }
            // The result depends on errors gathered from every row, so all rows are checked before
            // the import is refused.
            return Errors.Count == 0;
        }
        /// <summary>
        /// CheckData fills this list and SavaData reads it, so CheckData must run before SavaData.
        /// </summary>
        List<Model.ImplementProcess.TrainingCourseArrangement> courses = new List<Model.ImplementProcess.TrainingCourseArrangement>();

        /// <summary>
        /// 判断为空
        /// </summary>
        /// <param name="val">值</param>
        /// <param name="line">索引</param>
        /// <param name="lineName">列名</param>
        private bool IsNullResult(string val, int line, string lineName)
        {
            if (string.IsNullOrWhiteSpace(val))
            {
                ShowError(line, $"第{line + 2}行【{lineName}】列不能为空！");
            }
            return string.IsNullOrWhiteSpace(val);
        }
        /// <summary>
        /// 判断为数字
        /// </summary>
        /// <param name="val"></param>
        /// <param name="line"></param>
        /// <param name="lineName"></param>
        /// <returns></returns>
        private decimal IsNumResult(string val, int line, string lineName)
        {
            decimal res = 0;
            if (decimal.TryParse(val, out var num))
                res = num;
            else
            {
                ShowError(line, $"第{line + 2}行【{lineName}】列只可为数字！");
            }
            return res;
        }
        /// <summary>
        /// 判断为时间
        /// </summary>
        /// <param name="val"></param>
        /// <param name="line"></param>
        /// <param name="lineName"></param>
        /// <returns></returns>
        private DateTime IsDateResult(string val, int line, string lineName)
        {
            DateTime res = DateTime.MinValue;

            if (DateTime.TryParse(val, out var date))
                res = date;
            else
                ShowError(line, $"第{line + 2}行【{lineName}】列时间格式错误,请修改为例如：2022-01-01的时间类型！");

            return res;
        }



        /// <summary>
        /// 插入数据库
        /// </summary>
        /// <returns></returns>
        protected override bool SavaData()
        {
            bool ok = true;

            // The program is loaded again here and its totals grow in memory with each added
            // course. For example, 4 hours at 200 per hour adds 4 to CountClassHour and 800 to
            // Cost.
            var train = TrainingProgram.GetModel(CustomerToken, TrainingProgramId: this.TrainingProgramId);
            foreach (var course in courses)
            {
                if (TrainingCourseArrangement.Add(CustomerToken, course))
                {

                    train.CountClassHour += course.CountClassHour;
                    train.Cost += (course.CountClassHour * course.ClassRemuneration);
                }
                else
                {
                    // The loop stops at the first failed add, and the program update below is then
                    // skipped.
                    ok = false;
                    break;
                }
            }
            if (ok)
            {
                // The update runs once, after all adds have succeeded, so the saved totals include
                // every queued course.
                TrainingProgram.Update(CustomerToken, train);
                return true;
            }
            else
            {
                ShowError(-2, "数据保存失败！");
                return false;
            }


        }
    }

}
