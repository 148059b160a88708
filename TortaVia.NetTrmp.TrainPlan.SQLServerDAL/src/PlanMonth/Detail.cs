/*
 * Reads and writes tdTraMS_PlanMonthDetail rows on a SQL Server helper that DBConnection returns
 * for each customerToken. insertsql and updatesql share GetModelPara, which fills 51 parameters by
 * array position. The batch methods pass those sets, together with operation log inserts, to
 * SqlHelper_Extend.ExeMulitSqlWithTrans as two parallel lists, where statement i runs with
 * parameter set i. Exists and Delete key on PlanMonthDetailId with optional equality filters,
 * while Search and GetList add one AND clause per supplied filter and pass the text through
 * DoPageInfo before running it. The remaining methods number plans within a level and year, count
 * details and publish rows per plan month, and select details by year detail id or by date
 * overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Common;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanMonth
{
	/// <summary>
	/// tdTraMS_PlanMonthDetail数据访问类。
	/// </summary>
	public class Detail : IDetail
	{
		/// <summary>
		/// 构造函数。
		/// </summary>
		public Detail()
		{
		}

		#region IDetail 成员

		/// <summary>
		/// 插入语句（除了SQL内部自带的部分以外）。
		/// </summary>
		public static readonly string insertsql = "insert into [tdTraMS_PlanMonthDetail]([PlanMonthDetailId],[PlanMonthId],[PlanYearDetailId],[LevelPlanId],[LevelPlan],[CompanyType],[YearInfo],[MonthInfo],[AuditState],[OrderNum],[ClassCode],[HostUnitID],[AssistUnitID],[ImpleUnitID],[ClassName],[Content],[Trainee],[Purpose],[Place],[CountTerm],[CountClassHour],[MinCountTrainee],[MaxCountTrainee],[DateBegin],[DateEnd],[TrainType],[TrainForm],[TeachForm],[EvaluationMode],[MajorType],[Assessment],[PlanChargerID],[PlanChargerTime],[PlanChargerPhone],[ImpChargerID],[ImpAddDeadline],[ExpenseTotal],[Remark],[SrcID],[Creator],[DelSign],[AddTime],[UpdateTime],[UpdatePerson],[ViewFormId],[EditFormId],[ExtendData],[SumPublishState],[RecitifyState],[PlanLife],[PlanMonthDetailOriginId]) values (@PlanMonthDetailId,@PlanMonthId,@PlanYearDetailId,@LevelPlanId,@LevelPlan,@CompanyType,@YearInfo,@MonthInfo,@AuditState,@OrderNum,@ClassCode,@HostUnitID,@AssistUnitID,@ImpleUnitID,@ClassName,@Content,@Trainee,@Purpose,@Place,@CountTerm,@CountClassHour,@MinCountTrainee,@MaxCountTrainee,@DateBegin,@DateEnd,@TrainType,@TrainForm,@TeachForm,@EvaluationMode,@MajorType,@Assessment,@PlanChargerID,@PlanChargerTime,@PlanChargerPhone,@ImpChargerID,@ImpAddDeadline,@ExpenseTotal,@Remark,@SrcID,@Creator,@DelSign,@AddTime,@UpdateTime,@UpdatePerson,@ViewFormId,@EditFormId,@ExtendData,@SumPublishState,@RecitifyState,@PlanLife,@PlanMonthDetailOriginId)";

		/// <summary>
		/// 修改语句。
		/// </summary>
		public static readonly string updatesql = "update [tdTraMS_PlanMonthDetail] set [PlanMonthId]=@PlanMonthId,[PlanYearDetailId]=@PlanYearDetailId,[LevelPlanId]=@LevelPlanId,[LevelPlan]=@LevelPlan,[CompanyType]=@CompanyType,[YearInfo]=@YearInfo,[MonthInfo]=@MonthInfo,[AuditState]=@AuditState,[OrderNum]=@OrderNum,[ClassCode]=@ClassCode,[HostUnitID]=@HostUnitID,[AssistUnitID]=@AssistUnitID,[ImpleUnitID]=@ImpleUnitID,[ClassName]=@ClassName,[Content]=@Content,[Trainee]=@Trainee,[Purpose]=@Purpose,[Place]=@Place,[CountTerm]=@CountTerm,[CountClassHour]=@CountClassHour,[MinCountTrainee]=@MinCountTrainee,[MaxCountTrainee]=@MaxCountTrainee,[DateBegin]=@DateBegin,[DateEnd]=@DateEnd,[TrainType]=@TrainType,[TrainForm]=@TrainForm,[TeachForm]=@TeachForm,[EvaluationMode]=@EvaluationMode,[MajorType]=@MajorType,[Assessment]=@Assessment,[PlanChargerID]=@PlanChargerID,[PlanChargerTime]=@PlanChargerTime,[PlanChargerPhone]=@PlanChargerPhone,[ImpChargerID]=@ImpChargerID,[ImpAddDeadline]=@ImpAddDeadline,[ExpenseTotal]=@ExpenseTotal,[Remark]=@Remark,[SrcID]=@SrcID,[Creator]=@Creator,[DelSign]=@DelSign,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[SumPublishState]=@SumPublishState,[RecitifyState]=@RecitifyState,[PlanLife]=@PlanLife,[PlanMonthDetailOriginId]=@PlanMonthDetailOriginId where [PlanMonthDetailId]=@PlanMonthDetailId";


		/// <summary>
		/// 返回实体成员对应的SQL参数数组。
		/// </summary>
		public static SqlParameter[] GetModelPara(Model.PlanMonth.Detail model)
		{
			// Every SqlParameter is new on each call. A SqlParameter can belong to only one
			// command, so a batch needs a fresh set for each statement.
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@PlanMonthDetailId", SqlDbType.UniqueIdentifier,16),
				new SqlParameter("@PlanMonthId", SqlDbType.UniqueIdentifier,16),
				new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier,16),
				new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,16),
				new SqlParameter("@LevelPlan", SqlDbType.VarChar,4),
				new SqlParameter("@CompanyType", SqlDbType.VarChar,32),
				new SqlParameter("@YearInfo", SqlDbType.Int,4),
				new SqlParameter("@MonthInfo", SqlDbType.Int,4),
				new SqlParameter("@AuditState", SqlDbType.Int,4),
				new SqlParameter("@OrderNum", SqlDbType.Int,4),
				new SqlParameter("@ClassCode", SqlDbType.VarChar,32),
				new SqlParameter("@HostUnitID", SqlDbType.VarChar,32),
				new SqlParameter("@AssistUnitID", SqlDbType.VarChar,32),
				new SqlParameter("@ImpleUnitID", SqlDbType.VarChar,32),
				new SqlParameter("@ClassName", SqlDbType.VarChar,256),
				new SqlParameter("@Content", SqlDbType.VarChar,1024),
				new SqlParameter("@Trainee", SqlDbType.VarChar,256),
				new SqlParameter("@Purpose", SqlDbType.VarChar,512),
				new SqlParameter("@Place", SqlDbType.VarChar,256),
				new SqlParameter("@CountTerm", SqlDbType.Int,4),
				new SqlParameter("@CountClassHour",SqlDbType.Decimal,9),
				new SqlParameter("@MinCountTrainee", SqlDbType.Int,4),
				new SqlParameter("@MaxCountTrainee", SqlDbType.Int,4),
				new SqlParameter("@DateBegin", SqlDbType.DateTime),
				new SqlParameter("@DateEnd", SqlDbType.DateTime),
				new SqlParameter("@TrainType", SqlDbType.VarChar,256),
				new SqlParameter("@TrainForm", SqlDbType.VarChar,256),
				new SqlParameter("@TeachForm", SqlDbType.VarChar,256),
				new SqlParameter("@EvaluationMode", SqlDbType.VarChar,256),
				new SqlParameter("@MajorType", SqlDbType.VarChar,256),
				new SqlParameter("@Assessment", SqlDbType.Int,4),
				new SqlParameter("@PlanChargerID", SqlDbType.VarChar,32),
				new SqlParameter("@PlanChargerTime", SqlDbType.DateTime),
				new SqlParameter("@PlanChargerPhone", SqlDbType.VarChar,32),
				new SqlParameter("@ImpChargerID", SqlDbType.VarChar,32),
				new SqlParameter("@ImpAddDeadline", SqlDbType.DateTime),
				new SqlParameter("@ExpenseTotal",SqlDbType.Decimal,5),
				new SqlParameter("@Remark", SqlDbType.VarChar,1024),
				new SqlParameter("@SrcID", SqlDbType.UniqueIdentifier,16),
				new SqlParameter("@Creator", SqlDbType.VarChar,32),
				new SqlParameter("@DelSign", SqlDbType.Int,4),
				new SqlParameter("@AddTime", SqlDbType.DateTime),
				new SqlParameter("@UpdateTime", SqlDbType.DateTime),
				new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32),
				new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16),
				new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16),
				new SqlParameter("@ExtendData", SqlDbType.Xml,-1),
				new SqlParameter("@SumPublishState", SqlDbType.Int,4),
				new SqlParameter("@RecitifyState", SqlDbType.Int,4),
			    new SqlParameter("@PlanLife", SqlDbType.Int,4),
				new SqlParameter("@PlanMonthDetailOriginId", SqlDbType.UniqueIdentifier,16)};

			// Values are set by index, so each index must match the position of its parameter in
			// the array above. Adding a column means changing insertsql, updatesql, that array and
			// these assignments together.
			parameters[0].Value = model.PlanMonthDetailId;
			parameters[1].Value = model.PlanMonthId;
			// Null fields are written as DBNull in some places and as empty strings or "0" in
			// others. Rows saved with a missing Place, Remark or PlanChargerPhone are stored as ''
			// rather than NULL, so searching for them with "is null" will not find them.
			if (model.PlanYearDetailId != null)
				parameters[2].Value = model.PlanYearDetailId;
			else
				parameters[2].Value = DBNull.Value;
			// These fields, and the others below with no null handling, are assigned as they are.
			// For a reference or nullable field, a null Value, unlike DBNull.Value, makes SQL
			// Server report the parameter as not supplied, so such fields must be set before Add
			// or Update.
			parameters[3].Value = model.LevelPlanId;
			parameters[4].Value = model.LevelPlan;
			parameters[5].Value = model.CompanyType;
			parameters[6].Value = model.YearInfo;
			parameters[7].Value = model.MonthInfo;
			parameters[8].Value = model.AuditState;
			parameters[9].Value = model.OrderNum;
			parameters[10].Value = model.ClassCode;
			parameters[11].Value = model.HostUnitID;
			parameters[12].Value = model.AssistUnitID;
			parameters[13].Value = model.ImpleUnitID;
			parameters[14].Value = model.ClassName;
			parameters[15].Value = model.Content;
			parameters[16].Value = model.Trainee;
			parameters[17].Value = model.Purpose;
            if (model.Place != null)
            {
                parameters[18].Value = model.Place;
            }
            else
            {
                parameters[18].Value = string.Empty;
            }
			parameters[19].Value = model.CountTerm;
			parameters[20].Value = model.CountClassHour;
			parameters[21].Value = model.MinCountTrainee;
			parameters[22].Value = model.MaxCountTrainee;
			parameters[23].Value = model.DateBegin;
			parameters[24].Value = model.DateEnd;
            // A missing value in these type columns is stored as "0", and searches treat that as
            // an ordinary value.
            parameters[25].Value = model.TrainType ?? "0";
			parameters[26].Value = model.TrainForm ?? "0";
			parameters[27].Value = model.TeachForm ?? "0";
			parameters[28].Value = model.EvaluationMode ?? "0";
			parameters[29].Value = model.MajorType ?? "0";
			parameters[30].Value = model.Assessment;
			parameters[31].Value = model.PlanChargerID;
			parameters[32].Value = model.PlanChargerTime;
            if (model.PlanChargerPhone != null)
            {
                parameters[33].Value = model.PlanChargerPhone;
            }
            else
            {
                parameters[33].Value = string.Empty;
            }
            // ImpChargerID follows the same "0" rule as the type columns, while PlanChargerID
            // above is sent as it is. Because Exists and Search skip a blank ImpChargerID, the
            // stored "0" is found only by passing "0" explicitly.
            parameters[34].Value = model.ImpChargerID ?? "0";
			parameters[35].Value = model.ImpAddDeadline;
			parameters[36].Value = model.ExpenseTotal;
            if (model.Remark != null)
            {
                parameters[37].Value = model.Remark;
            }
            else
            {
                parameters[37].Value = string.Empty;
            }
            parameters[38].Value = model.SrcID;
            parameters[39].Value = model.Creator;
			parameters[40].Value = model.DelSign;
			parameters[41].Value = model.AddTime;
            // A null UpdateTime is stored as NULL. That is the value a search looks for when
            // IsSearchUpdateTime is set and no UpdateTime is given.
            if (model.UpdateTime == null)
                parameters[42].Value = DBNull.Value;
            else
                parameters[42].Value = model.UpdateTime;
            // An update person made only of whitespace is stored as NULL. That matches Search,
            // where a blank UpdatePerson with IsSearchUpdatePerson set looks for null.
            if (string.IsNullOrWhiteSpace(model.UpdatePerson))
                parameters[43].Value = DBNull.Value;
            else
                parameters[43].Value = model.UpdatePerson;
            parameters[44].Value = model.ViewFormId;
			parameters[45].Value = model.EditFormId;
			// A missing ExtendData goes in as NULL in the xml column. Search and GetList find such
			// rows when IsSearchExtendData is set with a blank value.
			parameters[46].Value = (object)model.ExtendData ?? DBNull.Value;
			parameters[47].Value = model.SumPublishState;
			parameters[48].Value = model.RecitifyState;
			parameters[49].Value = model.PlanLife;
			parameters[50].Value = model.PlanMonthDetailOriginId;
			// A new array is returned on every call and nothing is kept here, so the caller owns
			// it.
			return parameters;
		}


		/// <summary>
		/// 判断是否存在该记录。
		/// </summary>
		public bool Exists(string customerToken, Guid PlanMonthDetailId, Guid? PlanMonthId, int? YearInfo, int? MonthInfo, int? AuditState, string PlanChargerID, string ImpChargerID, Guid? SrcID)
		{
			// Only PlanMonthDetailId is required, and each other argument narrows the match when
			// given. A row that exists but fails one filter gives false. Text arguments compare
			// with = here, unlike the like filters of Search and GetList, and null, empty or
			// whitespace-only text is ignored.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_PlanMonthDetail]");
			strSql.Append(" where  [PlanMonthDetailId]=@PlanMonthDetailId ");

			List<SqlParameter> parameters= new List<SqlParameter>();
				parameters.Add(new SqlParameter("@PlanMonthDetailId", SqlDbType.UniqueIdentifier,16));
				// Each parameter is added first and then set through index Count-1, which is
				// always the one just added.
				parameters[parameters.Count-1].Value= PlanMonthDetailId ;
			if (PlanMonthId!=null)
			{
				strSql.Append(" AND [PlanMonthId] = @PlanMonthId ");
				parameters.Add(new SqlParameter("@PlanMonthId", SqlDbType.UniqueIdentifier,16));
				parameters[parameters.Count-1].Value= PlanMonthId.Value ;
			}
			if (YearInfo!=null)
			{
				strSql.Append(" AND [YearInfo] = @YearInfo ");
				parameters.Add(new SqlParameter("@YearInfo", SqlDbType.Int,4));
				parameters[parameters.Count-1].Value= YearInfo.Value ;
			}
			if (MonthInfo!=null)
			{
				strSql.Append(" AND [MonthInfo] = @MonthInfo ");
				parameters.Add(new SqlParameter("@MonthInfo", SqlDbType.Int,4));
				parameters[parameters.Count-1].Value= MonthInfo.Value ;
			}
			if (AuditState!=null)
			{
				strSql.Append(" AND [AuditState] = @AuditState ");
				parameters.Add(new SqlParameter("@AuditState", SqlDbType.Int,4));
				parameters[parameters.Count-1].Value= AuditState.Value ;
			}
			if (!string.IsNullOrWhiteSpace(PlanChargerID))
			{
				strSql.Append(" AND [PlanChargerID] = @PlanChargerID ");
				parameters.Add(new SqlParameter("@PlanChargerID", SqlDbType.VarChar,32));
				parameters[parameters.Count-1].Value= PlanChargerID ;
			}
			if (!string.IsNullOrWhiteSpace(ImpChargerID))
			{
				strSql.Append(" AND [ImpChargerID] = @ImpChargerID ");
				parameters.Add(new SqlParameter("@ImpChargerID", SqlDbType.VarChar,32));
				parameters[parameters.Count-1].Value= ImpChargerID ;
			}
			if (SrcID!=null)
			{
				strSql.Append(" AND [SrcID] = @SrcID ");
				parameters.Add(new SqlParameter("@SrcID", SqlDbType.UniqueIdentifier,16));
				parameters[parameters.Count-1].Value= SrcID.Value ;
			}

			// Exists on the helper reads the count(1) result.
			return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), parameters.ToArray());
		}

		/// <summary>
		/// 添加新记录。
		/// </summary>
		public bool Add(string customerToken, Model.PlanMonth.Detail model, Model.Common.OperationRecord operation = null)
		{
			// With an operation record, the row and the log entry are written in one transaction,
			// so a failed log write also undoes the insert.
			if (operation == null)
			{
				// CommandType.Text marks insertsql as plain SQL rather than a stored procedure
				// name.
				int ret = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text);

				// True if at least one row was inserted.
				return ret > 0;
			}
			else
			{
				// The two lists pair by position: the detail insert takes the first parameter set
				// and the log insert the second. Their orders must stay in step.
				List<string> sqls = new List<string>() { insertsql, OperationRecord.insertsql };
				List<SqlParameter[]> pss = new List<SqlParameter[]>() { GetModelPara(model), OperationRecord.GetModelPara(operation) };
				return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, pss);
			}
		}

		/// <summary>
		/// 更新一条记录。
		/// </summary>
		public bool Update(string customerToken, Model.PlanMonth.Detail model, Model.Common.OperationRecord operation = null)
		{
			// Update with a log entry works like Add: both statements succeed or neither does. If
			// no row matches the id, the plain path returns false.
			if (operation == null)
			{
				int ret = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text);

				return ret > 0;
			}
			else
			{
				// updatesql matches on PlanMonthDetailId only. The model's id therefore selects
				// the row, and every other column, including ones left null in the model, is
				// overwritten.
				List<string> sqls = new List<string>() { updatesql, OperationRecord.insertsql };
				List<SqlParameter[]> pss = new List<SqlParameter[]>() { GetModelPara(model), OperationRecord.GetModelPara(operation) };
				return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, pss);
			}

			
		}

		/// <summary>
		/// 删除一条记录。
		/// </summary>
		public bool Delete(string customerToken, Guid PlanMonthDetailId, Guid? PlanMonthId, int? YearInfo, int? MonthInfo, int? AuditState, string PlanChargerID, string ImpChargerID, Guid? SrcID)
		{
			
			// Uses the same filter rules as Exists, but removes the row from the table rather than
			// setting DelSign. The DelSign=0 counts below never see it again.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [tdTraMS_PlanMonthDetail] ");
			strSql.Append(" where  [PlanMonthDetailId]=@PlanMonthDetailId ");

			List<SqlParameter> parameters= new List<SqlParameter>();
				parameters.Add(new SqlParameter("@PlanMonthDetailId", SqlDbType.UniqueIdentifier,16));
				parameters[parameters.Count-1].Value= PlanMonthDetailId ;
			if (PlanMonthId!=null)
			{
				strSql.Append(" AND [PlanMonthId] = @PlanMonthId ");
				parameters.Add(new SqlParameter("@PlanMonthId", SqlDbType.UniqueIdentifier,16));
				parameters[parameters.Count-1].Value= PlanMonthId.Value ;
			}
			if (YearInfo!=null)
			{
				strSql.Append(" AND [YearInfo] = @YearInfo ");
				parameters.Add(new SqlParameter("@YearInfo", SqlDbType.Int,4));
				parameters[parameters.Count-1].Value= YearInfo.Value ;
			}
			if (MonthInfo!=null)
			{
				strSql.Append(" AND [MonthInfo] = @MonthInfo ");
				parameters.Add(new SqlParameter("@MonthInfo", SqlDbType.Int,4));
				parameters[parameters.Count-1].Value= MonthInfo.Value ;
			}
			if (AuditState!=null)
			{
				strSql.Append(" AND [AuditState] = @AuditState ");
				parameters.Add(new SqlParameter("@AuditState", SqlDbType.Int,4));
				parameters[parameters.Count-1].Value= AuditState.Value ;
			}
			if (!string.IsNullOrWhiteSpace(PlanChargerID))
			{
				strSql.Append(" AND [PlanChargerID] = @PlanChargerID ");
				parameters.Add(new SqlParameter("@PlanChargerID", SqlDbType.VarChar,32));
				parameters[parameters.Count-1].Value= PlanChargerID ;
			}
			if (!string.IsNullOrWhiteSpace(ImpChargerID))
			{
				strSql.Append(" AND [ImpChargerID] = @ImpChargerID ");
				parameters.Add(new SqlParameter("@ImpChargerID", SqlDbType.VarChar,32));
				parameters[parameters.Count-1].Value= ImpChargerID ;
			}
			if (SrcID!=null)
			{
				strSql.Append(" AND [SrcID] = @SrcID ");
				parameters.Add(new SqlParameter("@SrcID", SqlDbType.UniqueIdentifier,16));
				parameters[parameters.Count-1].Value= SrcID.Value ;
			}

			// Gives false when the id is missing or any given filter excludes the row.
			int ret = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), CommandType.Text);

			return ret > 0;
		}

		/// <summary>
		/// 自定义查询记录。
		/// </summary>
        public T[] Search<T>(string customerToken, Guid? PlanMonthDetailId, Guid? PlanMonthId, bool IsSearchPlanYearDetailId, Guid? PlanYearDetailId, Guid? LevelPlanId, string LevelPlan, string CompanyType, int? YearInfo, int? MonthInfo, int? AuditState, int? OrderNum, string ClassCode, string HostUnitID, string AssistUnitID, string ImpleUnitID, string ClassName, string Content, string Trainee, string Purpose, string Place, int? CountTerm, decimal? CountClassHour, int? MinCountTrainee, int? MaxCountTrainee, DateTime? DateBegin, DateTime? DateEnd, string TrainType, string TrainForm, string TeachForm, string EvaluationMode, string MajorType, int? Assessment, string PlanChargerID, DateTime? PlanChargerTime, string PlanChargerPhone, string ImpChargerID, DateTime? ImpAddDeadline, decimal? ExpenseTotal, string Remark, Guid? SrcID, string Creator, int? DelSign, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, Guid? ViewFormId, Guid? EditFormId, bool IsSearchExtendData, string ExtendData, int? SumPublishState, int? RecitifyState, int? PlanLife, Guid? PlanMonthDetailOriginId, PageInfo pageInfo) where T : Model.PlanMonth.Detail, new()
		{

			// Builds the same filters as GetList, except the free text search. Here HostUnitID is
			// a plain like with no colon-suffix match. The rows come back as typed objects instead
			// of a table.
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> parameters = new List<SqlParameter>();
			// The trailing "where 1=1" lets every filter below begin with AND, no matter which
			// filters are supplied.
			strSql.Append("select [PlanMonthDetailId],[PlanMonthId],[PlanYearDetailId],[LevelPlanId],[LevelPlan],[CompanyType],[YearInfo],[MonthInfo],[AuditState],[OrderNum],[ClassCode],[HostUnitID],[AssistUnitID],[ImpleUnitID],[ClassName],[Content],[Trainee],[Purpose],[Place],[CountTerm],[CountClassHour],[MinCountTrainee],[MaxCountTrainee],[DateBegin],[DateEnd],[TrainType],[TrainForm],[TeachForm],[EvaluationMode],[MajorType],[Assessment],[PlanChargerID],[PlanChargerTime],[PlanChargerPhone],[ImpChargerID],[ImpAddDeadline],[ExpenseTotal],[Remark],[SrcID],[Creator],[DelSign],[AddTime],[UpdateTime],[UpdatePerson],[ViewFormId],[EditFormId],[ExtendData],[SumPublishState],[RecitifyState],[PlanLife],[PlanMonthDetailOriginId] FROM tdTraMS_PlanMonthDetail where 1=1 ");
			if (PlanMonthDetailId!=null)
			{
				strSql.Append(" AND [PlanMonthDetailId] = @PlanMonthDetailId ");
				SqlParameter para= new SqlParameter("@PlanMonthDetailId", SqlDbType.UniqueIdentifier,16);
				// Boxing a Guid? that has a value yields the plain Guid, so Value receives a Guid
				// rather than a nullable wrapper. The same holds for every nullable filter below.
				para.Value=PlanMonthDetailId;
				parameters.Add(para);
			}
			if (PlanMonthId!=null)
			{
				strSql.Append(" AND [PlanMonthId] = @PlanMonthId ");
				SqlParameter para= new SqlParameter("@PlanMonthId", SqlDbType.UniqueIdentifier,16);
				para.Value=PlanMonthId;
				parameters.Add(para);
			}
			// The IsSearch* flags let a caller ask for rows where the column is null. With the
			// flag set and no value, the filter becomes "is null"; with the flag off, the column
			// is not filtered at all.
			if (IsSearchPlanYearDetailId)
			{
				if(PlanYearDetailId!=null)
				{
					strSql.Append(" AND [PlanYearDetailId] = @PlanYearDetailId ");
					SqlParameter para= new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier,16);
					para.Value=PlanYearDetailId;
					parameters.Add(para);
				}
				else{
					strSql.Append(" AND [PlanYearDetailId] is null ");
				}
			}
			// Id and number filters use exact equality, while most text filters below use like
			// with the value as given.
			if (LevelPlanId!=null)
			{
				strSql.Append(" AND [LevelPlanId] = @LevelPlanId ");
				SqlParameter para= new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,16);
				para.Value=LevelPlanId;
				parameters.Add(para);
			}
			// Text filters skip null, empty and whitespace-only input, so a blank argument means
			// no filter. Such an argument cannot be used to find columns stored as empty strings.
			if (!string.IsNullOrWhiteSpace(LevelPlan))
			{
				strSql.Append(" AND [LevelPlan] like @LevelPlan ");
				// The parameter size caps the text that is sent. With size 4, longer LevelPlan
				// input is cut to four characters before the like comparison.
				SqlParameter para= new SqlParameter("@LevelPlan", SqlDbType.VarChar,4);
				para.Value=LevelPlan;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(CompanyType))
			{
				strSql.Append(" AND [CompanyType] like @CompanyType ");
				SqlParameter para= new SqlParameter("@CompanyType", SqlDbType.VarChar,32);
				para.Value=CompanyType;
				parameters.Add(para);
			}
			if (YearInfo!=null)
			{
				strSql.Append(" AND [YearInfo] = @YearInfo ");
				SqlParameter para= new SqlParameter("@YearInfo", SqlDbType.Int,4);
				para.Value=YearInfo;
				parameters.Add(para);
			}
			// YearInfo and MonthInfo are separate filters, so passing only MonthInfo matches that
			// month in every year.
			if (MonthInfo!=null)
			{
				strSql.Append(" AND [MonthInfo] = @MonthInfo ");
				SqlParameter para= new SqlParameter("@MonthInfo", SqlDbType.Int,4);
				para.Value=MonthInfo;
				parameters.Add(para);
			}
			if (AuditState!=null)
			{
				strSql.Append(" AND [AuditState] = @AuditState ");
				SqlParameter para= new SqlParameter("@AuditState", SqlDbType.Int,4);
				para.Value=AuditState;
				parameters.Add(para);
			}
			if (OrderNum!=null)
			{
				strSql.Append(" AND [OrderNum] = @OrderNum ");
				SqlParameter para= new SqlParameter("@OrderNum", SqlDbType.Int,4);
				para.Value=OrderNum;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(ClassCode))
			{
				strSql.Append(" AND [ClassCode] like @ClassCode ");
				SqlParameter para= new SqlParameter("@ClassCode", SqlDbType.VarChar,32);
				para.Value=ClassCode;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(HostUnitID))
			{
				strSql.Append(" AND [HostUnitID] like @HostUnitID ");
				SqlParameter para= new SqlParameter("@HostUnitID", SqlDbType.VarChar,32);
				para.Value=HostUnitID;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(AssistUnitID))
			{
				strSql.Append(" AND [AssistUnitID] like @AssistUnitID ");
				SqlParameter para= new SqlParameter("@AssistUnitID", SqlDbType.VarChar,32);
				para.Value=AssistUnitID;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(ImpleUnitID))
			{
				strSql.Append(" AND [ImpleUnitID] like @ImpleUnitID ");
				SqlParameter para= new SqlParameter("@ImpleUnitID", SqlDbType.VarChar,32);
				para.Value=ImpleUnitID;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(ClassName))
			{
				strSql.Append(" AND [ClassName] like @ClassName ");
				SqlParameter para= new SqlParameter("@ClassName", SqlDbType.VarChar,256);
				para.Value=ClassName;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(Content))
			{
				strSql.Append(" AND [Content] like @Content ");
				SqlParameter para= new SqlParameter("@Content", SqlDbType.VarChar,1024);
				para.Value=Content;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(Trainee))
			{
				strSql.Append(" AND [Trainee] like @Trainee ");
				SqlParameter para= new SqlParameter("@Trainee", SqlDbType.VarChar,256);
				para.Value=Trainee;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(Purpose))
			{
				strSql.Append(" AND [Purpose] like @Purpose ");
				SqlParameter para= new SqlParameter("@Purpose", SqlDbType.VarChar,512);
				para.Value=Purpose;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(Place))
			{
				strSql.Append(" AND [Place] like @Place ");
				SqlParameter para= new SqlParameter("@Place", SqlDbType.VarChar,256);
				para.Value=Place;
				parameters.Add(para);
			}
			if (CountTerm!=null)
			{
				strSql.Append(" AND [CountTerm] = @CountTerm ");
				SqlParameter para= new SqlParameter("@CountTerm", SqlDbType.Int,4);
				para.Value=CountTerm;
				parameters.Add(para);
			}
			// CountClassHour is compared with =, so a value of 1.5 finds only rows storing exactly
			// 1.5. It is not a range.
			if (CountClassHour!=null)
			{
				strSql.Append(" AND [CountClassHour] = @CountClassHour ");
				SqlParameter para= new SqlParameter("@CountClassHour", SqlDbType.Decimal,9);
				para.Value=CountClassHour;
				parameters.Add(para);
			}
			if (MinCountTrainee!=null)
			{
				strSql.Append(" AND [MinCountTrainee] = @MinCountTrainee ");
				SqlParameter para= new SqlParameter("@MinCountTrainee", SqlDbType.Int,4);
				para.Value=MinCountTrainee;
				parameters.Add(para);
			}
			if (MaxCountTrainee!=null)
			{
				strSql.Append(" AND [MaxCountTrainee] = @MaxCountTrainee ");
				SqlParameter para= new SqlParameter("@MaxCountTrainee", SqlDbType.Int,4);
				para.Value=MaxCountTrainee;
				parameters.Add(para);
			}
			// Date filters compare for equality, time of day included. A DateBegin at midnight
			// does not find a row whose DateBegin falls later on the same day.
			if (DateBegin!=null)
			{
				strSql.Append(" AND [DateBegin] = @DateBegin ");
				SqlParameter para= new SqlParameter("@DateBegin", SqlDbType.DateTime);
				para.Value=DateBegin;
				parameters.Add(para);
			}
			if (DateEnd!=null)
			{
				strSql.Append(" AND [DateEnd] = @DateEnd ");
				SqlParameter para= new SqlParameter("@DateEnd", SqlDbType.DateTime);
				para.Value=DateEnd;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(TrainType))
			{
				strSql.Append(" AND [TrainType] like @TrainType ");
				SqlParameter para= new SqlParameter("@TrainType", SqlDbType.VarChar,256);
				para.Value=TrainType;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(TrainForm))
			{
				strSql.Append(" AND [TrainForm] like @TrainForm ");
				SqlParameter para= new SqlParameter("@TrainForm", SqlDbType.VarChar,256);
				para.Value=TrainForm;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(TeachForm))
			{
				strSql.Append(" AND [TeachForm] like @TeachForm ");
				SqlParameter para= new SqlParameter("@TeachForm", SqlDbType.VarChar,256);
				para.Value=TeachForm;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(EvaluationMode))
			{
				strSql.Append(" AND [EvaluationMode] like @EvaluationMode ");
				SqlParameter para= new SqlParameter("@EvaluationMode", SqlDbType.VarChar,256);
				para.Value=EvaluationMode;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(MajorType))
			{
				strSql.Append(" AND [MajorType] like @MajorType ");
				SqlParameter para= new SqlParameter("@MajorType", SqlDbType.VarChar,256);
				para.Value=MajorType;
				parameters.Add(para);
			}
			if (Assessment!=null)
			{
				strSql.Append(" AND [Assessment] = @Assessment ");
				SqlParameter para= new SqlParameter("@Assessment", SqlDbType.Int,4);
				para.Value=Assessment;
				parameters.Add(para);
			}
			// PlanChargerID is matched with like here but with = in Exists and Delete. A value
			// containing % or _ therefore acts as a pattern only in searches.
			if (!string.IsNullOrWhiteSpace(PlanChargerID))
			{
				strSql.Append(" AND [PlanChargerID] like @PlanChargerID ");
				SqlParameter para= new SqlParameter("@PlanChargerID", SqlDbType.VarChar,32);
				para.Value=PlanChargerID;
				parameters.Add(para);
			}
			if (PlanChargerTime!=null)
			{
				strSql.Append(" AND [PlanChargerTime] = @PlanChargerTime ");
				SqlParameter para= new SqlParameter("@PlanChargerTime", SqlDbType.DateTime);
				para.Value=PlanChargerTime;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(PlanChargerPhone))
			{
				strSql.Append(" AND [PlanChargerPhone] like @PlanChargerPhone ");
				SqlParameter para= new SqlParameter("@PlanChargerPhone", SqlDbType.VarChar,32);
				para.Value=PlanChargerPhone;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(ImpChargerID))
			{
				strSql.Append(" AND [ImpChargerID] like @ImpChargerID ");
				SqlParameter para= new SqlParameter("@ImpChargerID", SqlDbType.VarChar,32);
				para.Value=ImpChargerID;
				parameters.Add(para);
			}
			if (ImpAddDeadline!=null)
			{
				strSql.Append(" AND [ImpAddDeadline] = @ImpAddDeadline ");
				SqlParameter para= new SqlParameter("@ImpAddDeadline", SqlDbType.DateTime);
				para.Value=ImpAddDeadline;
				parameters.Add(para);
			}
			if (ExpenseTotal!=null)
			{
				strSql.Append(" AND [ExpenseTotal] = @ExpenseTotal ");
				SqlParameter para= new SqlParameter("@ExpenseTotal", SqlDbType.Decimal,5);
				para.Value=ExpenseTotal;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(Remark))
			{
				strSql.Append(" AND [Remark] like @Remark ");
				SqlParameter para= new SqlParameter("@Remark", SqlDbType.VarChar,1024);
				para.Value=Remark;
				parameters.Add(para);
			}
			if (SrcID!=null)
			{
				strSql.Append(" AND [SrcID] = @SrcID ");
				SqlParameter para= new SqlParameter("@SrcID", SqlDbType.UniqueIdentifier,16);
				para.Value=SrcID;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(Creator))
			{
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter para= new SqlParameter("@Creator", SqlDbType.VarChar,32);
				para.Value=Creator;
				parameters.Add(para);
			}
			// DelSign is filtered only when passed. With it left null, rows marked deleted are
			// returned together with live ones.
			if (DelSign!=null)
			{
				strSql.Append(" AND [DelSign] = @DelSign ");
				SqlParameter para= new SqlParameter("@DelSign", SqlDbType.Int,4);
				para.Value=DelSign;
				parameters.Add(para);
			}
			if (AddTime!=null)
			{
				strSql.Append(" AND [AddTime] = @AddTime ");
				SqlParameter para= new SqlParameter("@AddTime", SqlDbType.DateTime);
				para.Value=AddTime;
				parameters.Add(para);
			}
			if (IsSearchUpdateTime)
			{
				if(UpdateTime!=null)
				{
					strSql.Append(" AND [UpdateTime] = @UpdateTime ");
					SqlParameter para= new SqlParameter("@UpdateTime", SqlDbType.DateTime);
					para.Value=UpdateTime;
					parameters.Add(para);
				}
				else{
					strSql.Append(" AND [UpdateTime] is null ");
				}
			}
			if (IsSearchUpdatePerson)
			{
				if(string.IsNullOrWhiteSpace(UpdatePerson))
				{
					strSql.Append(" AND [UpdatePerson] is null ");
				}
				else{
				strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
				SqlParameter para= new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32);
				para.Value=UpdatePerson;
				parameters.Add(para);
				}
			}
			if (ViewFormId!=null)
			{
				strSql.Append(" AND [ViewFormId] = @ViewFormId ");
				SqlParameter para= new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16);
				para.Value=ViewFormId;
				parameters.Add(para);
			}
			if (EditFormId!=null)
			{
				strSql.Append(" AND [EditFormId] = @EditFormId ");
				SqlParameter para= new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16);
				para.Value=EditFormId;
				parameters.Add(para);
			}
			if (IsSearchExtendData)
			{
				// A blank ExtendData with the flag set means "is null". A non-blank value is
				// compared with = after casting the xml column to nvarchar(max).
				if(string.IsNullOrWhiteSpace(ExtendData))
				{
					strSql.Append(" AND [ExtendData] is null ");
				}
				else{
				strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
				SqlParameter para= new SqlParameter("@ExtendData", SqlDbType.Xml,-1);
				para.Value=ExtendData;
				parameters.Add(para);
				}
			}
			if (SumPublishState!=null)
			{
				strSql.Append(" AND [SumPublishState] = @SumPublishState ");
				SqlParameter para= new SqlParameter("@SumPublishState", SqlDbType.Int,4);
				para.Value=SumPublishState;
				parameters.Add(para);
			}
			if (RecitifyState!=null)
			{
				strSql.Append(" AND [RecitifyState] = @RecitifyState ");
				SqlParameter para= new SqlParameter("@RecitifyState", SqlDbType.Int,4);
				para.Value=RecitifyState;
				parameters.Add(para);
			}
			if (PlanLife != null)
			{
				strSql.Append(" AND [PlanLife] = @PlanLife ");
				SqlParameter para= new SqlParameter("@PlanLife", SqlDbType.Int,4);
				para.Value=PlanLife;
				parameters.Add(para);
			}
			// Filtering by origin id returns every row that shares it, which is the same set
			// UpdatePlanMonthDetailPlanLife changes.
			if (PlanMonthDetailOriginId != null)
			{
				strSql.Append(" AND [PlanMonthDetailOriginId] = @PlanMonthDetailOriginId ");
				SqlParameter para = new SqlParameter("@PlanMonthDetailOriginId", SqlDbType.UniqueIdentifier, 16);
				para.Value = PlanMonthDetailOriginId;
				parameters.Add(para);
			}
			// The same array goes to the paging helper and to the query, so any parameters the
			// helper adds must be placed in it before the query runs.
			SqlParameter[] ps = parameters.ToArray();
			// DoPageInfo receives the helper, the text built so far, the parameters and pageInfo,
			// and returns the statement that is run next.
			string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, ps,pageInfo);
			// A second GetSqlHelper call fetches the helper for the same customerToken to run the
			// paged statement.
			DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, ps, CommandType.Text);

			return Model.PlanMonth.Detail.DataTableToArray<T>(dt);
		}

		/// <summary>
		/// 查询列表。
		/// </summary>
        public DataTable GetList(string customerToken, string sSrchText, Guid? PlanMonthDetailId, Guid? PlanMonthId, bool IsSearchPlanYearDetailId, Guid? PlanYearDetailId, Guid? LevelPlanId, string LevelPlan, string CompanyType, int? YearInfo, int? MonthInfo, int? AuditState, int? OrderNum, string ClassCode, string HostUnitID, string AssistUnitID, string ImpleUnitID, string ClassName, string Content, string Trainee, string Purpose, string Place, int? CountTerm, decimal? CountClassHour, int? MinCountTrainee, int? MaxCountTrainee, DateTime? DateBegin, DateTime? DateEnd, string TrainType, string TrainForm, string TeachForm, string EvaluationMode, string MajorType, int? Assessment, string PlanChargerID, DateTime? PlanChargerTime, string PlanChargerPhone, string ImpChargerID, DateTime? ImpAddDeadline, decimal? ExpenseTotal, string Remark, Guid? SrcID, string Creator, int? DelSign, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, Guid? ViewFormId, Guid? EditFormId, bool IsSearchExtendData, string ExtendData, int? SumPublishState, int? RecitifyState, int? PlanLife, Guid? PlanMonthDetailOriginId, PageInfo pageInfo)
		{

			// Returns a DataTable for the same filters as Search. It adds a free text search over
			// ClassName, Trainee and Content, and a HostUnitID filter that also takes sub-units.
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> parameters = new List<SqlParameter>();
			strSql.Append("select [PlanMonthDetailId],[PlanMonthId],[PlanYearDetailId],[LevelPlanId],[LevelPlan],[CompanyType],[YearInfo],[MonthInfo],[AuditState],[OrderNum],[ClassCode],[HostUnitID],[AssistUnitID],[ImpleUnitID],[ClassName],[Content],[Trainee],[Purpose],[Place],[CountTerm],[CountClassHour],[MinCountTrainee],[MaxCountTrainee],[DateBegin],[DateEnd],[TrainType],[TrainForm],[TeachForm],[EvaluationMode],[MajorType],[Assessment],[PlanChargerID],[PlanChargerTime],[PlanChargerPhone],[ImpChargerID],[ImpAddDeadline],[ExpenseTotal],[Remark],[SrcID],[Creator],[DelSign],[AddTime],[UpdateTime],[UpdatePerson],[ViewFormId],[EditFormId],[ExtendData],[SumPublishState],[RecitifyState],[PlanLife],[PlanMonthDetailOriginId] FROM tdTraMS_PlanMonthDetail where 1=1 ");
			// Unlike the other text filters, this one uses IsNullOrEmpty, so text made only of
			// spaces still filters.
			if (!string.IsNullOrEmpty(sSrchText))
			{
				// The free text is wrapped in wildcards and checked against the class name,
				// trainee and content fields. The other text filters below use LIKE with the value
				// exactly as given, so they match only as broadly as any wildcards the caller puts
				// in.
				strSql.Append(" and (ClassName like '%'+@SrchText+'%' or Trainee like '%'+@SrchText+'%' or Content like '%'+@SrchText+'%')");
				// The free text is bound as NVarChar with size 128. Longer input is cut to that
				// length before the wildcards are added in SQL.
				SqlParameter para = new SqlParameter("@SrchText", SqlDbType.NVarChar, 128);
				para.Value = sSrchText;
				parameters.Add(para);
			}
			// From here on, the filters follow Search clause for clause, apart from HostUnitID.
			// Keeping the two in step makes both methods return the same rows for the same
			// arguments.
			if (PlanMonthDetailId!=null)
			{
				strSql.Append(" AND [PlanMonthDetailId] = @PlanMonthDetailId ");
				SqlParameter para= new SqlParameter("@PlanMonthDetailId", SqlDbType.UniqueIdentifier,16);
				para.Value=PlanMonthDetailId;
				parameters.Add(para);
			}
			if (PlanMonthId!=null)
			{
				strSql.Append(" AND [PlanMonthId] = @PlanMonthId ");
				SqlParameter para= new SqlParameter("@PlanMonthId", SqlDbType.UniqueIdentifier,16);
				para.Value=PlanMonthId;
				parameters.Add(para);
			}
			if (IsSearchPlanYearDetailId)
			{
				if(PlanYearDetailId!=null)
				{
					strSql.Append(" AND [PlanYearDetailId] = @PlanYearDetailId ");
					SqlParameter para= new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier,16);
					para.Value=PlanYearDetailId;
					parameters.Add(para);
				}
				else{
					strSql.Append(" AND [PlanYearDetailId] is null ");
				}
			}
			if (LevelPlanId!=null)
			{
				strSql.Append(" AND [LevelPlanId] = @LevelPlanId ");
				SqlParameter para= new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,16);
				para.Value=LevelPlanId;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(LevelPlan))
			{
				strSql.Append(" AND [LevelPlan] like @LevelPlan ");
				SqlParameter para= new SqlParameter("@LevelPlan", SqlDbType.VarChar,4);
				para.Value=LevelPlan;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(CompanyType))
			{
				strSql.Append(" AND [CompanyType] like @CompanyType ");
				SqlParameter para= new SqlParameter("@CompanyType", SqlDbType.VarChar,32);
				para.Value=CompanyType;
				parameters.Add(para);
			}
			if (YearInfo!=null)
			{
				strSql.Append(" AND [YearInfo] = @YearInfo ");
				SqlParameter para= new SqlParameter("@YearInfo", SqlDbType.Int,4);
				para.Value=YearInfo;
				parameters.Add(para);
			}
			if (MonthInfo!=null)
			{
				strSql.Append(" AND [MonthInfo] = @MonthInfo ");
				SqlParameter para= new SqlParameter("@MonthInfo", SqlDbType.Int,4);
				para.Value=MonthInfo;
				parameters.Add(para);
			}
			if (AuditState!=null)
			{
				strSql.Append(" AND [AuditState] = @AuditState ");
				SqlParameter para= new SqlParameter("@AuditState", SqlDbType.Int,4);
				para.Value=AuditState;
				parameters.Add(para);
			}
			if (OrderNum!=null)
			{
				strSql.Append(" AND [OrderNum] = @OrderNum ");
				SqlParameter para= new SqlParameter("@OrderNum", SqlDbType.Int,4);
				para.Value=OrderNum;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(ClassCode))
			{
				strSql.Append(" AND [ClassCode] like @ClassCode ");
				SqlParameter para= new SqlParameter("@ClassCode", SqlDbType.VarChar,32);
				para.Value=ClassCode;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(HostUnitID))
			{
                // Unlike Search, the host unit filter here also matches ids that start with the
                // given value followed by a colon, so a company sees its sub-units' plans too.
                strSql.Append(" AND( [HostUnitID] like @HostUnitID  OR [HostUnitID] LIKE @HostUnitID+':%')");
				// One @HostUnitID parameter serves both patterns. The ':%' suffix is added inside
				// SQL, so the 32-character size applies to the unit id alone.
				SqlParameter para= new SqlParameter("@HostUnitID", SqlDbType.VarChar,32);
				para.Value=HostUnitID;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(AssistUnitID))
			{
				strSql.Append(" AND [AssistUnitID] like @AssistUnitID ");
				SqlParameter para= new SqlParameter("@AssistUnitID", SqlDbType.VarChar,32);
				para.Value=AssistUnitID;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(ImpleUnitID))
			{
				strSql.Append(" AND [ImpleUnitID] like @ImpleUnitID ");
				SqlParameter para= new SqlParameter("@ImpleUnitID", SqlDbType.VarChar,32);
				para.Value=ImpleUnitID;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(ClassName))
			{
				strSql.Append(" AND [ClassName] like @ClassName ");
				SqlParameter para= new SqlParameter("@ClassName", SqlDbType.VarChar,256);
				para.Value=ClassName;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(Content))
			{
				strSql.Append(" AND [Content] like @Content ");
				SqlParameter para= new SqlParameter("@Content", SqlDbType.VarChar,1024);
				para.Value=Content;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(Trainee))
			{
				strSql.Append(" AND [Trainee] like @Trainee ");
				SqlParameter para= new SqlParameter("@Trainee", SqlDbType.VarChar,256);
				para.Value=Trainee;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(Purpose))
			{
				strSql.Append(" AND [Purpose] like @Purpose ");
				SqlParameter para= new SqlParameter("@Purpose", SqlDbType.VarChar,512);
				para.Value=Purpose;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(Place))
			{
				strSql.Append(" AND [Place] like @Place ");
				SqlParameter para= new SqlParameter("@Place", SqlDbType.VarChar,256);
				para.Value=Place;
				parameters.Add(para);
			}
			if (CountTerm!=null)
			{
				strSql.Append(" AND [CountTerm] = @CountTerm ");
				SqlParameter para= new SqlParameter("@CountTerm", SqlDbType.Int,4);
				para.Value=CountTerm;
				parameters.Add(para);
			}
			if (CountClassHour!=null)
			{
				strSql.Append(" AND [CountClassHour] = @CountClassHour ");
				SqlParameter para= new SqlParameter("@CountClassHour", SqlDbType.Decimal,9);
				para.Value=CountClassHour;
				parameters.Add(para);
			}
			if (MinCountTrainee!=null)
			{
				strSql.Append(" AND [MinCountTrainee] = @MinCountTrainee ");
				SqlParameter para= new SqlParameter("@MinCountTrainee", SqlDbType.Int,4);
				para.Value=MinCountTrainee;
				parameters.Add(para);
			}
			if (MaxCountTrainee!=null)
			{
				strSql.Append(" AND [MaxCountTrainee] = @MaxCountTrainee ");
				SqlParameter para= new SqlParameter("@MaxCountTrainee", SqlDbType.Int,4);
				para.Value=MaxCountTrainee;
				parameters.Add(para);
			}
			if (DateBegin!=null)
			{
				strSql.Append(" AND [DateBegin] = @DateBegin ");
				SqlParameter para= new SqlParameter("@DateBegin", SqlDbType.DateTime);
				para.Value=DateBegin;
				parameters.Add(para);
			}
			if (DateEnd!=null)
			{
				strSql.Append(" AND [DateEnd] = @DateEnd ");
				SqlParameter para= new SqlParameter("@DateEnd", SqlDbType.DateTime);
				para.Value=DateEnd;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(TrainType))
			{
				strSql.Append(" AND [TrainType] like @TrainType ");
				SqlParameter para= new SqlParameter("@TrainType", SqlDbType.VarChar,256);
				para.Value=TrainType;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(TrainForm))
			{
				strSql.Append(" AND [TrainForm] like @TrainForm ");
				SqlParameter para= new SqlParameter("@TrainForm", SqlDbType.VarChar,256);
				para.Value=TrainForm;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(TeachForm))
			{
				strSql.Append(" AND [TeachForm] like @TeachForm ");
				SqlParameter para= new SqlParameter("@TeachForm", SqlDbType.VarChar,256);
				para.Value=TeachForm;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(EvaluationMode))
			{
				strSql.Append(" AND [EvaluationMode] like @EvaluationMode ");
				SqlParameter para= new SqlParameter("@EvaluationMode", SqlDbType.VarChar,256);
				para.Value=EvaluationMode;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(MajorType))
			{
				strSql.Append(" AND [MajorType] like @MajorType ");
				SqlParameter para= new SqlParameter("@MajorType", SqlDbType.VarChar,256);
				para.Value=MajorType;
				parameters.Add(para);
			}
			if (Assessment!=null)
			{
				strSql.Append(" AND [Assessment] = @Assessment ");
				SqlParameter para= new SqlParameter("@Assessment", SqlDbType.Int,4);
				para.Value=Assessment;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(PlanChargerID))
			{
				strSql.Append(" AND [PlanChargerID] like @PlanChargerID ");
				SqlParameter para= new SqlParameter("@PlanChargerID", SqlDbType.VarChar,32);
				para.Value=PlanChargerID;
				parameters.Add(para);
			}
			if (PlanChargerTime!=null)
			{
				strSql.Append(" AND [PlanChargerTime] = @PlanChargerTime ");
				SqlParameter para= new SqlParameter("@PlanChargerTime", SqlDbType.DateTime);
				para.Value=PlanChargerTime;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(PlanChargerPhone))
			{
				strSql.Append(" AND [PlanChargerPhone] like @PlanChargerPhone ");
				SqlParameter para= new SqlParameter("@PlanChargerPhone", SqlDbType.VarChar,32);
				para.Value=PlanChargerPhone;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(ImpChargerID))
			{
				strSql.Append(" AND [ImpChargerID] like @ImpChargerID ");
				SqlParameter para= new SqlParameter("@ImpChargerID", SqlDbType.VarChar,32);
				para.Value=ImpChargerID;
				parameters.Add(para);
			}
			if (ImpAddDeadline!=null)
			{
				strSql.Append(" AND [ImpAddDeadline] = @ImpAddDeadline ");
				SqlParameter para= new SqlParameter("@ImpAddDeadline", SqlDbType.DateTime);
				para.Value=ImpAddDeadline;
				parameters.Add(para);
			}
			if (ExpenseTotal!=null)
			{
				strSql.Append(" AND [ExpenseTotal] = @ExpenseTotal ");
				SqlParameter para= new SqlParameter("@ExpenseTotal", SqlDbType.Decimal,5);
				para.Value=ExpenseTotal;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(Remark))
			{
				strSql.Append(" AND [Remark] like @Remark ");
				SqlParameter para= new SqlParameter("@Remark", SqlDbType.VarChar,1024);
				para.Value=Remark;
				parameters.Add(para);
			}
			if (SrcID!=null)
			{
				strSql.Append(" AND [SrcID] = @SrcID ");
				SqlParameter para= new SqlParameter("@SrcID", SqlDbType.UniqueIdentifier,16);
				para.Value=SrcID;
				parameters.Add(para);
			}
			if (!string.IsNullOrWhiteSpace(Creator))
			{
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter para= new SqlParameter("@Creator", SqlDbType.VarChar,32);
				para.Value=Creator;
				parameters.Add(para);
			}
			// As in Search, DelSign is filtered only when given, so a null DelSign lists deleted
			// rows too.
			if (DelSign!=null)
			{
				strSql.Append(" AND [DelSign] = @DelSign ");
				SqlParameter para= new SqlParameter("@DelSign", SqlDbType.Int,4);
				para.Value=DelSign;
				parameters.Add(para);
			}
			if (AddTime!=null)
			{
				strSql.Append(" AND [AddTime] = @AddTime ");
				SqlParameter para= new SqlParameter("@AddTime", SqlDbType.DateTime);
				para.Value=AddTime;
				parameters.Add(para);
			}
			if (IsSearchUpdateTime)
			{
				if(UpdateTime!=null)
				{
					strSql.Append(" AND [UpdateTime] = @UpdateTime ");
					SqlParameter para= new SqlParameter("@UpdateTime", SqlDbType.DateTime);
					para.Value=UpdateTime;
					parameters.Add(para);
				}
				else{
					strSql.Append(" AND [UpdateTime] is null ");
				}
			}
			if (IsSearchUpdatePerson)
			{
				if(string.IsNullOrWhiteSpace(UpdatePerson))
				{
					strSql.Append(" AND [UpdatePerson] is null ");
				}
				else{
				strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
				SqlParameter para= new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32);
				para.Value=UpdatePerson;
				parameters.Add(para);
				}
			}
			if (ViewFormId!=null)
			{
				strSql.Append(" AND [ViewFormId] = @ViewFormId ");
				SqlParameter para= new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16);
				para.Value=ViewFormId;
				parameters.Add(para);
			}
			if (EditFormId!=null)
			{
				strSql.Append(" AND [EditFormId] = @EditFormId ");
				SqlParameter para= new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16);
				para.Value=EditFormId;
				parameters.Add(para);
			}
			if (IsSearchExtendData)
			{
				if(string.IsNullOrWhiteSpace(ExtendData))
				{
					strSql.Append(" AND [ExtendData] is null ");
				}
				else{
				strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
				SqlParameter para= new SqlParameter("@ExtendData", SqlDbType.Xml,-1);
				para.Value=ExtendData;
				parameters.Add(para);
				}
			}
			if (SumPublishState!=null)
			{
				strSql.Append(" AND [SumPublishState] = @SumPublishState ");
				SqlParameter para= new SqlParameter("@SumPublishState", SqlDbType.Int,4);
				para.Value=SumPublishState;
				parameters.Add(para);
			}
			if (RecitifyState!=null)
			{
				strSql.Append(" AND [RecitifyState] = @RecitifyState ");
				SqlParameter para= new SqlParameter("@RecitifyState", SqlDbType.Int,4);
				para.Value=RecitifyState;
				parameters.Add(para);
			}
			if (PlanLife != null)
			{
				strSql.Append(" AND [PlanLife] = @PlanLife ");
				SqlParameter para = new SqlParameter("@PlanLife", SqlDbType.Int, 4);
				para.Value = PlanLife;
				parameters.Add(para);
			}
			if (PlanMonthDetailOriginId != null)
			{
				strSql.Append(" AND [PlanMonthDetailOriginId] = @PlanMonthDetailOriginId ");
				SqlParameter para = new SqlParameter("@PlanMonthDetailOriginId", SqlDbType.UniqueIdentifier, 16);
				para.Value = PlanMonthDetailOriginId;
				parameters.Add(para);
			}
			SqlParameter[] ps = parameters.ToArray();
			string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, ps, pageInfo);
			// Rows come back as a DataTable with the listed columns, not as models.
			return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, ps, CommandType.Text);
		}

		/// <summary>
		/// Assigns OrderNum and ClassCode, in sequence, to the given plan details for one level and
		/// year. MonthInfo is not used in the numbering, so numbering is shared by all months of
		/// the year.
		/// </summary>
		public bool AutoGenerateCode(string customerToken, int iYearInfo, int MonthInfo, string sLevelPlan, List<Guid> ordered_ids_info)
		{
			// sqls and values grow together, with one update statement and one parameter set for
			// each row found.
			List<string> sqls = new List<string>();
			List<SqlParameter[]> values = new List<SqlParameter[]>();

			#region 最大序列号获取

			// These parameters serve only the maximum query. Each update below gets a set of its
			// own.
			SqlParameter[] maxParas = new SqlParameter[]{
				new SqlParameter("@LevelPlan", SqlDbType.VarChar,4) { Value = (object)sLevelPlan ?? string.Empty },
				new SqlParameter("@YearInfo", SqlDbType.Int,4) { Value = iYearInfo }};
			// Next order number continues from the highest OrderNum already used for this
			// LevelPlan and year across the whole table, not just this month, so codes keep
			// counting up through the year. An empty table or no matching rows gives 0, so the
			// first code ends in 001. A null sLevelPlan is sent as an empty string, which matches
			// only rows whose LevelPlan is empty.
			int ordnum =(int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar("select ISNULL( Max( OrderNum),0) from  tdTraMS_PlanMonthDetail where LevelPlan=@LevelPlan And YearInfo=@YearInfo", maxParas);

			#endregion

			#region 待更新情况查询

			// Builds a quoted, comma-separated list of ids for the IN clause. Guid.ToString yields
			// only hex digits and dashes, so the text holds nothing but the ids. If
			// ordered_ids_info is empty, the statement ends up as "in ( )", which SQL Server
			// rejects.
			string strin = "";
			foreach( var ordered_id_info in ordered_ids_info)
			{
				strin = strin + "'" + ordered_id_info.ToString() + "',";
			}
			// TrimEnd drops the final comma, so two ids give "'id1','id2'".
			strin = strin.TrimEnd(',');
			// Rows are numbered in the order of ordered_ids_info, so that order decides which
			// plan gets which code. Ids with no matching row are skipped and use up no number.
			DataTable dt_detail = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(("select * from tdTraMS_PlanMonthDetail where PlanMonthDetailId in ( " + strin + " ) "), null);

			// IndexOf returns the first position of an id, so a repeated id in ordered_ids_info
			// does not give one row two numbers. The IN query returns each row once. The lookup
			// scans the list once for every row.
			foreach (DataRow dr in dt_detail.Rows.Cast<DataRow>().OrderBy(r => ordered_ids_info.IndexOf((Guid)r["PlanMonthDetailId"])))
			{

				#region 构建列表

				// Each row takes the next number after the stored maximum. For example, with a
				// stored maximum of 7 and three rows, the rows get 8, 9 and 10.
				ordnum = ordnum + 1;
				string ordnum_info = ordnum.ToString();
				// Pads the number to at least three digits: 8 becomes "008" and 42 becomes "042".
				// From 100 on it is used as is, so 1000 stays "1000" and the code grows longer.
				switch (ordnum_info.Length)
				{
					case 1:
						{
							ordnum_info = string.Format("00{0}",ordnum_info);
						}
						break;
					case 2:
						{
							ordnum_info = string.Format("0{0}", ordnum_info);
						}
						break;
					default:
						{
							ordnum_info = string.Format("{0}", ordnum_info);
						}
						break;
				}

				//sql首先增加
				sqls.Add(string.Format("update tdTraMS_PlanMonthDetail set OrderNum=@OrderNum,ClassCode=@ClassCode where PlanMonthDetailId=@ID;"));
				// A new parameter array is built for each row, because each update in the batch
				// binds its own values.
				SqlParameter[] pmsss = new SqlParameter[]{
					new SqlParameter("@OrderNum", SqlDbType.Int,4),
				    new SqlParameter("@ClassCode", SqlDbType.VarChar,32),
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,36)};
				// The padded string is bound to an Int parameter. The database reads it back as a
				// plain number, so "008" is stored as 8 in OrderNum.
				pmsss[0].Value = ordnum_info;
				// The class code is the LevelPlan, then the last two digits of the year, a dash,
				// and the padded number. For example, a level "A", year 2020 and number 8 give
				// "A20-008". Substring(2,2) needs the year to have at least four digits, or it
				// throws.
				pmsss[1].Value = string.Format("{0}{1}-{2}",sLevelPlan,iYearInfo.ToString().Substring(2,2), ordnum_info);
				// The id comes from the query result, so only ids that matched a row reach the
				// updates.
				pmsss[2].Value = (Guid)dr["PlanMonthDetailId"];

				// Appended in step with sqls, so each update statement runs with this row's
				// parameters.
				values.Add(pmsss);
			}
			#endregion
            
          #endregion
           
            // All code updates run in one transaction, so either every selected plan is renumbered
            // or none is. The maximum was read before this transaction and outside it, so two runs
            // at the same time for the same level and year can both start from the same number.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, values);

		} 
		/// <summary>
		/// 根据计划汇总Id集合统计发布情况
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="PMIDs"></param>
		/// <param name="Company"></param>
		/// <returns></returns>
		public Tuple<Guid, int, int>[] GetPublishInfo(string customerToken, IEnumerable<Guid> PMIDs, string Company)
		{
			// Produces, for each plan month, the number of this company's live details and how
			// many of them have a live publish row. The results are returned as (PlanMonthId,
			// detail count, publish count).
			StringBuilder strSql = new StringBuilder();
			// COUNT(*) counts every detail row, while COUNT(PublishID) skips the NULLs from the
			// left join, so it counts only details that have a publish row that is not deleted. If
			// one detail has more than one such publish row, it is counted more than once in both
			// totals.
			strSql.Append(" SELECT [DETAIL].[PlanMonthId], COUNT(*) AS COUNTNUM,COUNT([PUBLISH].[PublishID]) AS PUBLISHNUM ");
			strSql.Append(" FROM [tdTraMS_PlanMonthDetail] [DETAIL] ");
			// The DelSign filter on the publish table sits in the ON clause, not in WHERE. That
			// keeps details with no live publish row in the count instead of dropping them.
			strSql.Append(" LEFT JOIN [tdTraMS_PlanMonthPublish] [PUBLISH] ON [DETAIL].PlanMonthDetailId=[PUBLISH].PlanMonthDetailId AND [PUBLISH].[DelSign]=0 ");
			strSql.Append(" WHERE [DETAIL].[DelSign]=0 AND [DETAIL].[PlanMonthId] IN ( ");
			// GetSqlInValues, called on the same customer helper, supplies the text placed between
			// the parentheses of the IN clause.
			strSql.Append(SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), PMIDs));
			// A HostUnitID matches either the company id exactly or the company id followed by a
			// colon and more text. For example, "C1" matches "C1" and "C1:x", but not "C10".
			strSql.Append(" ) AND ([DETAIL].[HostUnitID]=@Company OR [DETAIL].[HostUnitID] LIKE @Company+':%') ");
			// Grouping is by PlanMonthId only, so each result row carries the totals for all of
			// that plan month's matching details.
			strSql.Append(" GROUP BY [DETAIL].[PlanMonthId] ");
			// A null Company is sent as ''. That matches only a HostUnitID that is empty or that
			// begins with ':'.
			SqlParameter[] parameters = new SqlParameter[] {
				new SqlParameter("@Company", SqlDbType.VarChar) { Value = (object)Company ?? string.Empty }
			};
			var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), parameters);
			// Plan months with no detail for this company produce no row, so the result can have
			// fewer entries than PMIDs.
			return dt.AsEnumerable().Select(row => Tuple.Create(row.Field<Guid>("PlanMonthId"), row.Field<int>("COUNTNUM"), row.Field<int>("PUBLISHNUM"))).ToArray();
		}
		/// <summary>
		/// 根据计划汇总Id条件与搜索文本，查询发布的明细
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="PMIDs"></param>
		/// <param name="Company"></param>
		/// <param name="pageInfo"></param>
		/// <returns></returns>
		public DataTable GetDetailWithPublishID(string customerToken,string SearchText, IEnumerable<Guid> PMIDs, string Company, PageInfo pageInfo)
		{
			// Returns each detail of the given plan months for one company, together with the
			// PublishID of its live publish row, or NULL when it has none. A detail with two live
			// publish rows appears twice, which also affects paging counts.
			StringBuilder strSql = new StringBuilder();
			strSql.Append(" SELECT [DETAIL].*,[PUBLISH].[PublishID] ");
			strSql.Append(" FROM [tdTraMS_PlanMonthDetail] [DETAIL] ");
			strSql.Append(" LEFT JOIN [tdTraMS_PlanMonthPublish] [PUBLISH] ON DETAIL.PlanMonthDetailId=[PUBLISH].PlanMonthDetailId AND [PUBLISH].[DelSign]=0 ");
			strSql.Append(" WHERE [DETAIL].[PlanMonthId] IN ( ");
			strSql.Append(SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), PMIDs));
			// A null SearchText is sent as an empty string, which turns the pattern into '%%' and
			// so matches every non-null value. Rows where ClassName, Trainee and Content are all
			// null are still left out. Unlike GetPublishInfo, rows marked deleted are not filtered
			// out here.
			strSql.Append(" ) AND ([DETAIL].[HostUnitID]=@Company OR [DETAIL].[HostUnitID] LIKE @Company+':%') AND ([DETAIL].[ClassName]  like '%'+@SearchText+'%' or [DETAIL].[Trainee] like '%'+@SearchText+'%' or [DETAIL].[Content] like '%'+@SearchText+'%')");
			// Only Company and SearchText are bound. The plan month ids are already in the text
			// from GetSqlInValues.
			SqlParameter[] ps = new SqlParameter[] {
				new SqlParameter("@Company", SqlDbType.VarChar) { Value = (object)Company ?? string.Empty },
				new SqlParameter("@SearchText", SqlDbType.NVarChar) { Value = (object)SearchText ?? string.Empty }
			};
			// Paging rewrites the statement built so far. The same parameter array is used for the
			// paged statement that is then run.
			string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, ps,pageInfo);
			return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, ps);
		}
		#endregion

		/// <summary>
		/// 事务：插入
		/// </summary>
		public bool InsertDataTran(string customerToken, IEnumerable<Model.PlanMonth.Detail> detailList = null)
		{
			// Puts every detail insert into a single transaction, so they are all written or none
			// is.
			List<string> sqls = new List<string>();
			List<SqlParameter[]> values = new List<SqlParameter[]>();

			// A null detailList is treated like an empty one, leaving both lists empty for the
			// transaction helper.
			if (detailList != null)
			{
				foreach (Model.PlanMonth.Detail detail in detailList)
				{
					sqls.Add(insertsql);
					values.Add(GetModelPara(detail));
				}
			}

			return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, values);
		}
		/// <summary>
		/// 批量计划新增及修改
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="add_pmdetail_list"></param>
		/// <param name="update_pmdetail_list"></param>
		/// <returns></returns>
		public bool ImportMuliDataTran(string customerToken, List<Model.PlanMonth.Detail> add_pmdetail_list,List<Model.PlanMonth.Detail> update_pmdetail_list)
		{
			List<string> sqls = new List<string>();
			List<SqlParameter[]> values = new List<SqlParameter[]>();

			// Inserts run before updates within the one transaction. A null list throws before
			// anything reaches the database.
			foreach (Model.PlanMonth.Detail detail in add_pmdetail_list)
			{
				sqls.Add(insertsql);
				values.Add(GetModelPara(detail));
			}
			// Each update overwrites every column of the row with that PlanMonthDetailId from its
			// model, as in Update.
			foreach (Model.PlanMonth.Detail updatedetail in update_pmdetail_list)
			{
				sqls.Add(updatesql);
				values.Add(GetModelPara(updatedetail));
			}

			// Inserts and updates succeed or fail together in one transaction.
			return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, values);
		}
		
		/// <summary>
		/// 修改计划明细生命周期
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="planMonthDetailId"></param>
		/// <param name="operation"></param>
		/// <returns></returns>
		public bool UpdatePlanMonthDetailPlanLife(string customerToken, Guid planMonthDetailId, Model.Common.OperationRecord operation)
		{
			List<string> sqls = new List<string>();
			// Sets PlanLife on every row that shares this origin id, not just one row, so all
			// versions of a plan get the same lifecycle value. The value comes from
			// operation.State, and the log entry is written in the same transaction.
			sqls.Add("update tdTraMS_PlanMonthDetail set PlanLife = @planLife  where PlanMonthDetailOriginId = @PlanMonthDetailOriginId");
			sqls.Add(OperationRecord.insertsql);

			// The planMonthDetailId argument is matched against PlanMonthDetailOriginId. A value
			// that is only some row's own PlanMonthDetailId changes nothing unless it is also an
			// origin id.
			SqlParameter[] pmsss = new SqlParameter[]{
				new SqlParameter("@planLife", SqlDbType.Int)
				{
					// The new PlanLife is taken from operation.State rather than from a separate
					// argument, so callers set the lifecycle value through the operation record.
					Value = operation.State
				},
				new SqlParameter("@PlanMonthDetailOriginId", SqlDbType.UniqueIdentifier)
				{
					Value = planMonthDetailId
				}
			};

			// The lifecycle update binds pmsss and the log insert binds the record's parameters,
			// in the same order as sqls.
			List<SqlParameter[]> pss = new List<SqlParameter[]>() { pmsss, OperationRecord.GetModelPara(operation) };

			return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, pss);
		}
		/// <summary>
		/// 计划月份汇总下计划明细总数
		/// </summary>
		/// <param name="customerToken">使用者</param>
		public int GetPlanmonthDetailSumNumsub(string customerToken, Guid gPlanMonthID)
		{
			// Deleted rows are left out of the count.
			string strSql = "select count(1) from tdTraMS_PlanMonthDetail where PlanMonthID=@PlanMonthID and DelSign=0 ";
			SqlParameter[] parameters = new SqlParameter[] {
				new SqlParameter("@PlanMonthID",SqlDbType.UniqueIdentifier,36)
			};
			// Runs the same count as GetPlanmonthDetailSumNum below. A plan month with no live
			// details gives 0.
			parameters[0].Value = gPlanMonthID;

			// count(1) returns an int, so the cast from ExecuteScalar holds.
			return (int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar(strSql, parameters);
		}
		/// <summary>
		/// 批量计划新增及修改
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="add_pmdetail_list">带添加的计划明细数组</param>
		/// <param name="update_pmdetail_list">待更新的计划明细数组</param>
		/// <param name="operationRecords">操作日志数组</param>
		/// <returns></returns>
		public bool ImportMuliDataTran(string customerToken, List<Model.PlanMonth.Detail> add_pmdetail_list, List<Model.PlanMonth.Detail> update_pmdetail_list, List<Model.Common.OperationRecord> operationRecords)
		{
			// Statements run in this order inside one transaction: inserts, then updates, then log
			// entries. A null list throws before anything reaches the database.
			List<string> sqls = new List<string>();
			List<SqlParameter[]> values = new List<SqlParameter[]>();

			foreach (Model.PlanMonth.Detail detail in add_pmdetail_list)
			{
				sqls.Add(insertsql);
				values.Add(GetModelPara(detail));
			}
			foreach (Model.PlanMonth.Detail updatedetail in update_pmdetail_list)
			{
				sqls.Add(updatesql);
				values.Add(GetModelPara(updatedetail));
			}
			// One log insert is added per record, however many details were added or updated.
			foreach (var item in operationRecords)
			{
				sqls.Add(OperationRecord.insertsql);
				values.Add(OperationRecord.GetModelPara(item));
			}
			return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, values);
		}


		public DataTable GetYearReleateMonthPlan(string customerToken, List<Guid> planYearDetailIds)
		{
			// The Guid list is joined straight into the text of the IN clause. An empty list gives
			// in (''), which is not a valid uniqueidentifier, so SQL Server raises a conversion
			// error.
			string strSql = " select * from tdTraMS_PlanMonthDetail where PlanYearDetailId in ('" + string.Join("','", planYearDetailIds) + "')";

			// No DelSign filter is applied, so deleted details are returned too. The parameters
			// argument is null because the ids are already in the text.
			return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql, null);

		}
		/// <summary>
		/// 计划月份汇总下计划明细总数
		/// </summary>
		/// <param name="customerToken">使用者</param>
		public int GetPlanmonthDetailSumNum(string customerToken, Guid gPlanmonthID)
		{
			// Only rows with DelSign=0 are counted, so a plan month whose details are all marked
			// deleted gives 0.
			string strSql = "select count(1) from tdTraMS_PlanMonthDetail where PlanMonthId=@PlanMonthId and DelSign=0 ";
			SqlParameter[] parameters = new SqlParameter[] {
				new SqlParameter("@PlanMonthId",SqlDbType.UniqueIdentifier,36)
			};
			parameters[0].Value = gPlanmonthID;

			return (int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar(strSql, parameters);
		}

		/// <summary>
		/// 按时间查询计划明细
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="Begin"></param>
		/// <param name="End"></param>
		/// <returns></returns>
		public DataTable GetValidPlanByDate(string customerToken, DateTime Begin, DateTime End)
		{
			// Returns plans whose date range overlaps Begin to End, boundaries included.
			string strSql = "select * from tdTraMS_PlanMonthDetail where (DateBegin<=@End and DateEnd>=@Begin) and DelSign=0";
			// Both limits are inclusive. For example, a plan running from day 5 to day 12 is
			// returned for a window of day 10 to day 20, because 5 <= 20 and 12 >= 10.
			SqlParameter[] parameters = new SqlParameter[] {
				new SqlParameter("@Begin",SqlDbType.DateTime),
				new SqlParameter("@End",SqlDbType.DateTime)
			};
			parameters[0].Value = Begin;
			parameters[1].Value = End;
			return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql, parameters);
		}
	}
}
