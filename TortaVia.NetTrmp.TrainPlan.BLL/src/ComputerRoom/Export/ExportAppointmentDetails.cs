/*
 * Builds the data table for an Excel export of classroom booking details. PrepareData, overriding
 * the Export base, defines thirteen columns and turns the date and room-name filters into query
 * arguments. It fetches rows through Room.GetAppointmentDetails using every public filter
 * property, then writes one table row per result, translating period and purpose codes into
 * labels. Its only return statement returns true.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using TortaVia.Office.Excel;
using System;
using System.Data;
using System.Linq;
using System.Net.Http;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom.Export
{
    /// <summary>
    /// 导出教室占用情况明细报表
    /// </summary>
    public class ExportAppointmentDetails : TortaVia.Office.Excel.Export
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
        /// 跳转参数（经办员，审核员，管理员）
        /// </summary>
        public string jumpParameters { get; set; }

        /// <summary>
        /// 跳转参数，如果是经办员(jbypage)，则传“1”为审核，传“2”为经纪
        /// </summary>
        public string jumpParametersType { get; set; }

        /// <summary>
        /// 申请单位Id（本级及下属的Id）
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

        /// <summary>
        /// Fills TableValue from the public properties, which are passed straight through to the
        /// query, so they should all be set before this runs.
        /// </summary>
        protected override bool PrepareData()
        {
            // Columns are added by name only, so each is a string column and the ints set later
            // are stored as their text. The names here must match the SetField calls below
            // exactly.
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("使用日期");
            TableValue.Columns.Add("时段");
            TableValue.Columns.Add("教室类型");
            TableValue.Columns.Add("教室名称");
            TableValue.Columns.Add("人数");
            TableValue.Columns.Add("使用班级");
            TableValue.Columns.Add("用途");
            TableValue.Columns.Add("申请人账号");
            TableValue.Columns.Add("申请人姓名");
            TableValue.Columns.Add("申请单位Id");
            TableValue.Columns.Add("申请单位名称");
            TableValue.Columns.Add("备注");

            // 使用开始日期
            DateTime? beginTimes = null;
            // 使用结束日期
            DateTime? endTimes = null;

            // A blank or unparseable value leaves the bound null, so the query gets no lower bound
            // instead of failing. For example, "abc" fails TryParse and is dropped.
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

            // The room-name filter is wrapped in % on both sides before being passed on, so "A1"
            // is sent as "%A1%". The property itself is overwritten with the wrapped value.
            if (!string.IsNullOrWhiteSpace(srchText))
            {
                srchText = $"%{srchText}%";
            }

            // The argument order must match GetAppointmentDetails, and pageInfo is handed over as
            // is, so any paging is left to that call. MaxCount and NowCount are read as
            // non-nullable int, so a DBNull in either column makes Field throw. PurposeType is
            // int? and may be null.
            var appointDetailRoomList = Room.GetAppointmentDetails(customerToken, srchText, jumpParameters, jumpParametersType, beginTimes, endTimes, statisticsType, classroomTimeType, roomTypeIds, roomIds, companyId, pageInfo).AsEnumerable().Select(t => new
            {
                ApplicationNewID = t.Field<Guid?>("ApplicationNewID"),
                ApplicanttId = t.Field<string>("ApplicanttId"),
                ApplicanttName = t.Field<string>("ApplicanttName"),
                Company = t.Field<string>("Company"),
                CompanyName = t.Field<string>("CompanyName"),
                Phone = t.Field<string>("Phone"),
                DateFormat = t.Field<string>("DateFormat"),
                Period = t.Field<string>("Period"),
                RoomTypeName = t.Field<string>("RoomTypeName"),
                RoomName = t.Field<string>("RoomName"),
                MaxCount = t.Field<int>("MaxCount"),
                NowCount = t.Field<int>("NowCount"),
                UseClass = t.Field<string>("UseClass"),
                PurposeType = t.Field<int?>("PurposeType"),
                Remark = t.Field<string>("Remark"),
            }).ToList();

            if (appointDetailRoomList != null)
            {
                // 序号 is a 1-based counter over only the rows this call returned.
                int index = 0;
                foreach (var item in appointDetailRoomList)
                {
                    index++;
                    DataRow dataRow = TableValue.NewRow();
                    dataRow.SetField<int>("序号", index);
                    dataRow.SetField<string>("使用日期", item.DateFormat);

                    string periodName = "";

                    // Period codes map to labels: "10" is all day, "0" morning, "1" afternoon and
                    // "2" evening. Any other code, or null, leaves the cell empty.
                    switch (item.Period)
                    {
                        case "10":
                            periodName = "全天";
                            break;
                        case "0":
                            periodName = "上午";
                            break;
                        case "1":
                            periodName = "下午";
                            break;
                        case "2":
                            periodName = "晚上";
                            break;
                    }
                    dataRow.SetField<string>("时段", periodName);
                    dataRow.SetField<string>("教室类型", item.RoomTypeName);
                    dataRow.SetField<string>("教室名称", item.RoomName);
                    dataRow.SetField<int>("人数", item.NowCount);
                    dataRow.SetField<string>("使用班级", item.UseClass);

                    string purposeTypeName = "";
                    // Purpose 0 is training and 1 is exam. A null or any other value gives an
                    // empty cell.
                    switch (item.PurposeType)
                    {
                        case 0:
                            purposeTypeName = "培训";
                            break;
                        case 1:
                            purposeTypeName = "考试";
                            break;
                    }

                    dataRow.SetField<string>("用途", purposeTypeName);
                    dataRow.SetField<string>("申请人账号", item.ApplicanttId);
                    dataRow.SetField<string>("申请人姓名", item.ApplicanttName);
                    dataRow.SetField<string>("申请单位Id", item.Company);
                    dataRow.SetField<string>("申请单位名称", item.CompanyName);
                    dataRow.SetField<string>("备注", item.Remark);

                    TableValue.Rows.Add(dataRow);
                }
            }

            return true;
        }

    }
}
