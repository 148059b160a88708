/*
 * Builds the DataTable of teaching records behind a teacher statistics export, which the Excel
 * export base class then writes out. PrepareData first lays out the columns, some of which exist
 * only for one customer token or one username. It then parses the optional date range and fetches
 * rows from Inner.GetTeacherDetailsNew, calling it a second time with its flag set to true when
 * SelectedLevelId differs from Guid.Empty. The rows are filtered and sorted in memory, and each
 * becomes one table row, with lookups for units, plan details, teacher kind and class-hour rates.
 * The properties are the export's inputs and must be set before PrepareData runs.
 */
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher.ExportNew
{
    // 讲师统计导出数据
    public class ExportTeacherInfoDetails : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// Customer token passed to every lookup; one specific value adds year, month and host unit
        /// columns and changes which fee columns appear.
        /// </summary>
        public string CustomerToken { get; set; }

        public string CompanyId { get; set; }

        // 开始时间
        public string BeginTime { get; set; }

        // 结束时间
        public string EndTime { get; set; }

        // 统计类型
        public string StatisticsType { get; set; }

        /// <summary>
        /// Substring matched against each record's class name after the query; blank means no
        /// filter.
        /// </summary>
        public string SrchText { get; set; }

        public int TeacherType { get; set; }

        public int YearInfo { get; set; }

        public string IncomingType { get; set; }

        /// <summary>
        /// Passed to the query together with IncomingType; when it parses as a GUID, the rows are
        /// also narrowed to that teacher id.
        /// </summary>
        public string IncomingValue { get; set; }

        /// <summary>
        /// Property name handed to GetPropertyValue as the sort key.
        /// </summary>
        public string SortField1s { get; set; }

        /// <summary>
        /// Only the value "descend" sorts descending; anything else, null included, sorts
        /// ascending.
        /// </summary>
        public string SortType1 { get; set; }

        /// <summary>
        /// Compared with one fixed value to decide, for the specific customer, whether the per-hour
        /// rate, total fee and training category columns appear.
        /// </summary>
        public string Usernames { get; set; }

        /// <summary>
        /// A null value also compares unequal to Guid.Empty, so both null and a real id trigger the
        /// second query in PrepareData.
        /// </summary>
        public Guid? SelectedLevelId { get; set; }

        //政治面貌
        public string ThreeMembers { get; set; }

        //人员层级
        public string PersonnelLevel { get; set; }

        //岗位
        public string Job { get; set; }

        /// <summary>
        /// 讲师类型
        /// </summary>
        public Guid? TeacherTypeId { get; set; }

        public int employmentType { get; set; }
        /// <summary>
        /// Fills TableValue and always returns true; an empty result still yields a table with
        /// headers only.
        /// </summary>
        protected override bool PrepareData()
        {
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("项目名称");
            // Column setup and row filling test the same token and username conditions, and they
            // must stay in step, because DataRow.SetField throws when the named column is missing.
            if (CustomerToken == "nettrmp.app.customer.miralix")
            {
                TableValue.Columns.Add("年份");
                TableValue.Columns.Add("月份");
            }
            TableValue.Columns.Add("申报单位ID");
            TableValue.Columns.Add("申报单位");
            if (CustomerToken == "nettrmp.app.customer.miralix")
            {
                TableValue.Columns.Add("主办单位ID");
                TableValue.Columns.Add("主办单位");
            }
            TableValue.Columns.Add("课程名称");
            TableValue.Columns.Add("授课教师账号");
            TableValue.Columns.Add("授课教师");
            TableValue.Columns.Add("授课教师单位");
            TableValue.Columns.Add("授课教师类型");
            TableValue.Columns.Add("授课课时");
            if (CustomerToken == "nettrmp.app.customer.miralix" && Usernames == "10000001")
            { TableValue.Columns.Add("授课费用/课时"); TableValue.Columns.Add("授课总费用"); TableValue.Columns.Add("培训类别"); }
            else if (CustomerToken != "nettrmp.app.customer.miralix")
                TableValue.Columns.Add("授课费用");
            TableValue.Columns.Add("开始时间");
            TableValue.Columns.Add("结束时间");
            TableValue.Columns.Add("填写时间");

            // 转换开始时间 
            DateTime? beginTime = null;
            // 转换结束时间
            DateTime? endTime = null;
            DateTime bTimeValue;
            // A blank or unparsable date leaves that bound null rather than failing, so the query
            // gets an open-ended range on that side.
            if (!string.IsNullOrWhiteSpace(BeginTime))
            {
                if (DateTime.TryParse(BeginTime, out bTimeValue))
                {
                    beginTime = bTimeValue;
                }
            }
            DateTime eTimeValue;
            if (!string.IsNullOrWhiteSpace(EndTime))
            {
                if (DateTime.TryParse(EndTime, out eTimeValue))
                {
                    endTime = eTimeValue;
                }
            }

            // The query's DataTable is projected into typed records; Field<T> with a non-nullable
            // type such as ImpId or CreateTime throws if the cell is DBNull.
            var list = Inner.GetTeacherDetailsNew(CustomerToken, TeacherType, CompanyId, beginTime, endTime, IncomingType, IncomingValue, SelectedLevelId, false, ThreeMembers, PersonnelLevel, Job, TeacherTypeId, employmentType).AsEnumerable().Select(t => new
            {
                ImpId = t.Field<Guid>("ImpId"),
                PlanDetailId = t.Field<Guid?>("PlanDetailId"),
                ClassName = t.Field<string>("ClassName"),
                HostUnitID = t.Field<string>("HostUnitID"),
                HostUnitName = TortaVia.NetTrmp.Common.BLL.Company.GetModel(t.Field<string>("HostUnitID"))?.Name,
                CreateTime = t.Field<DateTime>("CreateTime"),
                TeacherId = t.Field<string>("TeacherId"),
                TeacherName = t.Field<string>("TeacherName"),
                CountClassHour = t.Field<decimal>("CountClassHour"),
                Cost = t.Field<decimal>("Cost"),
                CourseName = t.Field<string>("CourseName"),
                BeginTime = t.Field<DateTime>("BeginTime"),
                EndTime = t.Field<DateTime>("EndTime")
            }).ToList();

            // The same query is run again with its boolean argument set to true, and its rows are
            // appended, so both result sets are filtered, sorted and numbered as one list.
            if (SelectedLevelId != Guid.Empty)
            {
                list.AddRange(Inner.GetTeacherDetailsNew(CustomerToken, TeacherType, CompanyId, beginTime, endTime, IncomingType, IncomingValue, SelectedLevelId, true, ThreeMembers, PersonnelLevel, Job, TeacherTypeId, employmentType).AsEnumerable().Select(t => new
                {
                    ImpId = t.Field<Guid>("ImpId"),
                    PlanDetailId = t.Field<Guid?>("PlanDetailId"),
                    ClassName = t.Field<string>("ClassName"),
                    HostUnitID = t.Field<string>("HostUnitID"),
                    HostUnitName = TortaVia.NetTrmp.Common.BLL.Company.GetModel(t.Field<string>("HostUnitID"))?.Name,
                    CreateTime = t.Field<DateTime>("CreateTime"),
                    TeacherId = t.Field<string>("TeacherId"),
                    TeacherName = t.Field<string>("TeacherName"),
                    CountClassHour = t.Field<decimal>("CountClassHour"),
                    Cost = t.Field<decimal>("Cost"),
                    CourseName = t.Field<string>("CourseName"),
                    BeginTime = t.Field<DateTime>("BeginTime"),
                    EndTime = t.Field<DateTime>("EndTime")
                }).ToList());

            }
            if (!string.IsNullOrWhiteSpace(SrchText))
            {
                // string.Contains here is ordinal and case-sensitive.
                list = list.Where(p => p.ClassName.Contains(SrchText)).ToList();
            }

            if (Guid.TryParse(IncomingValue, out _))
            {
                list = list.Where(p => p.TeacherId == IncomingValue).ToList();
            }
            if (SortType1 == "descend")
            {
                list = list.OrderByDescending(r => r.GetPropertyValue(SortField1s)).ToList();
            }
            else
            {
                list = list.OrderBy(r => r.GetPropertyValue(SortField1s)).ToList();
            }

            if (list != null)
            {
                int index = 0;
                // Level types are loaded once before the loop, so every internal teacher row
                // reuses the same list.
                var levels = LevelType.Search<TortaVia.NetTrmp.TrainPlan.Model.Teacher.LevelType>(CustomerToken, null, null, null, null, null, null, null, null, null, null, null, 0, null).OrderBy(p => p.TypeId).OrderBy(p => p.OrderNum).ToList();
                foreach (var item in list)
                {
                    // Numbering starts at 1 and follows the sorted order, after all filters.
                    index++;

                    DataRow dr = TableValue.NewRow();
                    var teacher = TortaVia.NetTrmp.Common.BLL.People.GetModel(item.TeacherId);
                    // The training implementation supplies the end date used for the year and
                    // month columns and for the internal teacher lookup year.
                    var trains = TrainImplement.TrainImplement.GetModel(CustomerToken, item.ImpId, null);
                    dr.SetField("序号", index);
                    dr.SetField("项目名称", item.ClassName);
                    if (CustomerToken == "nettrmp.app.customer.miralix")
                    {
                        dr.SetField("年份", trains.EndTime.Value.Year);
                        dr.SetField("月份", trains.EndTime.Value.Month);
                    }
                    dr.SetField("申报单位ID", item.HostUnitID);
                    dr.SetField("申报单位", NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(item.HostUnitID));
                    string relationNumber = "";
                    // Host unit and training category come from the plan detail only for the
                    // specific customer and only when the record carries a plan detail id;
                    // otherwise the category stays empty.
                    if (item.PlanDetailId.HasValue && CustomerToken == "nettrmp.app.customer.miralix")
                    {
                        TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail planDetail = Plan.PlanDetail.GetModel(CustomerToken, item.PlanDetailId.Value, null, null, null, 0, null);

                        dr.SetField("主办单位ID", planDetail.HostUnitId);
                        dr.SetField("主办单位", NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(planDetail.HostUnitId));
                        string TrainingCategorys = planDetail.GetValueByXmlNodeName("TrainingCategorys");
                        // Category codes 0, 1 and 2 map to the training, drill and assessment
                        // labels; any other value leaves the empty string.
                        switch (TrainingCategorys)
                        {
                            case "0":
                                relationNumber = "培训";
                                break;
                            case "1":
                                relationNumber = "演练";
                                break;
                            case "2":
                                relationNumber = "考核";
                                break;
                        }
                    }
                    dr.SetField("课程名称", item.CourseName);

                    // A TeacherId that parses as a GUID marks an external teacher, so no account
                    // is shown; any other value is the internal teacher's account.
                    if (Guid.TryParse(item.TeacherId, out _))
                    {
                        // 外聘讲师账号
                        dr.SetField("授课教师账号", "");
                    }
                    else
                    {
                        // 内聘讲师账号
                        dr.SetField("授课教师账号", item.TeacherId);

                    }
                    dr.SetField("授课教师", item.TeacherName);
                    //课时费标准
                    decimal ClassHourStandard = 0;
                    decimal cost = 0;
                    // For GUID ids the rate comes from the external teacher record, otherwise from
                    // the internal teacher's level type; with no internal record or no matching
                    // level it stays 0.
                    if (Guid.TryParse(item.TeacherId, out Guid teacherId))
                    {
                        TortaVia.NetTrmp.TrainPlan.Model.Teacher.Extemal external = TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Extemal.GetModel(CustomerToken, teacherId);
                        dr.SetField("授课教师单位", external.CompanyName);
                        dr.SetField("授课教师类型", "外聘");
                        // A null ClassHourStandard on the external record gives a rate of 0.
                        ClassHourStandard = decimal.Parse(external.ClassHourStandard == null ? "0" : external.ClassHourStandard.Value.ToString());
                    }
                    else
                    {
                        if (teacher != null)
                        {
                            dr.SetField("授课教师单位", NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(teacher.Company));
                        }
                        else
                        {
                            dr.SetField("授课教师单位", "");
                        }
                        dr.SetField("授课教师类型", "内聘");
                        // The internal teacher record is looked up for the year the training
                        // ended, so the level and rate follow that year.
                        int? year = ((DateTime)trains.EndTime).Year;
                        TortaVia.NetTrmp.TrainPlan.Model.Teacher.Inner teacherInner = Inner.Search<TortaVia.NetTrmp.TrainPlan.Model.Teacher.Inner>(CustomerToken, null, null, item.TeacherId, null, null, null, null, null, null, null, null, null, null, null, null, year, null, null, null, null, null, 0, null, null, null, null).FirstOrDefault();
                        if (teacherInner != null)
                        {
                            TortaVia.NetTrmp.TrainPlan.Model.Teacher.LevelType levelType = levels.Where(p => p.LevelTypeId == teacherInner.LevelTypeId).FirstOrDefault();
                            // The per-hour rate is the level's cost standard divided by its hour
                            // standard: a cost standard of 400 over an hour standard of 2 gives
                            // 200.
                            ClassHourStandard = levelType == null ? 0 : levelType.ClassCostStandard / levelType.ClassHourStandard;
                        }
                    }
                    dr.SetField("授课课时", item.CountClassHour);

                    // Total fee is rate times class hours: 200 per hour over 3 hours gives 600.
                    cost = ClassHourStandard * item.CountClassHour;
                    // Fee columns follow the same split as the headers. The specific customer with
                    // the one username gets the rate, the computed total and the category. Other
                    // customers get the query's own Cost value. The specific customer with any
                    // other username gets no fee column.
                    if (CustomerToken == "nettrmp.app.customer.miralix" && Usernames == "10000001")
                    {
                        dr.SetField("授课费用/课时", ClassHourStandard);
                        dr.SetField("授课总费用", cost);
                        dr.SetField("培训类别", relationNumber);
                    }
                    else if (CustomerToken != "nettrmp.app.customer.miralix")
                        dr.SetField("授课费用", item.Cost);
                    dr.SetField("开始时间", item.BeginTime);
                    dr.SetField("结束时间", item.EndTime);
                    dr.SetField("填写时间", item.CreateTime);
                    TableValue.Rows.Add(dr);
                }
            }
            return true;
        }
    }
}
