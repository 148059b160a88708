/*
 * Carries one supplementary-entry row that joins a yearly plan detail with its optional monthly
 * plan, add/modify/cancel request, external training application and cancellation record, and
 * converts it to and from ADO.NET tables. DataRowToModel reads twenty-five named columns into the
 * properties, and DataTableToArray runs it over each row. ListToTable builds a table with the same
 * column names, so output from one can feed the other. Four yearly values are non-nullable:
 * PlanYearDetailId, YearInfo, PYTerm and PYHour. Every monthly, request, external-training and
 * cancellation field is a nullable type or a string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanYear
{
    /// <summary>
    /// 实体类，对应数据库表：ComplementInfo（补录信息）
    /// </summary>
    [Serializable]
    public class ComplementInfo
    {
        /// <summary>
        /// Leaves every property at its default value. The new() constraint on the generic helpers
        /// needs a public parameterless constructor like this one.
        /// </summary>
        public ComplementInfo()
        {

        }

        /// <summary>
        /// PlanYearDetailId，年计划详表ID
        /// </summary>
        public Guid PlanYearDetailId { get; set; }

        /// <summary>
        /// YearInfo，计划执行年份
        /// </summary>
        public int YearInfo { get; set; }

        /// <summary>
        /// LevelPlan，培训级别
        /// </summary>
        public string LevelPlan { get; set; }

        /// <summary>
        /// CompanyType，参训单位类型
        /// </summary>
        public string CompanyType { get; set; }

        /// <summary>
        /// ClassName，培训项目名称
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// ClassCode，培训项目编号
        /// </summary>
        public string ClassCode { get; set; }

        /// <summary>
        /// Trainee，参训对象，类型用','隔开
        /// </summary>
        public string Trainee { get; set; }

        /// <summary>
        /// PYTerm，期数
        /// </summary>
        public int PYTerm { get; set; }

        /// <summary>
        /// PYHour，课时
        /// </summary>
        public decimal PYHour { get; set; }

        /// <summary>
        /// PYTraineeCount，学员数
        /// </summary>
        public int? PYTraineeCount { get; set; }

        /// <summary>
        /// HostUnitId，开班单位或参训单位，根据情况填写
        /// </summary>
        public string HostUnitId { get; set; }

        /// <summary>
        /// ExtendData，扩展字段（json格式）
        /// </summary>
        public string ExtendData { get; set; }

        /// <summary>
        /// PlanMonthDetailId，月计划详表ID
        /// </summary>
        public Guid? PlanMonthDetailId { get; set; }

        /// <summary>
        /// PMTerm，月计划期数
        /// </summary>
        public int? PMTerm { get; set; }

        /// <summary>
        /// PMHour，月计划课时
        /// </summary>
        public decimal? PMHour { get; set; }

        /// <summary>
        /// PMTraineeCount，月计划学员数
        /// </summary>
        public int? PMTraineeCount { get; set; }

        /// <summary>
        /// PMAuditState，月计划审核状态：1 审核中，2 已同意，3 未同意，4 作废 null未申报
        /// </summary>
        public int? PMAuditState { get; set; }

        /// <summary>
        /// MonthInfo，计划执行月份
        /// </summary>
        public int? MonthInfo { get; set; }

        /// <summary>
        /// AddModifyCancelId，增补项目/调整项目/撤销项目ID
        /// </summary>
        public Guid? AddModifyCancelId { get; set; }

        /// <summary>
        /// AddModifyCancelType，add,modify,cancel：增补，调整，撤销
        /// </summary>
        public string AddModifyCancelType { get; set; }

        /// <summary>
        /// AMCAuditState，add、modify、cancel审核状态：1审核中，2已同意，3未同意
        /// </summary>
        public int? AMCAuditState { get; set; }

        /// <summary>
        /// ImpID，外部培训申报ID
        /// </summary>
        public Guid? ImpID { get; set; }

        /// <summary>
        /// IMPAuditState，外训审核状态：null未申报，1审核中，2已同意，3未同意
        /// </summary>
        public int? IMPAuditState { get; set; }

        /// <summary>
        /// PlanYearClearId，撤销表ID
        /// </summary>
        public Guid? PlanYearClearId { get; set; }

        /// <summary>
        /// CLRAuditState，撤销状态：1开启，2已审核，3 未同意
        /// </summary>
        public int? CLRAuditState { get; set; }

        /// <summary>
        /// 将DataRow对象转换为实体对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : ComplementInfo, new()
        {
            // Each cell is unboxed with Field<T>. PlanYearDetailId, YearInfo, PYTerm and PYHour
            // are read as non-nullable types, so a DBNull in any of them throws. A DBNull in a
            // nullable column such as PMTerm or ImpID gives null instead of failing. Column types
            // must match exactly, so a PYHour column stored as double rather than decimal fails
            // the cast.
            return new T()
            {
                PlanYearDetailId = row.Field<Guid>("PlanYearDetailId"),
                YearInfo = row.Field<int>("YearInfo"),
                LevelPlan = row.Field<string>("LevelPlan"),
                CompanyType = row.Field<string>("CompanyType"),
                ClassName = row.Field<string>("ClassName"),
                ClassCode = row.Field<string>("ClassCode"),
                Trainee = row.Field<string>("Trainee"),
                PYTerm = row.Field<int>("PYTerm"),
                PYHour = row.Field<decimal>("PYHour"),
                PYTraineeCount = row.Field<int?>("PYTraineeCount"),
                HostUnitId = row.Field<string>("HostUnitID"),
                ExtendData = row.Field<string>("ExtendData"),
                PlanMonthDetailId = row.Field<Guid?>("PlanMonthDetailId"),
                PMTerm = row.Field<int?>("PMTerm"),
                PMHour = row.Field<decimal?>("PMHour"),
                PMTraineeCount = row.Field<int?>("PMTraineeCount"),
                PMAuditState = row.Field<int?>("PMAuditState"),
                MonthInfo = row.Field<int?>("MonthInfo"),
                AddModifyCancelId = row.Field<Guid?>("AddModifyCancelId"),
                AddModifyCancelType = row.Field<string>("AddModifyCancelType"),
                AMCAuditState = row.Field<int?>("AMCAuditState"),
                ImpID = row.Field<Guid?>("ImpID"),
                IMPAuditState = row.Field<int?>("IMPAuditState"),
                PlanYearClearId = row.Field<Guid?>("PlanYearClearId"),
                CLRAuditState = row.Field<int?>("CLRAuditState")
            };
        }

        /// <summary>
        /// Sizes the array from the row count and fills index i from row i. An empty table gives an
        /// empty array, and element order follows row order. For example, a three-row table gives
        /// an array of length 3 whose element 2 is built from the last row.
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : ComplementInfo, new()
        {
            var array = new T[dt.Rows.Count];

            for (int i = 0; i < array.Length; i++)
                array[i] = DataRowToModel<T>(dt.Rows[i]);

            return array;
        }

        /// <summary>
        /// 将实体转换为表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : ComplementInfo
        {
            var table = new DataTable();
            // Columns use the non-nullable base types because DataColumn rejects Nullable<T>, so
            // nulls are held as DBNull. The names match what DataRowToModel reads, so a table
            // built here can be passed back through DataTableToArray.
            table.Columns.Add("PlanYearDetailId", typeof(Guid));
            table.Columns.Add("YearInfo", typeof(int));
            table.Columns.Add("LevelPlan", typeof(string));
            table.Columns.Add("CompanyType", typeof(string));
            table.Columns.Add("ClassName", typeof(string));
            table.Columns.Add("ClassCode", typeof(string));
            table.Columns.Add("Trainee", typeof(string));
            table.Columns.Add("PYTerm", typeof(int));
            table.Columns.Add("PYHour", typeof(decimal));
            table.Columns.Add("PYTraineeCount", typeof(int));
            // The column is spelled HostUnitID here and in DataRowToModel, while the property is
            // HostUnitId. Any rename of the column must change both places together.
            table.Columns.Add("HostUnitID", typeof(string));
            table.Columns.Add("ExtendData", typeof(string));
            table.Columns.Add("PlanMonthDetailId", typeof(Guid));
            table.Columns.Add("PMTerm", typeof(int));
            table.Columns.Add("PMHour", typeof(decimal));
            table.Columns.Add("PMTraineeCount", typeof(int));
            table.Columns.Add("PMAuditState", typeof(int));
            table.Columns.Add("MonthInfo", typeof(int));
            table.Columns.Add("AddModifyCancelId", typeof(Guid));
            table.Columns.Add("AddModifyCancelType", typeof(string));
            table.Columns.Add("AMCAuditState", typeof(int));
            table.Columns.Add("ImpID", typeof(Guid));
            table.Columns.Add("IMPAuditState", typeof(int));
            table.Columns.Add("PlanYearClearId", typeof(Guid));
            table.Columns.Add("CLRAuditState", typeof(int));

            // Enumerates the input once. An empty sequence yields a table with all 25 columns and
            // no rows.
            foreach (T obj in list)
            {
                DataRow row = table.NewRow();
                row.SetField("PlanYearDetailId", obj.PlanYearDetailId);
                row.SetField("YearInfo", obj.YearInfo);
                row.SetField("LevelPlan", obj.LevelPlan);
                row.SetField("CompanyType", obj.CompanyType);
                row.SetField("ClassName", obj.ClassName);
                row.SetField("ClassCode", obj.ClassCode);
                row.SetField("Trainee", obj.Trainee);
                row.SetField("PYTerm", obj.PYTerm);
                row.SetField("PYHour", obj.PYHour);
                row.SetField("PYTraineeCount", obj.PYTraineeCount);
                row.SetField("HostUnitID", obj.HostUnitId);
                row.SetField("ExtendData", obj.ExtendData);
                // Nullable values go in as DBNull when null. For example, an item with PMTerm null
                // and PMHour 2.5 stores DBNull and 2.5, which DataRowToModel reads back as null
                // and 2.5.
                row.SetField("PlanMonthDetailId", obj.PlanMonthDetailId);
                row.SetField("PMTerm", obj.PMTerm);
                row.SetField("PMHour", obj.PMHour);
                row.SetField("PMTraineeCount", obj.PMTraineeCount);
                row.SetField("PMAuditState", obj.PMAuditState);
                row.SetField("MonthInfo", obj.MonthInfo);
                row.SetField("AddModifyCancelId", obj.AddModifyCancelId);
                row.SetField("AddModifyCancelType", obj.AddModifyCancelType);
                row.SetField("AMCAuditState", obj.AMCAuditState);
                row.SetField("ImpID", obj.ImpID);
                row.SetField("IMPAuditState", obj.IMPAuditState);
                row.SetField("PlanYearClearId", obj.PlanYearClearId);
                row.SetField("CLRAuditState", obj.CLRAuditState);

                // Rows are appended in the order the input enumerates them, matching the order
                // DataTableToArray later produces.
                table.Rows.Add(row);
            }

            return table;
        }
    
    }
}
