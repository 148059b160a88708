/*
 * Holds one skill-level training requirement with custom-form and audit support and maps it to and
 * from ADO.NET tables. DataTableToArray feeds each row to DataRowToModel, which reads the class's
 * ten columns plus ViewFormId, EditFormId and ExtendData, which are set on the inherited form
 * base. ListToTable writes those same thirteen columns, so its table can be read back. The audit
 * members return a fixed page path and a fresh view-data object built from ID, and MessageTypeId
 * is the class's full type name.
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
    /// 技能等级培训要求
    /// </summary>
    [SupportAudition]
    [Serializable]
    public class RequireSkillLevel : CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// Sets no defaults, so a new instance has an empty Guid ID, Year 0, DelSign 0 and a null
        /// AddDate until they are assigned or read from a row.
        /// </summary>
        public RequireSkillLevel()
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
        /// 机构
        /// </summary>		
        public string Company
        {
            get;
            set;
        }
        /// <summary>
        /// 机构名称
        /// </summary>		
        public string CompanyName
        {
            get;
            set;
        }
        /// <summary>
        /// 工种
        /// </summary>		
        public string WorkType
        {
            get;
            set;
        }
        /// <summary>
        /// 备注
        /// </summary>		
        public string Remark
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
        /// 年
        /// </summary>		
        public int Year
        {
            get;
            set;
        }
        #endregion Model
        #region 扩展方法
        /// <summary>
        /// Year and DelSign are plain int here, so a DBNull in either throws, as does a DBNull in
        /// ID, ViewFormId or EditFormId. AuditState and AddDate are nullable and take null, and the
        /// strings take null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : RequireSkillLevel, new()
        {
            T model = new T();
            model.ID = row.Field<System.Guid>("ID");
            model.Company = row.Field<string>("Company");
            model.CompanyName = row.Field<string>("CompanyName");
            model.WorkType = row.Field<string>("WorkType");
            model.Remark = row.Field<string>("Remark");
            model.AuditState = row.Field<int?>("AuditState");
            model.Creator = row.Field<string>("Creator");
            model.AddDate = row.Field<DateTime?>("AddDate");
            model.DelSign = row.Field<int>("DelSign");
            model.Year = row.Field<int>("Year");
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
            
            return model;
        }
        public static T[] DataTableToArray<T>(DataTable dt) where T : RequireSkillLevel, new()
        {
            // The array is sized from dt.Rows.Count and filled in row order, so an empty table
            // gives an empty array.
            T[] r = new T[dt.Rows.Count];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return r;
        }

        /// <summary>
        /// Creates a fresh table on each call with the thirteen columns that DataRowToModel reads;
        /// an empty list yields a table with columns and no rows. The AuditState and AddDate
        /// columns use the underlying int and DateTime types, since a DataColumn cannot be
        /// nullable, and SetField turns their nulls into DBNull.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : RequireSkillLevel
        {
            var r = new DataTable();
            r.Columns.Add("ID", typeof(System.Guid));
            r.Columns.Add("Company", typeof(string));
            r.Columns.Add("CompanyName", typeof(string));
            r.Columns.Add("WorkType", typeof(string));
            r.Columns.Add("Remark", typeof(string));
            r.Columns.Add("AuditState", typeof(int));
            r.Columns.Add("Creator", typeof(string));
            r.Columns.Add("AddDate", typeof(DateTime));
            r.Columns.Add("DelSign", typeof(int));
            r.Columns.Add("Year", typeof(int));
            r.Columns.Add("ViewFormId", typeof(Guid));
            r.Columns.Add("EditFormId", typeof(Guid));
            r.Columns.Add("ExtendData", typeof(string));

            foreach (var l in list)
            {
                var row = r.NewRow();
                row.SetField("ID", l.ID);
                row.SetField("Company", l.Company);
                row.SetField("CompanyName", l.CompanyName);
                row.SetField("WorkType", l.WorkType);
                row.SetField("Remark", l.Remark);
                row.SetField("AuditState", l.AuditState);
                row.SetField("Creator", l.Creator);
                row.SetField("AddDate", l.AddDate);
                row.SetField("DelSign", l.DelSign);
                row.SetField("Year", l.Year);
                row.SetField("ViewFormId", l.ViewFormId);
                row.SetField("EditFormId", l.EditFormId);
                row.SetField("ExtendData", l.ExtendData);
                
                r.Rows.Add(row);
            }
            return r;
        }
        #endregion

        #region 审核支持相关
        /// <summary>
        /// 审核消息类型id
        /// </summary>
        public static string MessageTypeId { get; } = typeof(RequireSkillLevel).FullName;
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
        /// Returns the same path for every instance, so View does not depend on the record's data.
        /// </summary>
        public string GetUrl()
        {
            // 技能等级培训要求
            return @"/trainplan/requirement/skillLevel/add.vue";
        }

        /// <summary>
        /// Built anew on each call, with Type 1 and the current ID. MessageTypeId, by contrast, is
        /// a static full type name, such as
        /// TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSkillLevel. It stays the same for
        /// subclasses because it uses typeof rather than the instance type.
        /// </summary>
        public object GetViewData()
        {
            return new
            {
                Type = 1,
                Id = this.ID,
            };
        }
        #endregion

    }
}
