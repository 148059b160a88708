/*
 * Builds a per-organization training statistics table for export. PrepareData loads training
 * orders and result costs for the customer, then narrows both by inner/outer type and by an
 * end-inclusive date range. It then expands the root company into itself plus its active
 * sub-companies. For each company it counts applications, audited completions and trainees from
 * the orders, and graduates and actual cost from the results. The rows are sorted by the property
 * named in SortField1s and written into TableValue with a running sequence number.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Office.Excel;
using System.Data;
using TortaVia.Utility;
using System.Linq;
using TortaVia.NetTrmp;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
    /// <summary>
    /// 导出数据
    /// </summary>
    public class ExportCompany : Export
    { 
        public string CustomerToken { get; set; }
        public string CompanyId { get; set; }
        /// <summary>
        /// The value -1 turns the inner/outer filter off; any other value keeps only orders and
        /// results with exactly that IsInnerOrOut.
        /// </summary>
        public int IsInnerOrOut { get; set; }
        /// <summary>
        /// Must be in yyyy-MM-dd form. The date filter runs only when both begin and end are
        /// non-blank; otherwise no parsing takes place.
        /// </summary>
        public string BeginTrainingTime { get; set; }
        public string EndTrainingTime { get; set; }
        public string SrchText { get; set; }

        /// <summary>
        /// Name of the trainOutStatistics property used as the sort key. The values
        /// CompletionRateing and GraduationRateing are mapped to CompletionRate and GraduationRate
        /// before sorting.
        /// </summary>
        public string SortField1s
        {
            get;
            set;
        }

        /// <summary>
        /// Only the exact value descend sorts descending; any other value, including null, sorts
        /// ascending.
        /// </summary>
        public string SortType
        {
            get;
            set;
        }


        /// <summary>
        /// Creates TableValue anew on each call, so repeated calls never append to earlier rows,
        /// and always returns true once the rows are added.
        /// </summary>
        protected override bool PrepareData()
        {
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("机构名称");
            TableValue.Columns.Add("培训申请数");
            TableValue.Columns.Add("实际完成数");
            TableValue.Columns.Add("完成率");
            TableValue.Columns.Add("总学员数");
            TableValue.Columns.Add("结业学员数"); 
            TableValue.Columns.Add("结业率"); 
            TableValue.Columns.Add("预算费用(元)");
            TableValue.Columns.Add("实际费用(元)"); 
             

            //获取机构下的培训单及培训费用

            List<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOut> costModel = TortaVia.NetTrmp.TrainPlan.BLL.TrainOut.TrainOut.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOut>(customerToken: CustomerToken, DelSign: 0).ToList();

            // A null Cost is read as 0, so the later sum of actual cost never meets a null value.
            var costRes = TrainOutResult.GetResultCost(CustomerToken, true)
                .AsEnumerable().Select(t => new
                {
                    TrainOutResultId = t.Field<Guid?>("TrainOutResultId"),
                    IsInnerOrOut = t.Field<int>("IsInnerOrOut"),
                    BeginTime = t.Field<DateTime>("BeginTime"),
                    EndTime = t.Field<DateTime>("EndTime"),
                    AuditState = t.Field<int?>("AuditState"),
                    CompanyId = t.Field<string>("CompanyId"),
                    CompanyName = t.Field<string>("CompanyName"),
                    Cost = t.Field<decimal?>("Cost") == null ? 0 : t.Field<decimal>("Cost")
                }).ToList();

            // For this one customer token, the result rows are reloaded with the second
            // GetResultCost argument set to false, replacing the list built just above.
            if (CustomerToken == "nettrmp.app.customer.miralix")
            {
                costRes = TrainOutResult.GetResultCost(CustomerToken, false)
                .AsEnumerable().Select(t => new
                {
                    TrainOutResultId = t.Field<Guid?>("TrainOutResultId"),
                    IsInnerOrOut = t.Field<int>("IsInnerOrOut"),
                    BeginTime = t.Field<DateTime>("BeginTime"),
                    EndTime = t.Field<DateTime>("EndTime"),
                    AuditState = t.Field<int?>("AuditState"),
                    CompanyId = t.Field<string>("CompanyId"),
                    CompanyName = t.Field<string>("CompanyName"),
                    Cost = t.Field<decimal?>("Cost") == null ? 0 : t.Field<decimal>("Cost")
                }).ToList();
            }
             


            if (IsInnerOrOut != -1)
            {
                costModel = costModel.Where(p => p.IsInnerOrOut == IsInnerOrOut).ToList();
                costRes = costRes.Where(p => p.IsInnerOrOut == IsInnerOrOut).ToList();
            }

            //开始时间到结束时间
            if ((!string.IsNullOrWhiteSpace(BeginTrainingTime)) && (!string.IsNullOrWhiteSpace(EndTrainingTime)))
            {

                // ParseExact throws if the text is not exactly in yyyy-MM-dd form.
                var beginDate = DateTime.ParseExact(BeginTrainingTime, "yyyy-MM-dd",
                System.Globalization.CultureInfo.CurrentCulture);

                var endDate = DateTime.ParseExact(EndTrainingTime, "yyyy-MM-dd",
                System.Globalization.CultureInfo.CurrentCulture);

                // Comparing EndTime with the day after endDate makes the end day inclusive: for an
                // end date D, records ending at any time on D are kept, while a record ending at
                // midnight of D+1 is dropped.
                costModel = costModel.Where(p => p.BeginTime >= beginDate && p.EndTime < endDate.AddDays(1)).ToList();
                costRes = costRes.Where(p => p.BeginTime >= beginDate && p.EndTime < endDate.AddDays(1)).ToList();
            }

            // Only active sub-companies of CompanyId are listed here; the root company itself is
            // added separately below.
            var Companys =
                TortaVia.NetTrmp.Common.BLL.Company.GetActiveSubCompanys(CompanyId).Select(t => new { Id = t.ID, Name = t.Name }).ToList();


            var Company = new List<CompanyModel>();

            // With no active sub-companies, the list holds only the root company.
            if (Companys.Count == 0)
            {
                var companyModel = new CompanyModel();
                companyModel.Id = CompanyId;
                companyModel.Name = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(CompanyId).Name;
                Company.Add(companyModel);
            }


            for (int i = 0; i < Companys.Count; i++)
            {
                var companyModel = new CompanyModel();
                // The root is inserted once, ahead of the first sub-company, so with n
                // sub-companies the list holds n+1 entries with the root first.
                if (i == 0)
                {
                    companyModel.Id = CompanyId;
                    companyModel.Name = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(CompanyId).Name;
                    Company.Add(companyModel);
                }

                companyModel = new CompanyModel();
                companyModel.Id = Companys[i].Id;
                companyModel.Name = Companys[i].Name;
                Company.Add(companyModel);

            }


            // The name filter is a case-sensitive substring match applied after the root is added,
            // so it can remove the root as well.
            if (!string.IsNullOrWhiteSpace(SrchText))
            {
                Company = Company.Where(p => p.Name.Contains(SrchText)).ToList();
            }

            //查询数据统计
            var ts = new List<trainOutStatistics>();
            foreach (var item in Company)
            {
                // A record counts for this company when its CompanyId equals the id or starts with
                // the id followed by a colon, so one record can count toward more than one listed
                // company.
                var txs = costModel.Where(p => p.CompanyId.StartsWith(item.Id + ":") || p.CompanyId == item.Id).ToList();
                var txcs = costRes.Where(p => p.CompanyId.StartsWith(item.Id + ":") || p.CompanyId == item.Id).ToList();
                var t = new trainOutStatistics();
                t.CompanyId = item.Id;
                t.CompanyName = item.Name;
                t.TrainingApplicationNum = txs.Count;//培训申请数
                // Only orders with AuditState 1 count as completed.
                t.ActualCompletionNum = txs.Where(p => p.AuditState == 1).ToList().Count;//实际完成数
                if (t.TrainingApplicationNum == 0)
                    t.CompletionRate = 0;
                else
                {
                    double rditem = Math.Round(Convert.ToDouble(t.ActualCompletionNum.ToString()), 2);
                    double rdDitem = Math.Round(Convert.ToDouble(t.TrainingApplicationNum.ToString()), 2);

                    // The rate is a percentage rounded to two decimals; for example, 2 completed
                    // out of 3 applications gives 66.67.
                    t.CompletionRate = Math.Round(Convert.ToDouble((rditem / rdDitem * 100).ToString()), 2);//完成率
                }
                // Trainees are the sum of each order's PeopleLimitNum, while graduates are the
                // count of result rows. For example, 5 result rows against limits of 4 and 6 gives
                // a graduation rate of 50.
                t.TotalTrainees = txs.Sum(p => p.PeopleLimitNum);//总学员数               
                t.NumberGraduates = txcs.Count(); //结业学员数
                if (t.TotalTrainees == 0)
                    t.GraduationRate = 0;
                else
                {
                    double rddlitem = Math.Round(Convert.ToDouble(t.NumberGraduates.ToString()), 2);
                    double rddDitem = Math.Round(Convert.ToDouble(t.TotalTrainees.ToString()), 2);
                    t.GraduationRate = Math.Round(Convert.ToDouble((rddlitem / rddDitem * 100).ToString()), 2);//结业率
                }

                // The decimal budget sum is converted to double and rounded to two decimals. The
                // actual cost stays decimal and is not rounded.
                t.CostBudgeting = Math.Round(Convert.ToDouble(txs.Sum(p => p.CostBudgeting)), 2);//预算费用
                t.ActualCost = txcs.Sum(p => p.Cost); //实际费用
                ts.Add(t);

            }


            if (SortField1s == "CompletionRateing")
            {
                SortField1s = "CompletionRate";
            }
            if (SortField1s == "GraduationRateing")
            {
                SortField1s = "GraduationRate";
            }

            if (SortType == "descend")
            {
                // ClassExtend.GetPropertyValue supplies the sort key from the property named in
                // SortField1s, and that value is compared as an object.
                ts = ts.OrderByDescending(r => ClassExtend.GetPropertyValue(r, SortField1s)).ToList();
            }
            else
            {
                ts = ts.OrderBy(r => ClassExtend.GetPropertyValue(r, SortField1s)).ToList();
            }

            if (ts != null)
            {
                // p is the 1-based sequence number assigned after sorting, so the sequence column
                // follows the sorted order.
                int p = 0;
                foreach (var item in ts)
                {
                    p = p + 1;
                    var newrow = TableValue.NewRow();


                    newrow.SetField<int>("序号", p);
                    newrow.SetField<string>("机构名称", item.CompanyName);
                    newrow.SetField<int>("培训申请数", item.TrainingApplicationNum);
                    newrow.SetField<int>("实际完成数", item.ActualCompletionNum);
                    // Rates are written as text with a percent sign appended, for example 66.67%.
                    newrow.SetField<string>("完成率", item.CompletionRate + "%");
                    newrow.SetField<int>("总学员数", item.TotalTrainees);
                    newrow.SetField<int>("结业学员数", item.NumberGraduates);
                    newrow.SetField<string>("结业率", item.GraduationRate + "%");
                    newrow.SetField<double>("预算费用(元)", item.CostBudgeting);
                    newrow.SetField<decimal>("实际费用(元)", item.ActualCost);



                    TableValue.Rows.Add(newrow);
                }
            }
            return true;


        }

        /// <summary>
        /// Holds one aggregated row per company before it is copied into TableValue.
        /// </summary>
        private class trainOutStatistics
        {
            public string CompanyId { get; set; }
            public string CompanyName { get; set; }
            public int TrainingApplicationNum { get; set; }

            public int ActualCompletionNum { get; set; }
            public double CompletionRate { get; set; }
            public int TotalTrainees { get; set; }

            public int NumberGraduates { get; set; }
            public double GraduationRate { get; set; }
            public double CostBudgeting { get; set; }
            public decimal ActualCost { get; set; } 
        }

        /// <summary>
        /// Holds the id and display name for the root company and each of its sub-companies.
        /// </summary>
        class CompanyModel { 
        
            public string Id { get; set; }
            public string Name { get; set; }
        }
    }
}
