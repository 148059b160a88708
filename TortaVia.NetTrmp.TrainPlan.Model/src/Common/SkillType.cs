/*
 * Maps SkillType, a three-field record of int ID, string Name and int DelSign, to and from DataRow
 * and DataTable. DataTableToArray converts each row through DataRowToModel, and ListToTable writes
 * the same three columns, so a table from ListToTable reads back through DataTableToArray.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Common
{
    /// <summary>
    /// SkillType 实体类
    /// </summary>
    [Serializable]
    public class SkillType
    {
        public SkillType() { }

        #region Property
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public int DelSign { get; set; }

        #endregion Property

        #region DataTableToModel
        /// <summary>
        /// 将一个指定的datarow转换为实体对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : SkillType, new()
        {
            // ID and DelSign are non-nullable ints, so DBNull in either column makes Field<int>
            // throw; a DBNull Name just becomes null.
            var model = new T
            {
                ID = row.Field<int>("ID"),
                Name = row.Field<string>("Name"),
                DelSign = row.Field<int>("DelSign")
            };

            return model;
        }

        /// <summary>
        /// 将一个指定的datatable 转换为实体对象列表
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : SkillType, new()
        {
            // Element n holds row n; an empty table gives a zero-length array.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : SkillType
        {
            // The columns are added before any row because NewRow copies the table's current
            // schema.
            DataTable dtReturned = new DataTable();

            dtReturned.Columns.Add(new DataColumn("ID", typeof(int)));
            dtReturned.Columns.Add(new DataColumn("Name", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("DelSign", typeof(int)));

            // Each model adds one row in list order; a null Name is stored as DBNull.
            foreach (var model in list)
            {
                DataRow dr = dtReturned.NewRow();
                dr.SetField<int>("ID", model.ID);
                dr.SetField<string>("Name", model.Name);
                dr.SetField<int>("DelSign", model.DelSign);
                dtReturned.Rows.Add(dr);
            }
            return dtReturned;
        }
        #endregion DataTableToModel
    }
}
