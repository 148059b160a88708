/*
 * Holds one special requirement application record with custom-form and audit support and maps it
 * to and from ADO.NET tables. DataTableToArray sends each row through DataRowToModel. That method
 * fills the class's own columns plus ViewFormId, EditFormId and ExtendData from the inherited form
 * base. ListToTable writes the same eleven columns, so its output reads back. The audit members
 * give a fixed page path and a view-data object that, unlike the other requirement types here,
 * also carries Year.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.Requirement
{
    /// <summary>
    /// 对特设要求
    /// </summary>
	[SupportAudition]
    [Serializable]
    public class RequireSpecialApplication : CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// Sets no defaults, so ID is an empty Guid and Year and AuditState are null until they are
        /// assigned or read from a row.
        /// </summary>
        public RequireSpecialApplication()
        { }
        #region Model
        /// <summary>
        /// 唯一ID
        /// </summary>		
        public System.Guid ID
        {
            get;
            set;
        }
        /// <summary>
        /// 机构编码
        /// </summary>		
        public string Company
        {
            get;
            set;
        }
        /// <summary>
        /// 年度
        /// </summary>		
        public int? Year
        {
            get;
            set;
        }
        /// <summary>
        /// 创建人
        /// </summary>		
        public string Creator
        {
            get;
            set;
        }
        /// <summary>
        /// 添加时间
        /// </summary>		
        public DateTime? AddDate
        {
            get;
            set;
        }
        /// <summary>
        /// 是否删除
        /// </summary>		
        public int DelSign
        {
            get;
            set;
        }
        /// <summary>
        /// 名称
        /// </summary>		
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 审核状态（0待审核，1审核中，2已审核）
        /// </summary>		
        public int? AuditState
        {
            get;
            set;
        }
        #endregion Model
        #region 扩展方法
        /// <summary>
        /// ID, DelSign, ViewFormId and EditFormId throw on DBNull since they are non-nullable.
        /// Year, AddDate and AuditState come back as null, and the strings as null. A missing
        /// column throws for any field.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : RequireSpecialApplication, new()
        {
            T model = new T();
            model.ID = row.Field<System.Guid>("ID");
            model.Company = row.Field<string>("Company");
            model.Year = row.Field<int?>("Year");
            model.Creator = row.Field<string>("Creator");
            model.AddDate = row.Field<DateTime?>("AddDate");
            model.DelSign = row.Field<int>("DelSign");
            model.Name = row.Field<string>("Name");
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
           
            model.AuditState = row.Field<int?>("AuditState");
            return model;
        }
        public static T[] DataTableToArray<T>(DataTable dt) where T : RequireSpecialApplication, new()
        {
            // Gives one entry per row in table order; an empty table gives an empty array.
            T[] r = new T[dt.Rows.Count];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return r;
        }

        /// <summary>
        /// Builds a new table on each call, and an empty list gives the eleven columns with no
        /// rows. AddDate and AuditState are declared with non-nullable column types because
        /// DataColumn does not accept Nullable&lt;T&gt;.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : RequireSpecialApplication
        {
            var r = new DataTable();
            r.Columns.Add("ID", typeof(System.Guid));
            r.Columns.Add("Company", typeof(string));
            // This column is int to match the property and DataRowToModel, which reads Year as
            // int?.
            r.Columns.Add("Year", typeof(int));
            r.Columns.Add("Creator", typeof(string));
            r.Columns.Add("AddDate", typeof(DateTime));
            r.Columns.Add("DelSign", typeof(int));
            r.Columns.Add("Name", typeof(string));
            r.Columns.Add("ViewFormId", typeof(System.Guid));
            r.Columns.Add("EditFormId", typeof(System.Guid));
            r.Columns.Add("ExtendData", typeof(string));
            r.Columns.Add("AuditState", typeof(int));
            foreach (var l in list)
            {
                var row = r.NewRow();
                row.SetField("ID", l.ID);
                row.SetField("Company", l.Company);
                // A null Year becomes DBNull; a value is stored in the int column.
                row.SetField("Year", l.Year);
                row.SetField("Creator", l.Creator);
                row.SetField("AddDate", l.AddDate);
                row.SetField("DelSign", l.DelSign);
                row.SetField("Name", l.Name);
                row.SetField("ViewFormId", l.ViewFormId);
                row.SetField("EditFormId", l.EditFormId);
                row.SetField("ExtendData", l.ExtendData);
                // A null AuditState is stored as DBNull, which DataRowToModel reads back as null.
                row.SetField("AuditState", l.AuditState);
                r.Rows.Add(row);
            }
            return r;
        }
        #endregion

        #region 审核支持相关
        /// <summary>
        /// 审核消息类型id
        /// </summary>
        public static string MessageTypeId { get; } = typeof(RequireSpecialApplication).FullName;
        /// <summary>
        /// 视图地址
        /// </summary>
        public string View => GetUrl();

        /// <summary>
        /// 对应视图的数据 (2、3、4)类型只能传基本类型
        /// </summary>
        public object VueViewData => GetViewData();

        /// <summary>
        /// 如果audit中配置了   byAuditConfig && 后面有回调地址 , 会在审核过程或者审核完成的时候有调用 , 如果为空会自动 提交审核后做阻止修改
        /// </summary>
        public string WarningUrl => "";


        /// <summary>
        /// Returns a fixed path regardless of the record, and View calls this on every read.
        /// </summary>
        public string GetUrl()
        {
            return @"/trainplan/requirement/special/add.vue";
        }

        /// <summary>
        /// Year goes in as int?, so a record without a year yields a null Year in the view data.
        /// The object is rebuilt on each VueViewData read. MessageTypeId stays the base type's full
        /// name even for subclasses because it uses typeof.
        /// </summary>
        public object GetViewData()
        {
            return new
            {
                Type = 1,
                Id = this.ID,
                Year = Year
            };
        }
        #endregion


    }
}
