/*
 * Builds a per-institution teaching summary for Excel export. It queries
 * Inner.GetTeacherCompanyNew with the flag false and, when SelectedLevelId differs from
 * Guid.Empty, again with it true, merging both results into one hour and cost total per
 * HostUnitID. It then lists the current company followed by its active sub-companies and
 * optionally filters them by name. For each company it totals the rows whose HostUnitID equals its
 * ID or begins with that ID plus a colon. Each company becomes a numbered row in the inherited
 * TableValue, with zero totals where no rows match.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher.ExportNew
{
    public class ExportCompany : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }
        public string CompanyId { get; set; }
        public string SrchText { get; set; }
        public string BeginTime { get; set; }
        public string EndTime { get; set; }
        public string StatisticsType { get; set; }
        public int TeacherType { get; set; }
        public int YearInfo { get; set; }
        /// <summary>
        /// This is compared with Guid.Empty before the second query. A null value is not equal to
        /// Guid.Empty, so null also triggers that query.
        /// </summary>
        public Guid? SelectedLevelId { get; set; }
        public string ThreeMembers { get; set; }
        public string PersonnelLevel { get; set; }
        public string Job { get; set; }
        public Guid? TeacherTypeId { get; set; }
        public int employmentType { get; set; }
        protected override bool PrepareData()
        {
            base.TableValue = new DataTable();
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("机构ID");
            this.TableValue.Columns.Add("机构名称");
            this.TableValue.Columns.Add("授课课时");
            this.TableValue.Columns.Add("授课费用");
            DateTime? beginTime = null;
            DateTime? endTime = null;

            DateTime a;
            // Blank or unparseable bounds stay null, so the queries run without that limit.
            if (!String.IsNullOrWhiteSpace(BeginTime) && DateTime.TryParse(BeginTime, out a))
            {
                beginTime = a;
            }
            DateTime b;
            if (!String.IsNullOrWhiteSpace(EndTime) && DateTime.TryParse(EndTime, out b))
            {
                endTime = b;
            }

            // This first query passes false as the tenth argument. CountClassHour and Cost must be
            // non-null for Field<decimal>.
            var dt = Inner.GetTeacherCompanyNew(CustomerToken, null, StatisticsType, TeacherType, CompanyId, beginTime, endTime, null, SelectedLevelId, false, ThreeMembers, PersonnelLevel, Job, TeacherTypeId, employmentType, null).AsEnumerable();

            var dataList = dt.Select(t => new
            {
                HostUnitID = t.Field<string>("HostUnitID"),//机构ID（包含子级机构）
                CountClassHour = t.Field<decimal>("CountClassHour"),//课时数
                Cost = t.Field<decimal>("Cost"),//费用
            }).ToList();
            if (SelectedLevelId != Guid.Empty)
            {
                // The second query differs from the first only in its tenth argument, which is
                // true here.
                var dml = Inner.GetTeacherCompanyNew(CustomerToken, null, StatisticsType, TeacherType, CompanyId, beginTime, endTime, null, SelectedLevelId, true, ThreeMembers, PersonnelLevel, Job, TeacherTypeId, employmentType, null).AsEnumerable();

                var dmlList = dml.Select(t => new
                {
                    HostUnitID = t.Field<string>("HostUnitID"),//机构ID（包含子级机构）
                    CountClassHour = t.Field<decimal>("CountClassHour"),//课时数
                    Cost = t.Field<decimal>("Cost"),//费用
                }).ToList();
                dataList.AddRange(dmlList);
                // Merges duplicate HostUnitIDs into one entry each by summing hours and cost. For
                // example, (X, 2, 100) and (X, 3, 50) become (X, 5, 150). Inside the lambda,
                // dataList still refers to the combined list being grouped.
                dataList = dataList.ToLookup(q => q.HostUnitID).Select(t => new
                {
                    HostUnitID = t.Key,
                    CountClassHour = dataList.Where(x => x.HostUnitID == t.Key).Sum(y => y.CountClassHour),
                    Cost = dataList.Where(x => x.HostUnitID == t.Key).Sum(y => y.Cost)
                }).ToList();
            }
            var subCompanyList = Company.GetActiveSubCompanys(CompanyId).AsEnumerable().Select(t => new
            {
                Id = t.ID,
                Name = t.Name
            }).ToList();////当前登录账户所属机构的孩子机构

            List<CompanyModel> CompanyList = new List<CompanyModel>();
            // With no sub-companies, the list holds only the current company. Otherwise the
            // current company is added once, on the first pass, so it always comes before the
            // sub-companies.
            if (subCompanyList.Count == 0)
            {
                var model = new CompanyModel();
                model.Id = CompanyId;
                // This assumes GetModelByCache returns a model for CompanyId, because its Name is
                // read directly.
                model.Name = Company.GetModelByCache(CompanyId).Name;
                CompanyList.Add(model);
            }
            else
            {
                for (int i = 0; i < subCompanyList.Count; i++)
                {
                    //加是为了把自己加到最前面
                    var currentCompany = new CompanyModel();
                    if (i == 0)
                    {
                        currentCompany.Id = CompanyId;
                        currentCompany.Name = Company.GetModelByCache(CompanyId).Name;
                        CompanyList.Add(currentCompany);
                    }
                    var model = new CompanyModel();
                    model.Id = subCompanyList[i].Id;
                    model.Name = subCompanyList[i].Name;
                    CompanyList.Add(model);
                }
            }
            // The name filter can remove the current company as well as sub-companies, and the
            // numbering then covers only the companies that remain.
            if (!string.IsNullOrWhiteSpace(SrchText))
            {
                //搜索
                CompanyList = CompanyList.Where(p => p.Name.Contains(SrchText)).ToList();
            }

            List<TeacherCompantList> TCCIList = new List<TeacherCompantList>();
            foreach (var item in CompanyList)
            {
                // For company A, rows with HostUnitID A or A:B both count toward A, while a row AB
                // does not.
                var CompanyItem = dataList.Where(p => p.HostUnitID == item.Id || p.HostUnitID.StartsWith(item.Id + ":")).ToList();
                var modelItem = new TeacherCompantList();
                modelItem.HostUnitID = item.Id;
                modelItem.HostUnitName = item.Name;
                // Sum over an empty list gives 0, so every listed company still gets a row.
                modelItem.CountClassHour = CompanyItem.Sum(p => p.CountClassHour);
                modelItem.Cost = CompanyItem.Sum(p => p.Cost);
                TCCIList.Add(modelItem);
            }
            if (TCCIList != null)
            {
                int i = 0;
                foreach (var item in TCCIList)
                {
                    // The sequence numbers follow CompanyList order, with the current company
                    // first unless the search removed it.
                    i++;
                    DataRow dr = this.TableValue.NewRow();
                    dr.SetField("序号", i);
                    dr.SetField("机构ID", item.HostUnitID);
                    dr.SetField("机构名称", item.HostUnitName);
                    dr.SetField("授课课时", item.CountClassHour);
                    dr.SetField("授课费用", item.Cost);
                    this.TableValue.Rows.Add(dr);
                }
            }
            return true;
        }

        /// <summary>
        /// An ID and name pair in the ordered list of companies to report on.
        /// </summary>
        private class CompanyModel
        {
            public string Id { get; set; }
            public string Name { get; set; }
        }
        /// <summary>
        /// Holds one company's totals before they are copied into a DataRow.
        /// </summary>
        private class TeacherCompantList
        {
            public string HostUnitID { get; set; }
            public string HostUnitName { get; set; }
            public decimal CountClassHour { get; set; }
            public decimal Cost { get; set; }
        }
    }
}
