/*
 * Holds one trainee tied to a record by TrainOutId and maps it to and from ADO.NET data.
 * DataRowToModel reads thirteen named columns, DataTableToList applies it to each row, and
 * ListToTable builds a typed table with the same names and types. Although the class derives from
 * CustomerFormBase, none of the base members are read or written by these methods.
 */
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOut
{
    [Serializable]
    public class StudentInfo : CustomerFormBase
    {
        public StudentInfo() { }
        public Guid ID { get; set; }
        public string HRCode { get; set; }
        public string Name { get; set; }
        public string Gender { get; set; }
        public string WorkPosition { get; set; }
        public string SkillLevel { get; set; }
        public int isContract { get; set; }
        public int? ServiceYear { get; set; }
        public string ApplyId { get; set; }
        public Guid TrainOutId { get; set; }
        public int DelSign { get; set; }
        public DateTime AddTime { get; set; }
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 为Model赋值
        /// </summary>
        /// <param name="row">数据行</param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : StudentInfo, new()
        {
            // Field<T> casts strictly, so a DBNull in ID, isContract, TrainOutId, DelSign or
            // AddTime throws InvalidCastException, while string columns come back as null.
            T model = new T();
            model.ID = row.Field<Guid>("ID");
            model.HRCode = row.Field<string>("HRCode");
            model.Name = row.Field<string>("Name");
            model.Gender = row.Field<string>("Gender");
            model.WorkPosition = row.Field<string>("WorkPosition");
            model.SkillLevel = row.Field<string>("SkillLevel");
            model.isContract = row.Field<int>("isContract");
            // ServiceYear is the only nullable number. A DBNull here becomes null, and ListToTable
            // writes a null back as DBNull in its Int32 column.
            model.ServiceYear = row.Field<int?>("ServiceYear");
            model.ApplyId = row.Field<string>("ApplyId");
            model.TrainOutId = row.Field<Guid>("TrainOutId");
            model.DelSign = row.Field<int>("DelSign");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");

            return model;
        }

        /// <summary>
        /// Index loop over the rows. An empty table yields an empty list, and a failing row aborts
        /// the whole call.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : StudentInfo, new()
        {
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }

        /// <summary>
        /// Column names and types match what DataRowToModel reads. For example, an item with
        /// ServiceYear = null and UpdateTime = null round-trips through this table and
        /// DataTableToList with both still null. A null list or element throws
        /// NullReferenceException.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : StudentInfo
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(System.Guid));
            dt.Columns.Add("HRCode", typeof(System.String));
            dt.Columns.Add("Name", typeof(System.String));
            dt.Columns.Add("Gender", typeof(System.String));
            dt.Columns.Add("WorkPosition", typeof(System.String));
            dt.Columns.Add("SkillLevel", typeof(System.String));
            dt.Columns.Add("isContract", typeof(System.Int32));
            dt.Columns.Add("ServiceYear", typeof(System.Int32));
            dt.Columns.Add("ApplyId", typeof(System.String));
            dt.Columns.Add("TrainOutId", typeof(System.Guid));
            dt.Columns.Add("DelSign", typeof(System.Int32));
            dt.Columns.Add("AddTime", typeof(System.DateTime));
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));
            foreach (var item in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("ID", item.ID);
                row.SetField("HRCode", item.HRCode);
                row.SetField("Name", item.Name);
                row.SetField("Gender", item.Gender);
                row.SetField("WorkPosition", item.WorkPosition);
                row.SetField("SkillLevel", item.SkillLevel);
                row.SetField("isContract", item.isContract);
                row.SetField("ServiceYear", item.ServiceYear);
                row.SetField("ApplyId", item.ApplyId);
                row.SetField("TrainOutId", item.TrainOutId);
                row.SetField("DelSign", item.DelSign);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdateTime", item.UpdateTime);
                // The row built by NewRow joins dt only here, after every field is set.
                dt.Rows.Add(row);
            }
            return dt;
        }
    }
}
