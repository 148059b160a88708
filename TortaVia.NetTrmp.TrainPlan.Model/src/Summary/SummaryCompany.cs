/*
 * Ties a company, held as a string CompanyId, to an optional SummaryNodeId, together with the
 * shared audit fields. DataRowToModel reads eight named columns from a DataRow, and
 * DataTableToList applies it row by row. ListToTable rebuilds a DataTable with the same eight
 * columns, writing null SummaryNodeId and UpdateTime values as DBNull. A table built by
 * ListToTable therefore converts back to instances with equal property values.
 */
using System;
using System.Data;
namespace TortaVia.NetTrmp.TrainPlan.Model.Summary
{
    /// <summary>
    /// 汇总单位 表实体类
    /// </summary>
	[Serializable]
	public class SummaryCompany
	{   
		/// <summary>
		/// Only objects created in code keep this local timestamp and the Normal delete mark;
		/// loading from a row replaces them.
		/// </summary>
		public SummaryCompany()
		{
            AddTime = DateTime.Now;
            DelSign = (int)Model.Enums.DelSignValue.Normal;
		}
        #region 属性
        /// <summary>
        /// 汇总单位ID
        /// </summary>
        public Guid SummaryCompanyId { get; set; }

        /// <summary>
        ///layerty树状结构id
        /// </summary>
        public Guid? SummaryNodeId { get; set; }

        /// <summary>
        ///单位id
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        ///新增时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        ///新增人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        ///更新时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        ///更新人
        /// </summary>
        public string UpdatePerson { get; set; }

        /// <summary>
        /// 删除标记
        /// </summary>
        public int DelSign { get; set; }
        #endregion
        //表结构更改后相应的更改            
        #region 实体类与DataRow、DataTable、List转换
        /// <summary>
        /// 数据行转换为实体类
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(System.Data.DataRow row) where T : SummaryCompany, new()
        {
			T model = new T();
            model.SummaryCompanyId = row.Field<Guid>("SummaryCompanyId");
            // SummaryNodeId is read as Guid?, so DBNull gives null instead of throwing. The column
            // itself must still exist in the row.
            model.SummaryNodeId = row.Field<Guid?>("SummaryNodeId");
            // CompanyId is a string column, not a Guid, and a DBNull in it comes back as null.
            model.CompanyId = row.Field<String>("CompanyId");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.Creator = row.Field<String>("Creator");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<String>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");

            return model;
        }

        /// <summary>
        /// 数据表转换为实体列表
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(System.Data.DataTable dt) where T : SummaryCompany, new()
        {
			// A null table throws before any row is read, and an empty table gives an empty list.
			System.Collections.Generic.List<T> models = new System.Collections.Generic.List<T>(dt.Rows.Count);
            foreach (System.Data.DataRow row in dt.Rows)
            {
                models.Add(DataRowToModel<T>(row));
            }

            return models;
        }


        /// <summary>
        /// 转换list为数据表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static System.Data.DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : SummaryCompany
        {
            var dt = new System.Data.DataTable();
            dt.Columns.Add("SummaryCompanyId", typeof(Guid));
            // The column type is Guid while the property is Guid?. SetField below bridges the two
            // by storing DBNull for null.
            dt.Columns.Add("SummaryNodeId", typeof(Guid));
            dt.Columns.Add("CompanyId", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            foreach (var item in list)
            {
                var row = dt.NewRow();
                
                row.SetField<Guid>("SummaryCompanyId",item.SummaryCompanyId);
                row.SetField<Guid?>("SummaryNodeId",item.SummaryNodeId);
                row.SetField<string>("CompanyId",item.CompanyId);
                row.SetField<DateTime>("AddTime",item.AddTime);
                row.SetField<string>("Creator",item.Creator);
                row.SetField<DateTime?>("UpdateTime",item.UpdateTime);
                row.SetField<string>("UpdatePerson",item.UpdatePerson);
                row.SetField<int>("DelSign",item.DelSign);
            
                // Each row is attached to the table before the next item is read. No key is
                // defined, so repeated ids are kept as separate rows.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion

    }
}
