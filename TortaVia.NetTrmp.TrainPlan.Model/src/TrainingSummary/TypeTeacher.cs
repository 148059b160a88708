/*
 * Holds one link record between a plan type and a teacher, with the teacher's id and name, a sort
 * number and a year. It converts such records to and from DataTable rows. DataRowToModel reads
 * eleven named columns into a new instance, DataTableToList does so for every row in index order,
 * and ListToTable writes the same eleven columns, one row per record. The class has no base class,
 * so no form fields are mapped.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary
{
	/// <summary>  
    /// 类型和老师关联表
	/// </summary>
	[Serializable]
	public class TypeTeacher
	{
	
                /// <summary>  
                /// 主键
                /// </summary>
				public Guid TypeTeacherId { get; set; }
				/// <summary> 
				/// 计划类型主键
				/// </summary>
				public Guid PlanTypeId { get; set; }
				/// <summary>
				/// 人员ID
				/// </summary>
				public string TeacherId { get; set; }
				/// <summary> 
				/// 人员姓名
				/// </summary>
				public string TeacherName { get; set; }
				/// <summary>
				/// 排序
				/// </summary>
				public int OrderNum { get; set; }
				/// <summary>
				/// 年度信息
				/// </summary>
				public int YearInfo { get; set; }
				/// <summary> 
				/// 创建人
				/// </summary>
				public string Creator { get; set; }
				/// <summary>
				///  创建时间
				/// </summary>
				public DateTime AddTime { get; set; }
				/// <summary> 
				/// 最后操作人
				/// </summary>
				public string UpdatePerson { get; set; }
				/// <summary>
				///最后操作时间
				/// </summary>
				public DateTime? UpdateTime { get; set; }
				/// <summary>
				/// 删除标识
				/// </summary>
				public int DelSign { get; set; }
						 
		#region 工具类方法
       
        /// <summary>
        /// DataRow转化对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param                                                      >
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : TypeTeacher, new()
        {
            // Here PlanTypeId is a non-nullable Guid, unlike in Plan, so a row with DBNull in that
            // column throws InvalidCastException. TeacherId is a string and comes back null for
            // DBNull, as do TeacherName, Creator and UpdatePerson.
            var model = new T
            {		
				TypeTeacherId = row.Field<Guid>("TypeTeacherId"),								
				PlanTypeId = row.Field<Guid>("PlanTypeId"),								
				TeacherId = row.Field<string>("TeacherId"),								
				TeacherName = row.Field<string>("TeacherName"),								
				OrderNum = row.Field<int>("OrderNum"),								
				YearInfo = row.Field<int>("YearInfo"),								
				Creator = row.Field<string>("Creator"),								
				AddTime = row.Field<DateTime>("AddTime"),								
				UpdatePerson = row.Field<string>("UpdatePerson"),								
				UpdateTime = row.Field<DateTime?>("UpdateTime"),								
				DelSign = row.Field<int>("DelSign")								
				};
			return model;
		}

        /// <summary>
        /// DataTable去除对象集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param                                            >
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TypeTeacher, new()
        {
            // An empty table gives an empty list; a null table throws NullReferenceException when
            // dt.Rows is read.
            var modelList = new List<T>(dt.Rows.Count);
            for (var n = 0; n < dt.Rows.Count; n++)
            {
                // Each row is converted separately, so one row that fails throws and discards the
                // list built so far.
                modelList.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return modelList;
        }


	
        /// <summary>
        /// 根据List批量生成DataTable,所有字段
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TypeTeacher
        {
			DataTable table = new DataTable();															
			table.Columns.Add("TypeTeacherId", typeof(Guid));													
			// PlanTypeId is Guid in both model and column, so every row written here has a value
			// in this column.
			table.Columns.Add("PlanTypeId", typeof(Guid));													
			table.Columns.Add("TeacherId", typeof(string));													
			table.Columns.Add("TeacherName", typeof(string));													
			table.Columns.Add("OrderNum", typeof(int));													
			table.Columns.Add("YearInfo", typeof(int));													
			table.Columns.Add("Creator", typeof(string));													
			table.Columns.Add("AddTime", typeof(DateTime));													
			table.Columns.Add("UpdatePerson", typeof(string));													
			table.Columns.Add("UpdateTime", typeof(DateTime));													
			table.Columns.Add("DelSign", typeof(int));													
			// Records are written in enumeration order; repeated TypeTeacherId values or repeated
			// teacher links are not filtered out.
			foreach (T model in list)
			{
				var row = table.NewRow();																
				row.SetField("TypeTeacherId", model.TypeTeacherId);																
				row.SetField("PlanTypeId", model.PlanTypeId);																
				// TeacherId and TeacherName are copied separately; nothing here keeps the name in
				// step with the id.
				row.SetField("TeacherId", model.TeacherId);																
				row.SetField("TeacherName", model.TeacherName);																
				row.SetField("OrderNum", model.OrderNum);																
				row.SetField("YearInfo", model.YearInfo);																
				row.SetField("Creator", model.Creator);																
				row.SetField("AddTime", model.AddTime);																
				row.SetField("UpdatePerson", model.UpdatePerson);																
				// UpdateTime is the only nullable value written; a null is stored as DBNull and
				// read back as null by DataRowToModel.
				row.SetField("UpdateTime", model.UpdateTime);																
				row.SetField("DelSign", model.DelSign);																						
				table.Rows.Add(row);
			}
			// The table has no key and no relation to any plan-type table, so any link between the
			// two must be kept by the caller.
			return table;
        }		
		
        #endregion
	}
}
