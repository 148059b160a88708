/*
 * Models one training project and maps it between ADO.NET rows and objects. Besides its own
 * columns, DataRowToModel and ListToTable carry ViewFormId, EditFormId and ExtendData from
 * CustomerFormBase, so those form links survive a round trip through a table. ClassName,
 * TrainCost, TotalCost, TrainDays, TrainHours, ApplyType, ActualCost and OtherCost are neither
 * read nor written by these methods and keep their defaults after DataRowToModel. View,
 * VueViewData and WarningUrl are computed members backed by no column.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOut
{
	[Serializable]
    [SupportAudition]
    
    public class TrainOut : CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// Public parameterless constructor that satisfies the new() constraint when DataRowToModel
        /// or DataTableToList is called with TrainOut itself. Adding another constructor without
        /// keeping this one would break those calls.
        /// </summary>
        public TrainOut() {}
        /// <summary>
        /// Initialised once from typeof(TrainOut).FullName, giving
        /// "TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOut". It stays the same for derived
        /// types and changes if the class is renamed or moved to another namespace.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(TrainOut).FullName;
        /// <summary>
        /// Same route string as OutsidetrainingView.View. It has no setter and is not stored in any
        /// column.
        /// </summary>
        public string View => "/trainplan/trainOut/add/view.vue";
        /// <summary>
        /// Builds a new anonymous object on every get, with the current TrainOutId under the
        /// lower-case name trainOutId. Reading it before TrainOutId is set yields Guid.Empty.
        /// </summary>
        public object VueViewData => new { trainOutId = TrainOutId } ;
        /// <summary>
        /// Always returns an empty string and has no setter.
        /// </summary>
        public string WarningUrl { get { return ""; } }
        #region 属性
        /// <summary>
        /// 培训项目的ID
        /// </summary>
        public System.Guid TrainOutId { get; set; }

        /// <summary>
        ///             
        /// 申报单位ID
        /// </summary>
        public System.String CompanyId { get; set; }

        /// <summary>
        ///             
        /// 申报单位名称
        /// </summary>
        public System.String CompanyName { get; set; }

        /// <summary>
        /// 类别名称
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        ///             
        /// 项目名称
        /// </summary>
        public System.String ProjName { get; set; }

        /// <summary>
        /// 培训费用
        /// </summary>
        public decimal TrainCost { get; set; }

        /// <summary>
        ///项目费用合计
        /// </summary>
        public int TotalCost { get; set; }

        /// <summary>
        /// 天数
        /// </summary>
        public int TrainDays { get; set; }

        /// <summary>
        ///学时
        /// </summary>
        public decimal TrainHours { get; set; }

        /// <summary>
        /// 项目类别
        /// </summary>
        public string ApplyType { get; set; }

        /// <summary>
        /// 实际产生的费用
        /// </summary>
        public decimal ActualCost { get; set; }

        /// <summary>
        ///             
        /// 项目内容
        /// </summary>
        public System.String ProjContent { get; set; }

        /// <summary>
        ///             
        /// 课程开始时间
        /// </summary>
        public System.DateTime BeginTime { get; set; }

        /// <summary>
        ///    其他费用    
        /// </summary>
        public decimal OtherCost { get; set; }

        /// <summary>
        ///             
        /// 课程结束时间
        /// </summary>
        public System.DateTime EndTime { get; set; }

        /// <summary>
        ///             
        /// 培训地点
        /// </summary>
        public System.String TrainingLocation { get; set; }

        /// <summary>
        ///             
        /// 预算费用
        /// </summary>
        public System.Decimal CostBudgeting { get; set; }

        /// <summary>
        ///             
        /// 差旅费标准
        /// </summary>
        public System.String TravelType { get; set; }

        /// <summary>
        ///             
        /// 审批状态
        /// </summary>
        public System.Int32 AuditState { get; set; }

        /// <summary>
        ///             
        /// 内训or外训
        /// </summary>
        public System.Int32 IsInnerOrOut { get; set; }

        /// <summary>
        ///             
        /// 年份
        /// </summary>
        public System.Int32 YearInfo { get; set; }

        /// <summary>
        ///             
        /// 月份
        /// </summary>
        public System.Int32 MonthInfo { get; set; }

        /// <summary>
        ///             
        /// 是否需要考试
        /// </summary>
        public System.Int32 IsNeedGetCertificate { get; set; }

        /// <summary>
        ///             
        /// 人数限制
        /// </summary>
        public System.Int32 PeopleLimitNum { get; set; }

        /// <summary>
        ///             
        /// 备注
        /// </summary>
        public System.String Remark { get; set; }

        /// <summary>
        ///             
        /// 归档状态
        /// </summary>
        public System.Int32 FiledStatus { get; set; }

        /// <summary>
        ///             
        /// 创建人
        /// </summary>
        public System.String Creator { get; set; }

        /// <summary>
        ///             
        /// 添加时间
        /// </summary>
        public System.DateTime AddTime { get; set; }

        /// <summary>
        ///             
        /// 修改人
        /// </summary>
        public System.String UpdatePerson { get; set; }

        /// <summary>
        ///             
        /// 修改时间
        /// </summary>
        public System.DateTime? UpdateTime { get; set; }

        /// <summary>
        ///             
        /// 删除标记，
        /// </summary>
        public System.Int32 DelSign { get; set; }
        /// <summary>
        /// Mapped by both DataRowToModel and ListToTable; a DBNull comes back as null.
        /// </summary>
        public System.String CompanyTypeCode { get; set; }
        /// <summary>
        /// 币种Id
        /// </summary>
        public Guid? CurrencyId { get; set; }
        #endregion

        #region 填充方法

        /// <summary>
        /// 为Model赋值
        /// </summary>
        /// <param name="row">数据行</param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOut, new()
        {
            // Field<T> casts strictly. A DBNull in any non-nullable column, such as BeginTime or
            // AuditState, throws InvalidCastException, and a column absent from the row throws
            // ArgumentException, so the row must contain all 28 names read here. String columns,
            // UpdateTime and CurrencyId accept DBNull.
            var model = new T();
            model.TrainOutId = row.Field<System.Guid>("TrainOutId");
            model.CompanyId = row.Field<System.String>("CompanyId");
            model.CompanyName = row.Field<System.String>("CompanyName");
            model.ProjName = row.Field<System.String>("ProjName");
            model.ProjContent = row.Field<System.String>("ProjContent");
            model.BeginTime = row.Field<System.DateTime>("BeginTime");
            model.EndTime = row.Field<System.DateTime>("EndTime");
            model.TrainingLocation = row.Field<System.String>("TrainingLocation");
            model.CostBudgeting = row.Field<System.Decimal>("CostBudgeting");
            model.TravelType = row.Field<System.String>("TravelType");
            model.AuditState = row.Field<System.Int32>("AuditState");
            model.IsInnerOrOut = row.Field<System.Int32>("IsInnerOrOut");
            model.YearInfo = row.Field<System.Int32>("YearInfo");
            model.MonthInfo = row.Field<System.Int32>("MonthInfo");
            model.IsNeedGetCertificate = row.Field<System.Int32>("IsNeedGetCertificate");
            model.PeopleLimitNum = row.Field<System.Int32>("PeopleLimitNum");
            model.Remark = row.Field<System.String>("Remark");
            model.FiledStatus = row.Field<System.Int32>("FiledStatus");
            model.Creator = row.Field<System.String>("Creator");
            model.AddTime = row.Field<System.DateTime>("AddTime");
            model.UpdatePerson = row.Field<System.String>("UpdatePerson");
            model.UpdateTime = row.Field<System.DateTime?>("UpdateTime");
            model.DelSign = row.Field<System.Int32>("DelSign");
            // These three members come from CustomerFormBase. ViewFormId and EditFormId are read
            // as non-nullable Guid, so the row must hold a value in both.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
            model.CompanyTypeCode = row.Field<System.String>("CompanyTypeCode");
            // A DBNull CurrencyId becomes null, and ListToTable writes a null back as DBNull in
            // its Guid column.
            model.CurrencyId = row.Field<System.Guid?>("CurrencyId");
            return model;
        }

        /// <summary>
        /// Index loop over dt.Rows. An empty table yields an empty list, and one row that fails to
        /// convert throws out of the whole call.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainOut, new()
        {
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }

        /// <summary>
        /// Builds a typed table with the same 28 column names that DataRowToModel reads, so the
        /// result can go straight back to DataTableToList. It needs no new() because it only reads
        /// properties. A null list or null element throws NullReferenceException, and an empty list
        /// gives a table with columns and no rows.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainOut
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("TrainOutId", typeof(System.Guid));
            dt.Columns.Add("CompanyId", typeof(System.String));
            dt.Columns.Add("CompanyName", typeof(System.String));
            dt.Columns.Add("ProjName", typeof(System.String));
            dt.Columns.Add("ProjContent", typeof(System.String));
            dt.Columns.Add("BeginTime", typeof(System.DateTime));
            dt.Columns.Add("EndTime", typeof(System.DateTime));
            dt.Columns.Add("TrainingLocation", typeof(System.String));
            dt.Columns.Add("CostBudgeting", typeof(System.Decimal));
            dt.Columns.Add("TravelType", typeof(System.String));
            dt.Columns.Add("AuditState", typeof(System.Int32));
            dt.Columns.Add("IsInnerOrOut", typeof(System.Int32));
            dt.Columns.Add("YearInfo", typeof(System.Int32));
            dt.Columns.Add("MonthInfo", typeof(System.Int32));
            dt.Columns.Add("IsNeedGetCertificate", typeof(System.Int32));
            dt.Columns.Add("PeopleLimitNum", typeof(System.Int32));
            dt.Columns.Add("Remark", typeof(System.String));
            // This column is declared Int32 to match FiledStatus, so SetField stores the number
            // as is. Reading it back with Field<Int32> needs an Int32 column.
            dt.Columns.Add("FiledStatus", typeof(System.Int32));
            dt.Columns.Add("Creator", typeof(System.String));
            dt.Columns.Add("AddTime", typeof(System.DateTime));
            dt.Columns.Add("UpdatePerson", typeof(System.String));
            // Typed as non-nullable DateTime, but SetField stores a null UpdateTime as DBNull,
            // which DataRowToModel reads back as null.
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));
            dt.Columns.Add("DelSign", typeof(System.Int32));
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));
            dt.Columns.Add("CompanyTypeCode", typeof(System.String));
            // CurrencyId works the same way: the column is Guid, and a null CurrencyId is stored
            // as DBNull.
            dt.Columns.Add("CurrencyId", typeof(Guid));
            foreach (var item in list)
            {
                // NewRow gives a detached row with this table's columns, and it joins dt only at
                // Rows.Add after all fields are set.
                DataRow row = dt.NewRow();
                row.SetField("TrainOutId", item.TrainOutId);
                row.SetField("CompanyId", item.CompanyId);
                row.SetField("CompanyName", item.CompanyName);
                row.SetField("ProjName", item.ProjName);
                row.SetField("ProjContent", item.ProjContent);
                row.SetField("BeginTime", item.BeginTime);
                row.SetField("EndTime", item.EndTime);
                row.SetField("TrainingLocation", item.TrainingLocation);
                row.SetField("CostBudgeting", item.CostBudgeting);
                row.SetField("TravelType", item.TravelType);
                row.SetField("AuditState", item.AuditState);
                row.SetField("IsInnerOrOut", item.IsInnerOrOut);
                row.SetField("YearInfo", item.YearInfo);
                row.SetField("MonthInfo", item.MonthInfo);
                row.SetField("IsNeedGetCertificate", item.IsNeedGetCertificate);
                row.SetField("PeopleLimitNum", item.PeopleLimitNum);
                row.SetField("Remark", item.Remark);
                row.SetField("FiledStatus", item.FiledStatus);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);
                row.SetField("ViewFormId", item.ViewFormId);
                row.SetField("EditFormId", item.EditFormId);
                row.SetField("ExtendData", item.ExtendData);
                row.SetField("CompanyTypeCode", item.CompanyTypeCode);
                // For example, an item with CurrencyId = null and UpdateTime = null gets DBNull in
                // both cells, and DataTableToList later returns both as null.
                row.SetField("CurrencyId", item.CurrencyId);
                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion
    }
}
