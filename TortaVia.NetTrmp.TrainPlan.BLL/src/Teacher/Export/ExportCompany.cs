/*
 * Builds a per-organisation table of teaching hours and fees for export. PrepareData fetches the
 * teacher-hour statistics for the organisation and date range, then lists the organisation and its
 * active sub-organisations, optionally filtered by name. It sums the statistics rows that belong
 * to each organisation and writes one row per organisation into base.TableValue, which the base
 * Export class then writes out. The two private classes only carry these intermediate values.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Export
{
    public class ExportCompany: TortaVia.Office.Excel.Export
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
            // Columns are added without a type, so they are string columns, and the int and
            // decimal values set below are stored as text.
            base.TableValue = new DataTable();
            base.TableValue.Columns.Add("序号");
            base.TableValue.Columns.Add("机构ID");
            base.TableValue.Columns.Add("机构名称");
            base.TableValue.Columns.Add("授课课时");
            base.TableValue.Columns.Add("授课费用");
            // A blank or unparseable BeginTime or EndTime stays null rather than failing, and that
            // null is passed on to the query.
            DateTime? beginTime = null, endTime = null;
            if (!string.IsNullOrWhiteSpace(BeginTime))
            {
                DateTime tempdt;
                if (DateTime.TryParse(BeginTime, out tempdt))
                {
                    beginTime = tempdt;
                }
            }
            if (!string.IsNullOrWhiteSpace(EndTime))
            {
                DateTime tempdt;
                if (DateTime.TryParse(EndTime, out tempdt))
                {
                    endTime = tempdt;
                }
            }
            var dt = Inner.GetTeacherCompany(CustomerToken, null, StatisticsType, TeacherType, CompanyId, beginTime, endTime, null, null);                   // 获取机构老师课时统计

            // Field<decimal> throws on DBNull, so CountClassHour and Cost must have a value in
            // every returned row.
            var dtList = dt.AsEnumerable().Select(t => new { HostUnitID = t.Field<string>("HostUnitID"), CountClassHour = t.Field<decimal>("CountClassHour"), Cost = t.Field<decimal>("Cost") }).ToList();


            var subCompanies = TortaVia.NetTrmp.Common.BLL.Company.GetActiveSubCompanys(CompanyId);                              // 获取机构下的子机构
            var subCompanyList = subCompanies.AsEnumerable().Select(t => new { Id = t.ID, Name = t.Name }).ToList();
            var dtCompany = new List<CompanyModel>();
            // The list always starts with the requested organisation itself: with
            // sub-organisations A and B it becomes [CompanyId, A, B], and with none it is just
            // [CompanyId].
            if (subCompanyList.Count == 0)
            {
                CompanyModel cmpmodel = new CompanyModel();
                cmpmodel.Id = CompanyId;
                cmpmodel.Name = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(CompanyId).Name;
                dtCompany.Add(cmpmodel);
            }
            else
            {
                for (int j = 0; j < subCompanyList.Count; j++)
                {
                    var cmpmodel = new CompanyModel();
                    // The parent is added only when j is 0, so it appears once, ahead of the first
                    // sub-organisation.
                    if (j == 0) { cmpmodel.Id = CompanyId; cmpmodel.Name = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(CompanyId).Name; dtCompany.Add(cmpmodel); }
                    cmpmodel = new CompanyModel();
                    cmpmodel.Id = subCompanyList[j].Id;
                    cmpmodel.Name = subCompanyList[j].Name;
                    dtCompany.Add(cmpmodel);
                }
            }

            // 	模糊查询机构名称
            if (!string.IsNullOrWhiteSpace(SrchText))
            {
                // string.Contains is ordinal and case-sensitive, and this filter can also drop the
                // parent organisation.
                dtCompany = dtCompany.Where(p => p.Name.Contains(SrchText)).ToList();
            }



            List<TeacherCompantList> TeacherLists = new List<TeacherCompantList>();
            foreach (var item in dtCompany)
            {
                // A statistics row belongs to an organisation when its HostUnitID equals the Id or
                // starts with the Id plus a colon. For Id "C1", "C1" and "C1:x" match but "C10"
                // does not. The parent collects only its own rows, not those of its
                // sub-organisations.
                var model = dtList.Where(p => p.HostUnitID == item.Id || p.HostUnitID.StartsWith(item.Id + ":")).ToList();
                var count = new TeacherCompantList();
                count.HostUnitID = item.Id;
                count.HostUnitName = item.Name;
                // Sum over no matches is 0, so an organisation without statistics still gets a row
                // with zero hours and zero cost.
                count.CountClassHour = model.Sum(p => p.CountClassHour);
                count.Cost = model.Sum(p => p.Cost);
                TeacherLists.Add(count);
            }


            if (TeacherLists != null)
            {
                int index = 0;
                foreach (var item in TeacherLists)
                {
                    // Sequence numbers start at 1 and follow the order of the organisation list.
                    index++;
                    var row = base.TableValue.NewRow();
                    row.SetField<int>("序号", index);
                    row.SetField<string>("机构ID", item.HostUnitID);
                    row.SetField<string>("机构名称", item.HostUnitName);
                    row.SetField<Decimal>("授课课时", item.CountClassHour);
                    row.SetField<Decimal>("授课费用", item.Cost);
                    base.TableValue.Rows.Add(row);

                }
            }
            return true;
        }
        private class CompanyModel
        {
            public string Id { get; set; }
            public string Name { get; set; }
        }
        private class TeacherCompantList
        {
            public string HostUnitID { get; set; }
            public string HostUnitName { get; set; }
            public decimal CountClassHour { get; set; }
            public decimal Cost { get; set; }
        }
    }

}
