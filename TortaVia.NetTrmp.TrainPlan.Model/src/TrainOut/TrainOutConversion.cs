/*
 * Holds one "conversion" record tied to an out-posted employee entry and a result entry, and moves
 * it between ADO.NET rows and objects. DataRowToModel maps one DataRow onto a new model by column
 * name. DataTableToList applies it to every row in table order. ListToTable builds a fresh table
 * whose twelve columns match the names DataRowToModel reads, so its output can be fed back in. The
 * audit-facing members expose a fixed view path and the two ids that view needs.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOut
{
    /// <summary>
    /// Stores TrainOutResultId as well as TrainOutEmpInfoId, so a record links to both a result
    /// record and an employee-info record by Guid.
    /// </summary>
    [Serializable]
    public class TrainOutConversion : CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public TrainOutConversion()
        {
        }

        /// <summary>
        /// 转化情况主键Id
        /// </summary>
        public System.Guid ConversionId { get; set; }
        /// <summary>
        /// 外派人员信息Id
        /// </summary>
        public System.Guid TrainOutEmpInfoId { get; set; }
        /// <summary>
        /// 转化情况概述
        /// </summary>
        public string Sketch { get; set; }
        /// <summary>
        /// 审核状态, 待审核 0 已审核 1 审核未通过 2
        /// </summary>
        public int AuditState { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public System.DateTime AddTime { get; set; }
        /// <summary>
        /// 更新人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public Nullable<System.DateTime> UpdateTime { get; set; }
        /// <summary>
        /// 删除标记
        /// </summary>
        public int DelSign { get; set; }
        /// <summary>
        /// 派出项目结果表Id
        /// </summary>
        public System.Guid TrainOutResultId { get; set; }
        /// <summary>
        /// Qualitative and Evaluation are plain ints, so a DBNull in either column makes
        /// DataRowToModel throw instead of giving zero.
        /// </summary>
        public int Qualitative { get; set; }
        public int Evaluation { get; set; }

        /// <summary>
        /// A constant path, the same for every instance.
        /// </summary>
        public string View => "/trainplan/trainOut/conversion/view.vue";

        /// <summary>
        /// Builds a new anonymous object on every read, with camelCase members copied from the
        /// current ids, so later id changes show up on the next read.
        /// </summary>
        public object VueViewData => new { conversionId = ConversionId, trainOutResultId = TrainOutResultId };

        public string WarningUrl => "";
        /// <summary>
        /// Computed once when the type is initialised; typeof is fixed to this class, so a subclass
        /// still gets this class's full name.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(TrainOutConversion).FullName;
        /// <summary>
        /// 将 DataRow 转换为模型对象
        /// </summary>
        /// <typeparam name="T">需要转换成为的模型类型</typeparam>
        /// <param name="row">输入 DataRow</param>
        /// <returns>模型对象</returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOutConversion, new()
        {
            // new T() lets callers get a subclass, but only the twelve properties below are set
            // and the rest, inherited ones included, keep their defaults; Field throws if a column
            // name is missing or a non-nullable value column holds DBNull.
            T module = new T();
            module.ConversionId = row.Field<System.Guid>("ConversionId");
            module.TrainOutEmpInfoId = row.Field<System.Guid>("TrainOutEmpInfoId");
            module.Sketch = row.Field<string>("Sketch");
            module.AuditState = row.Field<int>("AuditState");
            module.Creator = row.Field<string>("Creator");
            module.AddTime = row.Field<System.DateTime>("AddTime");
            module.UpdatePerson = row.Field<string>("UpdatePerson");
            // Read as nullable, so DBNull becomes null instead of throwing.
            module.UpdateTime = row.Field<Nullable<System.DateTime>>("UpdateTime");
            module.DelSign = row.Field<int>("DelSign");
            module.Qualitative = row.Field<int>("Qualitative");
            module.Evaluation = row.Field<int>("Evaluation");
            module.TrainOutResultId = row.Field<System.Guid>("TrainOutResultId");


            return module;
        }

        /// <summary>
        /// 将 DataTable 转换为模型列表
        /// </summary>
        /// <typeparam name="T">需要转换成为的模型类型</typeparam>
        /// <param name="dt">输入 DataTable</param>
        /// <returns>模型列表</returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainOutConversion, new()
        {
            // Capacity is preset to the row count; an empty table gives an empty list, and list
            // index i is row i.
            List<T> list = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(TrainOutConversion.DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }


        /// <summary>
        /// 将 IEnumerable 转换为 DataTable
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="list">类型集合</param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainOutConversion
        {
            // Holds all twelve columns that DataRowToModel reads, so a table built here can be
            // read back by DataRowToModel.
            DataTable dt = new System.Data.DataTable();
            // Columns can't be typed Nullable, so UpdateTime is a plain DateTime column and a
            // missing time is stored as DBNull.
            dt.Columns.Add("ConversionId", typeof(System.Guid));
            dt.Columns.Add("Sketch", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(System.DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("TrainOutEmpInfoId", typeof(System.Guid));
            dt.Columns.Add("TrainOutResultId", typeof(System.Guid));
            dt.Columns.Add("Qualitative", typeof(int));
            dt.Columns.Add("Evaluation", typeof(int));

            // A null list throws on enumeration; an empty one gives a table with columns and no
            // rows.
            foreach (var item in list)
            {
                // NewRow only builds a detached row with this schema; it joins the table at
                // Rows.Add.
                DataRow row = dt.NewRow();

                row.SetField("ConversionId", item.ConversionId);
                row.SetField("Sketch", item.Sketch);
                row.SetField("AuditState", item.AuditState);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                // A null UpdateTime is written as DBNull, which DataRowToModel reads back as null,
                // so the value survives a round trip.
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);
                row.SetField("TrainOutEmpInfoId", item.TrainOutEmpInfoId);
                row.SetField("TrainOutResultId", item.TrainOutResultId);
                row.SetField("Qualitative", item.Qualitative);
                row.SetField("Evaluation", item.Evaluation);

                // The row enters the table in the Added state, one row per item, in enumeration
                // order.
                dt.Rows.Add(row);
            }

            return dt;
        }


    }
}
