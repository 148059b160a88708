/*
 * Holds one apprentice record as a serializable object and converts it to and from ADO.NET data.
 * DataRowToModel copies columns into properties by name, DataTableToList calls it once per row in
 * table order, and ListToTable builds a new table whose 20 column names match the ones
 * DataRowToModel reads, so a table it builds reads back through DataTableToList. The column name
 * strings are the only link between the two directions, so a name changed in one method must be
 * changed in the other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
 
namespace TortaVia.NetTrmp.TrainPlan.Model.Apprentice
{
    /// <summary>
    /// The generic helpers below constrain T to this class, so a derived type is filled with the
    /// same base columns and any extra members of T stay at their defaults.
    /// </summary>
    [Serializable]
    public class Apprentice
    {
        public Apprentice()
        { }
        #region Model
        public Guid AppernticeID
        {
            set;
            get;
        }
        public Guid ApplicationID
        {
            set;
            get;
        }
        public string UserName
        {
            set;
            get;
        }
        public string Name
        {
            set;
            get;
        }
        public string CompanyID
        {
            set;
            get;
        }
        /// <summary>
        /// CompanyName is neither read by DataRowToModel nor written by ListToTable, so it is null
        /// after a row is converted and is left out of built tables.
        /// </summary>
        public string CompanyName
        {
            set;
            get;
        }
        public string Sex
        {
            set;
            get;
        }
        public DateTime? BornTime
        {
            set;
            get;
        }
        public DateTime? JoinTime
        {
            set;
            get;
        }
        public string Degree
        {
            set;
            get;
        }
        public string Political
        {
            set;
            get;
        }
        public string Job
        {
            set;
            get;
        }
        public string JLV
        {
            set;
            get;
        }
        public string Post
        {
            set;
            get;
        }
        public string Remark
        {
            set;
            get;
        }
        public Guid? ExamApplicationID
        {
            set;
            get;
        }
        public string Creator
        {
            set;
            get;
        }
        public DateTime AddTime
        {
            set;
            get;
        }
        public DateTime? UpdateTime
        {
            set;
            get;
        }
        public string UpdatePerson
        {
            set;
            get;
        }
        public int DelSign
        {
            set;
            get;
        }
        #endregion Model

        /// <summary>
        /// 将DataRow对象转换为模型对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Apprentice, new()
        {
            // The new() constraint allows T to be built here, and every mapped property is then
            // set from the row by column name. Field<T> throws ArgumentException if a named column
            // does not exist. It throws InvalidCastException if a non-nullable Guid, DateTime or
            // int meets DBNull or a value of another type.
            var model = new T();
            model.AppernticeID = row.Field<Guid>("AppernticeID");
            model.ApplicationID = row.Field<Guid>("ApplicationID");
            model.UserName = row.Field<string>("UserName");
            model.Name = row.Field<string>("Name");
            model.CompanyID = row.Field<string>("CompanyID");
            model.Sex = row.Field<string>("Sex");
            // BornTime, JoinTime, ExamApplicationID and UpdateTime are read as nullable types, so
            // DBNull in those columns becomes null, as it does for every string column.
            model.BornTime = row.Field<DateTime?>("BornTime");
            model.JoinTime = row.Field<DateTime?>("JoinTime");
            model.Degree = row.Field<string>("Degree");
            model.Political = row.Field<string>("Political");
            model.Job = row.Field<string>("Job");
            model.JLV = row.Field<string>("JLV");
            model.Post = row.Field<string>("Post");
            model.Remark = row.Field<string>("Remark");
            model.ExamApplicationID = row.Field<Guid?>("ExamApplicationID");
            model.Creator = row.Field<string>("Creator");
            // AddTime and DelSign are non-nullable, so DBNull in either one makes the whole
            // conversion throw.
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            return model;
        }

        /// <summary>
        /// 将DataTable对象转换为对象集合
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : Apprentice, new()
        {
            // The list's capacity is set to the row count, so 25 rows allocate 25 slots once. An
            // empty table returns an empty list. A row that throws stops the loop, and no partial
            // list is returned.
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; ++i)
            {
                var model = DataRowToModel<T>(dt.Rows[i]);
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// 模型集合转换为DataTable对象
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Apprentice
        {
            // Nullable properties get plain DateTime or Guid columns because a DataColumn cannot
            // have a Nullable<T> type. SetField stores their null values as DBNull.
            var dt = new DataTable();
            dt.Columns.Add("AppernticeID", typeof(Guid));
            dt.Columns.Add("ApplicationID", typeof(Guid));
            dt.Columns.Add("UserName", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("CompanyID", typeof(string));
            dt.Columns.Add("Sex", typeof(string));
            dt.Columns.Add("BornTime", typeof(DateTime));
            dt.Columns.Add("JoinTime", typeof(DateTime));
            dt.Columns.Add("Degree", typeof(string));
            dt.Columns.Add("Political", typeof(string));
            dt.Columns.Add("Job", typeof(string));
            dt.Columns.Add("JLV", typeof(string));
            dt.Columns.Add("Post", typeof(string));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("ExamApplicationID", typeof(Guid));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            // An empty sequence gives a table with all 20 columns and zero rows, and a null
            // sequence throws at the foreach.
            foreach (var item in list)
            {
                // NewRow returns a detached row with this table's schema, and the row becomes part
                // of the table only at Rows.Add.
                var row = dt.NewRow();
                row.SetField("AppernticeID", item.AppernticeID);
                row.SetField("ApplicationID", item.ApplicationID);
                row.SetField("UserName", item.UserName);
                row.SetField("Name", item.Name);
                row.SetField("CompanyID", item.CompanyID);
                row.SetField("Sex", item.Sex);
                row.SetField("BornTime", item.BornTime);
                row.SetField("JoinTime", item.JoinTime);
                row.SetField("Degree", item.Degree);
                row.SetField("Political", item.Political);
                row.SetField("Job", item.Job);
                row.SetField("JLV", item.JLV);
                row.SetField("Post", item.Post);
                row.SetField("Remark", item.Remark);
                row.SetField("ExamApplicationID", item.ExamApplicationID);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("DelSign", item.DelSign);
                dt.Rows.Add(row);
            }
            return dt;
        }
    }
}
