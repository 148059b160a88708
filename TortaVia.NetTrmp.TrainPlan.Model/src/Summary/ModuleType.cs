/*
 * Represents one module-type row: a Guid id, an integer code, a name, a remark, an
 * IsNeedCompanyType flag and the shared audit fields. The same MoudleId and MoudleCode column
 * names also appear on MTC_Association. DataTableToList turns each DataRow into an instance
 * through DataRowToModel. ListToTable writes instances back to a new DataTable using the same ten
 * column names.
 */
using System;
using System.Data;
namespace TortaVia.NetTrmp.TrainPlan.Model.Summary
{
    /// <summary>
    /// 模块类型 表实体类
    /// </summary>
	[Serializable]
	public class ModuleType
	{   
		/// <summary>
		/// New objects start with IsNeedCompanyType at 0, the local current time and the Normal
		/// delete mark. None of these survive DataRowToModel, which assigns every property from the
		/// row.
		/// </summary>
		public ModuleType()
		{
            IsNeedCompanyType = 0;
            AddTime = DateTime.Now;
            DelSign = (int)Model.Enums.DelSignValue.Normal;
		}
        #region 属性
        /// <summary>
        /// 模块ID
        /// </summary>
        public Guid MoudleId { get; set; }

        /// <summary>
        ///模块编码
        /// </summary>
        public int MoudleCode { get; set; }

        /// <summary>
        ///模块名称
        /// </summary>
        public string MoudleName { get; set; }

        /// <summary>
        ///备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        ///是否需要单位类型
        /// </summary>
        public int IsNeedCompanyType { get; set; }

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
        public static T DataRowToModel<T>(System.Data.DataRow row) where T : ModuleType, new()
        {
			T model = new T();
            model.MoudleId = row.Field<Guid>("MoudleId");
            model.MoudleCode = row.Field<Int32>("MoudleCode");
            model.MoudleName = row.Field<String>("MoudleName");
            model.Remark = row.Field<String>("Remark");
            // IsNeedCompanyType must be a non-null Int32 column. A DBNull, or a value stored as
            // another integer type, throws here.
            model.IsNeedCompanyType = row.Field<Int32>("IsNeedCompanyType");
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
        public static System.Collections.Generic.List<T> DataTableToList<T>(System.Data.DataTable dt) where T : ModuleType, new()
        {
			// The list is preallocated for dt.Rows.Count entries and holds one instance per row,
			// in the same order.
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
        public static System.Data.DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : ModuleType
        {
            var dt = new System.Data.DataTable();
            dt.Columns.Add("MoudleId", typeof(Guid));
            dt.Columns.Add("MoudleCode", typeof(int));
            dt.Columns.Add("MoudleName", typeof(string));
            dt.Columns.Add("Remark", typeof(string));
            // The column types here match the generic types used with Field, for example int for
            // IsNeedCompanyType. This lets a table from ListToTable read back without cast errors.
            dt.Columns.Add("IsNeedCompanyType", typeof(int));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            foreach (var item in list)
            {
                var row = dt.NewRow();
                
                row.SetField<Guid>("MoudleId",item.MoudleId);
                row.SetField<int>("MoudleCode",item.MoudleCode);
                row.SetField<string>("MoudleName",item.MoudleName);
                row.SetField<string>("Remark",item.Remark);
                row.SetField<int>("IsNeedCompanyType",item.IsNeedCompanyType);
                row.SetField<DateTime>("AddTime",item.AddTime);
                row.SetField<string>("Creator",item.Creator);
                // A null UpdateTime is written as DBNull into the DateTime column.
                row.SetField<DateTime?>("UpdateTime",item.UpdateTime);
                row.SetField<string>("UpdatePerson",item.UpdatePerson);
                row.SetField<int>("DelSign",item.DelSign);
            
                dt.Rows.Add(row);
            }
            // An empty input sequence still returns the full ten-column schema with zero rows.
            return dt;
        }
        #endregion

    }
}
