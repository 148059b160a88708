/*
 * Imports a spreadsheet of courses for one training class. The customer token picks the column
 * set. CheckData validates every row and turns it into a TrainImpCourse in the private courses
 * list, and SavaData then writes that list through TrainImpCourse.Add. Teachers are resolved
 * against internal and external teacher lists fetched once per check. Row problems are collected
 * through ShowError rather than stopping at the first one. ImpId, CustomerToken, UserName and
 * PeopleRange are all read during CheckData, for the stamped fields, the column choice and the
 * teacher search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.Import
{
    /// <summary>
    /// 课程导入
    /// </summary>
    public class Course : TraMSImportBase
    {

        //培训班id
        public Guid ImpId { get; set; }

        /// <summary>
        /// Drives the column layout, the teacher searches and the platform settings lookup. One
        /// specific value switches to the evaluation-score layout, and two values make per-hour pay
        /// optional in CheckData.
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// 上传人
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 人员范围
        /// </summary>
        public string PeopleRange { get; set; }


        //定义的 Course集合列表
        private List<Model.TrainImplement.TrainImpCourse> courses = new List<Model.TrainImplement.TrainImpCourse>();

        #region 获取列名
        /// <summary>
        /// 获取列名
        /// </summary>
        protected override string[] GetColomns()
        {
            // Both sets have nine names. This customer's set drops the per-hour pay column and
            // appends the evaluation-score column. CheckData tests the same token, so it only
            // reads columns that exist in the chosen set.
            if (CustomerToken == "nettrmp.app.customer.lanvivo")
            {
                return new string[] { "课程名称", "授课教师（工号/身份证号）", "授课课时", "课酬来源", "开始时间", "结束时间", "授课类型", "备注", "评估分数" };
            }
            else
            {
                return new string[] { "课程名称", "授课教师（工号/身份证号）", "课酬（每课时）", "授课课时", "课酬来源", "开始时间", "结束时间", "授课类型", "备注" };
            }
        }
        #endregion

        #region 检查数据
        /// <summary>
        /// 检查数据是否合格，包括空值等等。
        /// </summary>
        /// <remarks>
        /// 如果 课程名称 有空值，则显示错误： 第【行号】行：【课程名称】列不能为空
        /// 同理：老师，授课课时，课酬来源，开始时间，结束时间，授课类型
        /// 开始时间 不能晚于结束时间
        /// 课酬来源 只能是文字（培训费，工资），授课教师只能是教师工号或身份证号，上课课时只能是数字，时间必须是时间格式
        /// </remarks>
        protected override bool CheckData()
        {
            if (!base.CheckData())
                return false;

            // An empty sheet is fatal and returns before any row work, so courses stays empty.
            if (base.DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }
            //校内教师
            var innerList = Teacher.Inner.Search<Inner>(CustomerToken,
                null, null, null, null, null, null, null,
                null, null, null, null, null, null,
                PeopleRange,
                null,
                DateTime.Now.Year,
                null, null, null, null, null,
                0,
                null, null, null, null);
            //校外教师
            var extList = Teacher.Extemal.Search<Extemal>(
                CustomerToken,
                null, null, null, null, null, null, null,
                null, null, null, null, null, null, null,
                DateTime.Now.Year,
                null, null, null, null, null, null,
                0,
                null, null, null, null,
                10,
                null,
                null);
            // The two teacher lists above are fetched once, for the current year, and reused for
            // every row; the internal search is narrowed by PeopleRange. Each row is checked in
            // full even after an error, so one pass reports every problem. Messages use rowIndex +
            // 2, so index 0 is reported as row 2.
            for (var rowIndex = 0; rowIndex < base.DataInExcel.Rows.Count; rowIndex++)
            {
                var courseName = base.DataInExcel.Rows[rowIndex]["课程名称"].ToString().Trim();
                var teacherId = base.DataInExcel.Rows[rowIndex]["授课教师（工号/身份证号）"].ToString().Trim();
                var sourceRemuneration = base.DataInExcel.Rows[rowIndex]["课酬来源"].ToString().Trim();
                var countClassHour = base.DataInExcel.Rows[rowIndex]["授课课时"].ToString().Trim();
                var beginTime = base.DataInExcel.Rows[rowIndex]["开始时间"].ToString().Trim();
                var endTime = base.DataInExcel.Rows[rowIndex]["结束时间"].ToString().Trim();
                var remark = base.DataInExcel.Rows[rowIndex]["备注"].ToString().Trim();
                var workType = base.DataInExcel.Rows[rowIndex]["授课类型"].ToString().Trim();
                var cost = string.Empty;
                var evaluationScore = string.Empty;
                if (CustomerToken == "nettrmp.app.customer.lanvivo")
                {
                    evaluationScore = base.DataInExcel.Rows[rowIndex]["评估分数"].ToString().Trim();
                }else
                {
                    cost = base.DataInExcel.Rows[rowIndex]["课酬（每课时）"].ToString().Trim();
                }
                // This check only reports; the name is copied as it stands whatever the result.
                IsNullResult(courseName, rowIndex, "课程名称");
                decimal costPerHour = 0;
                decimal classHours = 0;
                // For these customers the pay column is not required; cost stays 0 when the column
                // is blank or absent.
                if (CustomerToken != "nettrmp.app.customer.braratia" && CustomerToken != "nettrmp.app.customer.lanvivo")
                    if (!IsNullResult(cost, rowIndex, "课酬（每课时）"))
                    {
                        costPerHour = IsNumResult(cost, rowIndex, "课酬（每课时）");
                    }
                // Parsing is skipped for a blank cell, so a missing value yields one error, not
                // two. A failed parse is reported and leaves 0.
                if (!IsNullResult(countClassHour, rowIndex, "授课课时"))
                {
                    classHours = IsNumResult(countClassHour, rowIndex, "授课课时");
                }
                // MinValue is what stays when a date cell is blank or cannot be parsed.
                DateTime beginDate = DateTime.MinValue;
                DateTime endDate = DateTime.MinValue;

                if (!IsNullResult(beginTime, rowIndex, "开始时间"))
                {
                    beginDate = IsDateResult(beginTime, rowIndex, "开始时间");
                }
                if (!IsNullResult(endTime, rowIndex, "结束时间"))
                {
                    endDate = IsDateResult(endTime, rowIndex, "结束时间");
                }
                // Uses the parsed values, e.g. start 2022-03-05 with end 2022-03-01 reports an
                // error for that row.
                if (beginDate > endDate)
                {
                    ShowError(1, "第" + (rowIndex + 2) + "行【开始时间】开始日期不能大于结束日期！！");
                }

                if (!IsNullResult(sourceRemuneration, rowIndex, "课酬来源"))
                {
                    // Matching is exact after trimming, so any other text is rejected.
                    string[] remunerationSources = new string[] { "培训费", "工资" };
                    if (!remunerationSources.Contains(sourceRemuneration))
                    {
                        ShowError(1, "第" + (rowIndex + 2) + "行【课酬来源】列只能为(培训费/工资)！");
                    }
                }
                var teacherName = "";
                var teacherType = 0;
                if (!IsNullResult(teacherId, rowIndex, "授课教师（工号/身份证号）"))
                {
                    // The typed code is matched against internal teachers' Username and external
                    // teachers' IDCard. If both match, the internal teacher wins.
                    var iteacher = innerList
                        .Where(s => s.Username == teacherId)
                        .FirstOrDefault();
                    var eteacher = extList
                        .Where(e => e.IDCard == teacherId)
                        .FirstOrDefault();
                    if (iteacher != null)
                    {
                        teacherName =  People.GetModel(iteacher.Username).Name;
                        teacherType = 0;
                    }
                    else if (eteacher != null)
                    {
                        // For an external teacher the stored TeacherId becomes ExTeacherID rather
                        // than the ID-card number typed in the sheet, and TeacherType 1 marks that
                        // case.
                        teacherId = eteacher.ExTeacherID.ToString();
                        teacherName = eteacher.RealName;
                        teacherType = 1;
                    }
                    else
                    {
                        ShowError(1, "第" + (rowIndex + 2) + "行【授课教师（工号/身份证号）】列未找到该教师信息！");
                    }
                }
                var model = new Model.TrainImplement.TrainImpCourse();
                // With the platform's IsTeacherOutCost flag on, only the exact in-work text gives
                // WorkType 0. Any other text, blank included, gives 1, and a blank is also
                // reported. With the flag off every row is 0.
                if (NetTrmpEnvironment.Setting.Platform[CustomerToken].CustomConfigurationSetting.BasicSettingsSetting.IsTeacherOutCost)
                {
                    IsNullResult(workType, rowIndex, "授课类型");
                    if (workType == "工作内")
                    {
                        model.WorkType = 0;
                    }
                    else
                    {
                        model.WorkType = 1;
                    }
                }
                else
                {
                    model.WorkType = 0;
                }
                // Each row gets a fresh id, while Year and AddTime come from the clock at import
                // time, not from the sheet's dates.
                model.TrainCourseId = Guid.NewGuid();
                model.TrainImpId = ImpId;
                model.Year = DateTime.Now.Year;
                model.Creator = UserName;
                model.AddTime = DateTime.Now;
                model.DelSign = 0;
                model.CourseName = courseName;
                model.BeginTime = beginDate;
                model.EndTime = endDate;
                model.TeacherId = teacherId;
                model.TeacherName = teacherName;
                model.TeacherType = teacherType;
                model.SourceRemuneration = sourceRemuneration;
                model.CountClassHour = classHours;
                model.Cost = costPerHour;
                model.Remark = remark;
                // Parsed only when given, so a blank cell leaves the model's default and raises no
                // error. A non-numeric value is reported and stored as 0.
                if (!string.IsNullOrEmpty(evaluationScore))
                    model.EvaluationScore = IsNumResult(evaluationScore, rowIndex, "评估分数");
                // Rows with errors are still added, so only the return value below tells whether
                // courses may be saved.
                courses.Add(model);
                
            }
            // True only when neither the base check nor any row check recorded an error.
            return base.Errors.Count == 0;
        }
        #endregion

        #region 保存数据
        /// <summary>
        /// 将数据导入
        /// </summary>
        /// <returns>成功或失败的状态</returns>
        protected override bool SavaData()
        {
            // Writes the list CheckData filled, one course at a time in sheet order. The first
            // failed Add stops the loop, later rows are not attempted, and rows already added are
            // not undone here.
            bool saved = true;
            foreach (Model.TrainImplement.TrainImpCourse importStudent in courses)
            {
                if (!TrainImpCourse.Add(CustomerToken, importStudent))
                {
                    saved = false;
                    break;
                }
            }
            if (saved) return true;
            ShowError(-2, "数据保存失败！");
            return false;

        }
        #endregion

        #region 验证文本
        /// <summary>
        /// 判断不能为空
        /// </summary>
        /// <param name="val">验证类容</param>
        /// <param name="line">行</param>
        /// <param name="lineName">错误列名</param>
        /// <returns></returns>
        private bool IsNullResult(string val, int line, string lineName)
        {
            // Reports the blank cell and returns true, so callers skip parsing that value.
            if (string.IsNullOrWhiteSpace(val))
            {
                ShowError(line, string.Format("第{0}行【{1}】列不能为空！", line + 2, lineName));
            }
            return string.IsNullOrWhiteSpace(val);
        }
        /// <summary>
        /// 判断必须是数字或者小数点
        /// 
        /// </summary>
        /// <param name="val">验证类容</param>
        /// <param name="line">行</param>
        /// <param name="lineName">错误列名</param>
        /// <returns></returns>
        private decimal IsNumResult(string val, int line, string lineName)
        {
            decimal result = 0;
            // decimal.TryParse follows the current culture; e.g. "1.5" gives 1.5, while "abc" is
            // reported and 0 is returned.
            if (decimal.TryParse(val, out decimal num))
            {
                result= num;
            }
            else
            {
                ShowError(line, string.Format("第{0}行【{1}】列只可为数字！", line + 2, lineName));
            }
            return result;
        }
        /// <summary>
        /// 判断必须是日期格式
        /// </summary>
        /// <param name="val">验证类容</param>
        /// <param name="line">行</param>
        /// <param name="lineName">错误列名</param>
        /// <returns></returns>
        private DateTime IsDateResult(string val, int line, string lineName)
        {
            DateTime date=DateTime.MinValue;
            // DateTime.TryParse follows the current culture. On failure the error is reported and
            // MinValue is returned.
            if (DateTime.TryParse(val, out DateTime dateVal))
            {
                date = dateVal;
            }
            else
            {
                ShowError(line, string.Format("第{0}行【{1}】列时间格式错误,请修改为例如：2022-01-01的时间类型！", line + 2, lineName));
            }
            return date;
        }
        #endregion
    }
}
