/*
 * Produces a yearly per-person score summary sheet. PrepareData builds TableValue with a year
 * title as the first column name, then adds a label row and one row per person from the year's
 * statistics. Each monthly score is the sum of that person's records for the month. The yearly
 * total is copied unchanged from the statistics query. WriteData sets the sheet layout, lets the
 * base class write the table, and then styles the title cell and one row of cells.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.Office.Excel;
using TortaVia.Office.Excel.NPOI;
using NPOI.SS.UserModel;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.Integral;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Integral.Export
{
    public class ExportYearIntegral : Office.Excel.Export
    {
        public string SearchText { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
        public string CustomerToken { get; set; }
        public string WorkType { get; set; }
        Office.Excel.NPOI.Helper NpoiHelper { get; set; }
        public NetTrmp.Common.Model.PageInfo PageInfo { get; set; }

        protected override bool PrepareData()
        {
            var customerToken = CustomerToken;

            var category = IntegralCategory.Search<TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralCategory>(customerToken, null, null, null, null, null);
            var parentId = category.Where(s => !s.ParentId.HasValue).ToList();
            var notnullId = category.Where(s => s.ParentId.HasValue).OrderBy(d => d.ID).ToList();
            TableValue = new DataTable();
            // All 16 column names come from the same year title; every column except the first
            // gets a suffix from 0 to 14. The suffix is needed because DataTable column names must
            // be unique. These 16 columns match the merge span in WriteData.
            TableValue.Columns.Add($"公司员工培训量化积分年度统计汇总表({this.Year}年)");
            for (int i = 0; i < 15; i++)
            {
                TableValue.Columns.Add($"公司员工培训量化积分年度统计汇总表({this.Year}年)" + i.ToString());
            }
            // The first table row carries the column labels. The first column's label is set
            // separately from the 15 labels in norow.
            DataRow row = TableValue.NewRow();
            string[] norow = new string[] { "姓名", "单位", "年度汇总得分", "1月份得分", "2月份得分", "3月份得分", "4月份得分", "5月份得分", "6月份得分", "7月份得分", "8月份得分", "9月份得分", "10月份得分", "11月份得分", "12月份得分" };
            row.SetField($"公司员工培训量化积分年度统计汇总表({this.Year}年)", "工号");
            for (int i = 0; i < 15; i++)
            {
                row.SetField($"公司员工培训量化积分年度统计汇总表({this.Year}年)" + i.ToString(), norow[i]);
            }
            TableValue.Rows.Add(row);
            var dt = Integral.SearchStatistics(CustomerToken, SearchText, CompanyId, Year, null, WorkType, PageInfo);
            // The year's records are fetched once and filtered per person below, rather than
            // queried again for each statistics row.
            var Peoples = Integral.Search<IntegralPeople>(CustomerToken, null, null, null, null, null, Year, null, null, null, null, null, null, 0, null, null, null, null, null, null);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Records are matched to the statistics row by UserName alone.
                    var userPeoples = Peoples.Where(a => a.UserName == dr["UserName"].ToString()).ToList();
                    DataRow dataRow = TableValue.NewRow();
                    string[] Row = new string[15];
                    Row[0] = dr["RealName"].ToString();
                    // If GetModel finds no company, the unit cell is left null.
                    Row[1] = Company.GetModel(dr["CompanyId"].ToString())?.Name;
                    Row[2] = dr["TotalScore"].ToString();
                    var T1 = userPeoples.ToLookup(s => s.ScoreMonth);
                    // Months 1 to 12 fill Row[3] to Row[14], and a month with no records sums to
                    // 0. For example, scores of 2 and 3.5 in month 4 put 5.5 in Row[6].
                    for (int i = 1; i < 13; i++)
                    {
                        decimal totalScore = T1.Where(m => m.Key == i).Sum(a => a.Sum(p => p.Score));
                        Row[i + 2] = totalScore.ToString();
                    }
                    // The user name fills the first column, so Row[0] to Row[14] land in columns 1
                    // to 15.
                    dataRow.SetField($"公司员工培训量化积分年度统计汇总表({this.Year}年)", dr["UserName"].ToString());
                    for (int i = 0; i < 15; i++)
                    {
                        dataRow.SetField($"公司员工培训量化积分年度统计汇总表({this.Year}年)" + i.ToString(), Row[i]);
                    }
                    TableValue.Rows.Add(dataRow);
                }
            }
            return true;
        }
        protected override bool WriteData()
        {
            // Merges columns 0 to 15 of the first row, the full table width. These layout settings
            // are applied before base.WriteData fills the cells.
            Helper.MergeCells(0, 0, 0, 15);
            Helper.SetRowHeight(1, 700);
            Helper.SetRowHeight(2, 500);
            Helper.SetDefaultHeightWidth(5120, 500);
            Helper.SetColWidth("A", 3840);
            Helper.SetColWidth("B", 3840);
            Helper.SetColWidth("C", 3840);
            Helper.SetColWidth("D", 3840);
            Helper.SetColWidth("E", 3072);
            Helper.SetColWidth("F", 3072);
            Helper.SetColWidth("G", 3072);
            Helper.SetColWidth("H", 3072);
            Helper.SetColWidth("I", 3072);
            Helper.SetColWidth("J", 3072);
            Helper.SetColWidth("K", 3072);
            Helper.SetColWidth("L", 3072);
            Helper.SetColWidth("M", 3072);
            Helper.SetColWidth("N", 3072);
            Helper.SetColWidth("O", 3072);
            Helper.SetColWidth("P", 3072);
            base.WriteData();
            // Styling is applied after base.WriteData so that the written cells exist. The cast
            // needs Helper to be the NPOI helper; otherwise NpoiHelper is null and GetCell throws.
            NpoiHelper = Helper as Office.Excel.NPOI.Helper;
            ICell dateCell = NpoiHelper.GetCell(0, 0, false);
            ICellStyle cellStyle = NpoiHelper.GetCellStyle();
            cellStyle.VerticalAlignment = VerticalAlignment.Center;
            cellStyle.Alignment = HorizontalAlignment.Center;
            IFont font = NpoiHelper.Workbook.CreateFont();
            // A weight of 700 is bold, so the title cell gets an 18-point bold, centred font.
            font.Boldweight = 700;
            font.FontHeightInPoints = 18.0;
            cellStyle.SetFont(font);
            dateCell.CellStyle = cellStyle;
            // Cells 3 to 14 of row 2 each get their own new style with vertical centring and
            // wrapped text, so long labels break within the fixed column widths.
            for (int i = 3; i < 15; i++)
            {
                ICell dateCell2 = NpoiHelper.GetCell(2, i, false);
                ICellStyle cellStyle2 = NpoiHelper.GetCellStyle();
                cellStyle2.VerticalAlignment = VerticalAlignment.Center;
                cellStyle2.WrapText = true;
                dateCell2.CellStyle = cellStyle2;
            }
            return true;
        }
    }
}
