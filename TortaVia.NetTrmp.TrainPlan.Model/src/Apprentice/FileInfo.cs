/*
 * Holds one attached-file record that is linked to a project by ProjID and ProjType, and converts
 * it to and from ADO.NET data. DataRowToModel copies ten columns of the same names into the
 * properties, and DataTableToList applies it to each row in order. ListToTable builds a new table
 * with the same ten columns, so every property survives a round trip. ProjType is documented as 1
 * or 2, but no conversion here checks it, so any int passes through. The class shares its simple
 * name with System.IO.FileInfo, so a file that imports both namespaces must qualify it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
 
namespace TortaVia.NetTrmp.TrainPlan.Model.Apprentice
{
    /// <summary>
    /// 师带徒/合格资料
    /// </summary>
    [Serializable]
    public class FileInfo
    {
        /// <summary>
        /// This parameterless constructor satisfies the new() constraint of DataRowToModel and
        /// DataTableToList when T is this class.
        /// </summary>
        public FileInfo()
        { }
        #region Model
        public Guid ID
        {
            set;
            get;
        }
        /// <summary>
        /// 师带徒Id/合格资格Id
        /// </summary>
        public Guid ProjID
        {
            set;
            get;
        }

        /// <summary>
        /// 类型（1：师带徒，2：合格资格）
        /// </summary>
        public int ProjType
        {
            set;
            get;
        }

        /// <summary>
        /// 其它表Id
        /// </summary>
        public Guid FileID
        {
            set;
            get;
        }
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName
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
        /// 队列删除标志
        /// </summary>
        public int DelSign
        {
            set;
            get;
        }
        #endregion Model

        /// <summary>
        /// 将DataRow对象转换为模型对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : FileInfo, new()
        {
            // ID, ProjID, ProjType, FileID, AddTime and DelSign are non-nullable, so DBNull in any
            // of them throws InvalidCastException. Only UpdateTime and the string columns accept
            // DBNull, which they turn into null.
            var model = new T();
            model.ID = row.Field<Guid>("ID");
            model.ProjID = row.Field<Guid>("ProjID");
            model.ProjType = row.Field<int>("ProjType");
            model.FileID = row.Field<Guid>("FileID");
            model.FileName = row.Field<string>("FileName");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            return model;
        }

        /// <summary>
        /// 将DataTable对象转换为对象集合
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : FileInfo, new()
        {
            // Rows are converted in index order into a list presized to the row count, and zero
            // rows give an empty list.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : FileInfo
        {
            // UpdateTime gets a plain DateTime column because columns cannot have nullable types,
            // and SetField turns a null UpdateTime into DBNull.
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("ProjID", typeof(Guid));
            dt.Columns.Add("ProjType", typeof(int));
            dt.Columns.Add("FileID", typeof(Guid));
            dt.Columns.Add("FileName", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            // A null sequence throws at the foreach, and an empty one leaves just the ten columns
            // with no rows.
            foreach (var item in list)
            {
                // Each row is filled while detached and then attached by Rows.Add. No key is
                // defined, so repeated ID or FileID values are all kept.
                var row = dt.NewRow();
                row.SetField("ID", item.ID);
                row.SetField("ProjID", item.ProjID);
                row.SetField("ProjType", item.ProjType);
                row.SetField("FileID", item.FileID);
                row.SetField("FileName", item.FileName);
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
