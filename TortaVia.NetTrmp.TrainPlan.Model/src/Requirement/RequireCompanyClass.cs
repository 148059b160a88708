/*
 * Describes one request to hold a class for a team, with custom-form and audit support, and maps
 * it to and from ADO.NET tables. DataTableToArray sends each row through DataRowToModel. That
 * method fills the class's own columns plus ViewFormId, EditFormId and ExtendData, which are set
 * on the inherited form base. ListToTable writes the same sixteen columns back, so its output can
 * be read again by DataRowToModel. The audit members at the end return a fixed page path and a
 * small view-data object built from ID each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.Requirement
{
    /// <summary>
    /// 对班组办班需求
    /// </summary>
    [SupportAudition]
    [Serializable]
    public class RequireCompanyClass: CustomerFormBase,IAuditBase
    {
        /// <summary>
        /// Sets defaults for a new record: AddTime is the current local time and DelSign is the
        /// Normal enum value. DataRowToModel also runs this constructor through new T(), but it
        /// then overwrites all three defaults from the row.
        /// </summary>
        public RequireCompanyClass()
        {
            // YearInfo starts at 2021 whatever the current date, so a new record keeps that year
            // until YearInfo is set.
            YearInfo = 2021;
            AddTime = DateTime.Now;
            DelSign = (int)Model.Enums.DelSignValue.Normal;
        }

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
        /// 项目名称
        /// </summary>		
        public string ProjectName
        {
            get;
            set;
        }
        /// <summary>
        /// 年度
        /// </summary>		
        public int YearInfo
        {
            get;
            set;
        }
        /// <summary>
        /// 机构（所）
        /// </summary>		
        public string Company
        {
            get;
            set;
        }
        /// <summary>
        /// 培训数量
        /// </summary>		
        public int TrainNum
        {
            get;
            set;
        }
        /// <summary>
        /// 培训对象
        /// </summary>		
        public string TrainObject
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
        public DateTime AddTime
        {
            get;
            set;
        }
        /// <summary>
        /// 更新时间
        /// </summary>		
        public DateTime? UpdateTime
        {
            get;
            set;
        }
        /// <summary>
        /// 更新人
        /// </summary>		
        public string UpdatePerson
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
        /// 目标机构（所）
        /// </summary>		
        public string TargetCompany
        {
            get;
            set;
        }
        #endregion Model
        #region 扩展方法
        /// <summary>
        /// Each Field&lt;T&gt; read needs its column to be present. The non-nullable reads (ID,
        /// YearInfo, TrainNum, ViewFormId, EditFormId, AddTime, DelSign) throw on DBNull, while
        /// AuditState and UpdateTime come back as null and the strings as null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : RequireCompanyClass, new()
        {
            T model = new T();
            model.ID = row.Field<System.Guid>("ID");
            model.ProjectName = row.Field<string>("ProjectName");
            model.YearInfo = row.Field<int>("YearInfo");
            model.Company = row.Field<string>("Company");
            model.TrainNum = row.Field<int>("TrainNum");
            model.TrainObject = row.Field<string>("TrainObject");
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
                       model.AuditState = row.Field<int?>("AuditState");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            model.TargetCompany = row.Field<string>("TargetCompany");
            return model;
        }
        /// <summary>
        /// 审核消息类型id
        /// </summary>
        public static string MessageTypeId { get; } = typeof(RequireCompanyClass).FullName;
        /// <summary>
        /// Rows are converted in table order, so index i of the result matches dt.Rows[i]; an empty
        /// table yields an empty array. MessageTypeId above is the static full type name, such as
        /// TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireCompanyClass, and it stays the same
        /// for subclasses because it uses typeof.
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : RequireCompanyClass, new()
        {
            T[] r = new T[dt.Rows.Count];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return r;
        }

        /// <summary>
        /// Builds a new table on every call, so an empty list still returns a table with all
        /// sixteen columns and no rows. Each row comes from NewRow, so it carries this table's
        /// schema before it is added.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : RequireCompanyClass
        {
            var r = new DataTable();
            r.Columns.Add("ID", typeof(System.Guid));
            r.Columns.Add("ProjectName", typeof(string));
            r.Columns.Add("YearInfo", typeof(int));
            r.Columns.Add("Company", typeof(string));
            r.Columns.Add("TrainNum", typeof(int));
            r.Columns.Add("TrainObject", typeof(string));
            r.Columns.Add("ViewFormId", typeof(System.Guid));
            r.Columns.Add("EditFormId", typeof(System.Guid));
            r.Columns.Add("ExtendData", typeof(string));
            // Nullable properties such as AuditState and UpdateTime get columns of the underlying
            // type, because a DataColumn cannot be Nullable<T>. SetField stores a null as DBNull,
            // which DataRowToModel reads back as null.
            r.Columns.Add("AuditState", typeof(int));
            r.Columns.Add("Creator", typeof(string));
            r.Columns.Add("AddTime", typeof(DateTime));
            r.Columns.Add("UpdateTime", typeof(DateTime));
            r.Columns.Add("UpdatePerson", typeof(string));
            r.Columns.Add("DelSign", typeof(int));
            r.Columns.Add("TargetCompany", typeof(string));
            foreach (var l in list)
            {
                var row = r.NewRow();
                row.SetField("ID", l.ID);
                row.SetField("ProjectName", l.ProjectName);
                row.SetField("YearInfo", l.YearInfo);
                row.SetField("Company", l.Company);
                row.SetField("TrainNum", l.TrainNum);
                row.SetField("TrainObject", l.TrainObject);
                row.SetField("ViewFormId", l.ViewFormId);
                row.SetField("EditFormId", l.EditFormId);
                row.SetField("ExtendData", l.ExtendData);
                row.SetField("AuditState", l.AuditState);
                row.SetField("Creator", l.Creator);
                row.SetField("AddTime", l.AddTime);
                row.SetField("UpdateTime", l.UpdateTime);
                row.SetField("UpdatePerson", l.UpdatePerson);
                row.SetField("DelSign", l.DelSign);
                row.SetField("TargetCompany", l.TargetCompany);
                r.Rows.Add(row);
            }
            return r;
        }
        #endregion

        #region 审核支持相关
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
        /// Returns the same front-end page path for every instance, and the View property reads it
        /// through this method on each access.
        /// </summary>
        public string GetUrl()
        {
            return  "/trainplan/requirement/companyClass/add.vue";
        }

        /// <summary>
        /// Builds a new anonymous object on each call, with Type fixed at 1 and Id copied from ID
        /// at that moment. A later change to ID therefore shows up on the next VueViewData read.
        /// </summary>
        public object GetViewData()
        {
            return new
            {
                Type =1,
                Id = this.ID,
            };
            
        }
        #endregion


    }
}
