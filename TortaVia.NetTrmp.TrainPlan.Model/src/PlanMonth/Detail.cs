/*
 * Represents one monthly plan line, with its units, dates, class sizes, cost and several state
 * flags, and maps it to and from ADO.NET rows. It builds on CustomerFormBase, whose inherited
 * ViewFormId, EditFormId and ExtendData travel through the same mappings as the fields declared
 * here. DataTableToArray feeds each row to DataRowToModel, and ListToTable writes the reverse
 * table with matching column names and types, so its output can be read back. The generic methods
 * let a derived type such as DetailAllInfo reuse this mapping and then handle its own columns.
 */
namespace TortaVia.NetTrmp.TrainPlan.Model.PlanMonth
{
    using System;
    using System.Data;
    using System.Collections.Generic;
    
    [Serializable]
    public class Detail : TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase
    {

        /// <summary>
        /// View returns an empty string, so this type supplies no view path of its own.
        /// </summary>
        public string View
        {
            get { return ""; }
        }

        /// <summary>
        /// VueViewData is typed object but returns an empty string, not an anonymous object of ids.
        /// </summary>
        public object VueViewData
        {
            get { return ""; }
        }
        /// <summary>
        /// WarningUrl likewise returns an empty string on every read.
        /// </summary>
        public string WarningUrl
        {
            get { return ""; }
        }
        public Detail()
        {
        }
        /// <summary>
        /// ID
        /// </summary>
        public Guid PlanMonthDetailId { get; set; }
        /// <summary>
        /// 月计划ID
        /// </summary>
        public Guid PlanMonthId { get; set; }
        /// <summary>
        /// 年计划明细ID
        /// </summary>
        public Guid? PlanYearDetailId { get; set; }
        /// <summary>
        /// 计划字典工种ID
        /// </summary>
        public Guid LevelPlanId { get; set; }
        /// <summary>
        /// 等级计划
        /// </summary>
        public String LevelPlan { get; set; }
        /// <summary>
        /// 机构类型
        /// </summary>
        public String CompanyType { get; set; }
        /// <summary>
        /// 起始年
        /// </summary>
        public Int32 YearInfo { get; set; }
        /// <summary>
        /// 计划月
        /// </summary>
        public Int32 MonthInfo { get; set; }
        /// <summary>
        /// 审核状态 0：未发布 1：已发布
        /// </summary>
        public Int32 AuditState { get; set; }
        /// <summary>
        /// 顺序号
        /// </summary>
        public Int32 OrderNum { get; set; }
        /// <summary>
        /// 培训班编号
        /// </summary>
        public String ClassCode { get; set; }
        /// <summary>
        /// 主办单位
        /// </summary>
        public String HostUnitID { get; set; }
        /// <summary>
        /// 协办单位
        /// </summary>
        public String AssistUnitID { get; set; }
        /// <summary>
        /// 实施单位
        /// </summary>
        public String ImpleUnitID { get; set; }
        /// <summary>
        /// 培训班名称
        /// </summary>
        public String ClassName { get; set; }
        /// <summary>
        /// 计划项目名称
        /// </summary>
        public String Content { get; set; }
        /// <summary>
        /// 培训对象
        /// </summary>
        public String Trainee { get; set; }
        /// <summary>
        /// 培训目的及要求
        /// </summary>
        public String Purpose { get; set; }
        /// <summary>
        /// 地点
        /// </summary>
        public String Place { get; set; }
        /// <summary>
        /// 期数
        /// </summary>
        public Int32 CountTerm { get; set; }
        /// <summary>
        /// 课时
        /// </summary>
        public Decimal CountClassHour { get; set; }
        /// <summary>
        /// 最小班级人数
        /// </summary>
        public Int32 MinCountTrainee { get; set; }
        /// <summary>
        /// 最大班级人数
        /// </summary>
        public Int32 MaxCountTrainee { get; set; }
        /// <summary>
        /// 培训时间起
        /// </summary>
        public DateTime DateBegin { get; set; }
        /// <summary>
        /// 培训时间止
        /// </summary>
        public DateTime DateEnd { get; set; }
        /// <summary>
        /// 培训类型
        /// </summary>
        public String TrainType { get; set; }
        /// <summary>
        /// 其他培训形式(以字符串方式保存多种其他培训形式）
        /// </summary>
        public String TrainForm { get; set; }
        /// <summary>
        /// 其他教学组织(以字符串方式保存多种其他教学组织）
        /// </summary>
        public String TeachForm { get; set; }
        /// <summary>
        /// 考核评估方式
        /// </summary>
        public String EvaluationMode { get; set; }
        /// <summary>
        /// 专业类别，以字符串数组hashset形式保存
        /// </summary>
        public String MajorType { get; set; }
        /// <summary>
        /// 是否须评估
        /// </summary>
        public Int32 Assessment { get; set; }
        /// <summary>
        /// 策划负责人
        /// </summary>
        public String PlanChargerID { get; set; }
        /// <summary>
        /// 策划负责人提交时间
        /// </summary>
        public DateTime PlanChargerTime { get; set; }
        /// <summary>
        /// 负责人联系方式
        /// </summary>
        public String PlanChargerPhone { get; set; }
        /// <summary>
        /// 实施负责人
        /// </summary>
        public String ImpChargerID { get; set; }
        /// <summary>
        /// 录入截止日期
        /// </summary>
        public DateTime ImpAddDeadline { get; set; }
        /// <summary>
        /// 费用测算
        /// </summary>
        public Decimal ExpenseTotal { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public String Remark { get; set; }
        /// <summary>
        /// 来源ID，如果是铁路局级修改则设为当前年计划明细ID，如果是部级调整则设为标准库部级计划明细ID
        /// </summary>
        public Guid SrcID { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public String Creator { get; set; }
        /// <summary>
        /// 是否删除： 0 不删除 -1删除
        /// </summary>
        public Int32 DelSign { get; set; }
        /// <summary>
        /// 增加时间
        /// </summary>
        public DateTime AddTime { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public String UpdatePerson { get; set; }
        /// <summary>
        /// 总公司发布状态
        /// </summary>
        public Int32 SumPublishState { get; set; }
        /// <summary>
        /// 局级修改状态
        /// </summary>
        public Int32 RecitifyState { get; set; }
        /// <summary>
        /// 计划有效期 0：本月及以后月度有效 1：本月有效；本月为新增的是其他格式。
        /// </summary>
        public Int32 PlanLife { get; set; }
        /// <summary>
        /// 计划明细原件
        /// </summary>
        public Guid PlanMonthDetailOriginId { get; set; }
        /// <summary>
        /// 以计划编制为依据的时间节点
        /// </summary>
        public String PlanTime { get; set; }
        /// <summary>
        /// 策划负责人（姓名）
        /// </summary>
        public String Person_liable { get; set; }
        /// <summary>
        /// 班主任ID
        /// </summary>
        public String ClassManagerId { get; set; }
        /// <summary>
        /// 三工地
        /// </summary>
        public String Three_Teams { get; set; }
        /// <summary>
        /// 培训班类别
        /// </summary>
        public String TrainingCategory { get; set; }
        /// <summary>
        /// 专业类别
        /// </summary>
        public String Major_Type { get; set; }        
        /// <summary>
        /// 对应的培训班类别
        /// </summary>
        public String Training_Class { get; set; }
        /// <summary>
        /// 教学方式
        /// </summary>
        public String TrainingMethods { get; set; }

        /// <summary>
        /// Creates T and fills each column-backed property from the same-named column. Every named
        /// column must exist, or Field throws, and the Guid, Int32, Decimal and DateTime columns
        /// must hold a value, because Field&lt;T&gt; cannot turn DBNull into a non-nullable value
        /// type. Static calls bind at compile time, so calling this through Detail sets only these
        /// columns even when T is DetailAllInfo.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Detail, new()
        {
            var model = new T();
            model.PlanMonthDetailId = row.Field<Guid>("PlanMonthDetailId");
            model.PlanMonthId = row.Field<Guid>("PlanMonthId");
            // PlanYearDetailId is read as Guid?, so a DBNull cell yields null here instead of
            // throwing.
            model.PlanYearDetailId = row.Field<Guid?>("PlanYearDetailId");
            model.LevelPlanId = row.Field<Guid>("LevelPlanId");
            model.LevelPlan = row.Field<String>("LevelPlan");
            model.CompanyType = row.Field<String>("CompanyType");
            // YearInfo and MonthInfo are copied as stored with no range check, so a month value of
            // 0 or 13 loads unchanged.
            model.YearInfo = row.Field<Int32>("YearInfo");
            model.MonthInfo = row.Field<Int32>("MonthInfo");
            model.AuditState = row.Field<Int32>("AuditState");
            model.OrderNum = row.Field<Int32>("OrderNum");
            // String columns such as ClassCode read DBNull as null, so any of these string
            // properties may be null after loading.
            model.ClassCode = row.Field<String>("ClassCode");
            model.HostUnitID = row.Field<String>("HostUnitID");
            model.AssistUnitID = row.Field<String>("AssistUnitID");
            model.ImpleUnitID = row.Field<String>("ImpleUnitID");
            model.ClassName = row.Field<String>("ClassName");
            model.Content = row.Field<String>("Content");
            model.Trainee = row.Field<String>("Trainee");
            model.Purpose = row.Field<String>("Purpose");
            model.Place = row.Field<String>("Place");
            model.CountTerm = row.Field<Int32>("CountTerm");
            // CountClassHour and ExpenseTotal need a decimal column. Field unboxes the stored
            // value rather than converting it, so a cell holding a double would throw
            // InvalidCastException.
            model.CountClassHour = row.Field<Decimal>("CountClassHour");
            // Class sizes and the begin and end dates are copied independently. Nothing here
            // checks that MinCountTrainee is at most MaxCountTrainee or that DateBegin comes
            // before DateEnd.
            model.MinCountTrainee = row.Field<Int32>("MinCountTrainee");
            model.MaxCountTrainee = row.Field<Int32>("MaxCountTrainee");
            // DateBegin, DateEnd, PlanChargerTime and ImpAddDeadline are non-nullable, so an empty
            // date cell in any of them makes the whole row fail to load.
            model.DateBegin = row.Field<DateTime>("DateBegin");
            model.DateEnd = row.Field<DateTime>("DateEnd");
            model.TrainType = row.Field<String>("TrainType");
            model.TrainForm = row.Field<String>("TrainForm");
            model.TeachForm = row.Field<String>("TeachForm");
            model.EvaluationMode = row.Field<String>("EvaluationMode");
            model.MajorType = row.Field<String>("MajorType");
            model.Assessment = row.Field<Int32>("Assessment");
            model.PlanChargerID = row.Field<String>("PlanChargerID");
            model.PlanChargerTime = row.Field<DateTime>("PlanChargerTime");
            model.PlanChargerPhone = row.Field<String>("PlanChargerPhone");
            model.ImpChargerID = row.Field<String>("ImpChargerID");
            model.ImpAddDeadline = row.Field<DateTime>("ImpAddDeadline");
            model.ExpenseTotal = row.Field<Decimal>("ExpenseTotal");
            model.Remark = row.Field<String>("Remark");
            // SrcID is read as a plain Guid, so the column must be filled for every row.
            model.SrcID = row.Field<Guid>("SrcID");
            model.Creator = row.Field<String>("Creator");
            // DelSign is copied like any other value. A row marked -1 is still turned into a
            // model, because this method does no filtering.
            model.DelSign = row.Field<Int32>("DelSign");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<String>("UpdatePerson");
            // These three values go into members inherited from CustomerFormBase. ViewFormId and
            // EditFormId must be non-null Guids.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<String>("ExtendData");
            // The publish, rectify and plan-life states are plain Int32 columns with no range
            // check, so any stored integer passes through unchanged.
            model.SumPublishState = row.Field<Int32>("SumPublishState");
            model.RecitifyState = row.Field<Int32>("RecitifyState");
            model.PlanLife = row.Field<Int32>("PlanLife");
            model.PlanMonthDetailOriginId = row.Field<Guid>("PlanMonthDetailOriginId");
            return model;
        }

        /// <summary>
        /// Calls this class's DataRowToModel once per row, in order. For a 2-row table, element 0
        /// comes from Rows[0] and element 1 from Rows[1]. If any row fails, the exception
        /// propagates and no partial array is returned.
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : Detail, new()
        {
            var list = new T[dt.Rows.Count];
            for (int i = 0; i < list.Length; i++)
                list[i] = DataRowToModel<T>(dt.Rows[i]);
            return list;
        }

        /// <summary>
        /// Builds a fresh table whose 51 columns mirror, name for name and type for type, the
        /// columns DataRowToModel reads, then appends one row per model. No key is defined, so
        /// duplicate ids become separate rows, and an empty sequence yields the columns only.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Detail
        {
            var table = new DataTable();
            table.Columns.Add("PlanMonthDetailId", typeof (Guid));
            table.Columns.Add("PlanMonthId", typeof (Guid));
            // The column is typed Guid though the property is Guid?. A null PlanYearDetailId is
            // stored as DBNull, which DataRowToModel turns back into null.
            table.Columns.Add("PlanYearDetailId", typeof (Guid));
            table.Columns.Add("LevelPlanId", typeof (Guid));
            table.Columns.Add("LevelPlan", typeof (String));
            table.Columns.Add("CompanyType", typeof (String));
            table.Columns.Add("YearInfo", typeof (Int32));
            table.Columns.Add("MonthInfo", typeof (Int32));
            table.Columns.Add("AuditState", typeof (Int32));
            table.Columns.Add("OrderNum", typeof (Int32));
            table.Columns.Add("ClassCode", typeof (String));
            table.Columns.Add("HostUnitID", typeof (String));
            table.Columns.Add("AssistUnitID", typeof (String));
            table.Columns.Add("ImpleUnitID", typeof (String));
            table.Columns.Add("ClassName", typeof (String));
            table.Columns.Add("Content", typeof (String));
            table.Columns.Add("Trainee", typeof (String));
            table.Columns.Add("Purpose", typeof (String));
            table.Columns.Add("Place", typeof (String));
            table.Columns.Add("CountTerm", typeof (Int32));
            table.Columns.Add("CountClassHour", typeof (Decimal));
            table.Columns.Add("MinCountTrainee", typeof (Int32));
            table.Columns.Add("MaxCountTrainee", typeof (Int32));
            table.Columns.Add("DateBegin", typeof (DateTime));
            table.Columns.Add("DateEnd", typeof (DateTime));
            table.Columns.Add("TrainType", typeof (String));
            table.Columns.Add("TrainForm", typeof (String));
            table.Columns.Add("TeachForm", typeof (String));
            table.Columns.Add("EvaluationMode", typeof (String));
            table.Columns.Add("MajorType", typeof (String));
            table.Columns.Add("Assessment", typeof (Int32));
            table.Columns.Add("PlanChargerID", typeof (String));
            table.Columns.Add("PlanChargerTime", typeof (DateTime));
            table.Columns.Add("PlanChargerPhone", typeof (String));
            table.Columns.Add("ImpChargerID", typeof (String));
            table.Columns.Add("ImpAddDeadline", typeof (DateTime));
            table.Columns.Add("ExpenseTotal", typeof (Decimal));
            table.Columns.Add("Remark", typeof (String));
            table.Columns.Add("SrcID", typeof (Guid));
            table.Columns.Add("Creator", typeof (String));
            table.Columns.Add("DelSign", typeof (Int32));
            table.Columns.Add("AddTime", typeof (DateTime));
            // UpdateTime gets the same treatment: a DateTime column, with a null property value
            // stored as DBNull.
            table.Columns.Add("UpdateTime", typeof (DateTime));
            table.Columns.Add("UpdatePerson", typeof (String));
            // These three are the inherited form columns. DetailAllInfo.ListToTable appends its
            // own columns after the last column defined here.
            table.Columns.Add("ViewFormId", typeof (Guid));
            table.Columns.Add("EditFormId", typeof (Guid));
            table.Columns.Add("ExtendData", typeof (String));
            table.Columns.Add("SumPublishState", typeof (Int32));
            table.Columns.Add("RecitifyState", typeof (Int32));
            table.Columns.Add("PlanLife", typeof (Int32));
            table.Columns.Add("PlanMonthDetailOriginId", typeof (Guid));

            // Each model gets one new row, added in enumeration order, so row i matches item i.
            // DetailAllInfo.ListToTable relies on this to fill its extra columns by index.
            foreach (T model in list)
            {
                DataRow row = table.NewRow();
                row.SetField<Guid>("PlanMonthDetailId", model.PlanMonthDetailId);
                row.SetField<Guid>("PlanMonthId", model.PlanMonthId);
                // SetField<Guid?> writes DBNull when the value has no Guid.
                row.SetField<Guid?>("PlanYearDetailId", model.PlanYearDetailId);
                row.SetField<Guid>("LevelPlanId", model.LevelPlanId);
                row.SetField<String>("LevelPlan", model.LevelPlan);
                row.SetField<String>("CompanyType", model.CompanyType);
                row.SetField<Int32>("YearInfo", model.YearInfo);
                row.SetField<Int32>("MonthInfo", model.MonthInfo);
                row.SetField<Int32>("AuditState", model.AuditState);
                row.SetField<Int32>("OrderNum", model.OrderNum);
                row.SetField<String>("ClassCode", model.ClassCode);
                row.SetField<String>("HostUnitID", model.HostUnitID);
                row.SetField<String>("AssistUnitID", model.AssistUnitID);
                row.SetField<String>("ImpleUnitID", model.ImpleUnitID);
                row.SetField<String>("ClassName", model.ClassName);
                row.SetField<String>("Content", model.Content);
                row.SetField<String>("Trainee", model.Trainee);
                row.SetField<String>("Purpose", model.Purpose);
                row.SetField<String>("Place", model.Place);
                row.SetField<Int32>("CountTerm", model.CountTerm);
                row.SetField<Decimal>("CountClassHour", model.CountClassHour);
                row.SetField<Int32>("MinCountTrainee", model.MinCountTrainee);
                row.SetField<Int32>("MaxCountTrainee", model.MaxCountTrainee);
                row.SetField<DateTime>("DateBegin", model.DateBegin);
                row.SetField<DateTime>("DateEnd", model.DateEnd);
                row.SetField<String>("TrainType", model.TrainType);
                row.SetField<String>("TrainForm", model.TrainForm);
                row.SetField<String>("TeachForm", model.TeachForm);
                row.SetField<String>("EvaluationMode", model.EvaluationMode);
                row.SetField<String>("MajorType", model.MajorType);
                row.SetField<Int32>("Assessment", model.Assessment);
                row.SetField<String>("PlanChargerID", model.PlanChargerID);
                row.SetField<DateTime>("PlanChargerTime", model.PlanChargerTime);
                row.SetField<String>("PlanChargerPhone", model.PlanChargerPhone);
                row.SetField<String>("ImpChargerID", model.ImpChargerID);
                row.SetField<DateTime>("ImpAddDeadline", model.ImpAddDeadline);
                row.SetField<Decimal>("ExpenseTotal", model.ExpenseTotal);
                row.SetField<String>("Remark", model.Remark);
                row.SetField<Guid>("SrcID", model.SrcID);
                row.SetField<String>("Creator", model.Creator);
                row.SetField<Int32>("DelSign", model.DelSign);
                row.SetField<DateTime>("AddTime", model.AddTime);
                row.SetField<DateTime?>("UpdateTime", model.UpdateTime);
                row.SetField<String>("UpdatePerson", model.UpdatePerson);
                row.SetField<Guid>("ViewFormId",  model.ViewFormId);
                row.SetField<Guid>("EditFormId",  model.EditFormId);
                row.SetField<String>("ExtendData",  model.ExtendData);
                row.SetField<Int32>("SumPublishState", model.SumPublishState);
                row.SetField<Int32>("RecitifyState", model.RecitifyState);
                row.SetField<Int32>("PlanLife", model.PlanLife);
                row.SetField<Guid>("PlanMonthDetailOriginId", model.PlanMonthDetailOriginId);
                table.Rows.Add(row);
            }
            // The rows were added but never accepted, so every row is in the Added state and the
            // table belongs to no DataSet.
            return table;
        }
    }
}
