/*
 * Reads and writes year-plan detail rows in tdTraMS_PlanYearDetail and a few related plan tables,
 * taking the SQL helper for each call from DBConnection by customerToken. Inserts and updates
 * share the static SQL texts and the parameter builder GetModelPara, which ImportMuliDataTran also
 * queues, together with the time rows that SetPyTimeListModel derives from PlanTime, for one
 * ExeMulitSqlWithTrans call. Most searches start from a WHERE 1=1 and append one AND fragment and
 * its matching named parameter per supplied filter. Those searches then send the text through
 * SqlHelper_Extend.DoPageInfo, run what it returns, and return a DataTable or map rows with
 * DataTableToList<T>. Deletes here set DelSign=1 instead of removing rows, and many reads filter
 * on DelSign=0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using System.Text;
using TortaVia.NetTrmp.Setting.Platform.CustomConfiguration;
using Newtonsoft.Json;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear
{
	/// <summary>
	/// 年计划数据访问类。
	/// </summary>
	public class PlanYearDetail:IDAL.PlanYear.IPlanYearDetail
	{


        public static readonly string insertsql =  @"insert into [tdTraMS_PlanYearDetail](
[PlanYearDetailId],
[PlanYearDetailOriginId],
[PlanYearId],
[YearInfo],
[LevelPlanId],
[LevelPlan],
[SurveyId],
[CompanyType],
[OrderNum],
[ClassCode],
[ClassName],
[SrcId],
[Content],
[Place],
[Trainee],
[MinCountTrainee],
[MaxCountTrainee],
[PlanTime],
[CountTerm],
[CountClassHour],
[HostUnitId],
[ChargerId],
[SumPublishState],
[RecitifyState],
[PlanLife],
[Remark],
[Creator],
[AddTime],
[UpdateTime],
[UpdatePerson],
[DelSign],
[ViewFormId],
[EditFormId],
[ExtendData]
) values (
@PlanYearDetailId,
@PlanYearDetailOriginId,
@PlanYearId,
@YearInfo,
@LevelPlanId,
@LevelPlan,
@SurveyId,
@CompanyType,
@OrderNum,
@ClassCode,
@ClassName,
@SrcId,
@Content,
@Place,
@Trainee,
@MinCountTrainee,
@MaxCountTrainee,
@PlanTime,
@CountTerm,
@CountClassHour,
@HostUnitId,
@ChargerId,
@SumPublishState,
@RecitifyState,
@PlanLife,
@Remark,
@Creator,
@AddTime,
@UpdateTime,
@UpdatePerson,
@DelSign,
@ViewFormId,
@EditFormId,
@ExtendData)";
        public static readonly string updatesql =@"update [tdTraMS_PlanYearDetail] set
[PlanYearDetailOriginId]=@PlanYearDetailOriginId,
[PlanYearId]=@PlanYearId,
[YearInfo]=@YearInfo,
[LevelPlanId]=@LevelPlanId,
[LevelPlan]=@LevelPlan,
[SurveyId]=@SurveyId,
[CompanyType]=@CompanyType,
[OrderNum]=@OrderNum,
[ClassCode]=@ClassCode,
[ClassName]=@ClassName,
[SrcId]=@SrcId,
[Content]=@Content,
[Place]=@Place,
[Trainee]=@Trainee,
[MinCountTrainee]=@MinCountTrainee,
[MaxCountTrainee]=@MaxCountTrainee,
[PlanTime]=@PlanTime,
[CountTerm]=@CountTerm,
[CountClassHour]=@CountClassHour,
[HostUnitId]=@HostUnitId,
[ChargerId]=@ChargerId,
[SumPublishState]=@SumPublishState,
[RecitifyState] = @RecitifyState,
[PlanLife]=@PlanLife,
[Remark]=@Remark,
[Creator]=@Creator,
[AddTime]=@AddTime,
[UpdateTime]=@UpdateTime,
[UpdatePerson]=@UpdatePerson,
[DelSign]=@DelSign,
[ViewFormId]=@ViewFormId,
[EditFormId]=@EditFormId,
[ExtendData]=@ExtendData WHERE [PlanYearDetailId]=@PlanYearDetailId
";

		/// <summary>
		/// 组装参数。
		/// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail model)
        {
            // Nullable model members go through (object)x ?? DBNull.Value, so a null becomes SQL
            // NULL rather than an unset value. ChargerId falls back to Creator when it is null.
            // For example, ChargerId null and Creator "u1" store "u1" in ChargerId. Types are
            // fixed per column, while the VarChar parameters have no size and take their length
            // from the value.
            SqlParameter[] parameters = new SqlParameter[] {
                new SqlParameter("@PlanYearDetailId",SqlDbType.UniqueIdentifier){SqlValue=model.PlanYearDetailId},
                new SqlParameter("@PlanYearDetailOriginId",SqlDbType.UniqueIdentifier){SqlValue=model.PlanYearDetailOriginId},
                new SqlParameter("@PlanYearId",SqlDbType.UniqueIdentifier){SqlValue=model.PlanYearId},
                new SqlParameter("@YearInfo",SqlDbType.Int){SqlValue=model.YearInfo},
                new SqlParameter("@LevelPlanId",SqlDbType.UniqueIdentifier){SqlValue=model.LevelPlanId},
                new SqlParameter("@LevelPlan",SqlDbType.VarChar){SqlValue=model.LevelPlan},
                new SqlParameter("@SurveyId",SqlDbType.UniqueIdentifier){SqlValue=(object)model.SurveyId??DBNull.Value},
                new SqlParameter("@CompanyType",SqlDbType.VarChar){SqlValue=model.CompanyType},
                new SqlParameter("@OrderNum",SqlDbType.Int){SqlValue=(object)model.OrderNum??DBNull.Value},
                new SqlParameter("@ClassCode",SqlDbType.VarChar){SqlValue=(object)model.ClassCode??DBNull.Value},
                new SqlParameter("@ClassName",SqlDbType.VarChar){SqlValue=model.ClassName},
                new SqlParameter("@SrcId",SqlDbType.UniqueIdentifier){SqlValue=(object)model.SrcId??DBNull.Value},
                new SqlParameter("@Content",SqlDbType.VarChar){SqlValue=model.Content},
                new SqlParameter("@Place",SqlDbType.VarChar){SqlValue=(object)model.Place??DBNull.Value},
                new SqlParameter("@Trainee",SqlDbType.VarChar){SqlValue=(object)model.Trainee??DBNull.Value},
                new SqlParameter("@MinCountTrainee",SqlDbType.Int){SqlValue=model.MinCountTrainee},
                new SqlParameter("@MaxCountTrainee",SqlDbType.Int){SqlValue=(object)model.MaxCountTrainee??DBNull.Value},
                new SqlParameter("@PlanTime",SqlDbType.VarChar){SqlValue=(object)model.PlanTime??DBNull.Value},
                new SqlParameter("@CountTerm",SqlDbType.Int){SqlValue=model.CountTerm},
                new SqlParameter("@CountClassHour",SqlDbType.Decimal){SqlValue=model.CountClassHour},
                new SqlParameter("@HostUnitId",SqlDbType.VarChar){SqlValue=model.HostUnitId},
                new SqlParameter("@ChargerId",SqlDbType.VarChar){SqlValue=model.ChargerId??model.Creator },
                new SqlParameter("@SumPublishState",SqlDbType.Int){SqlValue=model.SumPublishState},
                new SqlParameter("@RecitifyState",SqlDbType.Int){SqlValue=model.RecitifyState},
                new SqlParameter("@PlanLife",SqlDbType.Int){SqlValue=model.PlanLife},
                new SqlParameter("@Remark",SqlDbType.VarChar){SqlValue=(object)model.Remark??DBNull.Value},
                new SqlParameter("@Creator",SqlDbType.VarChar){SqlValue=(object)model.Creator??DBNull.Value},
                new SqlParameter("@AddTime",SqlDbType.DateTime){SqlValue=model.AddTime},
                new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue=(object)model.UpdateTime??DBNull.Value},
                new SqlParameter("@UpdatePerson",SqlDbType.VarChar){SqlValue=(object)model.UpdatePerson??DBNull.Value},
                new SqlParameter("@DelSign",SqlDbType.Int){SqlValue=model.DelSign},
                new SqlParameter("@ViewFormId",SqlDbType.UniqueIdentifier){SqlValue=model.ViewFormId},
                new SqlParameter("@EditFormId",SqlDbType.UniqueIdentifier){SqlValue=model.EditFormId},
                new SqlParameter("@ExtendData",SqlDbType.Xml){SqlValue=model.ExtendData}
            };
            // A new array and new parameter objects are built on every call, so each statement
            // queued in a batch owns its own parameters.
            return parameters;
        }


        /// <summary>
        /// Returns true when the helper reports at least one affected row for the single-row
        /// insert, and false when it reports zero.
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail model)
		{
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail model)
		{
            // Returns false when no row has the model's PlanYearDetailId, because the update then
            // affects zero rows.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

      

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid PlanYearDetailId, string curUsername)
		{
            // A soft delete. The row stays in the table with DelSign=1, and UpdateTime comes from
            // the database server's clock through getdate(), not from the application's clock.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update [tdTraMS_PlanyearDetail] set DelSign=1,UpdatePerson=@CurUsername,UpdateTime=getdate()");
            // Only the row whose key equals @ID is flagged, so an unknown id gives zero affected
            // rows and the method returns false.
            strSql.Append(" where  [PlanYearDetailId]=@ID ");
            List<SqlParameter> paras = new List<SqlParameter>();
            // The two parameters are then filled by position, so paras[0] must stay @ID and
            // paras[1] must stay @CurUsername. Their names, not their list order, bind them to the
            // SQL.
            paras.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16));
            paras.Add(new SqlParameter("@CurUsername", SqlDbType.VarChar, 32));
            paras[0].Value = PlanYearDetailId;
            paras[1].Value = curUsername;
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), paras.ToArray(), CommandType.Text) > 0;
        }
      
        /// <summary>
        /// 获得数据列表。
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? PlanYearDetailId, Guid? PlanYearDetailOriginId, Guid? PlanYearId, int? YearInfo, Guid? LevelPlanId, string LevelPlan, Guid? SurveyId, string CompanyType, int? OrderNum, string ClassCode, string ClassName, Guid? SrcId, string Content, string Place, string Trainee, int? MinCountTrainee, int? MaxCountTrainee, string PlanTime, int? CountTerm, decimal? CountClassHour, string HostUnitId, string ChargerId, int? SumPublishState, int? RecitifyState, int? PlanLife, string Remark, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string sSrchText, PageInfo pageInfo, string CompanyId) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            // WHERE 1=1 lets every optional filter below begin with AND whether or not an earlier
            // filter was added. With no filters at all, every row in the table is selected,
            // including rows with DelSign=1.
            strSql.Append("SELECT * FROM [tdTraMS_PlanYearDetail] WHERE 1=1 ");
            // The free-text term is wrapped in % on both sides and tested against four columns
            // joined by OR. For example, "fire" matches a ClassName of "fire drill" or a Trainee
            // text containing it. An empty string adds nothing here.
            if (!string.IsNullOrEmpty(sSrchText))
            {
                strSql.Append(@" and (ClassName like '%'+@SrchText+'%' or Trainee like '%'+@SrchText+'%' or Content like '%'+@SrchText+'%' or PlanTime like '%'+@SrchText+'%')");
                SqlParameter paraSrchText = new SqlParameter("@SrchText", SqlDbType.NVarChar, 128);
                paraSrchText.Value = sSrchText;
                paras.Add(paraSrchText);
            }
            // Each nullable id or number filter adds an equality test only when it has a value,
            // and its parameter is added in the same step so that the SQL and the parameter list
            // stay in step.
            if (PlanYearDetailId.HasValue)
            {
                strSql.Append(" AND [PlanYearDetailId] = @PlanYearDetailId ");
                SqlParameter paraPlanYearDetailId = new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier,16){SqlValue=PlanYearDetailId.Value};
                paras.Add(paraPlanYearDetailId);
            }

            if (PlanYearDetailOriginId.HasValue)
            {
                strSql.Append(" AND [PlanYearDetailOriginId] = @PlanYearDetailOriginId ");
                SqlParameter paraPlanYearDetailOriginId = new SqlParameter("@PlanYearDetailOriginId", SqlDbType.UniqueIdentifier,16){SqlValue=PlanYearDetailOriginId.Value};
                paras.Add(paraPlanYearDetailOriginId);
            }

            if (PlanYearId.HasValue)
            {
                strSql.Append(" AND [PlanYearId] = @PlanYearId ");
                SqlParameter paraPlanYearId = new SqlParameter("@PlanYearId", SqlDbType.UniqueIdentifier,16){SqlValue=PlanYearId.Value};
                paras.Add(paraPlanYearId);
            }

            if (YearInfo.HasValue)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter paraYearInfo = new SqlParameter("@YearInfo", SqlDbType.Int,4){SqlValue=YearInfo.Value};
                paras.Add(paraYearInfo);
            }

            if (LevelPlanId.HasValue)
            {
                strSql.Append(" AND [LevelPlanId] = @LevelPlanId ");
                SqlParameter paraLevelPlanId = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,16){SqlValue=LevelPlanId.Value};
                paras.Add(paraLevelPlanId);
            }

            if (SurveyId.HasValue)
            {
                strSql.Append(" AND [SurveyId] = @SurveyId ");
                SqlParameter paraSurveyId = new SqlParameter("@SurveyId", SqlDbType.UniqueIdentifier,16){SqlValue=SurveyId.Value};
                paras.Add(paraSurveyId);
            }

            // String filters are checked only for null, so an empty string still adds a clause.
            // They are compared with LIKE using the caller's text as the whole pattern. For
            // example, LevelPlan "A%" matches "A1", while "A" matches only "A". The size 4 on this
            // parameter limits the text that is sent to 4 characters.
            if (LevelPlan != null)
            {
                strSql.Append(" AND [LevelPlan] like @LevelPlan ");
                SqlParameter paraLevelPlan = new SqlParameter("@LevelPlan", SqlDbType.VarChar,4){SqlValue=LevelPlan};
                paras.Add(paraLevelPlan);
            }
            if (CompanyType != null)
            {
                strSql.Append(" AND [CompanyType] like @CompanyType ");
                SqlParameter paraCompanyType = new SqlParameter("@CompanyType", SqlDbType.VarChar,32){SqlValue=CompanyType};
                paras.Add(paraCompanyType);
            }

            if (OrderNum.HasValue)
            {
                strSql.Append(" AND [OrderNum] = @OrderNum ");
                SqlParameter paraOrderNum = new SqlParameter("@OrderNum", SqlDbType.Int,4){SqlValue=OrderNum.Value};
                paras.Add(paraOrderNum);
            }

            if (ClassCode != null)
            {
                strSql.Append(" AND [ClassCode] like @ClassCode ");
                SqlParameter paraClassCode = new SqlParameter("@ClassCode", SqlDbType.VarChar,32){SqlValue=ClassCode};
                paras.Add(paraClassCode);
            }

            // Unlike the other string filters, ClassName gets % on both sides, so any name
            // containing the given text matches.
            if (ClassName != null)
            {
                strSql.Append(" AND [ClassName] like '%'+@ClassName+'%' ");
                SqlParameter paraClassName = new SqlParameter("@ClassName", SqlDbType.VarChar,256){SqlValue=ClassName};
                paras.Add(paraClassName);
            }

            if (SrcId.HasValue)
            {
                strSql.Append(" AND [SrcID] = @SrcID ");
                SqlParameter paraSrcID = new SqlParameter("@SrcID", SqlDbType.UniqueIdentifier,16){SqlValue=SrcId.Value};
                paras.Add(paraSrcID);
            }

            if (Content != null)
            {
                strSql.Append(" AND [Content] like @Content ");
                SqlParameter paraContent = new SqlParameter("@Content", SqlDbType.VarChar,1024){SqlValue=Content};
                paras.Add(paraContent);
            }

            if (Place != null)
            {
                strSql.Append(" AND [Place] like @Place ");
                SqlParameter paraPlace = new SqlParameter("@Place", SqlDbType.VarChar,256){SqlValue=Place};
                paras.Add(paraPlace);
            }

            if (Trainee != null)
            {
                strSql.Append(" AND [Trainee] like @Trainee ");
                SqlParameter paraTrainee = new SqlParameter("@Trainee", SqlDbType.VarChar,256){SqlValue=Trainee};
                paras.Add(paraTrainee);
            }

            if (MinCountTrainee.HasValue)
            {
                strSql.Append(" AND [MinCountTrainee] = @MinCountTrainee ");
                SqlParameter paraMinCountTrainee = new SqlParameter("@MinCountTrainee", SqlDbType.Int,4){SqlValue=MinCountTrainee.Value};
                paras.Add(paraMinCountTrainee);
            }

            if (MaxCountTrainee.HasValue)
            {
                strSql.Append(" AND [MaxCountTrainee] = @MaxCountTrainee ");
                SqlParameter paraMaxCountTrainee = new SqlParameter("@MaxCountTrainee", SqlDbType.Int,4){SqlValue=MaxCountTrainee.Value};
                paras.Add(paraMaxCountTrainee);
            }

            if (PlanTime != null)
            {
                strSql.Append(" AND [PlanTime] like @PlanTime ");
                SqlParameter paraPlanTime = new SqlParameter("@PlanTime", SqlDbType.VarChar,126){SqlValue=PlanTime};
                paras.Add(paraPlanTime);
            }

            if (CountTerm.HasValue)
            {
                strSql.Append(" AND [CountTerm] = @CountTerm ");
                SqlParameter paraCountTerm = new SqlParameter("@CountTerm", SqlDbType.Int,4){SqlValue=CountTerm.Value};
                paras.Add(paraCountTerm);
            }

            if (CountClassHour.HasValue)
            {
                strSql.Append(" AND [CountClassHour] = @CountClassHour ");
                SqlParameter paraCountClassHour = new SqlParameter("@CountClassHour", SqlDbType.Decimal,9){SqlValue=CountClassHour.Value};
                paras.Add(paraCountClassHour);
            }

            if (HostUnitId != null)
            {
                strSql.Append(" AND [HostUnitID] like @HostUnitID ");
                SqlParameter paraHostUnitId = new SqlParameter("@HostUnitID", SqlDbType.VarChar,32){SqlValue=HostUnitId};
                paras.Add(paraHostUnitId);
            }

            if (ChargerId != null)
            {
                strSql.Append(" AND [ChargerID] like @ChargerID ");
                SqlParameter paraChargerId = new SqlParameter("@ChargerID", SqlDbType.VarChar,32){SqlValue=ChargerId};
                paras.Add(paraChargerId);
            }

            if (SumPublishState.HasValue)
            {
                strSql.Append(" AND [SumPublishState] = @SumPublishState ");
                SqlParameter paraSumPublishState = new SqlParameter("@SumPublishState", SqlDbType.Int,4){SqlValue=SumPublishState.Value};
                paras.Add(paraSumPublishState);
            }

            if (RecitifyState.HasValue)
            {
                strSql.Append(" AND [RecitifyState] = @RecitifyState ");
                SqlParameter paraRecitifyState = new SqlParameter("@RecitifyState", SqlDbType.Int,4){SqlValue=RecitifyState.Value};
                paras.Add(paraRecitifyState);
            }

            if (Remark != null)
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter paraRemark = new SqlParameter("@Remark", SqlDbType.VarChar,1024){SqlValue=Remark};
                paras.Add(paraRemark);
            }

            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter paraCreator = new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue=Creator};
                paras.Add(paraCreator);
            }

            // Matches only rows whose stored AddTime equals the given value at the precision of
            // the DateTime type, so a date with no time part does not select a whole day.
            if (AddTime.HasValue)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter paraAddTime = new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=AddTime.Value};
                paras.Add(paraAddTime);
            }

            if (UpdateTime.HasValue)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter paraUpdateTime = new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=UpdateTime.Value};
                paras.Add(paraUpdateTime);
            }

            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter paraUpdatePerson = new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue=UpdatePerson};
                paras.Add(paraUpdatePerson);
            }


			// When both DelSign and PlanLife are given, they are OR'ed rather than AND'ed. For
			// example, DelSign=0 and PlanLife=1 return the live rows plus the deleted rows whose
			// PlanLife is 1. When only one of them is given, it is a plain AND filter.
			if(DelSign.HasValue && PlanLife.HasValue)
			{
				strSql.Append(" AND ([DelSign] = @DelSign or [PlanLife] = @PlanLife) ");
				SqlParameter paraDelSign = new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue=DelSign.Value};
                paras.Add(paraDelSign);

				// The variable is reused, but both parameter objects stay in the list, and each is
				// bound by its own name, @DelSign or @PlanLife.
				paraDelSign = new SqlParameter("@PlanLife", SqlDbType.Int,4){SqlValue=PlanLife.Value};
                paras.Add(paraDelSign);
			}
			else
			{
				if(DelSign.HasValue)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
				SqlParameter paraDelSign = new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue=DelSign.Value};
                paras.Add(paraDelSign);
            }

				if(PlanLife.HasValue)
            {
                strSql.Append(" And [PlanLife] = @PlanLife ");
				SqlParameter paraPlanLife = new SqlParameter("@PlanLife", SqlDbType.Int,4){SqlValue=PlanLife.Value};
                paras.Add(paraPlanLife);
            }
			}
            if (ViewFormId.HasValue)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter paraViewFormId = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16){SqlValue=ViewFormId.Value};
                paras.Add(paraViewFormId);
            }

            if (EditFormId.HasValue)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter paraEditFormId = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16){SqlValue=EditFormId.Value};
                paras.Add(paraEditFormId);
            }

            // Both sides are cast to NVARCHAR(MAX) because SQL Server's xml type cannot be
            // compared with =, so this filter is an exact text match on the serialised XML. Null,
            // empty or blank ExtendData adds nothing.
            if (!string.IsNullOrWhiteSpace(ExtendData))
            {
                strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                SqlParameter paraExtendData = new SqlParameter("@ExtendData", SqlDbType.Xml,-1){SqlValue=ExtendData};
                paras.Add(paraExtendData);
            }
            
            // Keeps a row when HostUnitId equals CompanyId or starts with CompanyId followed by
            // ':'. For example, "C1" matches "C1" and "C1:W3" but not "C10". A blank CompanyId
            // adds no filter.
            if (CompanyId != null && !string.IsNullOrWhiteSpace(CompanyId) )
            {
                strSql.Append(" AND ([HostUnitId]=@CompanyId or [HostUnitId] like @CompanyId+':%') ");
                SqlParameter paraCompanyId= new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { SqlValue = CompanyId };
                paras.Add(paraCompanyId);
            }

             // The text that runs is the string that DoPageInfo returns from the built query, the
             // parameters and pageInfo, not strSql itself. The same parameter set is passed to
             // both calls.
             string querystring = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken),  strSql, paras.ToArray(), pageInfo);
            DataTable dt= DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(querystring, paras.ToArray(), CommandType.Text);
            // Each DataTable row becomes a T through the model's DataTableToList, so the columns
            // from SELECT * must fit what that mapper reads.
            return TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail.DataTableToList<T>(dt);
        }
        /// <summary>
		/// 获得某个月份计划 未添加过的 年计划明细列表。
		/// </summary>
		public List<T> Search<T>(string customerToken, Guid monthPMID, IEnumerable<Guid> yearIDList) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new()
        {
            // Returns the rows among yearIDList that are not yet used by a live month-plan detail
            // of month plan monthPMID. For example, with ids {a, b} and a live month detail
            // already pointing at a, only b comes back. The year detail's own DelSign is not
            // checked.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            strSql.Append(@"select * FROM tdTraMS_PlanYearDetail where PlanYearDetailId NOT IN( select [PlanYearDetailId] from [tdTraMS_PlanMonthDetail]  where [PlanMonthId]=@pmID  and DelSign=0 ) ");
            SqlParameter paraPlanYearDetailId = new SqlParameter("@pmID", SqlDbType.UniqueIdentifier, 16);
            paraPlanYearDetailId.Value = monthPMID;
            paras.Add(paraPlanYearDetailId);
            strSql.Append(" and [PlanYearDetailId] in(");
            var helper = DBConnection.GetSqlHelper(customerToken);
            // The IN list is text made by GetSqlInValues from the ids, not a set of bound
            // parameters. The NOT IN subquery above is the only part bound through @pmID.
            strSql.Append(TortaVia.NetTrmp.Common.Model.SqlHelper_Extend.GetSqlInValues(helper, yearIDList));
            strSql.Append(")");
            SqlParameter[] paramrts = paras.ToArray();
            // Null is passed as paging info, and the text DoPageInfo returns is what runs.
            string querystring = SqlHelper_Extend.DoPageInfo(helper, strSql, paramrts, null);
            DataTable dt = helper.ExecuteDataTable(querystring, paramrts, CommandType.Text);
            return TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail.DataTableToList<T>(dt);
        }
        /// <summary>
		/// 获得年计划详细列表。
		/// </summary>
        public List<T> GetPlanYearDetailList<T>(string customerToken, IEnumerable<Guid> yearIDList) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new()
        {
            // Returns the live (DelSign=0) details among the given ids. Ids of deleted or missing
            // rows are simply absent from the result.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            strSql.Append(@"	select * FROM tdTraMS_PlanYearDetail where  [PlanYearDetailId] IN  (");
            var helper = DBConnection.GetSqlHelper(customerToken);
            strSql.Append(TortaVia.NetTrmp.Common.Model.SqlHelper_Extend.GetSqlInValues(helper, yearIDList));
            strSql.Append(@") and  DelSign=0 ");
            SqlParameter[] paramrts = paras.ToArray();
            string querystring = SqlHelper_Extend.DoPageInfo(helper, strSql, paramrts, null);
            DataTable dt = helper.ExecuteDataTable(querystring, paramrts, CommandType.Text);
            return TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail.DataTableToList<T>(dt);
        }
        /// <summary>
        /// 获得年计划详细总数。
        /// </summary>
        public int GetPlanyearDetailSumNum(string customerToken, Guid gPlanyearID)
        {
            // Counts the live details of one year plan. COUNT returns a SQL int, so the unboxing
            // cast to int holds. A year plan with no details gives 0, not null.
            string qstr = @"select count(1) from tdTraMS_PlanYearDetail where PlanYearId=@PlanyearID and DelSign=0 ";
            SqlParameter[] sqlparam = new SqlParameter[] { new SqlParameter("@PlanyearID", SqlDbType.UniqueIdentifier, 36) };
            sqlparam[0].Value = gPlanyearID;
            return (int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar(qstr, sqlparam, CommandType.Text);
        }
		/// <summary>
		/// 获得月计划详细总数。
		/// </summary>
		public int GetMonthDetailSumNum(string customerToken, Guid gPlanyearID)
        {
            // Although the parameter is named as a year-plan id, it is compared with
            // PlanYearDetailId, so the count is of the live month-plan details that point at one
            // year detail and carry the fixed SrcID in the query.
            string qstr = @"select count(1) from [tdTraMS_PlanMonthDetail] where PlanYearDetailId=@PlanyearID and DelSign=0 and SrcID='00000000-0000-0000-0000-000000000000' ";
            SqlParameter[] sqlparam = new SqlParameter[] { new SqlParameter("@PlanyearID", SqlDbType.UniqueIdentifier, 36) };
            sqlparam[0].Value = gPlanyearID;
            return (int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar(qstr, sqlparam, CommandType.Text);
        }

        /// <summary>
        /// 获取已发布计划
        /// </summary>
        public DataTable GetPublishList(string customerToken, Guid? ID, IList<Guid> PlanYear_ID_List, Guid? LevelPlan_ID
            , string LevelPlan, string CompanyType, int? OrderNum, string ClassCode, string ClassName, string Content
            , string Trainee, int? MinCountTrainee, int? MaxCountTrainee, string PlanTime, int? CountTerm, decimal? CountClassHour
            , string Place, string Remark, int? YearInfo, int? PlanLife
            , string HostUnitID, string ChargerID, string ChargerPhone, Guid? SrcID, string creator, int? del_sign
            , DateTime? add_time, DateTime? update_time, string update_person, string sSrchText, int? sumPublishState, PageInfo pageInfo)
        {
            // Returns a raw DataTable, not models. The left joins keep details that have no
            // publish record or run class, with PublishId or RunClassId null, while a detail with
            // several run classes yields one row per run class.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            // The XML value() calls need a single node, so each path takes the first match with
            // [1]. PlanChargerID and ClassManagerId come out as text, or null when the element is
            // absent. The remaining columns come from pyd.*.
            strSql.Append(@"select pyd.ExtendData.value(' (/root/PlanChargerID)[1] ', ' nvarchar(1024) ') as PlanChargerID,ExtendData.value('(/root/ClassManagerId)[1] ', ' nvarchar(1024) ') as ClassManagerId ,class.RunClassId,py_publish.PlanYearPublishId PublishId,pyd.* from tdTraMS_PlanYearDetail pyd
left join tdTraMS_PlanyearPublish py_publish on py_publish.PlanYearDetailId=pyd.PlanYearDetailId and py_publish.DelSign=0
left join tdTraMS_PlanYearRunClass class on pyd.PlanYearDetailId = class.PlanYearDetailId
and py_publish.DelSign=0 where 1=1 ");

            if (!string.IsNullOrEmpty(sSrchText))
            {
                // Like the free-text search in Search, except that the term is also matched
                // against the PlanChargerID text inside ExtendData.
                strSql.Append(@" and (pyd.ClassName like '%'+@SrchText+'%' or Trainee like '%'+@SrchText+'%' or Content like '%'+@SrchText+'%' or PlanTime like '%'+@SrchText+'%' or pyd.ExtendData.value(' (/root/PlanChargerID)[1] ', ' nvarchar(1024) ') like '%'+@SrchText+'%')");
                SqlParameter paraSrchText = new SqlParameter("@SrchText", SqlDbType.NVarChar, 128);
                paraSrchText.Value = sSrchText;
                paras.Add(paraSrchText);
            }
            if (ID.HasValue)
            {
                strSql.Append(" AND pyd.[PlanYearDetailId] = @ID ");
                SqlParameter paraID = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                paraID.Value = ID;
                paras.Add(paraID);
            }

            // Year-plan ids are written into the SQL as quoted literals rather than parameters.
            // For two ids the loop builds 'g1','g2', and Remove drops the trailing comma. A null
            // or empty list adds no filter.
            if (PlanYear_ID_List != null && PlanYear_ID_List.Count > 0)
            {
                StringBuilder temp = new StringBuilder();

                foreach (var item in PlanYear_ID_List)
                {
                    temp.AppendFormat("'{0}',", item);
                }

                strSql.AppendFormat(" AND pyd.[PlanYearId] in({0})", temp.Remove(temp.Length - 1, 1).ToString());
                
            }


            if (LevelPlan_ID.HasValue)
            {
                strSql.Append(" AND pyd.[LevelPlanId] = @LevelPlan_ID ");
                SqlParameter paraLevelPlan_ID = new SqlParameter("@LevelPlan_ID", SqlDbType.UniqueIdentifier, 16);
                paraLevelPlan_ID.Value = LevelPlan_ID;
                paras.Add(paraLevelPlan_ID);
            }

            // Here string filters use IsNullOrWhiteSpace, so empty or blank text adds no clause,
            // unlike Search, where only null is skipped. The values are still whole LIKE patterns.
            if (!string.IsNullOrWhiteSpace(LevelPlan))
            {
                strSql.Append(" AND pyd.[LevelPlan] like @LevelPlan ");
                SqlParameter paraLevelPlan = new SqlParameter("@LevelPlan", SqlDbType.VarChar, 4);
                paraLevelPlan.Value = LevelPlan;
                paras.Add(paraLevelPlan);
            }

            if (!string.IsNullOrWhiteSpace(CompanyType))
            {
                strSql.Append(" AND pyd.[CompanyType] like @CompanyType ");
                SqlParameter paraCompanyType = new SqlParameter("@CompanyType", SqlDbType.VarChar, 32);
                paraCompanyType.Value = CompanyType;
                paras.Add(paraCompanyType);
            }

            if (OrderNum.HasValue)
            {
                strSql.Append(" AND pyd.[OrderNum] = @OrderNum ");
                SqlParameter paraOrderNum = new SqlParameter("@OrderNum", SqlDbType.Int, 4);
                paraOrderNum.Value = OrderNum;
                paras.Add(paraOrderNum);
            }

            if (!string.IsNullOrWhiteSpace(ClassCode))
            {
                strSql.Append(" AND pyd.[ClassCode] like @ClassCode ");
                SqlParameter paraClassCode = new SqlParameter("@ClassCode", SqlDbType.VarChar, 32);
                paraClassCode.Value = ClassCode;
                paras.Add(paraClassCode);
            }

            if (!string.IsNullOrWhiteSpace(ClassName))
            {
                strSql.Append(" AND pyd.[ClassName] like @ClassName ");
                SqlParameter paraClassName = new SqlParameter("@ClassName", SqlDbType.VarChar, 256);
                paraClassName.Value = ClassName;
                paras.Add(paraClassName);
            }

            if (!string.IsNullOrWhiteSpace(Content))
            {
                strSql.Append(" AND [Content] like @Content ");
                SqlParameter paraContent = new SqlParameter("@Content", SqlDbType.VarChar, 1024);
                paraContent.Value = Content;
                paras.Add(paraContent);
            }

            if (!string.IsNullOrWhiteSpace(Trainee))
            {
                strSql.Append(" AND pyd.[Trainee] like @Trainee ");
                SqlParameter paraTrainee = new SqlParameter("@Trainee", SqlDbType.VarChar, 256);
                paraTrainee.Value = Trainee;
                paras.Add(paraTrainee);
            }

            if (MinCountTrainee.HasValue)
            {
                strSql.Append(" AND pyd.[MinCountTrainee] = @MinCountTrainee ");
                SqlParameter paraMinCountTrainee = new SqlParameter("@MinCountTrainee", SqlDbType.Int, 4);
                paraMinCountTrainee.Value = MinCountTrainee;
                paras.Add(paraMinCountTrainee);
            }

            if (MaxCountTrainee.HasValue)
            {
                strSql.Append(" AND pyd.[MaxCountTrainee] = @MaxCountTrainee ");
                SqlParameter paraMaxCountTrainee = new SqlParameter("@MaxCountTrainee", SqlDbType.Int, 4);
                paraMaxCountTrainee.Value = MaxCountTrainee;
                paras.Add(paraMaxCountTrainee);
            }

            if (!string.IsNullOrWhiteSpace(PlanTime))
            {
                strSql.Append(" AND pyd.[PlanTime] like @PlanTime ");
                SqlParameter paraPlanTime = new SqlParameter("@PlanTime", SqlDbType.VarChar, 126);
                paraPlanTime.Value = PlanTime;
                paras.Add(paraPlanTime);
            }

            if (CountTerm.HasValue)
            {
                strSql.Append(" AND pyd.[CountTerm] = @CountTerm ");
                SqlParameter paraCountTerm = new SqlParameter("@CountTerm", SqlDbType.Int, 4);
                paraCountTerm.Value = CountTerm;
                paras.Add(paraCountTerm);
            }

            if (CountClassHour.HasValue)
            {
                strSql.Append(" AND pyd.[CountClassHour] = @CountClassHour ");
                SqlParameter paraCountClassHour = new SqlParameter("@CountClassHour", SqlDbType.Decimal, 9);
                paraCountClassHour.Value = CountClassHour;
                paras.Add(paraCountClassHour);
            }

            if (!string.IsNullOrWhiteSpace(Place))
            {
                strSql.Append(" AND pyd.[Place] like @Place ");
                SqlParameter paraPlace = new SqlParameter("@Place", SqlDbType.VarChar, 256);
                paraPlace.Value = Place;
                paras.Add(paraPlace);
            }

            if (!string.IsNullOrWhiteSpace(Remark))
            {
                strSql.Append(" AND pyd.[Remark] like @Remark ");
                SqlParameter paraRemark = new SqlParameter("@Remark", SqlDbType.VarChar, 1024);
                paraRemark.Value = Remark;
                paras.Add(paraRemark);
            }

            if (YearInfo.HasValue)
            {
                strSql.Append(" AND pyd.[YearInfo] = @YearInfo ");
                SqlParameter paraYearInfo = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
                paraYearInfo.Value = YearInfo;
                paras.Add(paraYearInfo);
            }

            if (!string.IsNullOrWhiteSpace(HostUnitID))
            {
                // Matches HostUnitId exactly or as the prefix before ':', with the same rule as
                // the CompanyId filter in Search.
                strSql.Append(" AND (pyd.[HostUnitId]=@HostUnitID or pyd.HostUnitId like @HostUnitID+':%')");
                SqlParameter paraHostUnitID = new SqlParameter("@HostUnitID", SqlDbType.VarChar, 32);
                paraHostUnitID.Value = HostUnitID;
                paras.Add(paraHostUnitID);
            }

            if (!string.IsNullOrWhiteSpace(ChargerID))
            {
                strSql.Append(" AND pyd.[ChargerId] like @ChargerID ");
                SqlParameter paraChargerID = new SqlParameter("@ChargerID", SqlDbType.VarChar, 32);
                paraChargerID.Value = ChargerID;
                paras.Add(paraChargerID);
            }

            if (SrcID.HasValue)
            {
                strSql.Append(" AND pyd.[SrcID] = @SrcID ");
                SqlParameter paraSrcID = new SqlParameter("@SrcID", SqlDbType.UniqueIdentifier, 16);
                paraSrcID.Value = SrcID;
                paras.Add(paraSrcID);
            }

            if (!string.IsNullOrWhiteSpace(creator))
            {
                strSql.Append(" AND pyd.[Creator] like @creator ");
                SqlParameter paraCreator = new SqlParameter("@creator", SqlDbType.VarChar, 32);
                paraCreator.Value = creator;
                paras.Add(paraCreator);
            }

            // PlanLife takes part only together with del_sign. For example, del_sign=0 and
            // PlanLife=2 give DelSign=0 OR PlanLife=2, while PlanLife=2 on its own adds nothing.
            // @del_sign is added after @planLife, which is harmless because binding is by name.
            if (del_sign.HasValue)
            {
                if (PlanLife.HasValue)
                {
                    strSql.Append(" AND (pyd.[DelSign] = @del_sign or pyd.PlanLife = @planLife ) ");
                    SqlParameter paraPlaifeLife = new SqlParameter("@planLife", SqlDbType.Int, 4);
                    paraPlaifeLife.Value = PlanLife;
                    paras.Add(paraPlaifeLife);
                }
                else
                {
                    strSql.Append(" AND pyd.[DelSign] = @del_sign ");
                }
                SqlParameter paraDelSign = new SqlParameter("@del_sign", SqlDbType.Int, 4);
                paraDelSign.Value = del_sign;
                paras.Add(paraDelSign);
            }

            if (add_time.HasValue)
            {
                strSql.Append(" AND pyd.[AddTime] = @add_time ");
                SqlParameter paraAddTime = new SqlParameter("@add_time", SqlDbType.DateTime);
                paraAddTime.Value = add_time;
                paras.Add(paraAddTime);
            }

            if (update_time.HasValue)
            {
                strSql.Append(" AND pyd.[UpdateTime] = @update_time ");
                SqlParameter paraUpdateTime = new SqlParameter("@update_time", SqlDbType.DateTime);
                paraUpdateTime.Value = update_time;
                paras.Add(paraUpdateTime);
            }

            if (!string.IsNullOrWhiteSpace(update_person))
            {
                strSql.Append(" AND pyd.[UpdatePerson] like @update_person ");
                SqlParameter paraUpdatePerson = new SqlParameter("@update_person", SqlDbType.VarChar, 32);
                paraUpdatePerson.Value = update_person;
                paras.Add(paraUpdatePerson);
            }
            // Any value in sumPublishState keeps only the rows that matched a publish record in
            // the left join, that is, details with a publish row whose DelSign is 0.
            if (sumPublishState.HasValue)
            {
                strSql.Append(" AND py_publish.[PlanYearPublishId] is not null ");

                SqlParameter paraUpdatePerson = new SqlParameter("@sumPublishState", SqlDbType.Int, 4);
                paraUpdatePerson.Value = sumPublishState;
                paras.Add(paraUpdatePerson);
            }
            // Paging is applied by DoPageInfo, as in Search, and the result is returned as the raw
            // DataTable.
            string querystring = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paras.ToArray(), pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(querystring, paras.ToArray(), CommandType.Text);
        }
        /// <summary>
		/// 自动生成编码。
		/// </summary>
        public bool AutoGenerateCode(string customerToken, int iYearInfo, string sLevelPlan, List<Guid> ordered_ids_info)
        {
            // Gives each listed detail that has no OrderNum the next sequence number, continuing
            // from the highest OrderNum of the same LevelPlan and year, and a ClassCode built from
            // it. All the updates then run in one ExeMulitSqlWithTrans call.
            List<string> strSqlList = new List<string>();
            List<SqlParameter[]> paramsList = new List<SqlParameter[]>();

            // A null sLevelPlan is looked up as the empty string. String.Format later also renders
            // null as empty, so the lookup and the codes stay consistent.
            SqlParameter[] maxParas = new SqlParameter[]{
                new SqlParameter("@LevelPlan",SqlDbType.VarChar){Value=sLevelPlan ?? string.Empty},
                new SqlParameter("@YearInfo",SqlDbType.Int,4){Value=iYearInfo}
            };
            // ISNULL(MAX, 0) makes the first numbering of a LevelPlan and year start at 1. The
            // maximum covers soft-deleted rows too, so their numbers are not handed out again.
            int iOrderIndex = (int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar("select ISNULL( Max( OrderNum),0) from  tdTraMS_PlanyearDetail where LevelPlan=@LevelPlan And YearInfo=@YearInfo", maxParas, CommandType.Text);
            string ids = "";
            // Builds 'g1','g2', from the ids, and TrimEnd removes the final comma. The Guid values
            // are written straight into the query text.
            foreach (var id in ordered_ids_info)
            {
                ids = ids + "'" + id + "',";
            }
            ids = ids.TrimEnd(',');
            // Only rows with a null OrderNum are selected, so running this twice does not
            // renumber. Numbers are given in the order of ordered_ids_info.
            var yearCodes = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable("select * from tdTraMS_PlanyearDetail where PlanYearDetailId in ( " + ids + " ) and OrderNum is Null ");

            // The query gives no order, so rows are sorted by their position in ordered_ids_info.
            // IndexOf scans the list for each row, so the sort costs about n squared for n ids.
            foreach (DataRow item in yearCodes.Rows.Cast<DataRow>().OrderBy(r => ordered_ids_info.IndexOf((Guid)r["PlanYearDetailId"])))
            {
                // The counter goes up before use, so with a stored maximum of 7 the first row gets
                // 8, the next 9, and so on.
                iOrderIndex++;//加1
                string sIndex = iOrderIndex.ToString();
                // Pads to three digits: 8 becomes "008" and 42 becomes "042", while 123 or 1000
                // stay as they are.
                switch (sIndex.Length)
                {
                    case 1: sIndex = String.Format("00{0}", sIndex); break;
                    case 2: sIndex = String.Format("0{0}", sIndex); break;
                    default: sIndex = String.Format("{0}", sIndex); break;
                }
                // Every row adds the same statement text, and its own parameter array is added at
                // the same index of paramsList. The two lists must stay in step for
                // ExeMulitSqlWithTrans.
                strSqlList.Add(string.Format("update tdTraMS_PlanyearDetail set OrderNum=@OrderNum,ClassCode=@ClassCode where PlanYearDetailId=@ID;"));

                SqlParameter[] paraRecord = new SqlParameter[]{
                    new SqlParameter("@OrderNum",SqlDbType.Int,4),
                    new SqlParameter("@ClassCode",SqlDbType.VarChar,32),
                    new SqlParameter("@ID",SqlDbType.UniqueIdentifier,36)
                };
                // The Int parameter receives the padded string, so "008" reaches the database as
                // 8. The padding affects only ClassCode.
                paraRecord[0].Value = sIndex;
                // ClassCode is LevelPlan + the third and fourth digits of the year + "-" + padded
                // index. For example, "A", 2024 and 8 give "A24-008".
                paraRecord[1].Value = String.Format("{0}{1}-{2}", sLevelPlan, iYearInfo.ToString().Substring(2, 2), sIndex);
                paraRecord[2].Value = ((Guid)item["PlanYearDetailId"]);
                paramsList.Add(paraRecord);
            }

            return TortaVia.NetTrmp.Common.Model.SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken),
                strSqlList, paramsList, false);
        }
        /// <summary>
        /// 获取月计划实施情况统计表需要的数据
        /// </summary>
        public List<T> GetPublistDetailInfoByMonth<T>(string customerToken, string sSrchText, Guid? LevelPlan_ID, string CompanyType, string CompanyID, int yearinfo, int monthinfo, int PlanYearType, PageInfo pageinfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new()
        {
            // Returns the details of one year that have a live publish record and no live clear
            // record, with more filters after that. The run-class requirement depends on the
            // configured rules below.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            strSql.Append(@" select * from [tdTraMS_PlanYearDetail] 
                             WHERE [YearInfo]=@yearInfo 
                             AND EXISTS (SELECT TOP 1 1 FROM [tdTraMS_PlanyearPublish] WHERE [DelSign]=0 AND [PlanYearDetailId]=[tdTraMS_PlanYearDetail].[PlanYearDetailId])
                             AND NOT EXISTS (SELECT TOP 1 1 FROM [tdTraMS_PlanyearClear] WHERE [DelSign]=0 AND [PlanYearDetailId]=[tdTraMS_PlanYearDetail].[PlanYearDetailId]) 
");
            paras.Add(new SqlParameter("@yearInfo", SqlDbType.Int) { Value = yearinfo });


            // The rule list is read from the customer's platform configuration as a JSON array of
            // RuleModel and is parsed again on every call.
            var rule_model_list = JsonConvert.DeserializeObject<List<RuleModel>>(NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.PlanRunRule);

            // For example, with rules [(T1, L1)]: a request for (T1, L1) matches a rule and adds
            // nothing, while a request for (T2, L1) adds the run-class EXISTS once. An empty rule
            // list adds nothing.
            foreach (var item in rule_model_list)
            {
                // When no rule matches the request, any rule whose CompanyType or LevelPlanId
                // differs from it adds the requirement of a live run class in state 1. Several
                // differing rules append the same condition again, which does not change the result.
                if ((item.CompanyType != CompanyType || item.LevelPlanId != LevelPlan_ID) && !rule_model_list.Exists(rule => rule.CompanyType == CompanyType && rule.LevelPlanId == LevelPlan_ID))
                {
                    strSql.Append(" and EXISTS(select * from tdTraMS_PlanYearRunClass  WHERE [DelSign]=0 AND RunClassState=1  and [PlanYearDetailId]=[tdTraMS_PlanYearDetail].[PlanYearDetailId] )");
                }

            }



            if (LevelPlan_ID.HasValue)
            {
                strSql.Append(" AND [LevelPlanId] = @LevelPlan_ID ");
                SqlParameter paraLevelPlan_ID = new SqlParameter("@LevelPlan_ID", SqlDbType.UniqueIdentifier, 16);
                paraLevelPlan_ID.Value = LevelPlan_ID;
                paras.Add(paraLevelPlan_ID);
            }

            if (!string.IsNullOrWhiteSpace(CompanyType))
            {
                strSql.Append(" AND [CompanyType] like @CompanyType ");
                SqlParameter paraCompanyType = new SqlParameter("@CompanyType", SqlDbType.NVarChar);
                paraCompanyType.Value = CompanyType;
                paras.Add(paraCompanyType);
            }

            // Months 1 to 12 filter the PlanTime element in ExtendData by substring. Because of
            // this, month 1 also matches any text that contains 10, 11 or 12. Other month values
            // add no filter.
            if (monthinfo > 0 && monthinfo < 13)
            {
                string strMonth = monthinfo.ToString();
                strSql.Append(" and tdTraMS_PlanYearDetail.ExtendData.value(' (/root/PlanTime)[1] ', ' nvarchar(1024) ') like '%'+@strMonth+'%' ");
                SqlParameter paraMonth = new SqlParameter("@strMonth", SqlDbType.NVarChar);
                paraMonth.Value = strMonth;
                paras.Add(paraMonth);
            }
            if (!string.IsNullOrEmpty(sSrchText))
            {
                strSql.Append(@" and (ClassName like '%'+@SrchText+'%' or Trainee like '%'+@SrchText+'%' or Content like '%'+@SrchText+'%' )");
                SqlParameter paraSrchText = new SqlParameter("@SrchText", SqlDbType.NVarChar);
                paraSrchText.Value = sSrchText;
                paras.Add(paraSrchText);
            }
            // CompanyID keeps rows whose HostUnitId equals it or starts with it followed by ':'.
            // For example, "C1" keeps "C1:W3" but not "C10".
            if (!string.IsNullOrEmpty(CompanyID))
            {
                strSql.Append(@" and ([HostUnitId]=@CompanyID or [HostUnitId] like @CompanyID+':%' )");
                SqlParameter paraCompanyID = new SqlParameter("@CompanyID", SqlDbType.NVarChar);
                paraCompanyID.Value = CompanyID;
                paras.Add(paraCompanyID);
            }

            // The pageinfo given by the caller reaches DoPageInfo here, and the returned text is
            // mapped to T.
            string querystring = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paras.ToArray(), pageinfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(querystring, paras.ToArray(), CommandType.Text);
            return TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail.DataTableToList<T>(dt);
        }


        /// <summary>
        /// Queues all statements first and then runs them in one ExeMulitSqlWithTrans call. Each
        /// added detail's insert comes before its time rows, and each updated detail's update comes
        /// before the removal and re-insert of its times, so every time row follows its detail.
        /// </summary>
        public bool ImportMuliDataTran(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail> add_pydetail_list, List<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail> update_pydetail_list)
        {
            var helper = DBConnection.GetSqlHelper(customerToken);

            var sSqls = new List<string>();
            var paras = new List<SqlParameter[]>();


            // Both lists are enumerated directly, so a caller with nothing to add or update must
            // pass an empty list, not null.
            foreach (var item in add_pydetail_list)
            {
                // The SQL text and its parameter array are added as a pair, which keeps sSqls and
                // paras aligned index by index.
                sSqls.Add(insertsql);
                paras.Add(GetModelPara(item));

                SetPyTimeListModel(customerToken, false, item, sSqls, paras);

            }
            foreach (var item in update_pydetail_list)
            {
                sSqls.Add(updatesql);
                paras.Add(GetModelPara(item));
                SetPyTimeListModel(customerToken, true, item, sSqls, paras);
            }




            return TortaVia.NetTrmp.Common.Model.SqlHelper_Extend.ExeMulitSqlWithTrans(helper, sSqls, paras, false);
        }

        /// <summary>
        /// Turns a detail's PlanTime into rows of the times table. The text is split on '|' with
        /// empty pieces dropped, so "a|b||" gives the pieces a and b, and each piece becomes one
        /// insert.
        /// </summary>
        void SetPyTimeListModel(string customerToken, bool isUpdate, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail py_detail_model, List<string> sSqls, List<SqlParameter[]> paras)
        {
            var item = py_detail_model;
            var arr = (item.PlanTime ?? string.Empty).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // An empty or null PlanTime queues nothing. On an update this means the existing time
            // rows of the detail are left in place.
            if (arr.Length != 0)
            {
                // On update, all the old time rows of the detail are deleted before the new ones
                // are inserted, so a re-import does not leave rows from both the old and the new
                // PlanTime.
                if (isUpdate)
                {
                    sSqls.Add("delete from tdTraMS_PlanyearTimes where PlanYearDetailId=@PYDID;");

                    paras.Add(new SqlParameter[]{
                    new SqlParameter("@PYDID",item.PlanYearDetailId),

                 });
                }

                foreach (var time in arr)
                {

                    DateTime start, end;
                    // GetTimes turns one piece of PlanTime, together with the detail's YearInfo,
                    // into a start and an end value.
                    TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear.PlanYearTimes.GetTimes(item.YearInfo, time, out start, out end);
                    var model = new TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes();
                    // Every call creates new time-row ids, so each re-import replaces the times
                    // with rows that have new keys.
                    model.PlanYearTimeId = Guid.NewGuid();
                    model.PlanYearDetailId = item.PlanYearDetailId;
                    model.StartTime = start;
                    model.EndTime = end;



                    // Uses the times table's own insert text and parameter builder, added as a
                    // pair so that the statement and parameter lists stay aligned.
                    sSqls.Add(TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear.PlanYearTimes.insertsql);

                    paras.Add(TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear.PlanYearTimes.GetModelPara(model));

                }
            }
        }

        /// <summary>
        /// 获取还未生成月计划的列表
        /// </summary>
        public DataTable GetClearList(string customerToken, Guid? LevelPlan_ID, int? YearInfo
            , string HostUnitID, string sSrchText, int searchField, PageInfo pageInfo)
        {
            // Starts from publish records, so only details that were published appear. The live
            // clear record, if there is one, adds its id, audit state and reason.
            // planYearMonthRelation counts the month details that point at the detail, whatever
            // their DelSign.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            strSql.Append(@"select pyc.PlanYearClearId,pyc.AuditState,pyc.Reason,pyd.*,(select COUNT(1) from tdTraMS_PlanMonthDetail where PlanYearDetailId=pyd.PlanYearDetailId) planYearMonthRelation 
from tdTraMS_PlanyearPublish publish 
left join tdTraMS_PlanyearDetail pyd on publish.PlanYearDetailId=pyd.PlanYearDetailId
left join tdTraMS_PlanyearClear pyc on pyd.PlanYearDetailId=pyc.PlanYearDetailId and pyc.DelSign=0 where 1=1 ");
            if (!string.IsNullOrEmpty(sSrchText))
            {
                strSql.Append(@" and (ClassName like '%'+@SrchText+'%' or Trainee like '%'+@SrchText+'%' or Content like '%'+@SrchText+'%' or PlanTime like '%'+@SrchText+'%')");
                SqlParameter paraSrchText = new SqlParameter("@SrchText", SqlDbType.NVarChar, 128);
                paraSrchText.Value = sSrchText;
                paras.Add(paraSrchText);
            }
            if (LevelPlan_ID.HasValue)
            {
                strSql.Append(@" and pyd.LevelPlanId=@LevelPlan_ID ");
                paras.Add(new SqlParameter("@LevelPlan_ID", LevelPlan_ID));
            }
            if (YearInfo.HasValue)
            {
                // The column is unqualified and is resolved to the detail table's YearInfo. The
                // HostUnitId filter below uses the same exact-or-prefix-before-':' match as the
                // other searches.
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter paraYearInfo = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
                paraYearInfo.Value = YearInfo;
                paras.Add(paraYearInfo);
            }
            //送审位置
            if (!string.IsNullOrWhiteSpace(HostUnitID))
            {
                strSql.Append(" AND ([HostUnitId]=@HostUnitID or HostUnitId like @HostUnitID+':%')");
                SqlParameter paraHostUnitID = new SqlParameter("@HostUnitID", SqlDbType.VarChar, 32);
                paraHostUnitID.Value = HostUnitID;
                paras.Add(paraHostUnitID);
            }
            // searchField 1 keeps details with a clear record in audit state 1, 2 keeps details
            // with no live clear record, and 3 keeps details with a clear record in any other
            // state. Any other value adds no filter.
            switch (searchField)
            {
                case 1: strSql.Append(" And  pyc.PlanYearClearId is not null and pyc.AuditState = 1"); break;
                case 2: strSql.Append(" And  pyc.PlanYearClearId is null"); break;
                case 3: strSql.Append(" And  pyc.PlanYearClearId is not null and pyc.AuditState != 1"); break;
            }
            // Paging is applied by DoPageInfo, as in the other list searches, and the resulting
            // rows are returned as a raw DataTable.
            string querystring = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paras.ToArray(), pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(querystring, paras.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 根据ID删除全部的计划
        /// </summary>
        public bool DeletePlanAllById(string customerToken, string PlanYearDetailIdList)
        {
            // Parses a comma-separated id text, trimming spaces and single quotes around each
            // piece. For example, " 'g1' ,x,g2" gives g1 and g2, and pieces that are not Guids are
            // dropped without notice.
            List<Guid> idList = new List<Guid>();
            foreach (var part in (PlanYearDetailIdList ?? string.Empty).Split(','))
            {
                Guid id;
                if (Guid.TryParse(part.Trim().Trim('\'').Trim(), out id))
                {
                    idList.Add(id);
                }
            }
            // Joining with "','" inside the outer quotes gives 'g1','g2' for the IN lists below.
            string idValues = string.Join("','", idList);
            List<string> sqlList = new List<string>();
            string sqlMonthIdStr = @"select PlanMonthDetailId  from  tdTraMS_PlanMonthDetail where PlanYearDetailId in('" + idValues + @"') ";
            string sqlYearIdStr = @"select  PlanYearId  from  tdTraMS_PlanyearDetail  where PlanYearDetailId in('" + idValues + @"') ";

            // Four soft deletes: the implement records of the details' month details, the month
            // details, the year details, and the whole parent year plans, even when those plans
            // have other details. The subqueries do not test DelSign, so the order of the updates
            // does not change which rows they reach.
            sqlList.Add(@"update tdTraMS_Implement_Info set DeleteSign=1 where PMID in (" + sqlMonthIdStr + ")");
            sqlList.Add(@"update tdTraMS_PlanMonthDetail set [DelSign]=1 where PlanYearDetailId in('" + idValues + @"')");
            sqlList.Add(@"update tdTraMS_PlanyearDetail set [DelSign]=1 where PlanYearDetailId in('" + idValues + @"')");
            sqlList.Add(@"update tdTraMS_PlanYear set [DelSign]=1 where PlanYearId in(" + sqlYearIdStr + ")");
            // The four statements are passed as plain text, with no parameters, to
            // ExeMulitSqlWithTrans.
            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(sqlList);
        }
        /// <summary>
        /// Sets PlanLife to operation.State on every detail that shares the given origin id and
        /// inserts the operation record. Both statements go to one ExeMulitSqlWithTrans call, and
        /// paraList lists the parameter arrays in the same order as sqlList.
        /// </summary>
        public bool UpdatePlanYearDetailPlanLife(string customerToken, Guid planYearOriginDetailId, OperationRecord operation)
        {
            List<string> sqlList = new List<string>();
            sqlList.Add("update tdTraMS_PlanyearDetail set PlanLife = @planLife where PlanYearDetailOriginId = @planYearOriginDetailId");
            sqlList.Add(TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Common.OperationRecord.insertsql);
            SqlParameter[] para = new SqlParameter[]
            {
                new SqlParameter("@planLife",SqlDbType.Int){Value=operation.State},
                new SqlParameter("@planYearOriginDetailId",SqlDbType.UniqueIdentifier){Value=planYearOriginDetailId}
            };
            List<SqlParameter[]> paraList = new List<SqlParameter[]>() { para, TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Common.OperationRecord.GetModelPara(operation) };
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlList, paraList);
        }

        /// <summary>
        /// 根据年ID获取实施数量信息
        /// </summary>
        public DataTable GetImplementNumByPlanYearID(string customerToken, Guid PlanYearDetailId)
        {
            // Groups by month detail, change type and implement record. For each group it counts
            // student rows and sums student class hours and cost. Only month details and implement
            // records with DeleteSign/DelSign 0 and AuditState 1 are counted.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            // The WHERE tests columns of info, so month details with no matching implement record
            // drop out even though the join is a LEFT JOIN.
            strSql.Append(@" select pmdetail.PlanMonthDetailId ,amc.AddModifyCancelType,pmdetail.CountTerm,info.ImpId,COUNT(student.ImpId) as planNum,ISNULL(sum(student.CountClassHour),0) as CountClassHour ,Sum(info.Cost) as Cost  from tdTraMS_PlanMonthDetail pmdetail left join tdTraMS_PlanMonthAMCInfo amc on amc.PlanMonthDetailId = pmdetail.PlanMonthDetailId  left join tdTraMS_Implement_Info info on info.PMID=pmdetail.PlanMonthDetailId  left join tdTraMS_Implement_Student student on info.ImpId=student.ImpId where 1 = 1 And info.DeleteSign = '0'  And pmdetail.DelSign = '0' ");
            bool isaudits = true;
            if (isaudits)
            {
                strSql.Append(@" and info.AuditState = @AuditState and  pmdetail.AuditState = @AuditState ");
                SqlParameter paraAuditState = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = 1 };
                paras.Add(paraAuditState);
            }
            // The detail id is written into the text as a quoted literal, not as a parameter.
            strSql.AppendFormat(@"  and pmdetail.PlanYearDetailId = '{0}' ", PlanYearDetailId);
            strSql.Append(@"  group by pmdetail.PlanMonthDetailId,pmdetail.CountTerm,amc.AddModifyCancelType,info.ImpId ");
            SqlParameter[] paramrts = paras.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), paramrts, CommandType.Text);
        }
        /// <summary>
        /// 根据年ID获取实施数量信息
        /// </summary>
        public DataTable GetYzImplementNumByPlanYearID(string customerToken, Guid PlanYearDetailId)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            // Same shape as GetImplementNumByPlanYearID, but it reads the TrainImplement and
            // TrainImpStudent tables, counts TrainStudentId, sums the implement's own
            // CountClassHour and returns Cost as a group column instead of a sum.
            strSql.Append(@" select pmdetail.PlanMonthDetailId ,amc.AddModifyCancelType,pmdetail.CountTerm,info.ImpId,COUNT(student.TrainStudentId) as planNum,ISNULL(sum(info.CountClassHour),0) as CountClassHour, info.Cost
  from tdTraMS_PlanMonthDetail pmdetail left
  join tdTraMS_PlanMonthAMCInfo amc on amc.PlanMonthDetailId = pmdetail.PlanMonthDetailId
  left
  join tdTraMS_TrainImplement info on info.ResolveDetailId = pmdetail.PlanMonthDetailId
  left
  join tdTraMS_TrainImpStudent student on info.ImpId = student.TrainImpId where 1 = 1 And info.DeleteSign = '0'  And pmdetail.DelSign = '0'
  and info.AuditState = 1 and  pmdetail.AuditState = 1 ");
            strSql.AppendFormat(@"  and pmdetail.PlanYearDetailId = '{0}' ", PlanYearDetailId);
            strSql.Append(@"  group by pmdetail.PlanMonthDetailId,pmdetail.CountTerm,amc.AddModifyCancelType,info.ImpId,info.Cost ");
            SqlParameter[] paramrts = paras.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), paramrts, CommandType.Text);
        }
        /// <summary>
        /// 根据年ID获取总实施情况信息
        /// </summary>
        public DataTable GetImplementDetailByPlanYearID(string customerToken, Guid PlanYearDetailId)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            // Reads the month-plan view and attaches the implement id and its audit state only in
            // three cases: a published row with no change record or an approved 'M' change, or an
            // unpublished row with an approved 'A' or 'Cs' change. Other view rows are still
            // returned, with the implement columns null.
            strSql.Append(@" 
 SELECT[IMPINFO].[ImpId],[IMPINFO].[AuditState] AS[ImpAuditState],[ALLINFO].*
FROM[viTraMS_PlanMonth_DetailAllInfo][ALLINFO]  LEFT JOIN tdTraMS_TrainImplement[IMPINFO]
ON[ALLINFO].[OldPMDID] = [IMPINFO].ResolveDetailId AND[IMPINFO].[DeleteSign] = 0
AND(( [PublishID] IS NOT NULL AND([AddModifyCancelId] IS NULL
OR([AddModifyCancelType] = 'M' AND[ALLINFO].[AMCAuditState] = 1))) 
OR( [PublishID] IS NULL AND[AddModifyCancelId] IS NOT NULL AND[AddModifyCancelType] = 'A' AND[AMCAuditState] = 1 )
OR( [PublishID] IS NULL AND[AddModifyCancelId] IS NOT NULL AND[AddModifyCancelType] = 'Cs' AND[AMCAuditState] = 1 )  ) ");
            // Keeps the view rows of the one year detail that are audited (AuditState 1) and not
            // deleted.
            strSql.AppendFormat(@"  where PlanYearDetailId = '{0}' and  ALLINFO.AuditState = 1 and DelSign=0", PlanYearDetailId);
            SqlParameter[] paramrts = paras.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), paramrts, CommandType.Text);
        }

        /// <summary>
        /// 获取年计划列表
        /// </summary>
        public DataTable GetSearchPlanYearList(string customerToken, int? YearInfo
            , Guid? LevelPlanId, string CompanyType, string HostUnitId, int? DelSign, string sSrchText)
        {
            // Returns a flat list in which several columns come from ExtendData elements.
            // MaxCountTrainee and CountClassHour here carry the XML values, not the table columns
            // of the same names. A detail with several approved clear records appears once per
            // record.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            strSql.Append(@" 
select pyd.PlanYearDetailId, pyd.PlanYearId, py.MoudleCode, pyd.ClassName, pyd.HostUnitId, pyd.ExtendData.value(' (/root/ClassNumber)[1] ', ' nvarchar(1024) ') as MaxCountTrainee, pyd.CountTerm, pyd.ExtendData.value(' (/root/TotalCassHours)[1] ', ' nvarchar(1024) ') as CountClassHour, pyd.SrcId, pc.AuditState as [clear],
  pyd.ExtendData.value(' (/root/BudgetCost)[1] ', ' nvarchar(256) ') as BudgetCost, pyd.ExtendData.value(' (/root/Train_Type)[1] ', ' nvarchar(1024) ') as TrainType,
  pyd.ExtendData.value(' (/root/Major_Type)[1] ', ' nvarchar(1024) ') as MajorType, pyd.ExtendData.value(' (/root/Train_Form)[1] ', ' nvarchar(1024) ') as TrainForm,
  pyd.ExtendData.value(' (/root/Teach_Form)[1] ', ' nvarchar(1024) ') as TeachForm, pyd.ExtendData.value(' (/root/EvaluationMode)[1] ', ' nvarchar(1024) ') as EvaluationMode,
  pyd.ExtendData.value(' (/root/Teacher_Resource)[1] ', ' nvarchar(1024) ') as TeacherResource, pyd.ExtendData.value(' (/root/ClassManagerId)[1] ', ' nvarchar(1024) ') as ClassManagerId,  
pyd.ExtendData.value(' (/root/PlanChargerID)[1] ', ' nvarchar(1024) ') as PlanChargerID,
 pyd.ExtendData.value(' (/root/ChangeType)[1] ', ' nvarchar(1024) ') as ChangeType,
pyd.ExtendData.value(' (/root/Three_Teams)[1] ', ' nvarchar(1024) ') as Three_Teams,


pyd.ExtendData from [tdTraMS_PlanYearDetail] pyd
  left join[tdTraMS_PlanYearClear] pc on pyd.PlanYearDetailId = pc.PlanYearDetailId and pc.AuditState=1
  left join[tdTraMS_PlanYear] py on pyd.PlanYearid = py.PlanYearid where 1 = 1 And pyd.DelSign = '0' ");
            // Only null skips this filter, so an empty HostUnitId still adds the clause.
            if (HostUnitId != null)
            {
                strSql.Append(" AND (pyd.[HostUnitId]=@HostUnitID or pyd.[HostUnitId] like @HostUnitID+':%')");
                SqlParameter paraHostUnitID = new SqlParameter("@HostUnitID", SqlDbType.VarChar, 32) { SqlValue = HostUnitId };
                paras.Add(paraHostUnitID);
            }
            bool flag = true;
            if (flag)
            {
                // Only details whose parent year plan has AuditState 1 are returned.
                strSql.Append(" AND py.AuditState = @AuditState ");
                SqlParameter paraAuditState = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = 1 };
                paras.Add(paraAuditState);
            }
            if (YearInfo.HasValue)
            {
                strSql.Append(" AND pyd.[YearInfo] = @YearInfo ");
                SqlParameter paraYearInfo = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
                paraYearInfo.Value = YearInfo;
                paras.Add(paraYearInfo);
            }
            // A Guid.Empty LevelPlanId is treated like no value and adds no filter.
            if (LevelPlanId.HasValue && LevelPlanId != Guid.Empty)
            {
                strSql.Append(" AND pyd.[LevelPlanId] = @LevelPlanId ");
                SqlParameter paraLevelPlan_ID = new SqlParameter("LevelPlanId", SqlDbType.UniqueIdentifier, 16);
                paraLevelPlan_ID.Value = LevelPlanId;
                paras.Add(paraLevelPlan_ID);
            }
            if (!string.IsNullOrWhiteSpace(CompanyType) && CompanyType != "")
            {
                // CompanyType is compared with = here, not with LIKE as in the other searches.
                strSql.Append(" AND pyd.[CompanyType] = @CompanyType ");
                SqlParameter paraCompanyType = new SqlParameter("@CompanyType", SqlDbType.NVarChar);
                paraCompanyType.Value = CompanyType;
                paras.Add(paraCompanyType);
            }
            if (!string.IsNullOrEmpty(sSrchText) && sSrchText != "")
            {
                strSql.Append(@" and pyd.ClassName like '%'+@SrchText+'%' ");
                SqlParameter paraSrchText = new SqlParameter("@SrchText", SqlDbType.NVarChar, 128);
                paraSrchText.Value = sSrchText;
                paras.Add(paraSrchText);
            }
            SqlParameter[] paramrts = paras.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), paramrts, CommandType.Text);
        }

        /// <summary>
        /// 获取企业未发布年计划的车间
        /// </summary>
        public DataTable GetNoPublishYearList(string customerToken, int? YearInfo, string HostUnitID)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            // Keeps live details whose SumPublishState is 2 and whose PlanLife is not 1, and that
            // have no live publish record. The EXISTS subquery's column list has no effect on the
            // result.
            strSql.Append(@"SELECT *  FROM [tdTraMS_PlanYearDetail] where SumPublishState = '2'  and PlanLife <> 1");
            strSql.Append(@" and not EXISTS (SELECT   PlanYearPublishId, PlanYearDetailId, Creator, DelSign, AddTime, UpdateTime, UpdatePerson FROM      dbo.tdTraMS_PlanYearPublish AS PYPUB WHERE(tdTraMS_PlanYearDetail.PlanYearDetailId = PlanYearDetailId) AND(DelSign = 0)) AND    (tdTraMS_PlanYearDetail.DelSign = 0)");
            if (YearInfo.HasValue)
            {
                strSql.Append(@" and YearInfo=@YearInfo");
                SqlParameter paraYearInfo = new SqlParameter("YearInfo", SqlDbType.Int);
                paraYearInfo.Value = YearInfo;
                paras.Add(paraYearInfo);
            }
            if (!string.IsNullOrEmpty(HostUnitID))
            {
                // A host unit keeps the detail when it equals HostUnitId or is its prefix before
                // ':'. For example, "C1" keeps "C1:W3".
                strSql.Append(@" and ([HostUnitId]=@CompanyID or [HostUnitId] like @CompanyID+':%')");
                SqlParameter paraHostUnitID = new SqlParameter("CompanyID", SqlDbType.NVarChar);
                paraHostUnitID.Value = HostUnitID;
                paras.Add(paraHostUnitID);
            }
            SqlParameter[] paramrts = paras.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), paramrts, CommandType.Text);
        }

        /// <summary>
        /// 获取月计划实施情况统计表需要的数据
        /// </summary>
        public List<T> GetChangeList<T>(string customerToken, string sSrchText, Guid? LevelPlan_ID, string CompanyType, string CompanyID, int yearinfo, int monthinfo, int PlanYearType, PageInfo pageinfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            // Joins each detail to the clear record of the detail that its SrcId points at. It
            // keeps only approved (AuditState 1) live clear records and details whose ExtendData
            // ChangeType element equals 0.
            strSql.Append(@"
select * from  [tdTraMS_PlanYearDetail]  detail  join  [tdTraMS_PlanyearClear]  clears on detail.SrcId=clears.PlanYearDetailId    
where  ExtendData.value(' (/root/ChangeType)[1] ', ' nvarchar(1024) ')=0 and clears.AuditState=1 AND clears.DelSign=0 AND detail.[YearInfo]=@yearInfo   ");
            // Only entries of the year @yearInfo are returned.
            paras.Add(new SqlParameter("@yearInfo", SqlDbType.Int) { Value = yearinfo });
            if (LevelPlan_ID.HasValue)
            {
                strSql.Append(" AND [LevelPlanId] = @LevelPlan_ID ");
                SqlParameter paraLevelPlan_ID = new SqlParameter("@LevelPlan_ID", SqlDbType.UniqueIdentifier, 16);
                paraLevelPlan_ID.Value = LevelPlan_ID;
                paras.Add(paraLevelPlan_ID);
            }

            if (!string.IsNullOrWhiteSpace(CompanyType))
            {
                strSql.Append(" AND [CompanyType] like @CompanyType ");
                SqlParameter paraCompanyType = new SqlParameter("@CompanyType", SqlDbType.NVarChar);
                paraCompanyType.Value = CompanyType;
                paras.Add(paraCompanyType);
            }

            // Months 1 to 12 match the PlanTime element by substring. Month 1 therefore also
            // matches text containing 10, 11 or 12.
            if (monthinfo > 0 && monthinfo < 13)
            {
                string strMonth = monthinfo.ToString();
                strSql.Append(" and detail.ExtendData.value(' (/root/PlanTime)[1] ', ' nvarchar(1024) ') like '%'+@strMonth+'%' ");
                SqlParameter paraMonth = new SqlParameter("@strMonth", SqlDbType.NVarChar);
                paraMonth.Value = strMonth;
                paras.Add(paraMonth);
            }
            if (!string.IsNullOrEmpty(sSrchText))
            {
                strSql.Append(@" and (ClassName like '%'+@SrchText+'%' or Trainee like '%'+@SrchText+'%' or Content like '%'+@SrchText+'%' )");
                SqlParameter paraSrchText = new SqlParameter("@SrchText", SqlDbType.NVarChar);
                paraSrchText.Value = sSrchText;
                paras.Add(paraSrchText);
            }
            if (!string.IsNullOrEmpty(CompanyID))
            {
                strSql.Append(@" and ([HostUnitId]=@CompanyID or [HostUnitId] like @CompanyID+':%' )");
                SqlParameter paraCompanyID = new SqlParameter("@CompanyID", SqlDbType.NVarChar);
                paraCompanyID.Value = CompanyID;
                paras.Add(paraCompanyID);
            }

            // @MonthInfo is added whatever value monthinfo has, because the NOT EXISTS clause
            // below always uses it.
            SqlParameter paraMonthInfo = new SqlParameter("@MonthInfo", SqlDbType.Int, 4);
            paraMonthInfo.Value = monthinfo;
            paras.Add(paraMonthInfo);

            // Drops details that already have a live month detail for monthinfo. It applies even
            // when monthinfo is outside 1 to 12, in which case only month details stored with that
            // same value are excluded.
            strSql.Append("ANd NOT EXISTS (SELECT PlanYearDetailId FROM [tdTraMS_PlanMonthDetail] WHERE [DelSign]=0 AND [PlanYearDetailId]=detail.[PlanYearDetailId] and MonthInfo=@MonthInfo)");
            // Null is passed as paging info to DoPageInfo, and the rows are mapped to T.
            string querystring = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paras.ToArray(), null);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(querystring, paras.ToArray(), CommandType.Text);
            return TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail.DataTableToList<T>(dt);
        }
    }
}
