/*
 * Builds a monthly training-points summary table and then lays it out as a styled worksheet.
 * PrepareData reads the point categories and adds five fixed columns, then a score column and a
 * remark column for each second-level category. It follows these with three header rows and one
 * row per person returned by the statistics query. WriteData merges header cells using fixed
 * ranges, sets sizes, calls the base writer, and styles the title and the two upper header rows.
 * The merge ranges and styling loops assume the column layout that PrepareData produced.
 */
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.BLL.Integral;
using TortaVia.NetTrmp.TrainPlan.Model.Integral;
using System.Linq;
using NPOI.SS.UserModel;
using TortaVia.Office.Excel.NPOI;
using IntegralCategoryModel = TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralCategory;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Integral.Export
{
    /// <summary>
    /// 培训量化积分月度统计
    /// </summary>
    public class ExportMonthIntegral : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// SearchText, CompanyId and WorkType go only to SearchStatistics, which picks the people;
        /// category scores are fetched by year, month and user name alone.
        /// </summary>
        public string SearchText { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public string CustomerToken { get; set; }
        public string WorkType { get; set; }
        private TortaVia.Office.Excel.NPOI.Helper NpoiHelper { get; set; }

        /// <summary>
        /// 分页信息
        /// </summary>
        public PageInfo PageInfo { get; set; }
        protected override bool PrepareData()
        {
            var category = IntegralCategory.Search<IntegralCategoryModel>(CustomerToken, null, null, null, null, null);
            var firstType = category.Where(s => s.ParentId == null).ToList();
            // Entries with a null ParentId are the parent groups, and the rest are the scored
            // categories. Ordering by ID makes every loop below walk them in the same order, so
            // the header cells line up with the data cells.
            var type = category.Where(s => s.ParentId != null).OrderBy(d => d.ID).ToList();
            TableValue = new DataTable();
            TableValue.Columns.Add("公司员工培训量化积分月度统计汇总表");
            TableValue.Columns.Add("工号");
            TableValue.Columns.Add("姓名");
            TableValue.Columns.Add("单位");
            TableValue.Columns.Add("月度总得分");
            int index = 0;
            type?.ForEach(r =>
            {
                // The index prefix keeps column names unique when categories share a parent: two
                // children of parent P become "0.P" and "1.P", each followed by "备注0" or "备注1".
                // Every later loop rebuilds this name to address the column.
                TableValue.Columns.Add(index + "." + firstType.Where(f => f.ID == r.ParentId).FirstOrDefault().Name);
                TableValue.Columns.Add("备注" + index);
                index++;
            });

            // The three header rows are added as data rows, holding parent names, then category
            // names, then the 得分/备注 labels. The first five cells repeat their label in all three
            // rows so they can be merged vertically.
            var exportRow0 = TableValue.NewRow();
            exportRow0.SetField("公司员工培训量化积分月度统计汇总表", "月度");
            exportRow0.SetField("工号", "工号");
            exportRow0.SetField("姓名", "姓名");
            exportRow0.SetField("单位", "单位");
            exportRow0.SetField("月度总得分", "月度总得分");
            int sortIndex = 0;
            type?.ForEach(r =>
            {
                exportRow0.SetField(sortIndex + "." + firstType.Where(f => f.ID == r.ParentId).FirstOrDefault().Name, firstType.Where(f => f.ID == r.ParentId).FirstOrDefault().Name);
                exportRow0.SetField("备注" + sortIndex, "备注");
                sortIndex++;
            });
            TableValue.Rows.Add(exportRow0);


            var exportRow1 = TableValue.NewRow();
            exportRow1.SetField("公司员工培训量化积分月度统计汇总表", "月度");
            exportRow1.SetField("工号", "工号");
            exportRow1.SetField("姓名", "姓名");
            exportRow1.SetField("单位", "单位");
            exportRow1.SetField("月度总得分", "月度总得分");

            int cindex = 0;
            type?.ForEach(r =>
            {
                exportRow1.SetField(cindex + "." + firstType.Where(f => f.ID == r.ParentId).FirstOrDefault().Name, r.Name);
                exportRow1.SetField("备注" + cindex, "备注");
                cindex++;
            });
            TableValue.Rows.Add(exportRow1);


            var exportRow2 = TableValue.NewRow();
            exportRow2.SetField("公司员工培训量化积分月度统计汇总表", "月度");
            exportRow2.SetField("工号", "工号");
            exportRow2.SetField("姓名", "姓名");
            exportRow2.SetField("单位", "单位");
            exportRow2.SetField("月度总得分", "月度总得分");

            int rindex = 0;
            type?.ForEach(r =>
            {
                exportRow2.SetField(rindex + "." + firstType.Where(f => f.ID == r.ParentId).FirstOrDefault().Name, "得分");
                exportRow2.SetField("备注" + rindex, "备注");
                rindex++;
            });
            TableValue.Rows.Add(exportRow2);



            // The statistics query supplies each person's total, and the next call fetches all
            // state-0 entries for the month once. Each person's row filters those entries in
            // memory by user name.
            var result = Integral.SearchStatistics(CustomerToken, SearchText, CompanyId, Year, Month, WorkType, PageInfo); 
            var integralInfo = Integral.Search<IntegralPeople>(CustomerToken
                , Year: Year
                , Month: Month
                , State: 0);
            if (result != null && result.Rows.Count > 0)
            {
                
                foreach (DataRow dr in result.Rows)
                {
                    var userIntegralInfo = integralInfo.Where(a => a.UserName == dr["UserName"].ToString()).ToList();
                    DataRow exportRow = TableValue.NewRow();


                    exportRow.SetField("公司员工培训量化积分月度统计汇总表", Year.ToString() + "年" + Month.ToString() + "月");
                    exportRow.SetField("工号", dr["UserName"]);
                    exportRow.SetField("姓名", dr["RealName"]);
                    exportRow.SetField("单位", TortaVia.NetTrmp.Common.BLL.Company.GetCompanyLevelDetails(dr["CompanyId"].ToString()));
                    exportRow.SetField("月度总得分", dr["TotalScore"]);
                    int dindex = 0;

                    type?.ForEach(t =>
                    {
                        // Only this person's non-empty remarks in this category are kept, numbered
                        // in order, so remarks "a" and "b" give "1.a。 2.b。 ".
                        var remarkList = userIntegralInfo?.Where(i => i.SecondCategoryId == t.ID && !string.IsNullOrEmpty(i.Remark)).Select(r => r.Remark).ToList();
                        string typeremarkStr = string.Empty;
                        int typeindex = 1;
                        remarkList?.ForEach(remark =>
                        {
                            remark = typeindex + "." + remark + "。 ";
                            typeremarkStr += remark;
                            typeindex++;
                        });
                        // The cell holds the person's summed score for the category to one decimal
                        // place: entries 1.5 and 2 give 3.5, and no entries give 0.0.
                        exportRow.SetField(dindex + "." + firstType.Where(f => f.ID == t.ParentId).FirstOrDefault().Name, $"{userIntegralInfo?.Where(i => i.SecondCategoryId == t.ID).Sum(p => p.Score):f1}");
                        exportRow.SetField("备注" + dindex, typeremarkStr);
                        dindex++;
                    });
                    TableValue.Rows.Add(exportRow);
                }

            }

            return true;
        }
        protected override bool WriteData()
        {
            // Arguments read as first row, last row, first column, last column. The title spans
            // columns 0 to 36, which is the five fixed columns plus 32, matching sixteen
            // second-level categories. Any other category count or grouping leaves these ranges
            // out of step with the table.
            Helper.MergeCells(0, 0, 0, 36);
            // Rows 1 to 3 are the header rows, so each fixed column is merged down through all
            // three.
            Helper.MergeCells(1, 3, 0, 0);
            Helper.MergeCells(1, 3, 1, 1);
            Helper.MergeCells(1, 3, 2, 2);
            Helper.MergeCells(1, 3, 3, 3);
            Helper.MergeCells(1, 3, 4, 4);
            // Row 1 ranges cover one parent group each (columns 5 to 12 hold four categories); row
            // 2 merges each category name with its remark column.
            Helper.MergeCells(1, 1, 5, 12);
            Helper.MergeCells(2, 2, 5, 6);
            Helper.MergeCells(2, 2, 7, 8);
            Helper.MergeCells(2, 2, 9, 10);
            Helper.MergeCells(2, 2, 11, 12);


            Helper.MergeCells(1, 1, 13, 18);
            Helper.MergeCells(2, 2, 13, 14);
            Helper.MergeCells(2, 2, 15, 16);
            Helper.MergeCells(2, 2, 17, 18);

            Helper.MergeCells(1, 1, 19, 28);
            Helper.MergeCells(2, 2, 19, 20);
            Helper.MergeCells(2, 2, 21, 22);
            Helper.MergeCells(2, 2, 23, 24);
            Helper.MergeCells(1, 1, 29, 30);
            Helper.MergeCells(2, 2, 25, 26);
            Helper.MergeCells(2, 2, 27, 28);
            Helper.MergeCells(2, 2, 29, 30);
            Helper.MergeCells(1, 1, 31, 36);
            Helper.MergeCells(2, 2, 31, 32);
            Helper.MergeCells(2, 2, 33, 34);
            Helper.MergeCells(2, 2, 35, 36);
            Helper.SetRowHeight(1, 800);
            Helper.SetRowHeight(2, 560);
            Helper.SetRowHeight(3, 600);
            Helper.SetDefaultHeightWidth(400 * 16, 400);
            Helper.SetColWidth("A", 10 * 384);
            Helper.SetColWidth("B", 10 * 384);
            Helper.SetColWidth("C", 10 * 384);
            Helper.SetColWidth("D", 20 * 256);
            Helper.SetColWidth("E", 10 * 256);

            Helper.SetColWidth("F", 20 * 256);
            Helper.SetColWidth("G", 20 * 256);
            Helper.SetColWidth("H", 20 * 256);
            Helper.SetColWidth("I", 20 * 256);
            Helper.SetColWidth("J", 20 * 256);
            Helper.SetColWidth("K", 20 * 256);
            Helper.SetColWidth("L", 30 * 256);
            Helper.SetColWidth("M", 25 * 256);
            Helper.SetColWidth("N", 25 * 256);


            // The base writer runs between the layout calls and the styling below, which looks up
            // the cells it wrote.
            base.WriteData();



            NpoiHelper = Helper as TortaVia.Office.Excel.NPOI.Helper;
            //设置标题样式
            ICell cell = NpoiHelper.GetCell(0, 0, false);
            ICellStyle titleStyle = NpoiHelper.GetCellStyle();
            titleStyle.VerticalAlignment = VerticalAlignment.Center;
            titleStyle.Alignment = HorizontalAlignment.Center;
            IFont titleFont = NpoiHelper.Workbook.CreateFont();
            titleFont.Boldweight = 700;
            titleFont.FontHeightInPoints = 18;
            titleStyle.SetFont(titleFont);
            cell.CellStyle = titleStyle;
            //设置标题竖向显示
            for (int i = 5; i < 37; i++)
            {
                // Row 2 holds category names; existing cells get their own centred, wrapping
                // style, and null lookups are skipped.
                var row2cell = NpoiHelper.GetCell(2, i, false);
                if (row2cell != null)
                {
                    ICellStyle row2CellStyle = NpoiHelper.GetCellStyle();
                    row2CellStyle.VerticalAlignment = VerticalAlignment.Center;
                    row2CellStyle.WrapText = true;
                    row2cell.CellStyle = row2CellStyle;
                }
            }
            //设置菜单居中显示
            for (int i = 5; i < 37; i++)
            {
                // Row 1 holds the parent-group names, centred across their merged ranges.
                var row1cell = NpoiHelper.GetCell(1, i, false);
                if (row1cell != null)
                {
                    ICellStyle row1CellStyle = NpoiHelper.GetCellStyle();
                    row1CellStyle.Alignment = HorizontalAlignment.Center;
                    row1cell.CellStyle = row1CellStyle;
                }
            }
            return true;
        }
    }
}
