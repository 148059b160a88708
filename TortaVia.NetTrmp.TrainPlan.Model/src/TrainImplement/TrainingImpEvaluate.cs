/*
 * Stores one evaluation link for a training implementation and converts it to and from
 * DataRow/DataTable form by column name. DataRowToModel reads one row, DataTableToList applies it
 * to each row in order, and ListToTable builds a nine-column table with the same names and types,
 * so DataTableToList can read its output back.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainImplement
{
    /// <summary>
    /// <para>培训实施课程评价结果参量表</para>
    /// </summary>
    [Serializable] //序列化标记
    public class TrainingImpEvaluate
    {
        #region 字段属性
        /// <summary>
        /// <para>Model属性【TrainEvaluateId】</para>
        /// <para>TrainEvaluateID</para>
        /// <para>NOT NULL、PK</para>
        /// </summary>
        public Guid TrainEvaluateId { get; set; }

        /// <summary>
        /// <para>Model属性【TrainImpId】</para>
        /// <para>培训实施或教育方案ID</para>
        /// <para>NOT NULL</para>
        /// </summary>
        public Guid TrainImpId { get; set; }

        /// <summary>
        /// <para>Model属性【EvaluateId】</para>
        /// <para>课程评价ID</para>
        /// </summary>
        public Guid? EvaluateId { get; set; }

        /// <summary>
        /// <para>Model属性【Remark】</para>
        /// <para>备注</para>
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// <para>Model属性【AddTime】</para>
        /// <para>创建时间</para>
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdatePerson { get; set; }

        /// <summary>
        /// <para>Model属性【UpdateTime】</para>
        /// <para>修改时间</para>
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// <para>Model属性【DelSign】</para>
        /// <para>删除标记</para>
        /// </summary>
        public int DelSign { get; set; }

        #region 自定义字段
        #endregion
        #endregion

        #region 数据处理
        /// <summary>
        /// 将指定的行数据赋值给类实进体中
        /// </summary>
        /// <typeparam name="T">返回实例类型</typeparam>
        /// <param name="row">行数据</param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingImpEvaluate,new()
        {
            // The new() constraint lets callers request a derived type, but only the nine base
            // properties are filled.
            T model = new T() ;

            // Columns are looked up by name; a missing column, or DBNull in the Guid, DateTime or
            // int columns, throws.
            model.TrainEvaluateId = row.Field<Guid>("TrainEvaluateId");
            model.TrainImpId = row.Field<Guid>("TrainImpId");
            // EvaluateId is nullable, so a link with no evaluation reads as null; Remark, Creator
            // and UpdatePerson become null on DBNull.
            model.EvaluateId = row.Field<Guid?>("EvaluateId");
            model.Remark = row.Field<string>("Remark");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            // UpdateTime is read as DateTime?, so DBNull gives null rather than an exception.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<int>("DelSign");
            return model;
        }

        /// <summary>
        /// 读取表为实体列表
        /// </summary>
        /// <typeparam name="T">要返回的model类型</typeparam>
        /// <param name="dt">指定的行</param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingImpEvaluate, new()
        {
            // Capacity is the row count, and an empty table gives an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (var n = 0; n < dt.Rows.Count; n++)
            {
                // Row n becomes list item n; a conversion failure in any row throws before the
                // list is returned.
                var t = DataRowToModel<T>(dt.Rows[n]);
                list.Add(t);
            }

            return list;
        }

        /// <summary>
        /// 将指定的列表进行转换为指定的表格数据
        /// </summary>
        /// <typeparam name="T">进行转换的实体类型</typeparam>
        /// <param name="list">指定的列表</param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingImpEvaluate
        {
            // All columns exist before NewRow is called so that each row has this schema; an empty
            // list yields the nine columns and no rows.
            var dt = new DataTable();
            dt.Columns.Add("TrainEvaluateId", typeof(Guid));
            dt.Columns.Add("TrainImpId", typeof(Guid));
            // Declared as Guid although EvaluateId may be null; columns accept DBNull by default,
            // which SetField stores for a null value.
            dt.Columns.Add("EvaluateId", typeof(Guid));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            foreach (var model in list)
            {
                // The row is detached until Rows.Add, so an error while filling it leaves it out
                // of the table; a null model throws at the next line.
                var dr = dt.NewRow();
                dr.SetField("TrainEvaluateId", model.TrainEvaluateId);
                dr.SetField("TrainImpId", model.TrainImpId);
                dr.SetField("EvaluateId", model.EvaluateId);
                dr.SetField("Remark", model.Remark);
                dr.SetField("Creator", model.Creator);
                dr.SetField("AddTime", model.AddTime);
                dr.SetField("UpdatePerson", model.UpdatePerson);
                dr.SetField("UpdateTime", model.UpdateTime);
                dr.SetField("DelSign", model.DelSign);
                dt.Rows.Add(dr);
            }

            return dt;
        }
        #endregion
    }
}
