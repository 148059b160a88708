/*
 * Maps one training-plan detail record between ADO.NET rows and a typed object that extends the
 * custom-form base, so the form fields ViewFormId, EditFormId and ExtendData travel with the
 * detail columns. DataRowToModel reads one row by fixed column names, DataTableToList applies it
 * to every row, and ListToTable builds a fresh table whose column names match those reads. The two
 * directions share only those names and types, so renaming a property's column means changing both
 * methods. A few properties at the end of the class are outside both mappings.
 */
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    [Serializable]
    public class PlanDetail : CustomerFormBase
    {
        /// <summary>
        /// Defaults for a record built in code: a new detail counts as one term, no class hours and
        /// zero publish and rectify states. PlanLife holds the enum as its int value.
        /// DataRowToModel overwrites all of these from the row.
        /// </summary>
        public PlanDetail()
        {

            CountTerm = 1;
			CountClassHour = 0;
			SumPublishState =0;
			RecitifyState =0;
			PlanLife = (int)Model.Enums.PlanLifeType.Normal;
        }

        #region 表元素

		public Guid PlanDetailId { get; set; }
        
        public Guid PlanDetailOriginId { get; set; }
        
		public Guid PlanId { get; set; }
        
        public int YearInfo { get; set; }
        
        public Guid LevelPlanId { get; set; }
        
        public string LevelPlan { get; set; }
        
        public Guid? SurveyId { get; set; }
        
        public string CompanyType { get; set; }
        
        public int? OrderNum { get; set; }
        
        public string ClassCode { get; set; }
        
        public string ClassName { get; set; }
        
        public Guid? SrcId { get; set; }
        
        public string Content { get; set; }
        
        public string Place { get; set; }
        
        public string Trainee { get; set; }
        
        public int CountTrainee { get; set; }
        
        public int CountTerm { get; set; }
        
        public decimal CountClassHour { get; set; }
        
        public string ReportingUnitId { get; set; }
        
        public string HostUnitId { get; set; }
        
        public string ChargerId { get; set; }
        
        public int SumPublishState { get; set; }
        
        public int RecitifyState { get; set; }
        
        public int PlanLife { get; set; }
        
        public string Remark { get; set; }
        
        public string Creator { get; set; }
        
        public DateTime AddTime { get; set; }
        
        public DateTime? UpdateTime { get; set; }
        
        public string UpdatePerson { get; set; }
        
        public int DelSign { get; set; }

        public int? PlanType { get; set; }

        public string PlanTime { get; set; }

        public string BusinessType { get; set; } 

        public string TrainType { get; set; } 

        public string CourseName { get; set; } 

        public int? BroadcastState { get; set; }

        public string CoursewareType { get; set; }

        public string UndertakeId { get; set; } 

        public string Objective { get; set; } 

        public string FormType { get; set; }

        public string PlanOutReason { get; set; }

        public string DetailType { get; set; }

        public string Reason { get; set; }

        public int? AuditState { get; set; } 

        public Guid LevelFlowId { get; set; }

        public string TeacherSourceA { get; set; }

        public string TeacherSourceB { get; set; }

        public string CancelCategory { get; set; }

        public string JobTransferType { get; set; }

        public int? ModifysAuditState
        {
            get;set;
        }

        #endregion

        #region DataRow转List序列化
        /// <summary>
        /// Generic over T so subclasses get the same mapping and come back as their own type. Every
        /// named column must exist in the row's table, or Field throws; the only column that may be
        /// absent is ModifysAuditState. A non-nullable read such as Field&lt;int&gt; or
        /// Field&lt;Guid&gt; also throws when the cell is DBNull, while string and nullable reads
        /// return null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : PlanDetail, new()
        {
            var model = new T();
  
			model.PlanDetailId = row.Field<Guid>("PlanDetailId");
			
			model.PlanDetailOriginId = row.Field<Guid>("PlanDetailOriginId");
			
			model.PlanId = row.Field<Guid>("PlanId");
			
			model.YearInfo = row.Field<int>("YearInfo");
			
			model.LevelPlanId = row.Field<Guid>("LevelPlanId");
			
			model.LevelPlan = row.Field<string>("LevelPlan");
			
			// SurveyId, OrderNum, SrcId, UpdateTime, PlanType and BroadcastState are read as
			// nullable types, so DBNull in these columns becomes null instead of throwing.
			model.SurveyId = row.Field<Guid?>("SurveyId");
			
			model.CompanyType = row.Field<string>("CompanyType");
			
			model.OrderNum = row.Field<int?>("OrderNum");
			
			model.ClassCode = row.Field<string>("ClassCode");
			
			model.ClassName = row.Field<string>("ClassName");
			
			model.SrcId = row.Field<Guid?>("SrcId");
			
			model.Content = row.Field<string>("Content");
			
			model.Place = row.Field<string>("Place");
			
			model.Trainee = row.Field<string>("Trainee");
			
			model.CountTrainee = row.Field<int>("CountTrainee");
			
			model.CountTerm = row.Field<int>("CountTerm");
			
			model.CountClassHour = row.Field<decimal>("CountClassHour");
			
			model.ReportingUnitId = row.Field<string>("ReportingUnitId");
			
			model.HostUnitId = row.Field<string>("HostUnitId");
			
			model.ChargerId = row.Field<string>("ChargerId");
			
			model.SumPublishState = row.Field<int>("SumPublishState");
			
			model.RecitifyState = row.Field<int>("RecitifyState");
			
			model.PlanLife = row.Field<int>("PlanLife");
			
			model.Remark = row.Field<string>("Remark");
			
			model.Creator = row.Field<string>("Creator");
			
			model.AddTime = row.Field<DateTime>("AddTime");
			
			model.UpdateTime = row.Field<DateTime?>("UpdateTime");
			
			model.UpdatePerson = row.Field<string>("UpdatePerson");
			
			model.DelSign = row.Field<int>("DelSign");
			
			// These three are members of the custom-form base class, so any query feeding this
			// method must also select ViewFormId, EditFormId and ExtendData.
			model.ViewFormId = row.Field<Guid>("ViewFormId");
			model.EditFormId = row.Field<Guid>("EditFormId");
			model.ExtendData = row.Field<string>("ExtendData");

			model.PlanType = row.Field<int?>("PlanType");

			model.PlanTime = row.Field<string>("PlanTime");
			model.BusinessType = row.Field<string>("BusinessType");
			model.TrainType = row.Field<string>("TrainType");
			model.CourseName = row.Field<string>("CourseName");
			model.BroadcastState = row.Field<int?>("BroadcastState");
			model.CoursewareType = row.Field<string>("CoursewareType");
			model.UndertakeId = row.Field<string>("UndertakeId");
			model.Objective = row.Field<string>("Objective");
			model.FormType = row.Field<string>("FormType");
			model.PlanOutReason = row.Field<string>("PlanOutReason");
			model.DetailType = row.Field<string>("DetailType");
			// CancelCategory, Reason, AuditState and LevelFlowId are never read from the row and
			// keep their defaults.
			model.TeacherSourceA = row.Field<string>("TeacherSourceA");
			model.TeacherSourceB = row.Field<string>("TeacherSourceB");
			model.JobTransferType = row.Field<string>("JobTransferType");

            // The column check lets result sets without ModifysAuditState still map. If the column
            // is absent, the property keeps its default null. If the column is present but holds
            // DBNull, the value becomes 0. For example, a cell of 2 gives 2, and DBNull gives 0.
            if (row.Table.Columns.Contains("ModifysAuditState"))
            {
                model.ModifysAuditState = row.Field<int?>("ModifysAuditState") ?? 0;
            }

			return model;
        }

        /// <summary>
        /// Preallocates the list to the row count and maps rows in index order, so list position i
        /// matches dt.Rows[i]; an empty table gives an empty list.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : PlanDetail, new()
        {
            var ls = new List<T>(dt.Rows.Count);
            for (var i = 0; i < dt.Rows.Count; i++) ls.Add(DataRowToModel<T>(dt.Rows[i]));
            return ls;
        }

        #endregion

        #region 序列化为DataTable
        /// <summary>
        /// Builds an unnamed table with one column per mapped property, then one row per item in
        /// enumeration order. DataColumn types cannot be Nullable&lt;T&gt;, so nullable properties
        /// get plain Guid, int or DateTime columns. SetField stores DBNull for their null values.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : PlanDetail
        {
            var dt = new DataTable();
            dt.Columns.Add("PlanDetailId", typeof(Guid));
            dt.Columns.Add("PlanDetailOriginId", typeof(Guid));
            dt.Columns.Add("PlanId", typeof(Guid));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("LevelPlanId", typeof(Guid));
            dt.Columns.Add("LevelPlan", typeof(string));
            // SurveyId is nullable on the model, and its column accepts DBNull, which is what a
            // null SurveyId becomes.
            dt.Columns.Add("SurveyId", typeof(Guid));
            dt.Columns.Add("CompanyType", typeof(string));
            dt.Columns.Add("OrderNum", typeof(int));
            dt.Columns.Add("ClassCode", typeof(string));
            dt.Columns.Add("ClassName", typeof(string));
            dt.Columns.Add("SrcId", typeof(Guid));
            dt.Columns.Add("Content", typeof(string));
            dt.Columns.Add("Place", typeof(string));
            dt.Columns.Add("Trainee", typeof(string));
            dt.Columns.Add("CountTrainee", typeof(int));
            dt.Columns.Add("CountTerm", typeof(int));
            dt.Columns.Add("CountClassHour", typeof(decimal));
            dt.Columns.Add("ReportingUnitId", typeof(string));
            dt.Columns.Add("HostUnitId", typeof(string));
            dt.Columns.Add("ChargerId", typeof(string));
            dt.Columns.Add("SumPublishState", typeof(int));
            dt.Columns.Add("RecitifyState", typeof(int));
            dt.Columns.Add("PlanLife", typeof(int));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));
            dt.Columns.Add("PlanType", typeof(int));
            dt.Columns.Add("PlanTime", typeof(string));
            dt.Columns.Add("BusinessType", typeof(string));
            dt.Columns.Add("TrainType", typeof(string));
            dt.Columns.Add("CourseName", typeof(string));
            dt.Columns.Add("BroadcastState", typeof(int));
            dt.Columns.Add("CoursewareType", typeof(string));
            dt.Columns.Add("UndertakeId", typeof(string));
            dt.Columns.Add("Objective", typeof(string));
            dt.Columns.Add("FormType", typeof(string));
            dt.Columns.Add("PlanOutReason", typeof(string));
            dt.Columns.Add("DetailType", typeof(string));
			// The table has no column for CancelCategory, Reason, AuditState, LevelFlowId,
			// TeacherSourceA, TeacherSourceB, ModifysAuditState or the display properties after
			// this region, so those values are not carried into it.
			dt.Columns.Add("JobTransferType", typeof(string));
            foreach (var item in list)
            {
                // NewRow only gives a row with this table's schema; the row does not belong to
                // dt.Rows until the Add call after the last SetField.
                var dr = dt.NewRow();
				dr.SetField<Guid>("PlanDetailId", item.PlanDetailId);
				dr.SetField<Guid>("PlanDetailOriginId", item.PlanDetailOriginId);
				dr.SetField<Guid>("PlanId", item.PlanId);
				dr.SetField<int>("YearInfo", item.YearInfo);
				dr.SetField<Guid>("LevelPlanId", item.LevelPlanId);
				dr.SetField<string>("LevelPlan", item.LevelPlan);
				// A null SurveyId is written as DBNull, and the same applies to the other nullable
				// SetField calls below.
				dr.SetField<Guid?>("SurveyId", item.SurveyId);
				dr.SetField<string>("CompanyType", item.CompanyType);
				dr.SetField<int?>("OrderNum", item.OrderNum);
				dr.SetField<string>("ClassCode", item.ClassCode);
				dr.SetField<string>("ClassName", item.ClassName);
				dr.SetField<Guid?>("SrcId", item.SrcId);
				dr.SetField<string>("Content", item.Content);
				dr.SetField<string>("Place", item.Place);
				dr.SetField<string>("Trainee", item.Trainee);
				dr.SetField<int>("CountTrainee", item.CountTrainee);
				dr.SetField<int>("CountTerm", item.CountTerm);
				dr.SetField<decimal>("CountClassHour", item.CountClassHour);
				dr.SetField<string>("ReportingUnitId", item.ReportingUnitId);
				dr.SetField<string>("HostUnitId", item.HostUnitId);
				dr.SetField<string>("ChargerId", item.ChargerId);
				dr.SetField<int>("SumPublishState", item.SumPublishState);
				dr.SetField<int>("RecitifyState", item.RecitifyState);
				dr.SetField<int>("PlanLife", item.PlanLife);
				dr.SetField<string>("Remark", item.Remark);
				dr.SetField<string>("Creator", item.Creator);
				dr.SetField<DateTime>("AddTime", item.AddTime);
				dr.SetField<DateTime?>("UpdateTime", item.UpdateTime);
				dr.SetField<string>("UpdatePerson", item.UpdatePerson);
				dr.SetField<int>("DelSign", item.DelSign);
                dr.SetField<Guid>("ViewFormId", item.ViewFormId);
                dr.SetField<Guid>("EditFormId", item.EditFormId);
                dr.SetField<string>("ExtendData", item.ExtendData);
				dr.SetField<int?>("PlanType", item.PlanType);
				dr.SetField<string>("PlanTime", item.PlanTime);
				dr.SetField<string>("BusinessType", item.BusinessType);
				dr.SetField<string>("TrainType", item.TrainType);
				dr.SetField<string>("CourseName", item.CourseName);
				dr.SetField<int?>("BroadcastState", item.BroadcastState);
				dr.SetField<string>("CoursewareType", item.CoursewareType);
				dr.SetField<string>("UndertakeId", item.UndertakeId);
				dr.SetField<string>("Objective", item.Objective);
				dr.SetField<string>("FormType", item.FormType);
				dr.SetField<string>("PlanOutReason", item.PlanOutReason);
				dr.SetField<string>("DetailType", item.DetailType);
				dr.SetField<string>("JobTransferType", item.JobTransferType);
				
                // Rows are appended in the order the sequence yields items, and the sequence is
                // enumerated once.
                dt.Rows.Add(dr);
            }

            return dt;
        }
        #endregion

        /// <summary>
        /// 承办人姓名
        /// </summary>
        public string ChargerName { get; set; }
		/// <summary>
		/// 教师id
		/// </summary>
		public string TeacherId { get; set; }

		/// <summary>
		/// 节数总和
		/// </summary>
		public int PeriodNumCount { get; set; }
        /// <summary>
        /// 分公司名称
        /// </summary>
        public string CompanyName { get; set; }
    }
}
