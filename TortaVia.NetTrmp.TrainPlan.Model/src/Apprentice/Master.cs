/*
 * Holds one master record with personal, job and ranking fields, and converts it to and from
 * ADO.NET data. DataRowToModel sets each mapped property from the column of the same name, and
 * DataTableToList calls it for every row. ListToTable builds a new 20-column table from a sequence
 * of models using the same names, so its output reads back through DataTableToList. CompanyName is
 * in neither mapping, so it is null after a row is read and absent from built tables. BornTime is
 * a non-nullable DateTime here, unlike in the apprentice model, so a row with no birth date fails
 * to convert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
 
namespace TortaVia.NetTrmp.TrainPlan.Model.Apprentice
{
    /// <summary>
    /// 名师工作室
    /// </summary>
    [Serializable]
    public class Master
    {
        /// <summary>
        /// Required by the new() constraint of DataRowToModel and DataTableToList. It leaves
        /// BornTime and AddTime at DateTime.MinValue until they are set.
        /// </summary>
        public Master()
        { }
        #region Model
        /// <summary>
        /// 名师Id
        /// </summary>
        public Guid MasterID
        {
            set;
            get;
        }
        /// <summary>
        /// 工作室Id
        /// </summary>
        public Guid ApplicationID
        {
            set;
            get;
        }
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            set;
            get;
        }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            set;
            get;
        }
        /// <summary>
        /// 单位序列
        /// </summary>
        public string CompanyID
        {
            set;
            get;
        }
        /// <summary>
        /// 岗位序列
        /// </summary>
        public string CompanyName
        {
            set;
            get;
        }
        /// <summary>
        /// 性别
        /// </summary>
        public string Sex
        {
            set;
            get;
        }
        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BornTime
        {
            // Because BornTime is non-nullable, an object where it was never set still holds
            // DateTime.MinValue, and ListToTable writes that date rather than DBNull.
            set;
            get;
        }
        /// <summary>
        /// 参加工作时间
        /// </summary>
        public DateTime? JoinTime
        {
            set;
            get;
        }
        /// <summary>
        /// 学历(x)
        /// </summary>
        public string Degree
        {
            set;
            get;
        }
        /// <summary>
        /// 政治面貌
        /// </summary>
        public string Political
        {
            set;
            get;
        }
        /// <summary>
        /// 岗位
        /// </summary>
        public string Job
        {
            set;
            get;
        }
        /// <summary>
        /// 技术等级
        /// </summary>
        public string JLV
        {
            set;
            get;
        }
        /// <summary>
        /// 职务
        /// </summary>
        public string Post
        {
            set;
            get;
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            set;
            get;
        }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator
        {
            set;
            get;
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime
        {
            set;
            get;
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime
        {
            set;
            get;
        }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdatePerson
        {
            set;
            get;
        }
        /// <summary>
        /// 删除标志
        /// </summary>
        public int DelSign
        {
            set;
            get;
        }

        /// <summary>
        /// 师傅类型（0：国家级，1：省级，2：局级）
        /// </summary>
        public string MasterType
        {
            // Stored as text. The documented codes 0, 1 and 2 are not checked anywhere here, so
            // any string, including null, passes through both conversions.
            set;
            get;
        }

        #endregion Model

        /// <summary>
        /// 将DataRow对象转换为模型对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Master, new()
        {
            // Columns are read by name, so their order in the source is free, but each name must
            // exist or the row indexer throws ArgumentException. MasterID, ApplicationID,
            // BornTime, AddTime and DelSign are non-nullable, so DBNull in any of them throws
            // InvalidCastException. JoinTime and UpdateTime are nullable and map DBNull to null.
            var model = new T();
            model.MasterID = row.Field<Guid>("MasterID");
            model.ApplicationID = row.Field<Guid>("ApplicationID");
            model.UserName = row.Field<string>("UserName");
            model.Name = row.Field<string>("Name");
            model.CompanyID = row.Field<string>("CompanyID");
            model.Sex = row.Field<string>("Sex");
            model.BornTime = row.Field<DateTime>("BornTime");
            model.JoinTime = row.Field<DateTime?>("JoinTime");
            model.Degree = row.Field<string>("Degree");
            model.Political = row.Field<string>("Political");
            model.Job = row.Field<string>("Job");
            model.JLV = row.Field<string>("JLV");
            model.Post = row.Field<string>("Post");
            model.Remark = row.Field<string>("Remark");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            // MasterType comes back as null when its column holds DBNull, so a caller comparing it
            // to a code must allow for null.
            model.MasterType = row.Field<string>("MasterType");
            model.DelSign = row.Field<int>("DelSign");
            return model;
        }

        /// <summary>
        /// 将DataTable对象转换为对象集合
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : Master, new()
        {
            // The list is presized to the row count. For 3 rows the loop runs i = 0, 1, 2 and
            // returns three models in table order.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Master
        {
            // A new table is created on each call. JoinTime and UpdateTime get DateTime columns
            // because columns cannot have nullable types, and SetField stores their null values as
            // DBNull.
            var dt = new DataTable();
            dt.Columns.Add("MasterID", typeof(Guid));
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
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("MasterType", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            // A null sequence throws at the foreach, and an empty one yields the 20 columns with
            // no rows.
            foreach (var item in list)
            {
                // Values go into the detached row first, and Rows.Add attaches it. No primary key
                // is defined, so duplicate MasterID values are all kept.
                var row = dt.NewRow();
                row.SetField("MasterID", item.MasterID);
                row.SetField("ApplicationID", item.ApplicationID);
                row.SetField("UserName", item.UserName);
                row.SetField("Name", item.Name);
                row.SetField("CompanyID", item.CompanyID);
                row.SetField("Sex", item.Sex);
                // BornTime is always written as a real date, never as DBNull. An object where it
                // was never set writes DateTime.MinValue.
                row.SetField("BornTime", item.BornTime);
                row.SetField("JoinTime", item.JoinTime);
                row.SetField("Degree", item.Degree);
                row.SetField("Political", item.Political);
                row.SetField("Job", item.Job);
                row.SetField("JLV", item.JLV);
                row.SetField("Post", item.Post);
                row.SetField("Remark", item.Remark);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("MasterType", item.MasterType);
                row.SetField("DelSign", item.DelSign);
                dt.Rows.Add(row);
            }
            return dt;
        }

 

    }
}
