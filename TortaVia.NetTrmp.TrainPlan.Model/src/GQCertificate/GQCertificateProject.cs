/*
 * Holds one training project record and converts it to and from ADO.NET data rows. DataRowToModel
 * fills a new instance of this class, or of a subclass, from one DataRow. DataTableToList applies
 * DataRowToModel to every row of a table in order. ListToTable goes the other way: it builds a
 * fresh table with a fixed column set and adds one row per item. View and VueViewData compute
 * their values on each read through GetUrl and GetViewData, and the only instance state those use
 * is ProjectId.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    /// <summary>
    /// GQ岗位培训项目
    /// </summary>
    [Serializable]
    [SupportAudition]
    public class GQCertificateProject : CustomerFormBase, IAuditBase
    {
        #region Model
        /// <summary>
        /// ProjectId is a non-nullable key that both converters copy, and it is the only value
        /// GetViewData exposes. A DBNull ProjectId cell makes DataRowToModel throw, because
        /// Field&lt;Guid&gt; cannot return null.
        /// </summary>
        public Guid ProjectId { get; set; }
        /// <summary>
        /// 年度
        /// </summary>
        public int? YearInfo { get; set; }
        /// <summary>
        /// 计划明细ID
        /// </summary>
        public Guid? PlanDetailId { get; set; }

        /// <summary>
        /// 计划名称
        /// </summary>
        public string PlanDetailName { get; set; }

        /// <summary>
        /// 企业ID
        /// </summary>
        public string CompanyId { get; set; }
        /// <summary>
        /// 培训名称
        /// </summary>
        public string TrainName { get; set; }
        /// <summary>
        /// 培训期数
        /// </summary>
        public int? TrainPeriod { get; set; }
        /// <summary>
        /// 培训项目编码
        /// </summary>
        public string TrainCode { get; set; }
        /// <summary>
        /// 培训课时
        /// </summary>
        public decimal? ClassHour { get; set; }
        /// <summary>
        /// 培训学分
        /// </summary>
        public decimal? Credit { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 培训对象
        /// </summary>
        public string TrainObject { get; set; }

        /// <summary>
        /// 培训开始时间
        /// </summary>
        public DateTime? TrainStartDate { get; set; }
        /// <summary>
        /// 培训结束时间
        /// </summary>
        public DateTime? TrainEndDate { get; set; }
        /// <summary>
        /// 申请类别（0 申请考核人员 1 申请培训参加人）
        /// </summary>
        public int ApplyType { get; set; }
        /// <summary>
        /// 申请类别名称
        /// </summary>
        public string TypeName { get; set; }
        /// <summary>
        /// 培训地点
        /// </summary>
        public string TrainAddress { get; set; }
        /// <summary>
        /// 申请截止时间
        /// </summary>
        public DateTime? ApplyDeadline { get; set; }
        /// <summary>
        /// 负责人ID
        /// </summary>
        public string ApplyChargerID { get; set; }

        /// <summary>
        /// 负责人姓名
        /// </summary>
        public string ChargerName { get; set; }

        /// <summary>
        /// 负责人电话
        /// </summary>
        public string ApplyChargerPhone { get; set; }
        /// <summary>
        /// 项目状态状态（0 新建 1 发布 2 已关闭）
        /// </summary>
        public int? Status { get; set; }
        /// <summary>
        /// 审核状态
        /// </summary>
        public int? AuditState { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// 企业名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdateUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 专业工种分辨
        /// </summary>
        public Guid? SpecialWrokId { get; set; }

        /// <summary>
        /// 专业工种名称
        /// </summary>
        public string SpecialWorkName { get; set; }

        /// <summary>
        /// 专业工种详细分辨 ID
        /// </summary>
        public Guid? SpecialProjectId { get; set; }
        /// <summary>
        /// 专业工种详细分辨 名称
        /// </summary>
        public string SpecialProjectName { get; set; }

        /// <summary>
        /// 是否已经签章 0 未签章  1 已经签章
        /// </summary>
        public int IsSign { get; set; }
        /// <summary>
        /// 意向名单审核状态 （0 未审核 1 已审核）
        /// </summary>
        public int ImpAuditState { get; set; }

        /// <summary>
        /// 结业名单审核状态 （0 未审核 1 已审核）
        /// </summary>
        public int? GraduationAuditState { get; set; }

        /// <summary>
        /// 结业名单审核时间
        /// </summary>
        public DateTime? GraduationAuditTime { get; set; }

        /// <summary>
        /// 评论人ID
        /// </summary>
        public Guid? ImpId { get; set; }
        /// <summary>
        /// 审核时间
        /// </summary>
        public DateTime? AuditTime { get; set; }
        /// <summary>
        /// 删除标记（0 未删除 1 已删除）
        /// </summary>
        public int DeleteSign { get; set; }
        /// <summary>
        /// 审核详情URL
        /// </summary>
        public string View => GetUrl();

        /// <summary>
        /// VueViewData is rebuilt on every read, so it always reflects the current ProjectId. For
        /// example, with ProjectId set to some Guid g, the value is an anonymous object whose
        /// single member ProjectId holds g.
        /// </summary>
        public object VueViewData => GetViewData();

        /// <summary>
        /// 警示URL
        /// </summary>
        public string WarningUrl => "";
        /// <summary>
        /// 报名开始时间
        /// </summary>
        public DateTime? ApplyStartTime { get; set; }
        /// <summary>
        /// 是否限制报名名额
        /// </summary>
        public int? IsApplyNum { get; set; }
        /// <summary>
        /// 报名名额
        /// </summary>
        public int? ApplyNum { get; set; }
        /// <summary>
        /// 报名机构ID
        /// </summary>
        public string ApplyCompany { get; set; }
        /// <summary>
        /// 报名机构名称
        /// </summary>
        public string ApplyCompanyName { get; set; }
        /// <summary>
        /// 消息类型ID
        /// </summary>
        public static string MessageTypeId { get; } = typeof(GQCertificateProject).FullName;
        #endregion Model
        /// <summary>
        /// 审核详情URL
        /// </summary>
        /// <returns></returns>
        public string GetUrl()
        {
            // The path is a constant and does not depend on any instance state, so every project,
            // whatever its data, reports the same view location through View.
            return "/trainplan/certificateTrain/project/view.vue";
        }

        /// <summary>
        /// 审核详情数据
        /// </summary>
        /// <returns></returns>
        public object GetViewData()
        {
            // The anonymous type takes its member name from the property, so it has exactly one
            // member, named ProjectId. Renaming the ProjectId property changes the shape that a
            // reader of VueViewData receives.
            return new { ProjectId };
        }


        /// <summary>
        /// 将DataTable转换成对象
        /// </summary>
        /// <param name="row">数据行</param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : GQCertificateProject, new()
        {
            // The new() constraint lets a subclass passed as T be created directly. The
            // assignments below then fill only the members that T inherits from this class or its
            // base, and leave any subclass members at their defaults.
            T model = new T();
            // Every column from here through ImpAuditState is read unconditionally. A row whose
            // table lacks one of these columns makes Field throw. A DBNull cell throws for
            // non-nullable targets such as Guid, int and DateTime, while nullable targets and
            // strings simply receive null.
            model.ProjectId = row.Field<Guid>("ProjectId");
            model.PlanDetailId = row.Field<Guid?>("PlanDetailId");
            model.PlanDetailName = row.Field<string>("PlanDetailName");
            model.YearInfo = row.Field<int?>("YearInfo");
            model.CompanyId = row.Field<string>("CompanyId");
            model.TrainName = row.Field<string>("TrainName");
            model.TrainPeriod = row.Field<int?>("TrainPeriod");
            model.TrainCode = row.Field<string>("TrainCode");
            model.ClassHour = row.Field<decimal?>("ClassHour");
            model.Credit = row.Field<decimal?>("Credit");
            model.Remark = row.Field<string>("Remark");
            model.TrainObject = row.Field<string>("TrainObject");
            model.TrainStartDate = row.Field<DateTime?>("TrainStartDate");
            model.TrainEndDate = row.Field<DateTime?>("TrainEndDate");
            // ApplyType is a plain int, so a DBNull cell here makes the whole row conversion fail
            // instead of leaving 0.
            model.ApplyType = row.Field<int>("ApplyType");
            model.TrainAddress = row.Field<string>("TrainAddress");
            model.ApplyDeadline = row.Field<DateTime?>("ApplyDeadline");
            model.ApplyChargerID = row.Field<string>("ApplyChargerID");
            model.ApplyChargerPhone = row.Field<string>("ApplyChargerPhone");
            model.Status = row.Field<int?>("Status");
            model.AuditState = row.Field<int?>("AuditState");
            // ViewFormId, EditFormId and ExtendData are inherited from CustomerFormBase. Both form
            // ids are read as non-nullable Guid, so each row must carry them with real values.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
            model.Creator = row.Field<string>("Creator");
            // CreateTime is a non-nullable DateTime read, so a missing creation time fails the
            // conversion just as a null ProjectId does.
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.IsSign = row.Field<int>("IsSign");
            model.SpecialWrokId = row.Field<Guid?>("SpecialWrokId");
            model.SpecialWorkName = row.Field<string>("SpecialWorkName");
            model.SpecialProjectId = row.Field<Guid?>("SpecialProjectId");
            model.SpecialProjectName = row.Field<string>("SpecialProjectName");
            model.ImpAuditState = row.Field<int>("ImpAuditState");
            // From here on, each column is optional and is read only when the row's table defines
            // it. DataColumnCollection.Contains compares names case-insensitively. A result set
            // without these columns still converts, and each such property keeps its default,
            // which is null for these nullable and string members.
            if (row.Table.Columns.Contains("IsApplyNum"))
            {
                model.IsApplyNum = row.Field<int?>("IsApplyNum");
            }
            if (row.Table.Columns.Contains("ApplyNum"))
            {
                model.ApplyNum = row.Field<int?>("ApplyNum");
            }
            if (row.Table.Columns.Contains("ApplyCompany"))
            {
                model.ApplyCompany = row.Field<string>("ApplyCompany");
            }
            if (row.Table.Columns.Contains("ApplyStartTime"))
            {
                model.ApplyStartTime = row.Field<DateTime?>("ApplyStartTime");
            }
            if (row.Table.Columns.Contains("GraduationAuditState"))
            {
                model.GraduationAuditState = row.Field<int?>("GraduationAuditState");
            }
            if (row.Table.Columns.Contains("ImpId"))
            {
                // ImpId and AuditTime follow the same guard, so a table with only some of the
                // optional columns fills just those and leaves the rest null.
                model.ImpId = row.Field<Guid?>("ImpId");
            }
            if (row.Table.Columns.Contains("AuditTime"))
            {
                model.AuditTime = row.Field<DateTime?>("AuditTime");
            }
            return model;
        }

        /// <summary>
        /// 将DataTable转换成对象列表
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : GQCertificateProject, new()
        {
            // The capacity is set to the row count up front, so the list never has to grow. An
            // empty table yields an empty list without calling DataRowToModel.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                // Rows are converted in table order, so list index n matches row n. The first row
                // that DataRowToModel rejects throws out of this method, and no partial list is
                // returned.
                list.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return list;
        }

        /// <summary>
        /// 将实体列表转换为DataTable（用于批量导入数据表）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : GQCertificateProject
        {
            // A new table is built on each call. Its column order is fixed by the Add calls below,
            // not by the order of the SetField calls in the loop, so reordering SetField lines
            // moves no column.
            var dt = new DataTable();
            dt.Columns.Add("ProjectId", typeof(Guid));
            // Nullable properties go into columns of the underlying type, for example Guid? into a
            // Guid column. DataColumn allows DBNull by default, and SetField writes DBNull when it
            // is given a null value.
            dt.Columns.Add("PlanDetailId", typeof(Guid));
            dt.Columns.Add("PlanDetailName", typeof(string));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("CompanyId", typeof(string));
            dt.Columns.Add("TrainName", typeof(string));
            dt.Columns.Add("TrainPeriod", typeof(int));
            dt.Columns.Add("TrainCode", typeof(string));
            dt.Columns.Add("ClassHour", typeof(decimal));
            dt.Columns.Add("Credit", typeof(decimal));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("TrainObject", typeof(string));
            dt.Columns.Add("TrainStartDate", typeof(DateTime));
            dt.Columns.Add("TrainEndDate", typeof(DateTime));
            dt.Columns.Add("ApplyType", typeof(int));
            dt.Columns.Add("TrainAddress", typeof(string));
            dt.Columns.Add("ApplyDeadline", typeof(DateTime));
            dt.Columns.Add("ApplyChargerID", typeof(string));
            dt.Columns.Add("ApplyChargerPhone", typeof(string));
            dt.Columns.Add("Status", typeof(int));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("IsSign", typeof(int));
            dt.Columns.Add("SpecialWrokId", typeof(Guid));
            dt.Columns.Add("SpecialWorkName", typeof(string));
            dt.Columns.Add("SpecialProjectId", typeof(Guid));
            dt.Columns.Add("SpecialProjectName ", typeof(string));
            dt.Columns.Add("ImpAuditState ", typeof(int));
            dt.Columns.Add("GraduationAuditState ", typeof(int));
            dt.Columns.Add("ImpId ", typeof(Guid));
            dt.Columns.Add("AuditTime ", typeof(DateTime));
            dt.Columns.Add("ApplyStartTime ", typeof(DateTime));
            dt.Columns.Add("IsApplyNum ", typeof(int));
            dt.Columns.Add("ApplyNum ", typeof(int));
            dt.Columns.Add("ApplyCompany ", typeof(string));
            // An empty sequence yields a table with every column added and no rows. The sequence
            // is enumerated once, in order, so table row n comes from the nth item.
            foreach (var item in list)
            {
                // NewRow returns a row with this table's schema that is not yet part of the table.
                // The row joins dt.Rows only at the Add call, so an exception while setting fields
                // leaves the row out, and that exception propagates to the caller.
                var row = dt.NewRow();
                // SetField looks the column up by name and throws when no added column has that
                // name. A new column therefore needs both an Add above and a SetField here with
                // the same name.
                row.SetField("ProjectId", item.ProjectId);
                row.SetField("PlanDetailId", item.PlanDetailId);
                row.SetField("PlanDetailName", item.PlanDetailName);
                row.SetField("YearInfo", item.YearInfo);
                row.SetField("CompanyId", item.CompanyId);
                row.SetField("TrainName", item.TrainName);
                row.SetField("TrainPeriod", item.TrainPeriod);
                row.SetField("TrainCode", item.TrainCode);
                row.SetField("ClassHour", item.ClassHour);
                row.SetField("Credit", item.Credit);
                row.SetField("Remark", item.Remark);
                row.SetField("TrainObject", item.TrainObject);
                row.SetField("TrainStartDate", item.TrainStartDate);
                row.SetField("TrainEndDate", item.TrainEndDate);
                row.SetField("ApplyType", item.ApplyType);
                row.SetField("TrainAddress", item.TrainAddress);
                row.SetField("ApplyDeadline", item.ApplyDeadline);
                row.SetField("ApplyChargerID", item.ApplyChargerID);
                row.SetField("ApplyChargerPhone", item.ApplyChargerPhone);
                row.SetField("Status", item.Status);
                row.SetField("AuditState", item.AuditState);
                row.SetField("ViewFormId", item.ViewFormId);
                row.SetField("EditFormId", item.EditFormId);
                row.SetField("ExtendData", item.ExtendData);
                row.SetField("Creator", item.Creator);
                // CreateTime is non-nullable, so every row gets a value here. An instance whose
                // CreateTime was never set writes DateTime.MinValue rather than DBNull.
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                row.SetField("UpdateTime", item.UpdateTime);
                // DeleteSign and IsSign are plain ints, so an unset instance writes 0 rather than
                // DBNull.
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("SpecialWrokId", item.SpecialWrokId);
                row.SetField("SpecialWorkName", item.SpecialWorkName);
                row.SetField("SpecialProjectId", item.SpecialProjectId);
                row.SetField("SpecialProjectName ", item.SpecialProjectName);
                // IsSign is set out of step with its column position, which is harmless because
                // SetField addresses columns by name.
                row.SetField("IsSign", item.IsSign);
                row.SetField("ImpAuditState ", item.ImpAuditState);
                row.SetField("GraduationAuditState ", item.GraduationAuditState);
                row.SetField("ImpId ", item.ImpId);
                row.SetField("AuditTime ", item.AuditTime);
                row.SetField("ApplyStartTime ", item.ApplyStartTime);
                row.SetField("IsApplyNum ", item.IsApplyNum);
                row.SetField("ApplyNum ", item.ApplyNum);
                row.SetField("ApplyCompany ", item.ApplyCompany);
                dt.Rows.Add(row);
            }
            // The returned table is not tied to the input sequence, so changing the items
            // afterwards does not alter the rows.
            return dt;
        }

        /// <summary>
        /// Neither converter reads or writes WorkInfo or WorkProjectInfo, so these two properties
        /// hold only what a caller assigns and stay null on instances built by DataRowToModel.
        /// </summary>
        public WorkInfo WorkInfo { get; set; }
        public WorkProjectInfo WorkProjectInfo { get; set; }
    }

    /// <summary>
    /// WorkInfo wraps a single nullable Guid, and a new instance starts with workId set to null.
    /// </summary>
    public class WorkInfo
    {
        public Guid? workId { get; set; }
    }
    /// <summary>
    /// WorkProjectInfo has the same shape as WorkInfo: one nullable Guid, subWorkId, which is null
    /// until assigned.
    /// </summary>
    public class WorkProjectInfo
    {
        public Guid? subWorkId { get; set; }
    }
}
