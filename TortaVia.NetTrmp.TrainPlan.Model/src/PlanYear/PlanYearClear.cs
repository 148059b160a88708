/*
 * Holds a request to clear one annual plan detail, with a reason and audit state, and converts it
 * between ADO.NET rows and objects. DataRowToModel reads nine named columns, DataTableToList maps
 * each row in order through it, and ListToTable writes the same nine columns so its output can be
 * read back. For the audit side it returns a fixed cancel-view page, both ids as view parameters,
 * and an empty warning address.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TortaVia.NetTrmp.Audit.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanYear
{
    /// <summary>
    /// 年度计划的清除
    /// </summary>
    [Serializable]
    public class PlanYearClear : IAuditBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PlanYearClear()
        {
        }

        #region 获取/设置 字段值

        /// <summary>
        /// 编号
        /// </summary>
        public Guid PlanYearClearId { get; set; }

        /// <summary>
        /// 计划详情id
        /// </summary>
        public Guid PlanYearDetailId { get; set; }

        /// <summary>
        /// 计划取消原因
        /// </summary>
        public String Reason { get; set; }

        /// <summary>
        /// 审批状态
        /// </summary>
        public int AuditState { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>
        public String Creator { get; set; }

        /// <summary>
        /// 创建时间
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

        #region DataRow 和 DataTable 和 List 转换关键方法

        /// <summary>
        /// 将 DataRow 转化为model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row)
            where T : PlanYearClear, new()
        {
            // T can be a subclass with a parameterless constructor; only the nine base columns are
            // filled.
            T model = new T();

            // Non-nullable reads (both ids, AuditState, AddTime, DelSign) throw
            // InvalidCastException on DBNull; an absent column name throws ArgumentException.
            model.PlanYearClearId = row.Field<Guid>("PlanYearClearId");
            model.PlanYearDetailId = row.Field<Guid>("PlanYearDetailId");
            // Reason, Creator and UpdatePerson come back null when the cell is DBNull.
            model.Reason = row.Field<String>("Reason");
            model.AuditState = row.Field<int>("AuditState");
            model.Creator = row.Field<String>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.DelSign = row.Field<int>("DelSign");
            // Reading as DateTime? turns a DBNull cell into null instead of throwing.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<String>("UpdatePerson");

            return model;
        }

        /// <summary>
        /// 将 DataTable 转化为model列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : PlanYearClear, new()
        {
            // Presized to the row count; an empty table gives an empty list, a null table throws
            // NullReferenceException.
            var view = new List<T>(dt.Rows.Count);

            // Order is kept, and one failing row aborts the whole conversion.
            for (int i = 0; i < dt.Rows.Count; i++)
                view.Add(DataRowToModel<T>(dt.Rows[i]));

            return view;
        }

        /// <summary>
        /// 将 model列表 转化为DataTable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
            where T : PlanYearClear
        {
            // Column names must match those read by DataRowToModel for the round trip to work.
            var dt = new DataTable();

            dt.Columns.Add("PlanYearClearId", typeof(Guid));
            dt.Columns.Add("PlanYearDetailId", typeof(Guid));
            dt.Columns.Add("Reason", typeof(String));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("Creator", typeof(String));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            // A plain DateTime column allows DBNull by default, which is how a null UpdateTime is
            // stored.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(String));

            // An empty sequence yields all nine columns and no rows.
            foreach (var model in list)
            {
                var row = dt.NewRow();

                row.SetField("PlanYearClearId", model.PlanYearClearId);
                row.SetField("PlanYearDetailId", model.PlanYearDetailId);
                row.SetField("Reason", model.Reason);
                row.SetField("AuditState", model.AuditState);
                row.SetField("Creator", model.Creator);
                row.SetField("AddTime", model.AddTime);
                row.SetField("DelSign", model.DelSign);
                // SetField stores an UpdateTime without a value, and null strings, as
                // DBNull.Value.
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("UpdatePerson", model.UpdatePerson);

                dt.Rows.Add(row);
            }

            return dt;
        }
        #endregion

        #region IAuditBase 成员

        /// <summary>
        /// 视图地址
        /// </summary>
        public String View
        {
            // The path is constant, so every clear request opens the same page whatever its
            // AuditState.
            get { return "/trainplan/planyear/cancel/cancelView.vue"; }
        }

        /// <summary>
        /// 视图参数
        /// </summary>
        public Object VueViewData
        {
            // Built fresh on each read; the page receives both the clear request id and the detail
            // id, for example { PlanYearClearId = a, PlanYearDetailId = b }.
            get { return new { PlanYearClearId = PlanYearClearId, PlanYearDetailId = this.PlanYearDetailId }; }
        }

        /// <summary>
        /// 待审核派工单，获取警报文件
        /// </summary>
        public String WarningUrl
        {
            get { return ""; }
        }
        #endregion
    }
}
