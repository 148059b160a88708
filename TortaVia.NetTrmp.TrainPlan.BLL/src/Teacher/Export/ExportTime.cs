/*
 * Builds a date-by-date teaching summary for Excel export. It parses the optional date range,
 * reads date, hour and cost rows from Inner.GetTeacherDataTime, optionally keeps only rows whose
 * date text contains SrchText, and writes them as numbered rows into the inherited TableValue. It
 * follows the same steps as the per-teacher export but has four columns and no teacher-type logic.
 */
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.Office.Excel;
using System;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Export
{
    public class ExportTime : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }
        public string CompanyId { get; set; }
        public string SrchText { get; set; }
        public string BeginTime { get; set; }
        public string EndTime { get; set; }
        public string StatisticsType { get; set; }
        public int TeacherType { get; set; }
        public int YearInfo { get; set; }

        protected override bool PrepareData()
        {
            // Recreating the table on each call keeps columns from doubling up if PrepareData runs
            // again.
            base.TableValue = new DataTable();
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("日期");
            this.TableValue.Columns.Add("授课课时");
            this.TableValue.Columns.Add("授课费用");

            DateTime? beginTime = null;
            DateTime? endTime = null;

            DateTime a;
            // Blank or unparseable bounds stay null and are passed as null rather than raising an
            // error.
            if (!String.IsNullOrWhiteSpace(BeginTime) && DateTime.TryParse(BeginTime, out a))
            {
                beginTime = a;
            }
            DateTime b;
            if (!String.IsNullOrWhiteSpace(EndTime) && DateTime.TryParse(EndTime, out b))
            {
                endTime = b;
            }

            // CreateTime is read as a string, so the date column keeps whatever text the query
            // returns. Hours and cost must be non-null because Field<decimal> throws on DBNull.
            var dataList = Inner.GetTeacherDataTime(CustomerToken, null, StatisticsType, TeacherType, CompanyId, beginTime, endTime, null, null).AsEnumerable().Select(t => new
            {
                CreateTime = t.Field<string>("CreateTime"),//课程创建时间
                CountClassHour = t.Field<decimal>("CountClassHour"),//课时数
                Cost = t.Field<decimal>("Cost"),//费用
            }).ToList();

            if (!String.IsNullOrWhiteSpace(SrchText))
            {
                // The search matches the raw date text, so a partial date string keeps every row
                // whose text contains it.
                dataList = dataList.Where(p => p.CreateTime.Contains(SrchText)).ToList();
            }
            if (dataList != null)
            {
                // The numbering starts at 1 and follows the order the query returned.
                int i = 0;
                foreach (var item in dataList)
                {
                    i++;
                    DataRow dr = this.TableValue.NewRow();
                    dr.SetField("序号", i);
                    dr.SetField("日期", item.CreateTime);
                    dr.SetField("授课课时", item.CountClassHour);
                    dr.SetField("授课费用", item.Cost);
                    this.TableValue.Rows.Add(dr);
                }
            }
            return true;
        }
    }
}
