/*
 * Holds one budget line tied to an employee outing record through TrainOutEmpInfoId, and converts
 * it to and from DataRow and DataTable form. DataRowToModel reads one row by column name, and
 * DataTableToList maps every row in order. ListToTable builds a fresh nine-column table with the
 * same names, so its result can be read back with DataTableToList. The class has no base type, so
 * these nine properties are its whole state.
 */
using System.Data;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew
{
    ///<summary>	
    ///费用预算表实体
    ///</summary>	
    [Serializable()]
    public class TrainOutCostNew
    {
        #region 默认构造函数
        /// <summary>
        /// Parameterless constructor needed to satisfy the new() constraint on DataRowToModel and
        /// DataTableToList.
        /// </summary>
        public TrainOutCostNew ()
        {
        }
        #endregion

		#region 公共参数定义
        ///<summary>	
        ///费用预算编号
        ///</summary>	
        public Guid TrainOutCostId{get;set;}

        ///<summary>	
        ///员工外出基本信息编号
        ///</summary>	
        public Guid TrainOutEmpInfoId{get;set;}

        ///<summary>	
        ///费用类型
        ///</summary>	
        public Guid? CostTypeId{get;set;}

        ///<summary>	
        ///费用预算
        ///</summary>	
        public decimal? Cost{get;set;}

        ///<summary>	
        ///创建人员姓名
        ///</summary>	
        public string Creator{get;set;}

        ///<summary>	
        ///添加时间
        ///</summary>	
        public DateTime AddTime{get;set;}

        ///<summary>	
        ///修改人
        ///</summary>	
        public string UpdatePerson{get;set;}

        ///<summary>	
        ///修改时间
        ///</summary>	
        public DateTime? UpdateTime{get;set;}

        ///<summary>	
        ///删除标识 0 正常 1 已删除 默认0
        ///</summary>	
        public int DelSign{get;set;}

        #endregion

        #region DataRow转化为Model
        /// <summary>
        /// CostTypeId and Cost are read as nullable, so DBNull becomes null. The other Guid,
        /// DateTime and int columns must hold values, because Field throws InvalidCastException on
        /// DBNull for a non-nullable type. A missing column throws ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOutCostNew, new()
        {
            T model = new T ();  
												
			model.TrainOutCostId = row.Field<Guid>("TrainOutCostId");
			model.TrainOutEmpInfoId = row.Field<Guid>("TrainOutEmpInfoId");
			model.CostTypeId = row.Field<Guid?>("CostTypeId");
			model.Cost = row.Field<decimal?>("Cost");
			model.Creator = row.Field<string>("Creator");
			model.AddTime = row.Field<DateTime>("AddTime");
			model.UpdatePerson = row.Field<string>("UpdatePerson");
			model.UpdateTime = row.Field<DateTime?>("UpdateTime");
			model.DelSign = row.Field<int>("DelSign");
			return model;																																																												
        }
        #endregion
        #region 数据类型转化
        /// <summary>
        /// Each row goes through DataRowToModel, so one row with DBNull in a required column aborts
        /// the whole conversion. An empty table returns an empty list.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)where T : TrainOutCostNew, new()
        {
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }
        #endregion
        #region List转table
        public static DataTable ListToTable<T>(IEnumerable<T> list)where T : TrainOutCostNew
        {
            // A new unnamed table is created per call and belongs to the caller.
            DataTable dt = new DataTable();
			
			dt.Columns.Add("TrainOutCostId", typeof(Guid));
			dt.Columns.Add("TrainOutEmpInfoId", typeof(Guid));
			// CostTypeId and Cost are nullable properties held in columns typed as Guid and
			// decimal. A null value is stored as DBNull by SetField below, and the columns accept
			// it by default. Example: a model with Cost null writes DBNull here and reads back as
			// null through DataRowToModel.
			dt.Columns.Add("CostTypeId", typeof(Guid));
			dt.Columns.Add("Cost", typeof(decimal));
			dt.Columns.Add("Creator", typeof(string));
			dt.Columns.Add("AddTime", typeof(DateTime));
			dt.Columns.Add("UpdatePerson", typeof(string));
			dt.Columns.Add("UpdateTime", typeof(DateTime));
			dt.Columns.Add("DelSign", typeof(int));

			// Rows are added in the enumeration order of list. An empty sequence leaves a table
			// with nine columns and zero rows, and a null element throws NullReferenceException
			// when its properties are read.
			foreach (var model in list)
			{
                DataRow row = dt.NewRow();
				
				row.SetField<Guid>("TrainOutCostId", model.TrainOutCostId);
				row.SetField<Guid>("TrainOutEmpInfoId", model.TrainOutEmpInfoId);
				row.SetField<Guid?>("CostTypeId", model.CostTypeId);
				row.SetField<decimal?>("Cost", model.Cost);
				row.SetField<string>("Creator", model.Creator);
				row.SetField<DateTime>("AddTime", model.AddTime);
				row.SetField<string>("UpdatePerson", model.UpdatePerson);
				row.SetField<DateTime?>("UpdateTime", model.UpdateTime);
				row.SetField<int>("DelSign", model.DelSign);
				
                // The row built by NewRow stays detached until this Add puts it in the table.
                dt.Rows.Add(row);

			}

			return dt;
																																																										
        }
        #endregion

    }
}
