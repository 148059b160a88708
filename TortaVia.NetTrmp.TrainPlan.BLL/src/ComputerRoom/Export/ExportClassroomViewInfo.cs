/*
 * Builds a spreadsheet table of classroom booking counts and day totals, one row per date key
 * returned by the room query, and stores it in base.TableValue when PrepareData runs. The
 * appointment periods configured for customerToken decide which morning, afternoon and night
 * column pairs exist, and they also supply each period's day value. A first query yields the date
 * keys, which srchText can filter; for each key a second query returns per-period counts, which
 * are summed and then multiplied by that period's day value. Rows are sorted and paged in memory
 * unless statisticsType is "按天", then written with a running sequence number.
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
    /// The public properties are read only inside PrepareData, so they must be set before it runs.
    /// </summary>
    public class ExportClassroomViewInfo : TortaVia.Office.Excel.Export
    {
        #region 导出相关

        /// <summary>
        /// Passed to every ApplicationNew and Room call below, so the period configuration and the
        /// booking data both depend on it.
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
        /// Dereferenced in both statistics branches, so it must be non-null; it is also passed to
        /// the date-key query, while the per-key queries get null instead.
        /// </summary>
        public PageInfo pageInfo { get; set; }

        #endregion 导出相关

        /// <summary>
        /// One instance per date key; sorting orders instances by the value
        /// ClassExtend.GetPropertyValue returns for pageInfo.SortField1.
        /// </summary>
        private class ClassroomTimeList
        {
            public string MonthTimes { get; set; }
            public int MorningTimeIntervalCount { get; set; }
            public decimal MorningTimeIntervalDays { get; set; }
            public int AfternoonTimeIntervalCount { get; set; }
            public decimal AfternoonTimeIntervalDays { get; set; }
            public int NightTimeIntervalCount { get; set; }
            public decimal NightTimeIntervalDays { get; set; }
            public int TimeIntervalCount { get; set; }
            public decimal TimeIntervalDays { get; set; }
        }

        protected override bool PrepareData()
        {
            // Ids "0", "1" and "2" map to the morning, afternoon and night column pairs; any other
            // id adds no columns.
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
            // A new table on each call; columns are added without a type, so DataTable gives them
            // string type and the numbers set later are stored as text.
            base.TableValue = new DataTable();
            base.TableValue.Columns.Add("序号");
            base.TableValue.Columns.Add("日期");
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
            // A blank or unparsable date leaves its bound null and is passed on that way, with no
            // error raised.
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
            // Only the MonthTimes column of this result is kept; it supplies the keys, and each
            // key is queried again below.
            var monthTimeList =  Room.GetClassroomViewData(customerToken, beginTimeValue, endTimeValue, statisticsType, classroomTimeType, roomTypeIds, roomIds, companyId, pageInfo).AsEnumerable()
                .Select(t => new { MonthTimes = t.Field<string>("MonthTimes") }).ToList();
            if (!string.IsNullOrWhiteSpace(srchText))
            {
                // string.Contains is ordinal and case-sensitive, so srchText must match part of
                // the key text exactly.
                monthTimeList = monthTimeList.Where(p =>p.MonthTimes.Contains(srchText)).ToList();
            }
            //预约时段相应的预约天数
            var appointmentPeriods = ApplicationNew.ClassroomAppointmentPeriod(customerToken);
            // Day values start at 0; a period absent from the configuration keeps 0, which makes
            // its days 0 and also stops the period "10" count from being added to it.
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
                            // If the list holds two entries with the same id, the later one wins.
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

            var list = new List<ClassroomTimeList>();
            // One GetClassroomViewList query per date key, with the same filters plus the key
            // itself.
            foreach (var item in monthTimeList)
            {
                var model = new ClassroomTimeList();
                model.MonthTimes = item.MonthTimes;
                var totalList = Room.GetClassroomViewList(customerToken, item.MonthTimes, beginTimeValue, endTimeValue,
                    statisticsType, classroomTimeType, roomTypeIds, roomIds, companyId,null).AsEnumerable()
                    .Select(t => new {
                        MonthTimes = t.Field<string>("MonthTimes"),
                        PeriodCount = t.Field<int>("PeriodCount"),
                        Period = t.Field<string>("Period")
                    }).ToList();
                // Period "10" counts are added to every period whose day value is non-zero.
                // Example: 3 period "0" bookings, 2 period "10" ones and a morning value of 0.5
                // give a count of 5 and days of 5 × 0.5 = 2.5.
                int add = totalList.Where(p => p.Period == "10") == null ? 0 : totalList.Where(p => p.Period == "10").Sum(p => p.PeriodCount);
                // Sum over no matching rows yields 0, so a period with no bookings for this key
                // gets only the "10" share, or 0.
                model.MorningTimeIntervalCount = (totalList.Where(p => p.Period == "0") == null ? 0 : totalList.Where(p => p.Period == "0").Sum(p => p.PeriodCount)) + ((M_TimeIntervalDays == 0 ? 0 : (add)));
                model.MorningTimeIntervalDays = model.MorningTimeIntervalCount * M_TimeIntervalDays;
                model.AfternoonTimeIntervalCount = (totalList.Where(p => p.Period == "1") == null ? 0 : totalList.Where(p => p.Period == "1").Sum(p => p.PeriodCount)) + ((A_TimeIntervalDays == 0 ? 0 : (add)));
                model.AfternoonTimeIntervalDays = model.AfternoonTimeIntervalCount * A_TimeIntervalDays;
                model.NightTimeIntervalCount = (totalList.Where(p => p.Period == "2") == null ? 0 : totalList.Where(p => p.Period == "2").Sum(p => p.PeriodCount)) + ((N_TimeIntervalDays == 0 ? 0 : (add)));
                model.NightTimeIntervalDays = model.NightTimeIntervalCount * N_TimeIntervalDays;
                // A period whose id is missing still adds its raw count to the totals, but it adds
                // nothing to the total days because its day value stayed 0.
                model.TimeIntervalCount = model.MorningTimeIntervalCount + model.AfternoonTimeIntervalCount + model.NightTimeIntervalCount;
                model.TimeIntervalDays = model.MorningTimeIntervalDays + model.AfternoonTimeIntervalDays + model.NightTimeIntervalDays;
                list.Add(model);
            }
            var total = list.Count;
            // For "按天" the list keeps query order and is neither sorted nor paged here.
            if (statisticsType == "按天")
            {
                total = pageInfo.RecordCount;
            }
            else
            {
                if (pageInfo.SortType1 == SortType.DESC)
                {
                    // CurrentPageIndex is zero-based: with PageSize 20 and index 2,
                    // Skip(40).Take(20) keeps items 41 to 60.
                    list = list.OrderByDescending(r => ClassExtend.GetPropertyValue(r, pageInfo.SortField1)).Skip(pageInfo.PageSize * pageInfo.CurrentPageIndex).Take(pageInfo.PageSize).ToList();
                }
                else
                {
                    list = list.OrderBy(r => ClassExtend.GetPropertyValue(r, pageInfo.SortField1)).Skip(pageInfo.PageSize * pageInfo.CurrentPageIndex).Take(pageInfo.PageSize).ToList();
                }
            }
            if (list != null)
            {
                // k restarts at 1 for each export, so sequence numbers count rows within the page
                // that was kept.
                var k = 0;
                foreach (var item in list)
                {
                    k++;
                    var dr = base.TableValue.NewRow();
                    dr.SetField("序号", k);
                    dr.SetField("日期", item.MonthTimes);
                    // Each field is written under the same flag that created its column; writing a
                    // column that was never added would throw.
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
