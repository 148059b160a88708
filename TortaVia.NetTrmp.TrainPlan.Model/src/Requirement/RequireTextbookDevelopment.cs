/*
 * Moves a requirement record that carries an audit state between ADO.NET rows and a serializable
 * entity, and supplies fixed display data for it. DataRowToModel reads twenty columns declared
 * here plus three inherited from CustomerFormBase (ViewFormId, EditFormId, ExtendData) into an
 * instance of this class or a subclass. DataTableToList maps every row into a list, and
 * ListToTable writes the same twenty-three columns back with matching types, so its output reads
 * back through DataRowToModel. View, VueViewData and WarningUrl are read-only values built from
 * constants and ID, and MessageTypeId holds this type's full name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.Requirement
{
    /// <summary>
    /// 教材开发需求主信息实体
    /// </summary>
    [Serializable]
    [SupportAudition]//是否需求审核（AuditState）
    public class RequireTextbookDevelopment : CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// The public parameterless constructor satisfies the new() constraint used by
        /// DataRowToModel and DataTableToList.
        /// </summary>
        public RequireTextbookDevelopment() { }
        #region Model
        /// <summary>
        /// 唯一编号
        /// </summary>		
        public Guid ID { get; set; }
        /// <summary>
        /// 主责单位
        /// </summary>		
        public string Company { get; set; }
        /// <summary>
        /// 需求提出单位
        /// </summary>		
        public string CompanyName { get; set; }
        /// <summary>
        /// 教材名称
        /// </summary>		
        public string TextbookName { get; set; }
        /// <summary>
        ///内容概述
        /// </summary>		
        public string Content { get; set; }
        /// <summary>
        /// 适用对象
        /// </summary>		
        public string Suitable { get; set; }
        /// <summary>
        /// 教材形态
        /// </summary>		
        public string TextbookFormat { get; set; }
        /// <summary>
        /// 预计开发时间
        /// </summary>		
        public string DevelopmentTime { get; set; }
        /// <summary>
        /// 开发方式
        /// </summary>		
        public string DevelopmentForm { get; set; }
        /// <summary>
        /// 年份
        /// </summary>		
        public int YearInfo { get; set; }
        /// <summary>
        /// 建议推行时间
        /// </summary>		
        public int Popularize { get; set; }
        /// <summary>
        /// 牵头部门
        /// </summary>		
        public string LeadDepartment { get; set; }
        /// <summary>
        /// 总主编
        /// </summary>		
        public string EditorInChief { get; set; }
        /// <summary>
        /// 参编单位
        /// </summary>		
        public string ParticipatingUnit { get; set; }
        /// <summary>
        /// 审核状态
        /// </summary>		
        public int AuditState { get; set; }
        /// <summary>
        /// 创建人ID
        /// </summary>		
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>		
        public DateTime AddTime { get; set; }
        /// <summary>
        /// 更新人
        /// </summary>		
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>		
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 删除标记（0：正常，1：删除）
        /// </summary>		
        public int DelSign { get; set; }
       
        #endregion Model
        /// <summary>
        /// DataRow类型数据转T类型实体
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="row">DataRow数据行</param>
        /// <returns>T类型实体</returns>
        public static T DataRowToModel<T>(DataRow row) where T : RequireTextbookDevelopment, new()
        {
            // T is created so a subclass caller gets its own type back; members a subclass adds
            // are not filled.
            var model = new T();
            // Field<Guid> throws on a DBNull ID, and any missing column throws as well.
            model.ID = row.Field<Guid>("ID");
            model.Company = row.Field<string>("Company");
            model.CompanyName = row.Field<string>("CompanyName");
            model.TextbookName = row.Field<string>("TextbookName");
            model.Content = row.Field<string>("Content");
            model.Suitable = row.Field<string>("Suitable");
            model.TextbookFormat = row.Field<string>("TextbookFormat");
            // DevelopmentTime is text, not a date, and is copied as is; nothing here parses it.
            model.DevelopmentTime = row.Field<string>("DevelopmentTime");
            model.DevelopmentForm = row.Field<string>("DevelopmentForm");
            // YearInfo and Popularize are non-nullable ints, so a DBNull cell in either throws.
            model.YearInfo = row.Field<int>("YearInfo");
            model.Popularize = row.Field<int>("Popularize");
            model.LeadDepartment = row.Field<string>("LeadDepartment");
            model.EditorInChief = row.Field<string>("EditorInChief");
            model.ParticipatingUnit = row.Field<string>("ParticipatingUnit");
            // AuditState is copied as the stored int with no check of its range; a DBNull cell
            // throws.
            model.AuditState = row.Field<int>("AuditState");
            model.Creator = row.Field<string>("Creator");
            // AddTime is a non-nullable DateTime, so unlike UpdateTime on the next lines it must
            // be present in every row.
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<int>("DelSign");
            // The inherited ViewFormId and EditFormId are read as non-nullable Guid, so every
            // source table must include both columns with non-null values, or the read throws.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            // ExtendData comes back as null when the cell is DBNull.
            model.ExtendData = row.Field<string>("ExtendData");
            return model;
        }

        /// <summary>
        /// DataTable转T类型实体列表
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="dt">DataTable数据表</param>
        /// <returns>T类型实体列表</returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : RequireTextbookDevelopment, new()
        {
            // Capacity is preset to the row count so the list does not regrow; an empty table
            // gives an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; ++i)
            {
                // This calls the base-class DataRowToModel<T> by name; an exception on any row
                // aborts the whole conversion.
                list.Add(RequireTextbookDevelopment.DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }

        /// <summary>
        /// T类型实体的列表集合 转 DataTable
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="list">T类型实体的列表集合</param>
        /// <returns>DataTable</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : RequireTextbookDevelopment
        {
            // A new table is built per call; the braces only group the column definitions.
            var dt = new DataTable();
            {
                dt.Columns.Add("ID", typeof(Guid));
                dt.Columns.Add("Company", typeof(string));
                dt.Columns.Add("CompanyName", typeof(string));
                dt.Columns.Add("TextbookName", typeof(string));
                dt.Columns.Add("Content", typeof(string));
                dt.Columns.Add("Suitable", typeof(string));
                dt.Columns.Add("TextbookFormat", typeof(string));
                dt.Columns.Add("DevelopmentTime", typeof(string));
                dt.Columns.Add("DevelopmentForm", typeof(string));
                dt.Columns.Add("YearInfo", typeof(int));
                dt.Columns.Add("Popularize", typeof(int));
                dt.Columns.Add("LeadDepartment", typeof(string));
                dt.Columns.Add("EditorInChief", typeof(string));
                dt.Columns.Add("ParticipatingUnit", typeof(string));
                dt.Columns.Add("AuditState", typeof(int));
                dt.Columns.Add("Creator", typeof(string));
                dt.Columns.Add("AddTime", typeof(DateTime));
                dt.Columns.Add("UpdatePerson", typeof(string));
                // UpdateTime gets a DateTime column that holds DBNull for a null value, since
                // DataColumn allows DBNull by default.
                dt.Columns.Add("UpdateTime", typeof(DateTime));
                dt.Columns.Add("DelSign", typeof(int));
                dt.Columns.Add("ViewFormId", typeof(Guid));
                dt.Columns.Add("EditFormId", typeof(Guid));
                // These three columns are the inherited CustomerFormBase members that
                // DataRowToModel also reads, so including them keeps the round trip complete.
                dt.Columns.Add("ExtendData", typeof(string));
            }
            foreach (var item in list)
            {
                var row = dt.NewRow();
                row.SetField<Guid>("ID", item.ID);
                row.SetField<string>("Company", item.Company);
                row.SetField<string>("CompanyName", item.CompanyName);
                row.SetField<string>("TextbookName", item.TextbookName);
                row.SetField<string>("Content", item.Content);
                row.SetField<string>("Suitable", item.Suitable);
                row.SetField<string>("TextbookFormat", item.TextbookFormat);
                row.SetField<string>("DevelopmentTime", item.DevelopmentTime);
                row.SetField<string>("DevelopmentForm", item.DevelopmentForm);
                row.SetField<int>("YearInfo", item.YearInfo);
                row.SetField<int>("Popularize", item.Popularize);
                row.SetField<string>("LeadDepartment", item.LeadDepartment);
                row.SetField<string>("EditorInChief", item.EditorInChief);
                row.SetField<string>("ParticipatingUnit", item.ParticipatingUnit);
                row.SetField<int>("AuditState", item.AuditState);
                row.SetField<string>("Creator", item.Creator);
                // AddTime is always written as a value; an instance where it was never set stores
                // DateTime.MinValue.
                row.SetField<DateTime>("AddTime", item.AddTime);
                row.SetField<string>("UpdatePerson", item.UpdatePerson);
                // A null UpdateTime is written as DBNull.Value and reads back as null.
                row.SetField<DateTime?>("UpdateTime", item.UpdateTime);
                row.SetField<int>("DelSign", item.DelSign);
                // The inherited form IDs are written as values, Guid.Empty when unset, so
                // DataRowToModel can read them back without throwing.
                row.SetField<Guid>("ViewFormId", item.ViewFormId);
                row.SetField<Guid>("EditFormId", item.EditFormId);
                row.SetField<string>("ExtendData", item.ExtendData);
                // Rows follow the enumeration order of list; an empty list yields a table with all
                // columns and no rows.
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// Returns the same fixed path for every instance; no field of the record affects it.
        /// </summary>
        public string View
        {
            get
            {
                return "/trainplan/requirement/textbookDevelopments/view.vue";
            }
        }

        /// <summary>
        /// Builds a new anonymous object on every call whose only member, ID, copies this record's
        /// ID at that moment.
        /// </summary>
        public object VueViewData
        {
            get
            {
                return new {ID = ID};
            }
        }

        /// <summary>
        /// Returns a constant that is the same for every instance; nothing in the record changes
        /// it.
        /// </summary>
        public string WarningUrl
        {
            get
            {
                return "";
            }
        }
        /// <summary>
        /// The initializer runs once, when the type is initialized, and typeof is bound to this
        /// class, so code reaching it through a subclass still gets this class's full name, not the
        /// subclass's.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(RequireTextbookDevelopment).FullName;
    }
}
