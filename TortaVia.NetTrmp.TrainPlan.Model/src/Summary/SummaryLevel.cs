/*
 * Represents one summary-plan row that links an optional SummaryNodeId, an optional LevelTypeId
 * and an optional AuditTypeId, plus a remark and the shared audit fields. DataRowToModel reads
 * each column by name into a new instance, and DataTableToList does that for every row.
 * ListToTable writes a sequence back to a DataTable using the same names. All three link ids are
 * Guid?, so rows with DBNull in any of them load as null instead of failing.
 */
using System;
using System.Data;
namespace TortaVia.NetTrmp.TrainPlan.Model.Summary
{
    /// <summary>
    /// 汇总方案 表实体类
    /// </summary>
	[Serializable]
	public class SummaryLevel
	{   
		/// <summary>
		/// These defaults apply only to objects built in code; DataRowToModel overwrites AddTime
		/// and DelSign from the row.
		/// </summary>
		public SummaryLevel()
		{
            AddTime = DateTime.Now;
            DelSign = (int)Model.Enums.DelSignValue.Normal;
		}
        #region 属性
        /// <summary>
        /// 汇总方案ID
        /// </summary>
        public Guid SummaryLevelId { get; set; }

        /// <summary>
        ///树形结构ID
        /// </summary>
        public Guid? SummaryNodeId { get; set; }

        /// <summary>
        ///层级类型ID
        /// </summary>
        public Guid? LevelTypeId { get; set; }

        /// <summary>
        ///备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        ///审核类型
        /// </summary>
        public Guid? AuditTypeId { get; set; }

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
        public static T DataRowToModel<T>(System.Data.DataRow row) where T : SummaryLevel, new()
        {
			T model = new T();
            // SummaryLevelId is the one Guid read as non-nullable. DBNull in it, in AddTime or in
            // DelSign throws InvalidCastException.
            model.SummaryLevelId = row.Field<Guid>("SummaryLevelId");
            model.SummaryNodeId = row.Field<Guid?>("SummaryNodeId");
            model.LevelTypeId = row.Field<Guid?>("LevelTypeId");
            model.Remark = row.Field<String>("Remark");
            // AuditTypeId is nullable here, whereas MTC_Association reads its AuditTypeId as a
            // plain Guid.
            model.AuditTypeId = row.Field<Guid?>("AuditTypeId");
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
        public static System.Collections.Generic.List<T> DataTableToList<T>(System.Data.DataTable dt) where T : SummaryLevel, new()
        {
			// Each row goes through DataRowToModel<T>, so the list follows the same column rules.
			// A failing row aborts the whole call.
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
        public static System.Data.DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : SummaryLevel
        {
            var dt = new System.Data.DataTable();
            dt.Columns.Add("SummaryLevelId", typeof(Guid));
            dt.Columns.Add("SummaryNodeId", typeof(Guid));
            // LevelTypeId and AuditTypeId get plain Guid columns. SetField<Guid?> below stores
            // null property values as DBNull.
            dt.Columns.Add("LevelTypeId", typeof(Guid));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("AuditTypeId", typeof(Guid));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            foreach (var item in list)
            {
                var row = dt.NewRow();
                
                row.SetField<Guid>("SummaryLevelId",item.SummaryLevelId);
                row.SetField<Guid?>("SummaryNodeId",item.SummaryNodeId);
                row.SetField<Guid?>("LevelTypeId",item.LevelTypeId);
                row.SetField<string>("Remark",item.Remark);
                row.SetField<Guid?>("AuditTypeId",item.AuditTypeId);
                row.SetField<DateTime>("AddTime",item.AddTime);
                row.SetField<string>("Creator",item.Creator);
                row.SetField<DateTime?>("UpdateTime",item.UpdateTime);
                row.SetField<string>("UpdatePerson",item.UpdatePerson);
                row.SetField<int>("DelSign",item.DelSign);
            
                dt.Rows.Add(row);
            }
            // Returns a standalone ten-column table; an empty sequence yields only the schema.
            return dt;
        }
        #endregion

    }
}
