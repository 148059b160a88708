/*
 * Holds one training plan record tied to a plan detail: company, period text, headcount, place,
 * content, budget and review state. It maps that record between ADO.NET rows and typed objects.
 * DataRowToModel reads the fourteen own columns plus three base-class members, and DataTableToList
 * applies it to each row in order. ListToTable builds a fresh seventeen-column table with the same
 * names, so it can be read back. MessageTypeId is set once, at type initialization, to this
 * class's full type name, and VueViewData creates a new anonymous object carrying ProgrammeId on
 * each access.
 */
using System.Data;
using TortaVia.NetTrmp.Audit.Model;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew
{
    ///<summary>	
    ///培训方案表实体
    ///</summary>	
    [Serializable()]
    public class TrainOutProgramme : CustomerForm.Model.CustomerFormBase, IAuditBase
    {
        #region 默认构造函数
        /// <summary>
        /// Parameterless constructor needed by the new() constraint on DataRowToModel and
        /// DataTableToList.
        /// </summary>
        public TrainOutProgramme ()
        {
        }
        #endregion

		#region 公共参数定义
        ///<summary>	
        ///培训方案主键
        ///</summary>	
        public Guid ProgrammeId{get;set;}

        ///<summary>	
        ///计划明细编号（关联计划编号）
        ///</summary>	
        public Guid PlanDetailId{get;set;}

        ///<summary>	
        ///培训单位
        ///</summary>	
        public string Company{get;set;}

        ///<summary>	
        ///致效期间（开始时间和结束时间拼接）
        ///</summary>	
        public string PlanTime{get;set;}

        ///<summary>	
        ///培训方案-人数
        ///</summary>	
        public int? PeopleCount{get;set;}

        ///<summary>	
        ///培训方案-地点
        ///</summary>	
        public string Place{get;set;}

        ///<summary>	
        ///培训方案-内容
        ///</summary>	
        public string Content{get;set;}

        ///<summary>	
        ///费用预算（培训方案）
        ///</summary>	
        public decimal CostBudgeting{get;set;}

        ///<summary>	
        ///培训方案审核
        ///</summary>	
        public int AuditState{get;set;}

        ///<summary>	
        ///创建者
        ///</summary>	
        public string Creator{get;set;}

        ///<summary>	
        ///创建时间
        ///</summary>	
        public DateTime AddTime{get;set;}

        ///<summary>	
        ///修改者
        ///</summary>	
        public string UpdatePerson{get;set;}

        ///<summary>	
        ///修改时间
        ///</summary>	
        public DateTime? UpdateTime{get;set;}

        ///<summary>	
        ///是否删除标识（0正常、1已删除,默认0）
        ///</summary>	
        public int DelSign{get;set;}

        #endregion

        #region IVueView 成员
        /// <summary>
        ///	模块对应的VUE文件
        /// </summary>
        public string View => "/trainplan/trainOutNew/add/view.vue";

        /// <summary>
        /// VUE查看页面对应的参数对象
        /// </summary>
        public object VueViewData => new
        {
            ProgrammeId = this.ProgrammeId, // 注意：流程会使用此字段
        };

        /// <summary>
        /// 流程业务对象声明
        /// </summary>
        public static string MessageTypeId { get; } = typeof(TrainOutProgramme).FullName;
        #endregion
        #region IMobileView 成员
        /// <summary>
        /// 预警Url访问地址
        /// </summary>
        public string WarningUrl => "";
        #endregion

        #region DataRow转化为Model
        /// <summary>
        /// Values are read by column name with Field. PeopleCount, UpdateTime and the strings turn
        /// DBNull into null. ProgrammeId, PlanDetailId, CostBudgeting, AuditState, AddTime and
        /// DelSign are non-nullable, so DBNull in any of them throws InvalidCastException. A
        /// missing column throws ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOutProgramme, new()
        {
            // new T() lets derived types reuse this mapping and receive their own type.
            T model = new T ();  
												
			model.ProgrammeId = row.Field<Guid>("ProgrammeId");
			model.PlanDetailId = row.Field<Guid>("PlanDetailId");
			model.Company = row.Field<string>("Company");
			// PlanTime is kept as text exactly as the column holds it; nothing here splits or
			// parses it into dates.
			model.PlanTime = row.Field<string>("PlanTime");
			// PeopleCount is nullable, so a plan without a headcount reads as null instead of
			// failing.
			model.PeopleCount = row.Field<int?>("PeopleCount");
			model.Place = row.Field<string>("Place");
			model.Content = row.Field<string>("Content");
			model.CostBudgeting = row.Field<decimal>("CostBudgeting");
			model.AuditState = row.Field<int>("AuditState");
			model.Creator = row.Field<string>("Creator");
			model.AddTime = row.Field<DateTime>("AddTime");
			model.UpdatePerson = row.Field<string>("UpdatePerson");
			model.UpdateTime = row.Field<DateTime?>("UpdateTime");
			model.DelSign = row.Field<int>("DelSign");

            // These three members come from CustomerFormBase and must be present as columns in the
            // row. ViewFormId and EditFormId are non-nullable Guid reads, so DBNull in either
            // throws.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
            return model;																																																												
        }
        #endregion
        #region 数据类型转化
        /// <summary>
        /// Presizes the list and keeps row order. An empty table gives an empty list, and one
        /// rejected row stops the whole conversion.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)where T : TrainOutProgramme, new()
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
        public static DataTable ListToTable<T>(IEnumerable<T> list)where T : TrainOutProgramme
        {
            // A new unnamed table is created on each call and owned by the caller.
            DataTable dt = new DataTable();
			
			dt.Columns.Add("ProgrammeId", typeof(Guid));
			dt.Columns.Add("PlanDetailId", typeof(Guid));
			dt.Columns.Add("Company", typeof(string));
			dt.Columns.Add("PlanTime", typeof(string));
			// PeopleCount and UpdateTime are nullable properties in columns typed without
			// nullability. A null value becomes DBNull through SetField, and the columns accept it
			// by default.
			dt.Columns.Add("PeopleCount", typeof(int));
			dt.Columns.Add("Place", typeof(string));
			dt.Columns.Add("Content", typeof(string));
			dt.Columns.Add("CostBudgeting", typeof(decimal));
			dt.Columns.Add("AuditState", typeof(int));
			dt.Columns.Add("Creator", typeof(string));
			dt.Columns.Add("AddTime", typeof(DateTime));
			dt.Columns.Add("UpdatePerson", typeof(string));
			dt.Columns.Add("UpdateTime", typeof(DateTime));
			dt.Columns.Add("DelSign", typeof(int));
			// Including the base-class form ids and ExtendData lets them survive a ListToTable
			// then DataTableToList round trip.
			dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));

			// Rows follow the enumeration order of list. An empty sequence returns the seventeen
			// columns with no rows.
			foreach (var model in list)
			{
                DataRow row = dt.NewRow();
				
				row.SetField<Guid>("ProgrammeId", model.ProgrammeId);
				row.SetField<Guid>("PlanDetailId", model.PlanDetailId);
				row.SetField<string>("Company", model.Company);
				row.SetField<string>("PlanTime", model.PlanTime);
				row.SetField<int?>("PeopleCount", model.PeopleCount);
				row.SetField<string>("Place", model.Place);
				row.SetField<string>("Content", model.Content);
				row.SetField<decimal>("CostBudgeting", model.CostBudgeting);
				row.SetField<int>("AuditState", model.AuditState);
				row.SetField<string>("Creator", model.Creator);
				row.SetField<DateTime>("AddTime", model.AddTime);
				row.SetField<string>("UpdatePerson", model.UpdatePerson);
				row.SetField<DateTime?>("UpdateTime", model.UpdateTime);
				row.SetField<int>("DelSign", model.DelSign);
                row.SetField<Guid>("ViewFormId", model.ViewFormId);
                row.SetField<Guid>("EditFormId", model.EditFormId);
                row.SetField<string>("ExtendData", model.ExtendData);
				
                // The row from NewRow only joins the table here; skipping this step would leave it
                // out of the result.
                dt.Rows.Add(row);

			}

			return dt;
																																																										
        }
        #endregion

    }
}
