/*
 * Holds one line of a yearly training plan and converts it between ADO.NET rows and objects.
 * DataRowToModel reads 34 named columns: 31 go into properties declared here, and ViewFormId,
 * EditFormId and ExtendData go into inherited members. DataTableToList applies it to each row in
 * order. ListToTable builds a new table with those same 34 columns, so a table it produces can be
 * passed back through DataTableToList. MonthPlanNum, ChangeType and Reason take part in neither
 * conversion, so objects read from rows hold 0, 0 and null there. Nothing is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanYear
{
    /// <summary>
    /// 计划年份明细表
    /// </summary>
    [Serializable]
    public class PlanYearDetail : CustomerForm.Model.CustomerFormBase
    {
        /// <summary>
        /// Gives a hand-built detail one term and zero class hours. DataRowToModel overwrites both
        /// with the row's values, so these defaults only matter for objects filled in code.
        /// </summary>
        public PlanYearDetail()
        {
            CountTerm = 1;
            CountClassHour = 0M;
        }

        /// <summary>
        /// 计划明细Id
        /// </summary>
        public Guid PlanYearDetailId { get; set; }
        /// <summary>
        /// 原始计划明细Id
        /// </summary>
        public Guid PlanYearDetailOriginId { get; set; }
        /// <summary>
        /// 计划年份Id
        /// </summary>
        public Guid PlanYearId { get; set; }
        /// <summary>
        /// 年度
        /// </summary>
        public int YearInfo { get; set; }
        /// <summary>
        /// 分层计划Id
        /// </summary>
        public Guid LevelPlanId { get; set; }
        /// <summary>
        /// 调研Id
        /// </summary>
        public Guid? SurveyId { get; set; }
        /// <summary>
        /// 分层计划 
        /// </summary>
        public string LevelPlan { get; set; }
        /// <summary>
        /// 公司类型
        /// </summary>
        public string CompanyType { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int? OrderNum { get; set; }
        /// <summary>
        /// 教学班代码
        /// </summary>
        public string ClassCode { get; set; }
        /// <summary>
        /// 计划名称
        /// </summary>
        public string ClassName { get; set; }
        /// <summary>
        /// 来源
        /// </summary>
        public Guid? SrcId { get; set; }
        /// <summary>
        /// 培训内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 培训地是
        /// </summary>
        public string Place { get; set; }
        /// <summary>
        /// 培训对象
        /// </summary>
        public string Trainee { get; set; }
        /// <summary>
        /// 最小人数
        /// </summary>
        public int MinCountTrainee { get; set; }
        /// <summary>
        /// 最大人数
        /// </summary>
        public int? MaxCountTrainee { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public string PlanTime { get; set; }
        /// <summary>
        /// 期数
        /// </summary>
        public int CountTerm { get; set; }
        /// <summary>
        /// 合计课时
        /// </summary>
        public decimal CountClassHour { get; set; }
        /// <summary>
        /// HostUnitId
        /// </summary>
        public string HostUnitId { get; set; }
        /// <summary>
        /// 经办人
        /// </summary>
        public string ChargerId { get; set; }
        /// <summary>
        /// 汇总状态
        /// </summary>
        public int SumPublishState { get; set; }
        /// <summary>
        /// 纠正状态
        /// </summary>
        public int RecitifyState { get; set; }
        /// <summary>
        /// 存活状态
        /// </summary>
        public int PlanLife { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 更新人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// DelSign
        /// </summary>
        public int DelSign { get; set; }
        /// <summary>
        /// 导出月计划人数
        /// </summary>
        public int MonthPlanNum { get; set; }
        /// <summary>
        /// 变更类型
        /// </summary>
        public int ChangeType { get; set; }
        /// <summary>
        /// 变更原因
        /// </summary>
        public string Reason { get; set; }


        /// <summary>
        /// 行转换到实体
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : PlanYearDetail, new()
        {
            // The row must contain every one of the 34 names read below, or the indexer throws
            // ArgumentException. Extra columns are ignored, and the new() constraint lets a
            // derived type be filled the same way.
            T model = new T();

            // Non-nullable reads such as these Guids, the int columns and AddTime throw
            // InvalidCastException when the cell is DBNull or its stored type differs. For
            // example, a long in the YearInfo column fails, because Field<T> unboxes to the exact
            // type.
            model.PlanYearDetailId = row.Field<Guid>("PlanYearDetailId");
            model.PlanYearDetailOriginId = row.Field<Guid>("PlanYearDetailOriginId");
            model.PlanYearId = row.Field<Guid>("PlanYearId");
            model.YearInfo = row.Field<int>("YearInfo");
            model.LevelPlanId = row.Field<Guid>("LevelPlanId");
            model.LevelPlan = row.Field<string>("LevelPlan");
            // SurveyId, OrderNum, SrcId, MaxCountTrainee and UpdateTime are read as nullable
            // types, so a DBNull cell becomes null instead of throwing. Every string column
            // likewise comes back as null.
            model.SurveyId = row.Field<Guid?>("SurveyId");
            model.CompanyType = row.Field<string>("CompanyType");
            model.OrderNum = row.Field<int?>("OrderNum");
            model.ClassCode = row.Field<string>("ClassCode");
            model.ClassName = row.Field<string>("ClassName");
            model.SrcId = row.Field<Guid?>("SrcId");
            model.Content = row.Field<string>("Content");
            model.Place = row.Field<string>("Place");
            model.Trainee = row.Field<string>("Trainee");
            // A row with DBNull in MinCountTrainee throws here, while the same in MaxCountTrainee
            // on the next line yields null, since only the maximum is read as int?.
            model.MinCountTrainee = row.Field<int>("MinCountTrainee");
            model.MaxCountTrainee = row.Field<int?>("MaxCountTrainee");
            model.PlanTime = row.Field<string>("PlanTime");
            // CountTerm and CountClassHour replace the constructor's 1 and 0M. A DBNull cell does
            // not fall back to those defaults but throws, and CountClassHour must be stored as
            // decimal, since a double cell is not converted.
            model.CountTerm = row.Field<int>("CountTerm");
            model.CountClassHour = row.Field<decimal>("CountClassHour");
            model.HostUnitId = row.Field<string>("HostUnitId");
            model.ChargerId = row.Field<string>("ChargerId");
            model.SumPublishState = row.Field<int>("SumPublishState");
            model.RecitifyState = row.Field<int>("RecitifyState");
            model.PlanLife = row.Field<int>("PlanLife");
            model.Remark = row.Field<string>("Remark");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            // These three members are not declared in this class. They are filled from the row
            // alongside the plan fields, so form ids and extension data are carried through the
            // conversion.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");

            return model;
        }

        /// <summary>
        /// 将表中的所有行转换为对象列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : PlanYearDetail, new()
        {
            // Capacity is set to the row count so the list does not regrow, and an empty table
            // returns an empty list. Any row that fails conversion aborts the whole call with no
            // partial list returned.
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }

        /// <summary>
        /// 将泛型集合类转换成DataTable
        /// </summary>
        /// <typeparam name="T">集合项类型</typeparam>
        /// <param name="list">集合</param>
        /// <returns>数据集(表)</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : PlanYearDetail
        {
            // Each call builds a fresh table with no key, so duplicate PlanYearDetailId values are
            // all kept. Column names here must stay identical to those DataRowToModel reads for
            // the round trip to work.
            DataTable dt = new DataTable();
            dt.Columns.Add("PlanYearDetailId",typeof(Guid));
            dt.Columns.Add("PlanYearDetailOriginId",typeof(Guid));
            dt.Columns.Add("PlanYearId",typeof(Guid));
            dt.Columns.Add("YearInfo",typeof(int));
            dt.Columns.Add("LevelPlanId",typeof(Guid));
            dt.Columns.Add("LevelPlan",typeof(string));
            // Nullable properties get plain Guid, int and DateTime columns. A new DataColumn
            // allows DBNull by default, which is what SetField stores for a null value.
            dt.Columns.Add("SurveyId",typeof(Guid));
            dt.Columns.Add("CompanyType",typeof(string));
            dt.Columns.Add("OrderNum",typeof(int));
            dt.Columns.Add("ClassCode",typeof(string));
            dt.Columns.Add("ClassName",typeof(string));
            dt.Columns.Add("SrcId",typeof(Guid));
            dt.Columns.Add("Content",typeof(string));
            dt.Columns.Add("Place",typeof(string));
            dt.Columns.Add("Trainee",typeof(string));
            dt.Columns.Add("MinCountTrainee",typeof(int));
            dt.Columns.Add("MaxCountTrainee",typeof(int));
            dt.Columns.Add("PlanTime",typeof(string));
            dt.Columns.Add("CountTerm",typeof(int));
            dt.Columns.Add("CountClassHour",typeof(decimal));
            dt.Columns.Add("HostUnitId",typeof(string));
            dt.Columns.Add("ChargerId",typeof(string));
            dt.Columns.Add("SumPublishState",typeof(int));
            dt.Columns.Add("RecitifyState",typeof(int));
            dt.Columns.Add("PlanLife",typeof(int));
            dt.Columns.Add("Remark",typeof(string));
            dt.Columns.Add("Creator",typeof(string));
            dt.Columns.Add("AddTime",typeof(DateTime));
            dt.Columns.Add("UpdateTime",typeof(DateTime));
            dt.Columns.Add("UpdatePerson",typeof(string));
            dt.Columns.Add("DelSign",typeof(int));
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));

            // Rows are added in the order the sequence yields items; a null element throws
            // NullReferenceException at the first property access.
            foreach (T model in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("PlanYearDetailId", model.PlanYearDetailId);
                row.SetField("PlanYearDetailOriginId", model.PlanYearDetailOriginId);
                row.SetField("PlanYearId", model.PlanYearId);
                row.SetField("YearInfo", model.YearInfo);
                row.SetField("LevelPlanId", model.LevelPlanId);
                row.SetField("LevelPlan", model.LevelPlan);
                // For example, a detail with SurveyId null writes DBNull into this cell, and
                // DataRowToModel later reads it back as null.
                row.SetField("SurveyId", model.SurveyId);
                row.SetField("CompanyType", model.CompanyType);
                row.SetField("OrderNum", model.OrderNum);
                row.SetField("ClassCode", model.ClassCode);
                row.SetField("ClassName", model.ClassName);
                row.SetField("SrcId", model.SrcId);
                row.SetField("Content", model.Content);
                row.SetField("Place", model.Place);
                row.SetField("Trainee", model.Trainee);
                row.SetField("MinCountTrainee", model.MinCountTrainee);
                row.SetField("MaxCountTrainee", model.MaxCountTrainee);
                row.SetField("PlanTime", model.PlanTime);
                row.SetField("CountTerm", model.CountTerm);
                row.SetField("CountClassHour", model.CountClassHour);
                row.SetField("HostUnitId", model.HostUnitId);
                row.SetField("ChargerId", model.ChargerId);
                row.SetField("SumPublishState", model.SumPublishState);
                row.SetField("RecitifyState", model.RecitifyState);
                row.SetField("PlanLife", model.PlanLife);
                row.SetField("Remark", model.Remark);
                row.SetField("Creator", model.Creator);
                // AddTime is non-nullable, so an unset object writes DateTime.MinValue here rather
                // than DBNull.
                row.SetField("AddTime", model.AddTime);
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("UpdatePerson", model.UpdatePerson);
                row.SetField("DelSign", model.DelSign);
                row.SetField("ViewFormId", model.ViewFormId);
                row.SetField("EditFormId", model.EditFormId);
                row.SetField("ExtendData", model.ExtendData);

                // The row came from this table's NewRow, which Rows.Add expects; until this call
                // the row is detached and not part of dt.Rows.
                dt.Rows.Add(row);
            }
            return dt;
        }
    }
}
