/*
 * Keeps one detail record linked to an application through ApplyID and StuID, with company,
 * identity and bookkeeping fields, and converts it to and from DataRows. DataRowToModel reads 13
 * named columns, DataTableToArray applies it to each row in order, and ListToTable writes exactly
 * those 13 columns so its table reads back unchanged. UpdateTime is the only nullable value-type
 * field, so a DBNull in ID, ApplyID, StuID, AddTime or DelSign makes the read throw.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    [Serializable]
    public class StuApplyDetail
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public StuApplyDetail()
        {
            // These defaults serve records built in code. DataRowToModel overwrites both right
            // after new T().
            AddTime = DateTime.Now;
            DelSign = (int)Model.Enums.DelSignValue.Normal;
        }
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { get; set; }

        public String Company { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public String CompanyName { get; set; }

        public String Username { get; set; }

        public String IDCard { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// 申报ID
        /// </summary>
        public Guid ApplyID { get; set; }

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
        /// 学生申请表id
        /// </summary>
        public Guid StuID { get; set; }

        /// <summary>
        /// DataRow转Model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : StuApplyDetail, new()
        {
            // String columns come back as null when they hold DBNull. Guid, DateTime and int
            // targets throw InvalidCastException on DBNull or on a stored type other than the one
            // requested.
            T item = new T();
            item.ID = row.Field<Guid>("ID");
            item.Company = row.Field<String>("Company");
            item.CompanyName = row.Field<String>("CompanyName");
            item.Username = row.Field<String>("Username");
            item.IDCard = row.Field<String>("IDCard");
            item.Name = row.Field<String>("Name");
            item.ApplyID = row.Field<Guid>("ApplyID");
            item.Creator = row.Field<String>("Creator");
            item.AddTime = row.Field<DateTime>("AddTime");
            // UpdateTime is read as DateTime?, so a record that was never modified keeps null here
            // instead of failing.
            item.UpdateTime = row.Field<DateTime?>("UpdateTime");
            item.UpdatePerson = row.Field<String>("UpdatePerson");
            item.DelSign = row.Field<int>("DelSign");
            item.StuID = row.Field<Guid>("StuID");
            return item;
        }

        /// <summary>
        /// DataTable转Model数组
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : StuApplyDetail, new()
        {
            // Sized from Rows.Count, so an empty table returns an empty array. Any failing row
            // aborts the whole conversion.
            T[] ts = new T[dt.Rows.Count];
            for (int i = 0; i < ts.Length; i++)
                ts[i] = DataRowToModel<T>(dt.Rows[i]);
            return ts;
        }

        /// <summary>
        /// List转DataTable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : StuApplyDetail
        {
            // Names and types mirror DataRowToModel, so a table from here can be passed back
            // through DataTableToArray.
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("Company", typeof(string));
            dt.Columns.Add("CompanyName", typeof(string));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("IDCard", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("ApplyID", typeof(Guid));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            // DateTime column for a DateTime? property: DataColumn cannot hold Nullable<T>, and a
            // null UpdateTime is stored as DBNull by SetField.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("StuID", typeof(Guid));

            // An empty list gives a table with columns and no rows. Rows follow the enumeration
            // order of the list.
            foreach (var item in list)
            {
                var row = dt.NewRow();
                row.SetField("ID", item.ID);
                row.SetField("Company", item.Company);
                row.SetField("CompanyName", item.CompanyName);
                row.SetField("Username", item.Username);
                row.SetField("IDCard", item.IDCard);
                row.SetField("Name", item.Name);
                row.SetField("ApplyID", item.ApplyID);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("DelSign", item.DelSign);
                row.SetField("StuID", item.StuID);
                dt.Rows.Add(row);
            }
            return dt;
        }
    }
}
