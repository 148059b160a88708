/*
 * Holds one plan scheme record and moves it between ADO.NET rows and objects. DataRowToModel reads
 * thirteen named columns into a new instance, and DataTableToList applies it to each row in order.
 * ListToTable builds a table with the same thirteen column names and types, so a table it produces
 * can be read back by DataTableToList without loss. The IAuditBase members return empty strings
 * for View and WarningUrl and an anonymous object holding only PlanSchemeId for VueViewData.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TortaVia.NetTrmp.Audit.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanYear
{
    /// <summary>
    /// 计划方案表
    /// </summary>
    [Serializable]
    public class PlanScheme : IAuditBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PlanScheme()
        {
            // New instances start with AuditState 0 until a caller or DataRowToModel sets it from
            // stored data.
            AuditState = 0;
        }

        #region 获取/设置 字段值

        /// <summary>
        /// 编号
        /// </summary>
        public Guid PlanSchemeId { get; set; }

        /// <summary>
        /// 流程实例id
        /// </summary>
        public Guid LevelFlowId { get; set; }

        /// <summary>
        /// 计划编号
        /// </summary>
        public Guid LevelPlanId { get; set; }

        /// <summary>
        /// 计划名称
        /// </summary>
        public String LevelPlan { get; set; }

        /// <summary>
        /// 模块代码
        /// <para>OffCompany：司局层面、CollegeCompany：二级公司层面</para>
        /// </summary>
        public String MoudleCode { get; set; }

        /// <summary>
        /// 年度
        /// </summary>
        public int YearInfo { get; set; }

        /// <summary>
        /// 经办单位(如果是司局计划方案，为中心或培训中心)
        /// </summary>
        public String CompanyID { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        public int AuditState { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public String Creator { get; set; }

        /// <summary>
        /// 新增时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 删除标记，是否删除
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public String UpdatePerson { get; set; }
        #endregion

        #region IAuditBase 成员
        /// <summary>
        /// 视图地址：计划方案没有专用的查看页面
        /// </summary>
        public string View => "";
        /// <summary>
        /// 视图参数
        /// </summary>
        public object VueViewData => new { PlanSchemeId };
        /// <summary>
        /// 预警地址
        /// </summary>
        public string WarningUrl => "";
        #endregion

        #region DataRow 和 DataTable 和 List 转换关键方法

        /// <summary>
        /// 将 DataRow 转化为model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row)
            where T : PlanScheme, new()
        {
            // The new() constraint lets a caller materialize a subclass of PlanScheme; only the
            // base columns below are filled, and any extra members of T keep their defaults.
            T model = new T();

            // Field<Guid>, Field<int> and Field<DateTime> throw InvalidCastException on a DBNull
            // cell, so PlanSchemeId, LevelFlowId, LevelPlanId, YearInfo, AuditState, AddTime and
            // DelSign must hold values; a column name absent from the row throws
            // ArgumentException.
            model.PlanSchemeId = row.Field<Guid>("PlanSchemeId");
            model.LevelFlowId = row.Field<Guid>("LevelFlowId");
            model.LevelPlanId = row.Field<Guid>("LevelPlanId");
            // String columns read as null when the cell is DBNull, so LevelPlan, MoudleCode,
            // CompanyID, Creator and UpdatePerson may come back null.
            model.LevelPlan = row.Field<String>("LevelPlan");
            model.MoudleCode = row.Field<String>("MoudleCode");
            model.YearInfo = row.Field<int>("YearInfo");
            model.CompanyID = row.Field<String>("CompanyID");
            model.AuditState = row.Field<int>("AuditState");
            model.Creator = row.Field<String>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.DelSign = row.Field<int>("DelSign");
            // Reading as DateTime? turns a DBNull cell into null instead of throwing, unlike
            // AddTime above.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<String>("UpdatePerson");

            return model;
        }

        /// <summary>
        /// 将 DataTable 转化为model列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : PlanScheme, new()
        {
            // Capacity is preset to the row count; an empty table gives an empty list, and a null
            // table throws NullReferenceException here.
            var view = new List<T>(dt.Rows.Count);

            // Rows are converted in table order, so list index i matches dt.Rows[i]; one row
            // failing conversion aborts the whole call with that row's exception.
            for (int i = 0; i < dt.Rows.Count; i++)
                view.Add(DataRowToModel<T>(dt.Rows[i]));

            return view;
        }

        /// <summary>
        /// 将 model列表 转化为DataTable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
            where T : PlanScheme
        {
            // The table is created fresh with no TableName, and its column names match the ones
            // DataRowToModel reads, which is what makes the round trip work.
            var dt = new DataTable();

            dt.Columns.Add("PlanSchemeId", typeof(Guid));
            dt.Columns.Add("LevelFlowId", typeof(Guid));
            dt.Columns.Add("LevelPlanId", typeof(Guid));
            dt.Columns.Add("LevelPlan", typeof(String));
            dt.Columns.Add("MoudleCode", typeof(String));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("CompanyID", typeof(String));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("Creator", typeof(String));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            // The column type is DateTime rather than nullable, but new columns allow DBNull by
            // default, which is how a null UpdateTime is stored.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(String));

            // The sequence is enumerated once; an empty sequence yields a table with all thirteen
            // columns and no rows, and a null sequence throws NullReferenceException.
            foreach (var model in list)
            {
                // NewRow gives a detached row with this table's schema; it joins the table only
                // when Rows.Add runs at the end of the loop body.
                var row = dt.NewRow();

                row.SetField("PlanSchemeId", model.PlanSchemeId);
                row.SetField("LevelFlowId", model.LevelFlowId);
                row.SetField("LevelPlanId", model.LevelPlanId);
                row.SetField("LevelPlan", model.LevelPlan);
                row.SetField("MoudleCode", model.MoudleCode);
                row.SetField("YearInfo", model.YearInfo);
                row.SetField("CompanyID", model.CompanyID);
                row.SetField("AuditState", model.AuditState);
                row.SetField("Creator", model.Creator);
                row.SetField("AddTime", model.AddTime);
                row.SetField("DelSign", model.DelSign);
                // SetField stores a DateTime? without a value as DBNull.Value, and null strings
                // such as LevelPlan are stored as DBNull the same way.
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("UpdatePerson", model.UpdatePerson);

                dt.Rows.Add(row);
            }

            return dt;
        }
        #endregion
    }
}
