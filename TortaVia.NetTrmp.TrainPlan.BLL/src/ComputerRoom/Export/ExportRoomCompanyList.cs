/*
 * Builds an export table of classroom booking counts and day totals per organization, filling
 * base.TableValue in PrepareData. One GetRoomCompany query fetches per-company, per-period counts
 * up front, and no paging is passed to it. The organization list holds companyId followed by its
 * active sub-companies, and srchText can filter it by name. Each organization sums the fetched
 * rows whose Company key matches its id, with the same period-"10" rule and day values taken from
 * the configured appointment periods, which also decide the visible column pairs. The whole list
 * is then sorted, not paged, and written out with sequence numbers.
 */
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom.Export
{
    /// <summary>
    /// Properties are inputs read only by PrepareData and must be set before it runs.
    /// </summary>
    public class ExportRoomCompanyList : TortaVia.Office.Excel.Export
    {
        #region 导出相关

        /// <summary>
        /// Used for the period configuration and the booking query alike.
        /// </summary>
        public string customerToken { get; set; }

        /// <summary>
        /// 关键字
        /// </summary>
        public string srchText { get; set; }

        /// <summary>
        /// 机构ID
        /// </summary>
        public string companyId { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string beginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string endTime { get; set; }

        /// <summary>
        /// 统计方式
        /// </summary>
        public string statisticsType { get; set; }

        /// <summary>
        /// 统计口径
        /// </summary>
        public string classroomTimeType { get; set; }

        /// <summary>
        /// 房间类型
        /// </summary>
        public Guid roomTypeIds { get; set; }

        /// <summary>
        /// 房间
        /// </summary>
        public Guid roomIds { get; set; }

        /// <summary>
        /// Only SortType1 and SortField1 are read here, and they must be non-null; no page size or
        /// index is applied.
        /// </summary>
        public PageInfo pageInfo { get; set; }

        #endregion 导出相关

        /// <summary>
        /// One output row per organization, ordered by the value ClassExtend.GetPropertyValue
        /// returns for pageInfo.SortField1.
        /// </summary>
        private class RoomCompantList
        {
            public string CompanyId { get; set; }
            public string CompanyName { get; set; }
            public int MorningTimeIntervalCount { get; set; }
            public decimal MorningTimeIntervalDays { get; set; }
            public int AfternoonTimeIntervalCount { get; set; }
            public decimal AfternoonTimeIntervalDays { get; set; }
            public int NightTimeIntervalCount { get; set; }
            public decimal NightTimeIntervalDays { get; set; }
            public int TimeIntervalCount { get; set; }
            public decimal TimeIntervalDays { get; set; }
        }

        /// <summary>
        /// Id and name pair forming the list of organizations to report on.
        /// </summary>
        private class CompanyModel
        {
            public string Id { get; set; }

            public string Name { get; set; }
        }

        protected override bool PrepareData()
        {
            // Period ids "0", "1" and "2" switch on the morning, afternoon and night column pairs,
            // and other ids are ignored.
            List<ApplicationTimeData> queryList = ApplicationNew.ClassroomAppointmentPeriod(customerToken);
            var IsM = false;
            var IsA = false;
            var IsN = false;
            foreach (var item in queryList)
            {
                switch (item.id)
                {
                    case "0":
                        IsM = true;
                        break;
                    case "1":
                        IsA = true;
                        break;
                    case "2":
                        IsN = true;
                        break;
                }
            }
            // New untyped columns are created on each call, so DataTable makes them strings; the
            // row step later fills only the columns created under the same flags.
            base.TableValue = new DataTable();
            base.TableValue.Columns.Add("序号");
            base.TableValue.Columns.Add("机构编号");
            base.TableValue.Columns.Add("机构名称");
            if (IsM)
            {
                base.TableValue.Columns.Add("上午_次数");
                base.TableValue.Columns.Add("上午_天数");
            }
            if (IsA)
            {
                base.TableValue.Columns.Add("下午_次数");
                base.TableValue.Columns.Add("下午_天数");
            }
            if (IsN)
            {
                base.TableValue.Columns.Add("晚上_次数");
                base.TableValue.Columns.Add("晚上_天数");
            }
            base.TableValue.Columns.Add("合计_次数");
            base.TableValue.Columns.Add("合计_天数");
            // Blank or unparsable dates are passed as null bounds instead of raising an error.
            DateTime? beginTimeValue = null;
            DateTime? endTimeValue = null;
            if (!string.IsNullOrWhiteSpace(beginTime))
            {
                DateTime beginTemp;
                if (DateTime.TryParse(beginTime, out beginTemp))
                {
                    beginTimeValue = beginTemp;
                }
            }
            if (!string.IsNullOrWhiteSpace(endTime))
            {
                DateTime endTemp;
                if (DateTime.TryParse(endTime, out endTemp))
                {
                    endTimeValue = endTemp;
                }
            }
            // statisticsType is not forwarded (null is passed) and paging is null, so every
            // matching row is fetched at once and then split per organization below.
            var timeList = Room.GetRoomCompany(customerToken, beginTimeValue, endTimeValue, null, classroomTimeType, roomTypeIds, roomIds, companyId, null).AsEnumerable()
                .Select(t => new { Company = t.Field<string>("Company"), PeriodCount = t.Field<int>("PeriodCount"), Period = t.Field<string>("Period") }).ToList();
            // Sub-companies of companyId, kept in the order the call returns them.
            var childCompanyList = TortaVia.NetTrmp.Common.BLL.Company.GetActiveSubCompanys(companyId).Select(t => new { Id = t.ID, Name = t.Name }).ToList(); //子机构列表

            var l = new List<CompanyModel>();
            // With no sub-companies, the report covers just companyId, named from the cached
            // company model.
            if (childCompanyList.Count == 0)
            {
                var m = new CompanyModel();
                m.Id = companyId;
                m.Name = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(companyId).Name;
                l.Add(m);
            }
            else
            {
                // The parent is inserted once, on the first pass, before the first child; two
                // children give the order parent, child 1, child 2.
                for (var i = 0; i < childCompanyList.Count; i++)
                {
                    var m = new CompanyModel();
                    if (i == 0)
                    {
                        m.Id = companyId;
                        m.Name = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(companyId).Name;
                        l.Add(m);
                    }
                    m = new CompanyModel();
                    m.Id = childCompanyList[i].Id;
                    m.Name = childCompanyList[i].Name;
                    l.Add(m);
                }
            }
            if (!string.IsNullOrWhiteSpace(srchText))
            {
                // The name filter applies to the parent too, so it can drop companyId from the
                // report.
                l = l.Where(p => p.Name.Contains(srchText)).ToList();
            }

            //预约时段相应的预约天数
            var appointmentPeriods = ApplicationNew.ClassroomAppointmentPeriod(customerToken);
            // A period missing from the configuration keeps 0, so its days stay 0 and it receives
            // no period "10" count.
            decimal M_TimeIntervalDays = 0;
            decimal A_TimeIntervalDays = 0;
            decimal N_TimeIntervalDays = 0;
            if (appointmentPeriods.Count > 0)
            {
                foreach (var t in appointmentPeriods)
                {
                    switch (t.id)
                    {
                        case "0":
                            // A later entry with a repeated id overwrites the earlier value.
                            M_TimeIntervalDays = Convert.ToDecimal(t.timeNumber);
                            break;
                        case "1":
                            A_TimeIntervalDays = Convert.ToDecimal(t.timeNumber);
                            break;
                        case "2":
                            N_TimeIntervalDays = Convert.ToDecimal(t.timeNumber);
                            break;
                    }
                }
            }
            #region 导出数据组装

            var list = new List<RoomCompantList>();
            foreach (var item in l)
            {
                // Matches on the exact id or the id plus ":" as a prefix: for id "A", keys "A" and
                // "A:x" match but "AB" does not.
                var totalList = timeList.Where(p => p.Company == item.Id || p.Company.StartsWith(item.Id + ":")).ToList();
                var model = new RoomCompantList();
                model.CompanyId = item.Id;
                model.CompanyName = item.Name;
                // Period "10" counts are added to every period whose day value is non-zero.
                // Example: 3 period "1" bookings, 2 period "10" ones and an afternoon value of 0.5
                // give a count of 5 and days of 5 × 0.5 = 2.5.
                int add = totalList.Where(p => p.Period == "10") == null ? 0 : totalList.Where(p => p.Period == "10").Sum(p => p.PeriodCount);
                // Sum over an empty selection is 0, so an organization with no rows for a period
                // gets at most the "10" share.
                model.MorningTimeIntervalCount = (totalList.Where(p => p.Period == "0") == null ? 0 : totalList.Where(p => p.Period == "0").Sum(p => p.PeriodCount)) + ((M_TimeIntervalDays == 0 ? 0 : (add)));
                model.MorningTimeIntervalDays = model.MorningTimeIntervalCount * M_TimeIntervalDays;
                model.AfternoonTimeIntervalCount = (totalList.Where(p => p.Period == "1") == null ? 0 : totalList.Where(p => p.Period == "1").Sum(p => p.PeriodCount)) + ((A_TimeIntervalDays == 0 ? 0 : (add)));
                model.AfternoonTimeIntervalDays = model.AfternoonTimeIntervalCount * A_TimeIntervalDays;
                model.NightTimeIntervalCount = (totalList.Where(p => p.Period == "2") == null ? 0 : totalList.Where(p => p.Period == "2").Sum(p => p.PeriodCount)) + ((N_TimeIntervalDays == 0 ? 0 : (add)));
                model.NightTimeIntervalDays = model.NightTimeIntervalCount * N_TimeIntervalDays;
                // Counts from a period with no columns still reach the total count, while that
                // period's days add 0.
                model.TimeIntervalCount = model.MorningTimeIntervalCount + model.AfternoonTimeIntervalCount + model.NightTimeIntervalCount;
                model.TimeIntervalDays = model.MorningTimeIntervalDays + model.AfternoonTimeIntervalDays + model.NightTimeIntervalDays;
                list.Add(model);
            }
            // The full list is sorted and kept, so every organization left after filtering is
            // exported whatever the page settings.
            if (pageInfo.SortType1 == SortType.DESC)
            {
                list = list.OrderByDescending(r => ClassExtend.GetPropertyValue(r, pageInfo.SortField1)).ToList();
            }
            else
            {
                list = list.OrderBy(r => ClassExtend.GetPropertyValue(r, pageInfo.SortField1)).ToList();
            }
            if (list != null)
            {
                // Sequence numbers follow the sorted order, starting at 1.
                var k = 0;
                foreach (var item in list)
                {
                    k++;
                    var dr = base.TableValue.NewRow();
                    dr.SetField("序号", k);
                    dr.SetField("机构编号", item.CompanyId);
                    dr.SetField("机构名称", item.CompanyName);
                    // Guarded by the same flags as the header columns, so each field has a
                    // matching column.
                    if (IsM)
                    {
                        dr.SetField("上午_次数", item.MorningTimeIntervalCount);
                        dr.SetField("上午_天数", item.MorningTimeIntervalDays);
                    }
                    if (IsA)
                    {
                        dr.SetField("下午_次数", item.AfternoonTimeIntervalCount);
                        dr.SetField("下午_天数", item.AfternoonTimeIntervalDays);
                    }
                    if (IsN)
                    {
                        dr.SetField("晚上_次数", item.NightTimeIntervalCount);
                        dr.SetField("晚上_天数", item.NightTimeIntervalDays);
                    }
                    dr.SetField("合计_次数", item.TimeIntervalCount);
                    dr.SetField("合计_天数", item.TimeIntervalDays);
                    base.TableValue.Rows.Add(dr);
                }
            }
            #endregion
            // Every path that completes returns true; failures surface only as exceptions.
            return true;
        }
    }
}
