/*
 * Converts a review-result record between ADO.NET rows and a typed object, and gives the front end
 * the view page and its parameters. DataRowToModel reads one DataRow by column name.
 * DataTableToList runs it over every row in order. ListToTable goes the other way: it builds a
 * fresh table with the same eight column names, so its output can be fed back through
 * DataTableToList. The generic constraint lets a derived type reuse these mappers and get back
 * instances of its own type.
 */
using System.Data;
using TortaVia.NetTrmp.Audit.Model;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOut
{
    ///<summary>	
    ///考核结果实体
    ///</summary>	
    [Serializable()]
    public class TrainOutWholeResult : CustomerForm.Model.CustomerFormBase, IAuditBase
    {
        #region 默认构造函数
        /// <summary>
        /// Parameterless constructor required by the new() constraint that DataRowToModel and
        /// DataTableToList use to create instances.
        /// </summary>
        public TrainOutWholeResult ()
        {
        }
        #endregion

		#region 公共参数定义
        ///<summary>	
        ///总结ID
        ///</summary>	
        public Guid WholeResultId{get;set;}

        ///<summary>	
        ///培训外出申请表ID
        ///</summary>	
        public Guid TrainOutId{get;set;}

        ///<summary>	
        ///审核的状态（1待评审 2已评审 3退回）
        ///</summary>	
        public int AuditState{get;set;}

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
        ///删除标示0 正常1 已删除 默认0
        ///</summary>	
        public int DelSign{get;set;}

        #endregion

        #region DataRow转化为Model
        /// <summary>
        /// Each value is read with the Field extension. A DBNull in WholeResultId, TrainOutId,
        /// AuditState, AddTime or DelSign throws InvalidCastException because those types are
        /// non-nullable. UpdateTime and the string columns come back as null instead. A column name
        /// missing from the row throws ArgumentException. Members of the base class are not read
        /// from the row.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOutWholeResult, new()
        {
            T model = new T ();  
												
			model.WholeResultId = row.Field<Guid>("WholeResultId");
			model.TrainOutId = row.Field<Guid>("TrainOutId");
			model.AuditState = row.Field<int>("AuditState");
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
        /// The list is sized to the row count up front and keeps row order. An empty table gives an
        /// empty list, and one row that DataRowToModel rejects stops the whole conversion.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)where T : TrainOutWholeResult, new()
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
        public static DataTable ListToTable<T>(IEnumerable<T> list)where T : TrainOutWholeResult
        {
            // A new unnamed table is built on every call, so the caller owns it and later changes
            // to the models do not reach it.
            DataTable dt = new DataTable();
			
			dt.Columns.Add("WholeResultId", typeof(Guid));
			dt.Columns.Add("TrainOutId", typeof(Guid));
			dt.Columns.Add("AuditState", typeof(int));
			dt.Columns.Add("Creator", typeof(string));
			dt.Columns.Add("AddTime", typeof(DateTime));
			dt.Columns.Add("UpdatePerson", typeof(string));
			// The UpdateTime column is typed as plain DateTime. A null UpdateTime still fits
			// because SetField with DateTime? writes DBNull for null, and new columns accept
			// DBNull by default.
			dt.Columns.Add("UpdateTime", typeof(DateTime));
			dt.Columns.Add("DelSign", typeof(int));

			// An empty sequence yields a table with all eight columns and no rows. Rows follow the
			// enumeration order of list.
			foreach (var model in list)
			{
                DataRow row = dt.NewRow();
				
				row.SetField<Guid>("WholeResultId", model.WholeResultId);
				row.SetField<Guid>("TrainOutId", model.TrainOutId);
				row.SetField<int>("AuditState", model.AuditState);
				row.SetField<string>("Creator", model.Creator);
				row.SetField<DateTime>("AddTime", model.AddTime);
				row.SetField<string>("UpdatePerson", model.UpdatePerson);
				row.SetField<DateTime?>("UpdateTime", model.UpdateTime);
				row.SetField<int>("DelSign", model.DelSign);
				
                // NewRow only creates a row with the table's schema; it is not part of the table
                // until this Add.
                dt.Rows.Add(row);

			}

			return dt;
																																																										
        }
        #endregion

        #region IVueView 成员
        /// <summary>
        ///	模块对应的VUE文件
        /// </summary>
        public string View => "/trainplan/trainOut/graduation/wholeResult/multipleOutView.vue";

        /// <summary>
        /// VUE查看页面对应的参数对象
        /// </summary>
        public object VueViewData => new
        {
            wholeResultId = this.WholeResultId, // 注意：流程会使用此字段
            formId = this.TrainOutId,  // 注意：流程会使用此字段
        };
        #endregion

        #region IMobileView 成员
        /// <summary>
        /// 预警Url访问地址
        /// </summary>
        public string WarningUrl => "";
        #endregion
    }
}
