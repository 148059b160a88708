/*
 * Builds a class attendance sign-in sheet on the Excel Export base. PrepareData turns the student
 * list into a six-column DataTable in TableValue. The WriteData override then switches to the
 * first sheet and fills it, reading TableValue, so PrepareData must have run first. The template's
 * header cells hold format strings, which are read back, filled with class name, teacher, class
 * hours, time range and student count, and written again. The table is written from A6, and each
 * data row then gets a centered, thin-bordered, 14-point style.
 */
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.Office.Excel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Common.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.Export
{
    /// <summary>
    /// Excel导出班级考勤签到名单
    /// </summary>
    public class AQExportStudent : Office.Excel.Export
    {
        /// <summary>
        /// 培训班名称
        /// </summary>
        public string TrainingClassName { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public System.Nullable<System.DateTime> BeginTime { get; set; }

        public Guid ImpId { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public System.Nullable<System.DateTime> EndTime { get; set; }
        /// <summary>
        /// 课时
        /// </summary>
        public decimal ClassHour { get; set; }
        /// <summary>
        /// 教师名称
        /// </summary>
        public string TeacherName { get; set; }
        public string CustomerToken { get; set; }
        /// <summary>
        /// Each argument is stored in the matching property. The list passed here replaces the
        /// default empty list, and it feeds both the count cell and the table rows.
        /// </summary>
        public AQExportStudent(string TrainingClassName, string CustomerToken, string TeacherName, decimal ClassHour, DateTime? EndTime, DateTime? BeginTime, Guid ImpId, List<Model.TrainImplement.TrainImpStudent> TrainImpStudent)
        {
            this.TrainingClassName = TrainingClassName;
            this.CustomerToken = CustomerToken;
            this.TeacherName = TeacherName;
            this.ClassHour = ClassHour;
            this.EndTime = EndTime;
            this.BeginTime = BeginTime;
            this.ImpId = ImpId;
            this.TrainImpStudent = TrainImpStudent;
        }
        /// <summary>
        /// 培训班学员列表
        /// </summary>
        public List<Model.TrainImplement.TrainImpStudent> TrainImpStudent { get; set; } = new List<Model.TrainImplement.TrainImpStudent>();
        /// <summary>
        /// 导出Excel表格
        /// </summary>
        public override Office.Excel.ExcelType ExcelType
        {
            get { return Office.Excel.ExcelType.USER; }
        }
        /// <summary>
        /// 导出模板
        /// </summary>
        /// <returns></returns>
        protected override bool WriteData()
        {
            // The first sheet is selected before writing, so every cell address below refers to
            // it.
            Helper.ChangeSheet(0);
            WriteData(Helper, this.TableValue);
            return true;
        }

        protected void WriteData(IHelper helper, DataTable tableValue)
        {
            // The template text in A2 is the format string, and the class name fills its {0}. If
            // the template cell has placeholders beyond the arguments supplied, string.Format
            // throws.
            var address = this.Helper.GetData("A2");
            this.Helper.WriteData("A2", string.Format(address, TrainingClassName));
            var teacher = this.Helper.GetData("B3");
            this.Helper.WriteData("B3", string.Format(teacher, TeacherName));
            var hour = this.Helper.GetData("E3");
            this.Helper.WriteData("E3", string.Format(hour, ClassHour));
            var timestart = this.Helper.GetData("A4");
            // Convert.ToDateTime on a null boxed value returns DateTime.MinValue, so a missing
            // begin or end time prints as year 1, month 1, day 1, 0:0 rather than failing.
            DateTime beginTime = Convert.ToDateTime(BeginTime);
            DateTime endTime = Convert.ToDateTime(EndTime);
            // The A4 template is expected to use {0}–{4} for the begin year, month, day, hour and
            // minute, and {5}–{9} for the same end-time parts.
            this.Helper.WriteData("A4", string.Format(timestart, beginTime.Year, beginTime.Month, beginTime.Day, beginTime.Hour, beginTime.Minute, endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute));
            var count = this.Helper.GetData("E2");
            this.Helper.WriteData("E2", string.Format(count, this.TrainImpStudent.Count));
            // The table body starts at A6, which is zero-based row 5. That is why the styling loop
            // addresses rows i + 5.
            this.Helper.WriteData(tableValue, "A6", false, true);
            for (int i = 0; i < tableValue.Rows.Count; i++)
            {
                Office.Excel.NPOI.Helper npoiHelper = this.Helper as Office.Excel.NPOI.Helper;
                npoiHelper.SetRowHeight(i + 6, 600);
                // For i = 0 this is zero-based row 5, the first data row written at A6. Columns
                // 0–5 are the six table columns A–F.
                ICell aiCell = npoiHelper.GetCell(i + 5, 0, false);
                ICell bjCell = npoiHelper.GetCell(i + 5, 1, false);
                ICell cjCell = npoiHelper.GetCell(i + 5, 2, false);
                ICell djCell = npoiHelper.GetCell(i + 5, 3, false);
                ICell ejCell = npoiHelper.GetCell(i + 5, 4, false);
                ICell fjCell = npoiHelper.GetCell(i + 5, 5, false);
                // A new style and font are created on each iteration and shared by that row's six
                // cells, so the workbook gets one style and one font per data row.
                ICellStyle buttomStyle = npoiHelper.GetCellStyle();
                buttomStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                buttomStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                buttomStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                buttomStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                buttomStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                buttomStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                buttomStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                IFont font = npoiHelper.Workbook.CreateFont();
                font.FontHeightInPoints = 14;
                font.FontName = "楷体_GB2312";
                buttomStyle.SetFont(font);
                aiCell.CellStyle = buttomStyle;
                bjCell.CellStyle = buttomStyle;
                cjCell.CellStyle = buttomStyle;
                djCell.CellStyle = buttomStyle;
                ejCell.CellStyle = buttomStyle;
                fjCell.CellStyle = buttomStyle;
            }
        }
        /// <summary>
        /// 构建导出数据表
        /// </summary>
        /// <returns></returns>
        private DataTable GetData()
        {
            // The captions become the column names, and the row fields are set by these exact
            // strings. Their order here is the left-to-right order A–F on the sheet.
            string[] columnCaptions = new string[6] { "序号", "员工号", "姓名", "单位", "签到", "备注" };
            var table = new DataTable();
            foreach (var caption in columnCaptions)
            {
                table.Columns.Add(caption);
            }
            var index = 0;
            foreach (var students  in TrainImpStudent)
            {
                var dr = table.NewRow();
                index++;
                // index is incremented before use, so the first student is numbered 1.
                dr.SetField<int>("序号", index);
                dr.SetField<string>("员工号", students.StudentId);
                dr.SetField<string>("姓名", students.StudentName);
                // The company name is looked up separately for each student from CompanyId.
                dr.SetField<string>("单位", NetTrmp.Common.BLL.Company.GetCompanyNameByID(students.CompanyId));
                // The sign-in and remarks cells are left empty to be filled in by hand on the
                // printed sheet.
                dr.SetField<string>("签到", "");
                dr.SetField<string>("备注", "");
                table.Rows.Add(dr);
            }
            return table;
        }

        protected override bool PrepareData()
        {
            // The table is stored in TableValue, which the base class passes to WriteData.
            TableValue = GetData();
            return true;
        }
    }
}
