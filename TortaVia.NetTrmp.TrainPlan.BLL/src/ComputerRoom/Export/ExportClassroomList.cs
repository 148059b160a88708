/*
 * Builds the data table for an Excel export of per-room usage counts over a date range.
 * PrepareData first reads the configured booking periods to decide which period column pairs
 * exist. It then loads booking counts through Room.GetClassroom and the room list through
 * Room.Search, and reads the period durations again to turn counts into days. Each room becomes a
 * ClassroomList entry holding morning, afternoon, night and total figures, which is sorted and
 * paged in memory using pageInfo before being copied into the table. pageInfo must be set, because
 * its sort and paging fields are read without a check.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom.Export
{
    /// <summary>
    /// 导出周期内教室使用统计
    /// </summary>
    public class ExportClassroomList : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// Token
        /// </summary>
        public string customerToken { get; set; }

        /// <summary>
        /// 查询条件（教室名称）
        /// </summary>
        public string srchText { get; set; }

        /// <summary>
        /// 统计单位（跟接口的一样）
        /// </summary>
        public string companyId { get; set; }

        /// <summary>
        /// 使用开始日期
        /// </summary>
        public string beginTime { get; set; }

        /// <summary>
        /// 使用结束日期
        /// </summary>
        public string endTime { get; set; }

        /// <summary>
        /// 统计类型（1:申请，2:审批，3:使用）
        /// </summary>
        public string statisticsType { get; set; }

        /// <summary>
        /// 教室状态（0:正常，1:停用，2:维修）
        /// </summary>
        public string classroomTimeType { get; set; }

        /// <summary>
        /// 教室类型（课室）
        /// </summary>
        public Guid roomTypeIds { get; set; }

        /// <summary>
        /// 教室Id
        /// </summary>
        public Guid roomIds { get; set; }

        /// <summary>
        /// 分页信息（自行控制）
        /// </summary>
        public PageInfo pageInfo { get; set; }

        protected override bool PrepareData()
        {
            //是不是查询了上午时段教室周期数据
            bool isMorning = false;
            //是不是查询了下午时段教室周期数据
            bool isAfternoon = false;
            //是不是查询了晚上时段教室周期数据
            bool isNight = false;

            // Only ids "0", "1" and "2" switch a period on. Other ids, such as the all-day "10"
            // used below, add no columns, so the table can have anywhere from zero to three period
            // column pairs.
            List<ApplicationTimeData> applicationTime = ApplicationNew.ClassroomAppointmentPeriod(customerToken);
            foreach (var time in applicationTime)
            {
                switch (time.id)
                {
                    case "0":
                        isMorning = true;
                        break;
                    case "1":
                        isAfternoon = true;
                        break;
                    case "2":
                        isNight = true;
                        break;
                }
            }


            // Columns are string columns added by name. The conditional ones must line up with the
            // isMorning, isAfternoon and isNight checks when rows are filled, or SetField would
            // target a column that does not exist.
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("教室名称");
            if (isMorning)
            {
                TableValue.Columns.Add("上午_次数");
                TableValue.Columns.Add("上午_天数");
            }
            if (isAfternoon)
            {
                TableValue.Columns.Add("下午_次数");
                TableValue.Columns.Add("下午_天数");
            }
            if (isNight)
            {
                TableValue.Columns.Add("晚上_次数");
                TableValue.Columns.Add("晚上_天数");
            }

            TableValue.Columns.Add("合计_次数");
            TableValue.Columns.Add("合计_天数");

            // 使用开始日期
            DateTime? beginTimes = null;
            // 使用结束日期
            DateTime? endTimes = null;

            // Blank or unparseable dates become null and impose no bound on GetClassroom.
            if (!string.IsNullOrWhiteSpace(beginTime))
            {
                if (DateTime.TryParse(beginTime, out DateTime bt))
                {
                    beginTimes = bt;
                }
            }

            if (!string.IsNullOrWhiteSpace(endTime))
            {
                if (DateTime.TryParse(endTime, out DateTime bt))
                {
                    endTimes = bt;
                }
            }

            //理论计算数
            List<(Guid RoomID, int PeriodCount, string Period)> applicationRoomIDs = Room.GetClassroom(customerToken, beginTimes, endTimes, null, classroomTimeType, roomTypeIds, roomIds, companyId, null).AsEnumerable().Select(t => (
               RoomID: t.Field<Guid>("RoomID"),
                PeriodCount: t.Field<int>("PeriodCount"),
                Period: t.Field<string>("Period"))).ToList();


            // Rooms are filtered by id, type and DeleteSign 0 in the Search call.
            List<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Room> roomList = Room.Search<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Room>(customerToken, RoomID: roomIds, RoomTypeID: roomTypeIds, DeleteSign: 0);
            if (!string.IsNullOrWhiteSpace(srchText))
            {
                // The name filter runs in memory with string.Contains, which is case-sensitive and
                // uses srchText as given, with no wildcards added.
                roomList = roomList.Where(p => p.RoomName.Contains(srchText)).ToList();
            }

            //列出所有时段时长
            List<ApplicationTimeData> applicationTimeData = ApplicationNew.ClassroomAppointmentPeriod(customerToken);
            // A period with no entry keeps a duration of 0. A zero duration also stops all-day
            // bookings from being counted in that period below.
            decimal morningTime = 0;
            decimal afternoonTime = 0;
            decimal nightTime = 0;

            if (applicationTimeData.Count > 0)
            {
                foreach (var time in applicationTimeData)
                {
                    switch (time.id)
                    {
                        case "0":
                            // timeNumber goes through Convert.ToDecimal and becomes the factor
                            // that turns this period's booking count into days.
                            morningTime = Convert.ToDecimal(time.timeNumber);
                            break;
                        case "1":
                            afternoonTime = Convert.ToDecimal(time.timeNumber);
                            break;
                        case "2":
                            nightTime = Convert.ToDecimal(time.timeNumber);
                            break;
                    }
                }
            }

            List<ClassroomList> list = new List<ClassroomList>();

            foreach (TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Room room in roomList)
            {
                ClassroomList classroomList = new ClassroomList();
                //每个教室周期信息
                classroomList.RoomId = room.RoomID;
                classroomList.RoomName = room.RoomName;
                //全天时段的次数
                int allCount = applicationRoomIDs.Where(p => p.RoomID == room.RoomID && p.Period == "10").Sum(p => p.PeriodCount);//10是全天的

                //上午
                classroomList.MorningTimeIntervalCount = applicationRoomIDs.Where(p => p.RoomID == room.RoomID && p.Period == "0").Sum(p => p.PeriodCount) + (morningTime == 0 ? 0 : allCount);
                // Worked example: morning rows summing to 2 and all-day rows summing to 1, with
                // morningTime 0.5, give a morning count of 3 and 3 × 0.5 = 1.5 days.
                classroomList.MorningTimeIntervalDays = classroomList.MorningTimeIntervalCount * morningTime;

                //下午
                classroomList.AfternoonTimeIntervalCount = applicationRoomIDs.Where(p => p.RoomID == room.RoomID && p.Period == "1").Sum(p => p.PeriodCount) + (afternoonTime == 0 ? 0 : allCount);
                // All-day bookings are added to every period with a nonzero duration. One all-day
                // booking can therefore count up to three times in the total.
                classroomList.AfternoonTimeIntervalDays = classroomList.AfternoonTimeIntervalCount * afternoonTime;

                //晚上
                classroomList.NightTimeIntervalCount = applicationRoomIDs.Where(p => p.RoomID == room.RoomID && p.Period == "2").Sum(p => p.PeriodCount) + (nightTime == 0 ? 0 : allCount);
                classroomList.NightTimeIntervalDays = classroomList.NightTimeIntervalCount * nightTime;

                // Totals add all three periods even when a period's columns were left out of the
                // table. A period with zero duration still adds its own bookings to the count but
                // nothing to the days.
                classroomList.TimeIntervalCount = classroomList.MorningTimeIntervalCount + classroomList.AfternoonTimeIntervalCount + classroomList.NightTimeIntervalCount;
                classroomList.TimeIntervalDays = classroomList.MorningTimeIntervalDays + classroomList.AfternoonTimeIntervalDays + classroomList.NightTimeIntervalDays;
                list.Add(classroomList);
            }

            // Sorting and paging happen in memory. Any SortType1 other than DESC sorts ascending,
            // and the key comes from GetPropertyValue on the property named by SortField1.
            // CurrentPageIndex is zero-based: PageSize 20 with index 2 skips 40 rooms and keeps
            // the next 20.
            if (pageInfo.SortType1 == SortType.DESC)
            {
                list = list.OrderByDescending(r => r.GetPropertyValue(pageInfo.SortField1)).Skip(pageInfo.PageSize * pageInfo.CurrentPageIndex)
                    .Take(pageInfo.PageSize).ToList();
            }
            else
            {
                list = list.OrderBy(r => r.GetPropertyValue(pageInfo.SortField1)).Skip(pageInfo.PageSize * pageInfo.CurrentPageIndex)
                    .Take(pageInfo.PageSize).ToList();
            }

            if (list != null)
            {
                // 序号 restarts at 1 on each page, since it counts only the rooms kept after paging.
                int index = 0;
                foreach (ClassroomList item in list)
                {
                    index++;
                    DataRow dataRow = TableValue.NewRow();
                    dataRow.SetField<int>("序号", index);
                    dataRow.SetField<string>("教室名称", item.RoomName);
                    // Period fields are written only when the matching columns were created,
                    // mirroring the checks that built the table.
                    if (isMorning)
                    {
                        dataRow.SetField<int>("上午_次数", item.MorningTimeIntervalCount);
                        dataRow.SetField<decimal>("上午_天数", item.MorningTimeIntervalDays);
                    }
                    if (isAfternoon)
                    {
                        dataRow.SetField<int>("下午_次数", item.AfternoonTimeIntervalCount);
                        dataRow.SetField<decimal>("下午_天数", item.AfternoonTimeIntervalDays);
                    }
                    if (isNight)
                    {
                        dataRow.SetField<int>("晚上_次数", item.NightTimeIntervalCount);
                        dataRow.SetField<decimal>("晚上_天数", item.NightTimeIntervalDays);
                    }
                    dataRow.SetField<int>("合计_次数", item.TimeIntervalCount);
                    dataRow.SetField<decimal>("合计_天数", item.TimeIntervalDays);
                    TableValue.Rows.Add(dataRow);
                }
            }
            return true;
        }

        /// <summary>
        /// Holds one room's computed figures so the list can be sorted by property name before rows
        /// are written. Counts are numbers of bookings, and each Days value is a count multiplied
        /// by that period's duration, with the totals summing all three periods.
        /// </summary>
        private class ClassroomList
        {
            /// <summary>
            /// 教室Id
            /// </summary>
            public Guid RoomId { get; set; }

            /// <summary>
            /// 教室名称
            /// </summary>
            public string RoomName { get; set; }

            /// <summary>
            /// 上午次数
            /// </summary>
            public int MorningTimeIntervalCount { get; set; }

            /// <summary>
            /// 上午天数
            /// </summary>
            public decimal MorningTimeIntervalDays { get; set; }

            /// <summary>
            /// 下午次数
            /// </summary>
            public int AfternoonTimeIntervalCount { get; set; }

            /// <summary>
            /// 下午天数
            /// </summary>
            public decimal AfternoonTimeIntervalDays { get; set; }

            /// <summary>
            /// 晚上次数
            /// </summary>
            public int NightTimeIntervalCount { get; set; }

            /// <summary>
            /// 晚上天数
            /// </summary>
            public decimal NightTimeIntervalDays { get; set; }

            /// <summary>
            /// 合计次数
            /// </summary>
            public int TimeIntervalCount { get; set; }

            /// <summary>
            /// 合计天数
            /// </summary>
            public decimal TimeIntervalDays { get; set; }

        }
    }
}
