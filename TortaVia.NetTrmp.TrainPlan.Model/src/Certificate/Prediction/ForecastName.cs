/*
 * Converts the forecast record, with its name, code, head count, time span, type id and assigned
 * staff, between DataRow/DataTable form and typed objects. A new object starts with AddTime set to
 * the current local time and DelSign set to the Normal member of the shared delete-sign enum.
 * DataRowToModel overwrites every mapped field, including those two, from one row. DataTableToList
 * repeats that for each row in order. ListToTable builds a fresh typed table with exactly the
 * columns DataRowToModel reads. TypeName travels only on the object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction
{
    /// <summary>
    /// t_forecast_name实体类
    /// </summary>
    [Serializable]
    public class ForecastName : TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase
    {
        public ForecastName()
        {
            // DateTime.Now is local time and is taken when the object is constructed, not when it
            // is saved.
            AddTime = DateTime.Now;
            // The enum member is cast to int so it fits DelSign, and its numeric value comes from
            // the enum definition.
            DelSign = (int)Model.Enums.DelSignValue.Normal;
        }

        /// <summary>
        /// Non-nullable key, so DBNull in the ID column makes DataRowToModel throw.
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// 预测名称
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// 预测人数
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// 预测类型
        /// </summary>
        public Guid? Type { get; set; }
        /// <summary>
        /// 预测结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 预测开始时间
        /// </summary>
        public DateTime StartTme { get; set; }
        /// <summary>
        /// 带班副师
        /// </summary>
        public String LeadShift { get; set; }
        /// <summary>
        /// 授课教师
        /// </summary>
        public String Teacher { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public String Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }
        /// <summary>
        /// 更改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 更改人
        /// </summary>
        public String UpdatePerson { get; set; }
        /// <summary>
        /// 删除标示（0已删除  1未删）
        /// </summary>
        public int DelSign { get; set; }
        /// <summary>
        /// 预测项目
        /// </summary>
        public string Project { get; set; }
        /// <summary>
        /// 预测名称编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 预测种类
        /// </summary>
        public string QualificationsType { get; set; }

        #region 扩展

        /// <summary>
        /// 获取实体数据
        /// </summary>
        /// <param name="row">要转换的数据行</param> 
        public static T DataRowToModel<T>(DataRow row) where T : ForecastName, new()
        {
            // new T() runs the constructor, so AddTime and DelSign first get their defaults and
            // are then overwritten from the row.
            T model = new T();

            model.ID = row.Field<Guid>("ID");
            model.Name = row.Field<string>("Name");
            // Number, EndTime, StartTme, AddTime and DelSign are non-nullable targets. DBNull in
            // any of them throws InvalidCastException, and a missing column throws
            // ArgumentException.
            model.Number = row.Field<int>("Number");
            // Type is a nullable Guid, so DBNull gives null and a stored Guid is kept.
            model.Type = row.Field<Guid?>("Type");
            model.QualificationsType = row.Field<string>("QualificationsType");
            model.EndTime = row.Field<DateTime>("EndTime");
            model.StartTme = row.Field<DateTime>("StartTme");
            model.LeadShift = row.Field<string>("LeadShift");
            model.Teacher = row.Field<string>("Teacher");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            model.Project = row.Field<string>("Project");
            model.Code = row.Field<string>("Code");
            return model;
        }
        /// <summary>
        /// DataTable转List
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : ForecastName, new()
        {
            // Capacity matches the row count, and an empty table gives an empty list.
            List<T> userList = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Rows are converted in table order. Any row that throws ends the call without a
                // result.
                userList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return userList;
        }

        /// <summary>
        /// list转datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : ForecastName
        {
            // Each call builds a new table, and the order of the Add calls fixes the column
            // ordinals.
            DataTable dt = new DataTable();

            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Number", typeof(int));
            // The column is typed Guid, and a null Type is stored in it as DBNull.
            dt.Columns.Add("Type", typeof(Guid));
            dt.Columns.Add("EndTime", typeof(DateTime));
            dt.Columns.Add("StartTme", typeof(DateTime));
            dt.Columns.Add("LeadShift", typeof(string));
            dt.Columns.Add("Teacher", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("Project", typeof(string));
            dt.Columns.Add("Code", typeof(string));
            dt.Columns.Add("QualificationsType", typeof(string));

            // A null list throws NullReferenceException here. An empty list gives a table with
            // columns and no rows.
            foreach (var item in list)
            {
                var row = dt.NewRow();
                row.SetField("ID", item.ID);
                row.SetField("Name", item.Name);
                row.SetField("Number", item.Number);
                row.SetField("Type", item.Type);
                row.SetField("EndTime", item.EndTime);
                row.SetField("StartTme", item.StartTme);
                row.SetField("LeadShift", item.LeadShift);
                row.SetField("Teacher", item.Teacher);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                // SetField turns a null Type or UpdateTime into DBNull.Value.
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("DelSign", item.DelSign);
                row.SetField("Project", item.Project);
                row.SetField("Code", item.Code);
                row.SetField("QualificationsType", item.QualificationsType);

                // NewRow only creates a detached row, and Add attaches it in input order.
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// Neither conversion reads or writes this member, so an object built by DataRowToModel has
        /// it null.
        /// </summary>
        public string TypeName { get; set; }
        #endregion
    }
}
