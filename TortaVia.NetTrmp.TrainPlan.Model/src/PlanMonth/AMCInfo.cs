/*
 * Holds one monthly-plan add, modify or cancel request as a flat record and converts it to and
 * from ADO.NET rows. DataTableToArray walks a DataTable row by row through DataRowToModel.
 * ListToTable builds the reverse table with the same thirteen column names and types, so its
 * output can be read back by DataTableToArray. View routes through GetUrl, which picks a Vue page
 * path from AddModifyCancelType, and VueViewData packs the detail id and request id into an
 * anonymous object alongside it.
 */
namespace TortaVia.NetTrmp.TrainPlan.Model.PlanMonth
{
    using System;
    using System.Data;
    using System.Collections.Generic;
    
    [Serializable]
    public class AMCInfo : TortaVia.NetTrmp.Audit.Model.IAuditBase
    {
        public AMCInfo()
        {
        }
        /// <summary>
        /// 月计划新增修改取消主键
        /// </summary>
        public Guid AddModifyCancelId { get; set; }
        /// <summary>
        /// 月计划明细ID
        /// </summary>
        public Guid PlanMonthDetailId { get; set; }
        /// <summary>
        /// 协议编号
        /// </summary>
        public String AccountNumber { get; set; }
        /// <summary>
        /// 申请理由
        /// </summary>
        public String Reason { get; set; }
        /// <summary>
        /// 修改类型, A 新增 M修改 C 取消  P 已发布
        /// </summary>
        public String AddModifyCancelType { get; set; }
        /// <summary>
        /// 机构Code
        /// </summary>
        public String Company { get; set; }
        /// <summary>
        /// 申请编号
        /// </summary>
        public String ApplyNumber { get; set; }
        /// <summary>
        /// 审核状态： enum EnumModifyState{申请已提交=0，[机关处室管理员]工作人员已审核=1，[机关处室管理员]领导已审核=2，[机构(铁路局】领导已审核=3，[机构(铁路局】已审核=4，申请被退回=5 ,管理员删除=6}
        /// </summary>
        public Int32 AuditState { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public String Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }
        /// <summary>
        /// 是否删除： 0 不删除 -1删除
        /// </summary>
        public Int32 DelSign { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public String UpdatePerson { get; set; }
        /// <summary>
        /// 根据行类型，将其转换为相应的对象类型
        /// </summary>
        /// <typeparam name="T">目标类型，为继承AMCInfo、有默认构造函数的类</typeparam>
        /// <param name="row">数据行</param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : AMCInfo, new()
        {
            // The generic T lets callers get a derived type filled with these base columns. Every
            // named column must exist in the row, or Field throws. The Guid, Int32 and DateTime
            // columns must also hold a value, because Field<T> cannot turn DBNull into a
            // non-nullable value type.
            var model = new T();
            model.AddModifyCancelId = row.Field<Guid>("AddModifyCancelId");
            model.PlanMonthDetailId = row.Field<Guid>("PlanMonthDetailId");
            // String columns come back as null when the cell is DBNull, so these properties may be
            // null after loading.
            model.AccountNumber = row.Field<String>("AccountNumber");
            model.Reason = row.Field<String>("Reason");
            model.AddModifyCancelType = row.Field<String>("AddModifyCancelType");
            model.Company = row.Field<String>("Company");
            model.ApplyNumber = row.Field<String>("ApplyNumber");
            model.AuditState = row.Field<Int32>("AuditState");
            model.Creator = row.Field<String>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.DelSign = row.Field<Int32>("DelSign");
            // UpdateTime is read as DateTime?, so a DBNull cell becomes null rather than throwing.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<String>("UpdatePerson");
            return model;
        }
        
        /// <summary>
        /// 将数据表转化为该类对象
        /// </summary>
        /// <typeparam name="T">相应的该类型</typeparam>
        /// <param name="dt">数据表</param>
        /// <returns></returns>
        public static T[] DataTableToArray<T>(DataTable dt) where T : AMCInfo, new()
        {
            // The array is sized from the row count and filled by index, so element i comes from
            // row i. For example, 3 rows give a 3-element array in row order, and an empty table
            // gives an empty array.
            var list = new T[dt.Rows.Count];
            for (int i = 0; i < list.Length; i++)
                list[i] = DataRowToModel<T>(dt.Rows[i]);
            return list;
        }
        /// <summary>
        /// 将该类的对象集合转换为对应的数据表格式
        /// </summary>
        /// <param name="list">该类的对象集合</param>
        /// <returns>对应的数据表</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : AMCInfo
        {
            // The new table has no primary key or unique constraint, so two models with the same
            // AddModifyCancelId become two separate rows.
            var table = new DataTable();
            table.Columns.Add("AddModifyCancelId", typeof (Guid));
            table.Columns.Add("PlanMonthDetailId", typeof (Guid));
            table.Columns.Add("AccountNumber", typeof (String));
            table.Columns.Add("Reason", typeof (String));
            table.Columns.Add("AddModifyCancelType", typeof (String));
            table.Columns.Add("Company", typeof (String));
            table.Columns.Add("ApplyNumber", typeof (String));
            table.Columns.Add("AuditState", typeof (Int32));
            table.Columns.Add("Creator", typeof (String));
            table.Columns.Add("AddTime", typeof (DateTime));
            table.Columns.Add("DelSign", typeof (Int32));
            // The column is typed DateTime while the property is DateTime?. SetField stores DBNull
            // for a null UpdateTime, and null strings likewise become DBNull, which DataRowToModel
            // reads back as null.
            table.Columns.Add("UpdateTime", typeof (DateTime));
            table.Columns.Add("UpdatePerson", typeof (String));
            // Rows are appended in the sequence's enumeration order. An empty sequence yields a
            // table with all thirteen columns and no rows.
            foreach (T model in list)
            {
                DataRow row = table.NewRow();
                row.SetField<Guid>("AddModifyCancelId", model.AddModifyCancelId);
                row.SetField<Guid>("PlanMonthDetailId", model.PlanMonthDetailId);
                row.SetField<String>("AccountNumber", model.AccountNumber);
                row.SetField<String>("Reason", model.Reason);
                row.SetField<String>("AddModifyCancelType", model.AddModifyCancelType);
                row.SetField<String>("Company", model.Company);
                row.SetField<String>("ApplyNumber", model.ApplyNumber);
                row.SetField<Int32>("AuditState", model.AuditState);
                row.SetField<String>("Creator", model.Creator);
                row.SetField<DateTime>("AddTime", model.AddTime);
                row.SetField<Int32>("DelSign", model.DelSign);
                row.SetField<DateTime?>("UpdateTime", model.UpdateTime);
                row.SetField<String>("UpdatePerson", model.UpdatePerson);
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Reading View evaluates GetUrl every time, so it throws for exactly the type codes GetUrl
        /// rejects.
        /// </summary>
        public string View => GetUrl();
        /// <summary>
        /// The anonymous object's member names are PlanMonthDetailId and AddModifyCancelId, taken
        /// from the properties it copies.
        /// </summary>
        public object VueViewData => new { PlanMonthDetailId, AddModifyCancelId };
        public string WarningUrl
        {
            get { return ""; }
        }
        
        public string GetUrl()
        {
            // Matching is exact and case-sensitive. "A" maps to the addition view, while "M" and
            // "C" share the modify view. Any other value, lower-case letters and null included,
            // throws NotSupportedException.
            switch (AddModifyCancelType)
            {
                case "A":
                    return "/trainplan/planMonth/planMonthAdditional/AdditionView.vue";
                case "M":
                case "C":
                    return "/trainplan/planMonth/modify/viewModify.vue";
                default:
                    throw new NotSupportedException("未知的变更类型");
            }
        }
    }
}
