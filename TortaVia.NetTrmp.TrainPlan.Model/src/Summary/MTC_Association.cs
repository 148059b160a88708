/*
 * Links a level type, a module (by both its Guid id and its integer code), a company-type string,
 * a SpecialCompanyId string and an audit type in one association row. The row also carries a
 * summary flag and the shared audit fields. DataRowToModel copies each named column of a DataRow
 * into a new instance, and DataTableToList repeats that for every row. ListToTable produces a
 * DataTable whose thirteen columns mirror those reads. Unlike SummaryLevel, the level, module and
 * audit ids here are non-nullable, so rows must supply all of them.
 */
using System;
using System.Data;
namespace TortaVia.NetTrmp.TrainPlan.Model.Summary
{
    /// <summary>
    /// MTC_Association 表实体类
    /// </summary>
	[Serializable]
	public class MTC_Association
	{   
		/// <summary>
		/// As in the other entities here, only objects created in code keep these defaults.
		/// DataRowToModel replaces both from the row.
		/// </summary>
		public MTC_Association()
		{
            AddTime = DateTime.Now;
            DelSign = (int)Model.Enums.DelSignValue.Normal;
		}
        #region 属性
        /// <summary>
        /// 模块类型，层级类型，单位类型的关联表ID
        /// </summary>
        public Guid MTCAssociationId { get; set; }

        /// <summary>
        ///层级类型ID
        /// </summary>
        public Guid LevelTypeId { get; set; }

        /// <summary>
        ///模块类型ID
        /// </summary>
        public Guid MoudleId { get; set; }

        /// <summary>
        ///模块类型
        /// </summary>
        public int MoudleCode { get; set; }

        /// <summary>
        ///单位类型
        /// </summary>
        public string CompanyType { get; set; }

        /// <summary>
        ///特定单位
        /// </summary>
        public string SpecialCompanyId { get; set; }

        /// <summary>
        ///审核类型
        /// </summary>
        public Guid AuditTypeId { get; set; }

        /// <summary>
        ///是否汇总方案
        /// </summary>
        public int IsSummary { get; set; }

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
        public static T DataRowToModel<T>(System.Data.DataRow row) where T : MTC_Association, new()
        {
			// Every Guid and int column here is read as a non-nullable value, so DBNull in any of
			// them, or in AddTime, throws InvalidCastException. Only the string columns and
			// UpdateTime may be null.
			T model = new T();
            model.MTCAssociationId = row.Field<Guid>("MTCAssociationId");
            model.LevelTypeId = row.Field<Guid>("LevelTypeId");
            model.MoudleId = row.Field<Guid>("MoudleId");
            model.MoudleCode = row.Field<Int32>("MoudleCode");
            // CompanyType is read as a string from the row, not as a CompanyType entity.
            // SpecialCompanyId is also text rather than a Guid.
            model.CompanyType = row.Field<String>("CompanyType");
            model.SpecialCompanyId = row.Field<String>("SpecialCompanyId");
            model.AuditTypeId = row.Field<Guid>("AuditTypeId");
            // IsSummary is an int that the code only copies; it assigns no meaning to particular
            // values.
            model.IsSummary = row.Field<Int32>("IsSummary");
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
        public static System.Collections.Generic.List<T> DataTableToList<T>(System.Data.DataTable dt) where T : MTC_Association, new()
        {
			// Each row is delegated to DataRowToModel<T>, so any row that fails a read stops the
			// whole conversion and no partial list is returned.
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
        public static System.Data.DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : MTC_Association
        {
            var dt = new System.Data.DataTable();
            dt.Columns.Add("MTCAssociationId", typeof(Guid));
            dt.Columns.Add("LevelTypeId", typeof(Guid));
            dt.Columns.Add("MoudleId", typeof(Guid));
            dt.Columns.Add("MoudleCode", typeof(int));
            dt.Columns.Add("CompanyType", typeof(string));
            dt.Columns.Add("SpecialCompanyId", typeof(string));
            dt.Columns.Add("AuditTypeId", typeof(Guid));
            dt.Columns.Add("IsSummary", typeof(int));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            // Rows are added in the sequence's order. SetField writes each value under the same
            // column name that DataRowToModel reads, which keeps the two directions symmetric.
            foreach (var item in list)
            {
                var row = dt.NewRow();
                
                row.SetField<Guid>("MTCAssociationId",item.MTCAssociationId);
                row.SetField<Guid>("LevelTypeId",item.LevelTypeId);
                row.SetField<Guid>("MoudleId",item.MoudleId);
                row.SetField<int>("MoudleCode",item.MoudleCode);
                row.SetField<string>("CompanyType",item.CompanyType);
                row.SetField<string>("SpecialCompanyId",item.SpecialCompanyId);
                row.SetField<Guid>("AuditTypeId",item.AuditTypeId);
                row.SetField<int>("IsSummary",item.IsSummary);
                row.SetField<DateTime>("AddTime",item.AddTime);
                row.SetField<string>("Creator",item.Creator);
                // A null UpdateTime becomes DBNull. The Guid and int properties have no null case
                // and are always written as values.
                row.SetField<DateTime?>("UpdateTime",item.UpdateTime);
                row.SetField<string>("UpdatePerson",item.UpdatePerson);
                row.SetField<int>("DelSign",item.DelSign);
            
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion

    }
}
