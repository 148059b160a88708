/*
 * Represents one employee's training outing request: personal and project details, dates, budget
 * and two review states. It moves that request between DataRow and DataTable form and a typed
 * object used by the audit flow and the view pages. DataRowToModel reads the 23 own columns plus
 * ViewFormId, EditFormId, ExtendData and TrainSummary. DataTableToList maps each row in order, and
 * ListToTable builds a fresh 27-column table with the same names, so its result reads back
 * cleanly. MessageTypeId is computed once, at type initialization, as this class's full type name;
 * because it is static, access through a derived type still returns that value. VueViewData builds
 * a new anonymous object on every access.
 */
using TortaVia.NetTrmp.Audit.Model.Attributes;
using System.Data;
using TortaVia.NetTrmp.Audit.Model;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew
{
    ///<summary>	
    ///员工外出记录表实体
    ///</summary>	
    [Serializable()]
    [SupportAudition]
    public class TrainOutNew : CustomerForm.Model.CustomerFormBase, IAuditBase
    {
        #region 默认构造函数
        /// <summary>
        /// Parameterless constructor required by the new() constraint that DataRowToModel and
        /// DataTableToList rely on.
        /// </summary>
        public TrainOutNew()
        {
        }
        #endregion

        #region 公共参数定义
        /// <summary>
        /// 培训外出主键
        /// </summary>
        public Guid TrainOutId { get; set; }

        /// <summary>
        /// 操作人账号
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// 操作人姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 职务
        /// </summary>
        public string PositionRank { get; set; }

        /// <summary>
        /// 职称
        /// </summary>
        public string JobTitle { get; set; }

        /// <summary>
        /// 公司
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// 项目公司
        /// </summary>
        public string ProjCompany { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public string ProjName { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 费用预算
        /// </summary>
        public decimal CostBudgeting { get; set; }

        /// <summary>
        /// 外出类别(1=学习类、2=拓展类)
        /// </summary>
        public int OutTrainType { get; set; }

        /// <summary>
        /// 培训方案主键
        /// </summary>
        public Guid? ProgrammeId { get; set; }

        /// <summary>
        /// 人员类别(无=无、伯乐帮带=bole、外出拟聘人员=PreEngager、企业拟聘人员=enterprisePre)
        /// </summary>
        public string UserType { get; set; }

        /// <summary>
        /// 是否出差外出(0=不是、1=是)
        /// </summary>
        public int? TravelBusin { get; set; }

        /// <summary>
        /// 培训外出审核
        /// </summary>
        public int AuditState { get; set; }

        /// <summary>
        /// 培训外出总结审核
        /// </summary>
        public int PAuditState { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 修改者
        /// </summary>
        public string UpdatePerson { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 是否删除标识（0正常、1已删除,默认0）
        /// </summary>
        public int DelSign { get; set; }

        #endregion

        #region IVueView 成员
        /// <summary>
        ///	模块对应的VUE文件
        /// </summary>
        public string View => "/trainplan/trainOutNew/trainOut/view.vue";

        /// <summary>
        /// VUE查看页面对应的参数对象
        /// </summary>
        public object VueViewData => new
        {
            TrainOutId = this.TrainOutId, // 注意：流程会使用此字段
            trainSummary = this.TrainSummary
        };

        /// <summary>
        /// 流程业务对象声明
        /// </summary>
        public static string MessageTypeId { get; } = typeof(TrainOutNew).FullName;
        #endregion
        #region IMobileView 成员
        /// <summary>
        /// 预警Url访问地址
        /// </summary>
        public string WarningUrl => "";
        #endregion

        #region DataRow转化为Model
        /// <summary>
        /// Every value is read by column name with Field. For non-nullable value types, a DBNull
        /// throws InvalidCastException. Strings and the nullable reads (ProgrammeId, TravelBusin,
        /// UpdateTime, TrainSummary) turn DBNull into null. Any column name absent from the row
        /// throws ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOutNew, new()
        {
            // new T() lets a derived type come back as its own type, filled with the same mapping.
            T model = new T();

            model.TrainOutId = row.Field<Guid>("TrainOutId");
            model.Username = row.Field<string>("Username");
            model.Name = row.Field<string>("Name");
            model.Sex = row.Field<string>("Sex");
            model.PositionRank = row.Field<string>("PositionRank");
            model.JobTitle = row.Field<string>("JobTitle");
            model.CompanyId = row.Field<string>("CompanyId");
            model.ProjCompany = row.Field<string>("ProjCompany");
            model.ProjName = row.Field<string>("ProjName");
            // BeginTime and EndTime are non-nullable, so a DBNull here throws rather than giving a
            // default date.
            model.BeginTime = row.Field<DateTime>("BeginTime");
            model.EndTime = row.Field<DateTime>("EndTime");
            // CostBudgeting is read as non-nullable decimal, so the column must hold a number for
            // every row.
            model.CostBudgeting = row.Field<decimal>("CostBudgeting");
            model.OutTrainType = row.Field<int>("OutTrainType");
            // ProgrammeId is nullable, so an outing not linked to a training plan reads as null
            // instead of throwing.
            model.ProgrammeId = row.Field<Guid?>("ProgrammeId");
            model.UserType = row.Field<string>("UserType");
            model.TravelBusin = row.Field<int?>("TravelBusin");
            model.AuditState = row.Field<int>("AuditState");
            model.PAuditState = row.Field<int>("PAuditState");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<int>("DelSign");

            // ViewFormId, EditFormId and ExtendData are not declared in this class; they come from
            // the CustomerFormBase base type. The source row must carry these columns. ViewFormId
            // and EditFormId are read as non-nullable Guid, so DBNull in either throws.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
            // TrainSummary is nullable, so a request with no archived summary yields null. The
            // same value is passed to the view page through VueViewData.
            model.TrainSummary = row.Field<Guid?>("TrainSummary");

            return model;
        }
        #endregion
        #region 数据类型转化
        /// <summary>
        /// Keeps row order and presizes the list to the row count. An empty table returns an empty
        /// list, and the first row DataRowToModel rejects aborts the conversion.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainOutNew, new()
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainOutNew
        {
            // A new unnamed table is built on every call and belongs to the caller.
            DataTable dt = new DataTable();

            // Column names match those read by DataRowToModel, so the table can be read back.
            // BeginTimes, EndTimes, Times, Summary, TrainOutResultId, TAuditState, Treaty,
            // TrainType, ProjCompanyResult and GraduationTime have no column here and are not
            // carried into the table.
            dt.Columns.Add("TrainOutId", typeof(Guid));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Sex", typeof(string));
            dt.Columns.Add("PositionRank", typeof(string));
            dt.Columns.Add("JobTitle", typeof(string));
            dt.Columns.Add("CompanyId", typeof(string));
            dt.Columns.Add("ProjCompany", typeof(string));
            dt.Columns.Add("ProjName", typeof(string));
            dt.Columns.Add("BeginTime", typeof(DateTime));
            dt.Columns.Add("EndTime", typeof(DateTime));
            dt.Columns.Add("CostBudgeting", typeof(decimal));
            dt.Columns.Add("OutTrainType", typeof(int));
            // ProgrammeId, TravelBusin, UpdateTime and TrainSummary are nullable properties whose
            // columns are typed without nullability. SetField writes DBNull for null, and the
            // columns accept DBNull by default.
            dt.Columns.Add("ProgrammeId", typeof(Guid));
            dt.Columns.Add("UserType", typeof(string));
            dt.Columns.Add("TravelBusin", typeof(int));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("PAuditState", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));
            dt.Columns.Add("TrainSummary", typeof(Guid));

            // Rows follow the enumeration order of list. An empty sequence leaves the 27 columns
            // with no rows.
            foreach (var model in list)
            {
                // NewRow gives a row with this table's schema, but the row stays detached until it
                // is added.
                DataRow row = dt.NewRow();

                row.SetField<Guid>("TrainOutId", model.TrainOutId);
                row.SetField<string>("Username", model.Username);
                row.SetField<string>("Name", model.Name);
                row.SetField<string>("Sex", model.Sex);
                row.SetField<string>("PositionRank", model.PositionRank);
                row.SetField<string>("JobTitle", model.JobTitle);
                row.SetField<string>("CompanyId", model.CompanyId);
                row.SetField<string>("ProjCompany", model.ProjCompany);
                row.SetField<string>("ProjName", model.ProjName);
                row.SetField<DateTime>("BeginTime", model.BeginTime);
                row.SetField<DateTime>("EndTime", model.EndTime);
                row.SetField<decimal>("CostBudgeting", model.CostBudgeting);
                row.SetField<int>("OutTrainType", model.OutTrainType);
                // Example: a model with ProgrammeId null is stored here as DBNull, and
                // DataRowToModel later reads it back as null.
                row.SetField<Guid?>("ProgrammeId", model.ProgrammeId);
                row.SetField<string>("UserType", model.UserType);
                row.SetField<int?>("TravelBusin", model.TravelBusin);
                row.SetField<int>("AuditState", model.AuditState);
                row.SetField<int>("PAuditState", model.PAuditState);
                row.SetField<string>("Creator", model.Creator);
                row.SetField<DateTime>("AddTime", model.AddTime);
                row.SetField<string>("UpdatePerson", model.UpdatePerson);
                row.SetField<DateTime?>("UpdateTime", model.UpdateTime);
                row.SetField<int>("DelSign", model.DelSign);
                row.SetField<Guid>("ViewFormId", model.ViewFormId);
                row.SetField<Guid>("EditFormId", model.EditFormId);
                row.SetField<string>("ExtendData", model.ExtendData);
                row.SetField<Guid?>("TrainSummary", model.TrainSummary);


                // Without this Add, the row would stay detached and be missing from the returned
                // table.
                dt.Rows.Add(row);

            }

            return dt;

        }
        #endregion

        /// <summary>
        /// 归档总结ID
        /// </summary>
        public Guid? TrainSummary { get; set; }

        /// <summary>
        /// 开始时间字符拼接
        /// </summary>
        public string BeginTimes { get; set; }

        /// <summary>
        /// 结束时间字符拼接
        /// </summary>
        public string EndTimes { get; set; }

        /// <summary>
        /// 外出天数
        /// </summary>
        public Double Times { get; set; }

        /// <summary>
        /// 考核方式
        /// </summary>
        public int Summary { get; set; }

        /// <summary>
        /// 培训考核结果ID
        /// </summary>
        public Guid? TrainOutResultId { get; set; }

        /// <summary>
        /// 评审意见
        /// </summary>
        public int TAuditState { get; set; }

        /// <summary>
        /// 员工签署承诺书类别
        /// </summary>
        public int? Treaty { get; set; }

        /// <summary>
        /// 培训类别
        /// </summary>
        public string TrainType { get; set; }

        /// <summary>
        /// 指派单位
        /// </summary>
        public string ProjCompanyResult { get; set; }

        /// <summary>
        /// 毕业时间
        /// </summary>
        public DateTime? GraduationTime { get; set; }
    }
}
