/*
 * Keeps the data of one training project open for sign-up (schedule, sign-up window, place,
 * capacity settings and bookkeeping fields) and moves it between objects and ADO.NET rows.
 * DataRowToModel fills one object column by column. DataTableToArray runs it over every row in
 * order. ListToTable builds a table whose 26 column names and types match what DataRowToModel
 * reads, so its output can be read straight back. Nullable properties travel as DBNull in tables
 * and as null in objects, while every non-nullable one needs a real value in each row.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    /// <summary>
    /// All property types are strings, Guids, ints, DateTimes or their nullable forms, so the whole
    /// object can go through serializers that require this attribute.
    /// </summary>
    [Serializable]
    public class StuApply
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public StuApply()
        {
            // New objects start with the current local time and the normal delete flag.
            // DataRowToModel creates objects through new T() and then overwrites both values from
            // the row, so these defaults only matter for records built in code.
            AddTime = DateTime.Now;
            DelSign = (int)Model.Enums.DelSignValue.Normal;
        }
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 项目ID
        /// </summary>
        public Guid ProjID { get; set; }

        /// <summary>
        /// 项目类型
        /// </summary>
        public int ProjType { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// 学时
        /// </summary>
        public int? CourseTime { get; set; }

        /// <summary>
        /// 培训对象
        /// </summary>
        public String TrainObject { get; set; }

        /// <summary>
        /// 培训结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 培训开始时间
        /// </summary>
        public DateTime StartTme { get; set; }

        /// <summary>
        /// 培训地点
        /// </summary>
        public String Place { get; set; }

        /// <summary>
        /// 报名开始时间
        /// </summary>
        public DateTime? TrainSTime { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public String ChargerId { get; set; }

        /// <summary>
        /// 联系方式
        /// </summary>
        public String ChargerPhone { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public String Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public String UpdatePerson { get; set; }

        /// <summary>
        /// 删除标记
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        ///培训简介
        /// </summary>
        public String TrainInfo { get; set; }

        /// <summary>
        /// 是否需要限制报名人数
        /// </summary>
        public int IsApplyNum { get; set; }

        /// <summary>
        /// 报名人数
        /// </summary>
        public int ApplyNum { get; set; }

        /// <summary>
        /// 报名截止时间
        /// </summary>
        public DateTime? TrainETime { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public String Company { get; set; }

        /// <summary>
        /// 培训计划 LevelPlan ID
        /// </summary>
        public Guid? LevelPlanId { get; set; }

        /// <summary>
        /// 项目 MoudleCode
        /// </summary>
        public String MoudleCode { get; set; }

        /// <summary>
        /// 培训类型
        /// </summary>
        public String Examine { get; set; }


        /// <summary>
        /// DataRow转Model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : StuApply, new()
        {
            // The new() constraint lets a subclass be built here, but only StuApply properties are
            // filled, so any extra members of a subclass keep what its own constructor gives them.
            T item = new T();
            // Field<T> unboxes directly. A DBNull in a non-nullable column such as ID, ProjType,
            // EndTime or DelSign throws InvalidCastException, and so does a stored type that
            // differs from T (for example a long ProjType column read as int). A column name
            // missing from the table throws ArgumentException.
            item.ID = row.Field<Guid>("ID");
            item.ProjID = row.Field<Guid>("ProjID");
            item.ProjType = row.Field<int>("ProjType");
            item.Name = row.Field<String>("Name");
            // A nullable target turns DBNull into null instead of throwing, so CourseTime,
            // TrainSTime, UpdateTime, TrainETime and LevelPlanId may be empty in the row.
            item.CourseTime = row.Field<int?>("CourseTime");
            item.TrainObject = row.Field<String>("TrainObject");
            item.EndTime = row.Field<DateTime>("EndTime");
            // The column name must match the property spelling StartTme exactly, here and in
            // ListToTable.
            item.StartTme = row.Field<DateTime>("StartTme");
            item.Place = row.Field<String>("Place");
            item.TrainSTime = row.Field<DateTime?>("TrainSTime");
            item.ChargerId = row.Field<String>("ChargerId");
            item.ChargerPhone = row.Field<String>("ChargerPhone");
            item.State = row.Field<int>("State");
            item.Creator = row.Field<String>("Creator");
            item.AddTime = row.Field<DateTime>("AddTime");
            item.UpdateTime = row.Field<DateTime?>("UpdateTime");
            item.UpdatePerson = row.Field<String>("UpdatePerson");
            item.DelSign = row.Field<int>("DelSign");
            item.TrainInfo = row.Field<String>("TrainInfo");
            item.IsApplyNum = row.Field<int>("IsApplyNum");
            item.ApplyNum = row.Field<int>("ApplyNum");
            item.TrainETime = row.Field<DateTime?>("TrainETime");
            item.Company = row.Field<String>("Company");
            item.LevelPlanId = row.Field<Guid?>("LevelPlanId");
            item.MoudleCode = row.Field<String>("MoudleCode");
            item.Examine = row.Field<String>("Examine");
            return item;
        }

        /// <summary>
        /// DataTable转Model数组
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : StuApply, new()
        {
            // The array is sized from Rows.Count, so an empty table gives an empty array. A row
            // that fails conversion throws, and no partial array is returned.
            T[] ts = new T[dt.Rows.Count];
            for (int i = 0; i < ts.Length; i++)
                ts[i] = DataRowToModel<T>(dt.Rows[i]);
            return ts;
        }

        /// <summary>
        /// List转DataTable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : StuApply
        {
            // DataColumn cannot take Nullable<T>, so nullable properties get their underlying
            // type. For example, CourseTime (int?) becomes an int column that holds DBNull when
            // the property is null.
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("ProjID", typeof(Guid));
            dt.Columns.Add("ProjType", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("CourseTime", typeof(int));
            dt.Columns.Add("TrainObject", typeof(string));
            dt.Columns.Add("EndTime", typeof(DateTime));
            dt.Columns.Add("StartTme", typeof(DateTime));
            dt.Columns.Add("Place", typeof(string));
            dt.Columns.Add("TrainSTime", typeof(DateTime));
            dt.Columns.Add("ChargerId", typeof(string));
            dt.Columns.Add("ChargerPhone", typeof(string));
            dt.Columns.Add("State", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("TrainInfo", typeof(string));
            dt.Columns.Add("IsApplyNum", typeof(int));
            dt.Columns.Add("ApplyNum", typeof(int));
            dt.Columns.Add("TrainETime", typeof(DateTime));
            dt.Columns.Add("Company", typeof(string));
            dt.Columns.Add("LevelPlanId", typeof(Guid));
            dt.Columns.Add("MoudleCode", typeof(string));
            dt.Columns.Add("Examine", typeof(string));

            // An empty list yields a table with all 26 columns and no rows. Rows are added in the
            // order the list enumerates.
            foreach (var item in list)
            {
                var row = dt.NewRow();
                // SetField stores DBNull for a null value, so null strings and empty nullable
                // properties are written as DBNull rather than failing.
                row.SetField("ID", item.ID);
                row.SetField("ProjID", item.ProjID);
                row.SetField("ProjType", item.ProjType);
                row.SetField("Name", item.Name);
                row.SetField("CourseTime", item.CourseTime);
                row.SetField("TrainObject", item.TrainObject);
                row.SetField("EndTime", item.EndTime);
                row.SetField("StartTme", item.StartTme);
                row.SetField("Place", item.Place);
                row.SetField("TrainSTime", item.TrainSTime);
                row.SetField("ChargerId", item.ChargerId);
                row.SetField("ChargerPhone", item.ChargerPhone);
                row.SetField("State", item.State);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("DelSign", item.DelSign);
                row.SetField("TrainInfo", item.TrainInfo);
                row.SetField("IsApplyNum", item.IsApplyNum);
                row.SetField("ApplyNum", item.ApplyNum);
                row.SetField("TrainETime", item.TrainETime);
                row.SetField("Company", item.Company);
                row.SetField("LevelPlanId", item.LevelPlanId);
                row.SetField("MoudleCode", item.MoudleCode);
                row.SetField("Examine", item.Examine);
                // The row comes from NewRow on this table, so it already has the schema above.
                // Adding it puts it in the Added state.
                dt.Rows.Add(row);
            }
            return dt;
        }
    }
}
