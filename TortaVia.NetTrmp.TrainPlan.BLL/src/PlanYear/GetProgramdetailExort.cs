/*
 * Produces a per-person training summary table for export. PrepareData first projects the caller's
 * DataTable into typed rows and resolves each company code to a full name. For every person it
 * then queries that person's plans for YearInfo and company, and optionally keeps only the plans
 * in the chosen months. It writes the plan count next to the person's to-be-trained and completed
 * figures, which come from the input.
 */
using TortaVia.Logger;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.Office.Excel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    /// <summary>
    /// 人员培训汇总访问
    /// </summary>
    public class GetProgramdetailExort : Export
    {
        public DataTable DataTable { get; set; }
        public string customerToken { get; set; }
        public int YearInfo { get; set; }

        public string company { get; set; }
        public string multipleMonthValue { get; set; }
        protected override bool PrepareData()
        {
            // Field<int> throws on DBNull, so PlanCount, ToBeTrained and Completed must be
            // non-null in every input row. The whole projection is built as a list before any
            // output row is written.
            var dataTable = DataTable.AsEnumerable().Select(n => new
            {
                PlanCount = n.Field<int>("PlanCount"),
                ToBeTrained = n.Field<int>("ToBeTrained"),
                Completed = n.Field<int>("Completed"),
                Username = n.Field<string>("Username"),
                CompanyName = NetTrmp.Common.BLL.Company.GetFullName(n.Field<string>("Company")),
                Realname = n.Field<string>("Name"),
            }).ToList();

            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("用户名");
            TableValue.Columns.Add("姓名");
            TableValue.Columns.Add("所属机构");
            TableValue.Columns.Add("培训计划");
            TableValue.Columns.Add("培训项目-待培训");
            TableValue.Columns.Add("培训项目-已完成");

            int index = 0;

            foreach (var item in dataTable)
            {
                index++;
                DataRow tableRow = TableValue.NewRow();
                tableRow.SetField("序号", index);
                tableRow.SetField("用户名", item.Username);
                tableRow.SetField("姓名", item.Realname);
                tableRow.SetField("所属机构", item.CompanyName);
                // This runs one plan query per person, and each returned plan also triggers
                // host-unit and charger name lookups.
                var data = Plan.Query.GetStudentPlan(customerToken, YearInfo, item.Username, company)
                    .AsEnumerable()
                    .Select(n => new
                    {
                        PlanDetailId = n.Field<System.Guid>("PlanDetailId"),
                        PlanId = n.Field<System.Guid>("PlanId"),
                        ClassName = n.Field<string>("ClassName"),
                        PlanTime = n.Field<string>("PlanTime"),
                        HostUnitName = NetTrmp.Common.BLL.Company.GetModel(n.Field<string>("HostUnitId")).Name,
                        ChargerName = NetTrmp.Common.BLL.People.GetModel(n.Field<string>("ChargerId")).Name,
                    }).ToList();

                // The month filter applies only when a value other than 全部 is given. Example: with
                // multipleMonthValue "3,5", a plan whose PlanTime is "3|7" is kept because one of
                // its pieces is "3", and one with "6|8" is dropped. Any 全部 entry inside the list
                // is ignored.
                if (multipleMonthValue != null && multipleMonthValue != "全部") 
                {
                    string[] months = multipleMonthValue.Split(',');
                    List<string> aa = months.Where(n => n != "全部").ToList();
                    data = data.Where(a => a.PlanTime.Split('|').Any(c => aa.Any(p => p == c))).ToList();
                }

                // Only the plan count reflects the month filter; the two project columns come
                // straight from the input row.
                tableRow.SetField("培训计划", data.Count);
                tableRow.SetField("培训项目-待培训", item.ToBeTrained);
                tableRow.SetField("培训项目-已完成", item.Completed);

                TableValue.Rows.Add(tableRow);
            }
            return true;
        }
    }
}
