/*
 * Builds a per-teacher teaching summary table for Excel export by overriding PrepareData. It
 * parses the optional date range, reads teacher rows from Inner.GetTeacherName, optionally keeps
 * only names containing SrchText, and writes one numbered row per teacher into the inherited
 * TableValue. The teacher-type column is derived from the format of each teacher ID, not from the
 * TeacherType filter. PrepareData returns true whether or not any rows are produced.
 */
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.Office.Excel;
using System;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Export
{
    public class ExportTeacherName : TortaVia.Office.Excel.Export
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
            // A new table replaces any earlier one, so each call starts empty. The header strings
            // added here are the keys SetField uses below, so the two must match exactly.
            base.TableValue = new DataTable();
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("教师名称");
            this.TableValue.Columns.Add("教师类型");
            this.TableValue.Columns.Add("授课课时");
            this.TableValue.Columns.Add("授课费用");
            this.TableValue.Columns.Add("授课次数");
            DateTime? beginTime = null;
            DateTime? endTime = null;

            DateTime a;
            // A blank or unparseable BeginTime leaves beginTime null, so the query gets no lower
            // bound instead of failing. EndTime is handled the same way.
            if (!String.IsNullOrWhiteSpace(BeginTime) && DateTime.TryParse(BeginTime, out a))
            {
                beginTime = a;
            }
            DateTime b;
            if (!String.IsNullOrWhiteSpace(EndTime) && DateTime.TryParse(EndTime, out b))
            {
                endTime = b;
            }

            // Field<decimal> and Field<int> throw on DBNull, so the query must supply non-null
            // hour, cost and count values for every row.
            var dataList = Inner.GetTeacherName(CustomerToken, null, StatisticsType, TeacherType, CompanyId, beginTime, endTime, null, null).AsEnumerable().Select(t => new
            {
                TeacherId = t.Field<string>("TeacherId"),//人员ID或机构ID
                TeacherName = t.Field<string>("TeacherName"),//人员名称或机构名称
                CountClassHour = t.Field<decimal>("CountClassHour"),//课时数
                Cost = t.Field<decimal>("Cost"),//费用
                TeachNum = t.Field<int>("TeachNum")//授课次数
            }).ToList();

            if (!String.IsNullOrWhiteSpace(SrchText))
            {
                // Contains is an ordinal, case-sensitive substring match. If nothing matches, the
                // export still has its headers but no rows.
                dataList = dataList.Where(p => p.TeacherName.Contains(SrchText)).ToList();
            }
            if (dataList != null)
            {
                // i is incremented before it is used, so the sequence column runs 1, 2, 3 in list
                // order.
                int i = 0;
                foreach (var item in dataList)
                {
                    i++;
                    DataRow dr = this.TableValue.NewRow();
                    dr.SetField("序号", i);
                    dr.SetField("教师名称", item.TeacherName);
                    // An ID that parses as a Guid is labelled 外聘, and any other ID is labelled 内聘.
                    if (Guid.TryParse(item.TeacherId, out _))
                    {
                        dr.SetField("教师类型", "外聘");
                    }
                    else
                    {
                        dr.SetField("教师类型", "内聘");
                    }
                    dr.SetField("授课课时", item.CountClassHour);
                    dr.SetField("授课费用", item.Cost);
                    dr.SetField("授课次数", item.TeachNum);
                    this.TableValue.Rows.Add(dr);
                }
            }
            return true;
        }
    }
}
