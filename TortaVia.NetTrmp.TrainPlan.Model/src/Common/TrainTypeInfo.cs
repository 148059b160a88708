/*
 * Describes a train type record that also carries custom form data and exposes fixed view details.
 * The DataRow and DataTable methods map its own properties plus ExtendData, ViewFormId and
 * EditFormId, all under columns named like the properties, so ListToTable output reads back
 * through DataTableToArray. View and VueViewData are computed on each read from GetUrl and
 * GetViewData, and WarningUrl is always empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.Common
{
    /// <summary>
    /// TrainTypeInfo 实体类
    /// </summary>
    [Serializable]
    public class TrainTypeInfo : CustomerFormBase, IAuditBase
    {
        public TrainTypeInfo() { }

        #region Property
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 列车类型
        /// </summary>
        public string TrainType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? AddDate { get; set; }

        /// <summary>
        /// 删除 0否 -1是
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// Nullable, so a DBNull Year column reads back as null and a null Year is written as
        /// DBNull.
        /// </summary>
        public int? Year { get; set; }

        #endregion Property

        #region DataTableToModel
        /// <summary>
        /// 将一个指定的datarow转换为实体对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainTypeInfo, new()
        {
            // Besides the class's own fields this sets ExtendData, ViewFormId and EditFormId,
            // which come from the base class. ViewFormId and EditFormId are read with Field<Guid>,
            // so DBNull in either makes the call throw, as it does for ID and DelSign.
            var model = new T
            {
                ID = row.Field<Guid>("ID"),
                TrainType = row.Field<string>("TrainType"),
                Remark = row.Field<string>("Remark"),
                Creator = row.Field<string>("Creator"),
                AddDate = row.Field<DateTime?>("AddDate"),
                DelSign = row.Field<int>("DelSign"),
                ExtendData = row.Field<string>("ExtendData"),
                Year = row.Field<int?>("Year"),
                ViewFormId = row.Field<Guid>("ViewFormId"),
                EditFormId = row.Field<Guid>("EditFormId"),
            };

            return model;
        }

        /// <summary>
        /// 将一个指定的datatable 转换为实体对象列表
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : TrainTypeInfo, new()
        {
            // One element per row, in row order; zero rows give an empty array.
            var modelArray = new T[dt.Rows.Count];
            for (int n = 0; n < modelArray.Length; n++)
            {
                modelArray[n] = DataRowToModel<T>(dt.Rows[n]);
            }

            return modelArray;
        }

        /// <summary>
        /// 将实体对象列表转换为一个指定的datatable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainTypeInfo
        {
            DataTable dtReturned = new DataTable();

            dtReturned.Columns.Add(new DataColumn("ID", typeof(Guid)));
            dtReturned.Columns.Add(new DataColumn("TrainType", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("Remark", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("Creator", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("AddDate", typeof(DateTime)));
            dtReturned.Columns.Add(new DataColumn("DelSign", typeof(int)));
            dtReturned.Columns.Add(new DataColumn("ExtendData", typeof(string)));
            // The Year and AddDate columns are plain int and DateTime because DataColumn does not
            // accept nullable types; SetField turns null into DBNull.
            dtReturned.Columns.Add(new DataColumn("Year", typeof(int)));
            dtReturned.Columns.Add(new DataColumn("ViewFormId", typeof(Guid)));
            dtReturned.Columns.Add(new DataColumn("EditFormId", typeof(Guid)));
            foreach (var model in list)
            {
                DataRow dr = dtReturned.NewRow();

                dr.SetField<Guid>("ID", model.ID);
                dr.SetField<string>("TrainType", model.TrainType);
                dr.SetField<string>("Remark", model.Remark);
                dr.SetField<string>("Creator", model.Creator);
                dr.SetField<DateTime?>("AddDate", model.AddDate);
                dr.SetField<int>("DelSign", model.DelSign);
                dr.SetField<string>("ExtendData", model.ExtendData);
                dr.SetField<int?>("Year", model.Year);
                dr.SetField<Guid>("ViewFormId", model.ViewFormId);
                dr.SetField<Guid>("EditFormId", model.EditFormId);
                dtReturned.Rows.Add(dr);
            }
            return dtReturned;
        }
        #endregion DataTableToModel

        /// <summary>
        /// Each read calls GetUrl, so this always matches what GetUrl returns.
        /// </summary>
        public string View { get => GetUrl(); }

        public object VueViewData { get => GetViewData(); }
        /// <summary>
        /// Always the empty string; it has no backing field or setter.
        /// </summary>
        public string WarningUrl { get => ""; }

        public string GetUrl()
        {
            return "/trainplan/trainType/add.vue";
        }

        public object GetViewData()
        {
            // A new anonymous object is built on every call, pairing the constant type value 1
            // with this record's current ID, so changing ID changes later results.
            return new
            {
                type = 1,
                id = ID
            };
        }
    }
}
