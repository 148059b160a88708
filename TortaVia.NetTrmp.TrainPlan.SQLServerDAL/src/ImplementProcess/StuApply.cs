/*
 * Reads and writes rows of the tdTraMS_StuApply table through the SQL helper that
 * DBConnection.GetSqlHelper returns for each call's customerToken. Add and Update share
 * GetModelPara, which turns a model into the 26 parameters that both insertsql and updatesql name,
 * so the two statements and the array must stay in step. Search and SearchManager build a
 * parameterized WHERE clause piece by piece, hand it with a PageInfo to
 * SqlHelper_Extend.DoPageInfo, run the SQL that comes back and map the DataTable to model objects.
 * Delete removes a row by ID, while DeleteStuApply only marks a project's rows with DelSign=1.
 */
using System.Data.SqlClient;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;

using System;
using System.Collections.Generic;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.Model;
using StuApplyModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.StuApply;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{
	/// <summary>
	/// Implements IStuApply and keeps no fields beyond the two static SQL strings, so one instance
	/// can serve calls for any customerToken.
	/// </summary>
	public class StuApply : IStuApply
	{
		public static readonly string insertsql = "insert into [tdTraMS_StuApply]([ID],[ProjID],[ProjType],[Name],[CourseTime],[TrainObject],[EndTime],[StartTme],[Place],[TrainSTime],[ChargerId],[ChargerPhone],[State],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[TrainInfo],[IsApplyNum],[ApplyNum],[TrainETime],[Company],[LevelPlanId],[MoudleCode],Examine) values (@ID,@ProjID,@ProjType,@Name,@CourseTime,@TrainObject,@EndTime,@StartTme,@Place,@TrainSTime,@ChargerId,@ChargerPhone,@State,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@TrainInfo,@IsApplyNum,@ApplyNum,@TrainETime,@Company,@LevelPlanId,@MoudleCode,@Examine)";
		public static readonly string updatesql = "update [tdTraMS_StuApply] set [ProjID]=@ProjID,[ProjType]=@ProjType,[Name]=@Name,[CourseTime]=@CourseTime,[TrainObject]=@TrainObject,[EndTime]=@EndTime,[StartTme]=@StartTme,[Place]=@Place,[TrainSTime]=@TrainSTime,[ChargerId]=@ChargerId,[ChargerPhone]=@ChargerPhone,[State]=@State,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[TrainInfo]=@TrainInfo,[IsApplyNum]=@IsApplyNum,[ApplyNum]=@ApplyNum,[TrainETime]=@TrainETime,[Company]=@Company,[LevelPlanId]=@LevelPlanId,[MoudleCode]=@MoudleCode,Examine=@Examine where [ID]=@ID";
        		/// <summary>
		/// 构造函数
		/// </summary>
		public StuApply()
		{
		}



		/// <summary>
		/// 获取实体对应的参数列表
		/// </summary>
		public static SqlParameter[] GetModelPara(StuApplyModel model)
		{
			// The index assignments below fix this order: entry 3 must stay @Name, entry 25 must
			// stay @Examine, and so on. Adding a parameter in the middle shifts every later index.
			SqlParameter[] parameters = { 
                        new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16),
			            new SqlParameter("@ProjID",SqlDbType.UniqueIdentifier,16),
			            new SqlParameter("@ProjType",SqlDbType.Int,4),
			            new SqlParameter("@Name",SqlDbType.NVarChar,128),
			            new SqlParameter("@CourseTime",SqlDbType.Int,4),
			            new SqlParameter("@TrainObject",SqlDbType.NVarChar,128),
			            new SqlParameter("@EndTime",SqlDbType.DateTime),
			            new SqlParameter("@StartTme",SqlDbType.DateTime),
			            new SqlParameter("@Place",SqlDbType.NVarChar,128),
			            new SqlParameter("@TrainSTime",SqlDbType.DateTime),
			            new SqlParameter("@ChargerId",SqlDbType.VarChar,64),
			            new SqlParameter("@ChargerPhone",SqlDbType.VarChar,32),
			            new SqlParameter("@State",SqlDbType.Int,4),
			            new SqlParameter("@Creator",SqlDbType.NVarChar,32),
			            new SqlParameter("@AddTime",SqlDbType.DateTime),
			            new SqlParameter("@UpdateTime",SqlDbType.DateTime),
			            new SqlParameter("@UpdatePerson",SqlDbType.VarChar,32),
			            new SqlParameter("@DelSign",SqlDbType.Int,4),
			            new SqlParameter("@TrainInfo",SqlDbType.NVarChar,128),
			            new SqlParameter("@IsApplyNum",SqlDbType.Int,4),
			            new SqlParameter("@ApplyNum",SqlDbType.Int,4),
			            new SqlParameter("@TrainETime",SqlDbType.DateTime),
			            new SqlParameter("@Company",SqlDbType.VarChar,32),
			            new SqlParameter("@LevelPlanId",SqlDbType.UniqueIdentifier,16),
			            new SqlParameter("@MoudleCode",SqlDbType.VarChar,32),
						new SqlParameter("@Examine",SqlDbType.VarChar,32)};

			// ID, ProjID, ProjType, EndTime, StartTme, ChargerId, State, Creator, AddTime,
			// DelSign, IsApplyNum, ApplyNum and Company are copied as they are, with no DBNull
			// substitution.
			parameters[0].Value = model.ID;
			parameters[1].Value = model.ProjID;
			parameters[2].Value = model.ProjType;

			// Text fields that are null, empty or whitespace are stored as NULL, not as empty
			// strings. For example, a Name of "  " is written as NULL, and Search's is-null branch
			// for IsSearchName then finds that row.
			if (string.IsNullOrWhiteSpace(model.Name))
				parameters[3].Value = DBNull.Value;
			else
				parameters[3].Value = model.Name;
			// Nullable fields such as CourseTime become DBNull when null, so the column is written
			// as SQL NULL.
			if (model.CourseTime == null)
				parameters[4].Value = DBNull.Value;
			else
				parameters[4].Value = model.CourseTime;

			if (string.IsNullOrWhiteSpace(model.TrainObject))
				parameters[5].Value = DBNull.Value;
			else
				parameters[5].Value = model.TrainObject;
			parameters[6].Value = model.EndTime;
			parameters[7].Value = model.StartTme;

			if (string.IsNullOrWhiteSpace(model.Place))
				parameters[8].Value = DBNull.Value;
			else
				parameters[8].Value = model.Place;
			if (model.TrainSTime == null)
				parameters[9].Value = DBNull.Value;
			else
				parameters[9].Value = model.TrainSTime;
			parameters[10].Value = model.ChargerId;

			if (string.IsNullOrWhiteSpace(model.ChargerPhone))
				parameters[11].Value = DBNull.Value;
			else
				parameters[11].Value = model.ChargerPhone;
			parameters[12].Value = model.State;
			parameters[13].Value = model.Creator;
			parameters[14].Value = model.AddTime;
			if (model.UpdateTime == null)
				parameters[15].Value = DBNull.Value;
			else
				parameters[15].Value = model.UpdateTime;

			if (string.IsNullOrWhiteSpace(model.UpdatePerson))
				parameters[16].Value = DBNull.Value;
			else
				parameters[16].Value = model.UpdatePerson;
			parameters[17].Value = model.DelSign;

			if (string.IsNullOrWhiteSpace(model.TrainInfo))
				parameters[18].Value = DBNull.Value;
			else
				parameters[18].Value = model.TrainInfo;
			parameters[19].Value = model.IsApplyNum;
			parameters[20].Value = model.ApplyNum;
			if (model.TrainETime == null)
				parameters[21].Value = DBNull.Value;
			else
				parameters[21].Value = model.TrainETime;
			parameters[22].Value = model.Company;
			if (model.LevelPlanId == null)
				parameters[23].Value = DBNull.Value;
			else
				parameters[23].Value = model.LevelPlanId;

			if (string.IsNullOrWhiteSpace(model.MoudleCode))
				parameters[24].Value = DBNull.Value;
			else
				parameters[24].Value = model.MoudleCode;
            if (string.IsNullOrWhiteSpace(model.Examine))
                parameters[25].Value = DBNull.Value;
            else
                parameters[25].Value = model.Examine;
            // The same array serves insertsql and updatesql, and both name all 26 parameters.
            return parameters;
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		/// <param name="ID"></param>
		public bool Exists(string customerToken, Guid ID)
		{
			// Counts the rows with this ID. SqlHelper_Extend.Exists turns that count into the
			// bool.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_StuApply]");
			strSql.Append(" where  [ID]=@ID ");
			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16));
			parameters[parameters.Count-1].Value = ID;
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), parameters.ToArray());
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(string customerToken, StuApplyModel model)
		{
            // True when the insert reports at least one affected row. The ID comes from the model,
            // because GetModelPara sends it unchanged and nothing here generates one.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken, StuApplyModel model)
		{
            // Matches on model.ID. An ID with no row affects zero rows and yields false; nothing
            // is inserted in its place.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken, Guid ID)
		{
			
			// Removes the row outright, unlike DeleteStuApply, which keeps rows and sets DelSign.
			// Returns false when no row had this ID.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [tdTraMS_StuApply] ");
			strSql.Append(" where  [ID]=@ID ");
			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16));
			parameters[parameters.Count-1].Value = ID;
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), CommandType.Text) > 0;
        }

        /// <summary>
        /// 分页搜索实体信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T[] Search<T>(string customerToken, Guid? ID, Guid? ProjID, int? ProjType, bool IsSearchName, string Name, bool IsSearchCourseTime, int? CourseTime,
            bool IsSearchTrainObject, string TrainObject, DateTime? EndTime, DateTime? StartTme, bool IsSearchPlace, string Place, DateTime? TrainSTime, string ChargerId,
            bool IsSearchChargerPhone, string ChargerPhone, int? State, string Creator, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson,
            string UpdatePerson, int? DelSign, bool IsSearchTrainInfo, string TrainInfo, int? IsApplyNum, int? ApplyNum, DateTime? TrainETime, 
            string Company, Guid? LevelPlanId, string MoudleCode, PageInfo pageInfo)
            where T : StuApplyModel, new()
        {
			// Each optional argument adds one AND condition, plus one parameter when it uses a
			// value. A null or sentinel argument adds nothing. With every filter unset and every
			// IsSearch flag false, the query returns all rows, paged by pageInfo.
			StringBuilder strSql=new StringBuilder();
			List<SqlParameter> parameters = new List<SqlParameter>();
			// Each sign-up row is returned at most once. The Company filter is the only condition
			// that reads the quota table, through an exists subquery on b.
			strSql.Append("select a.* FROM tdTraMS_StuApply a where 1=1 ");

            // The 1=1 in the base query lets each filter begin with AND, whichever ones are
            // present. ID has no empty sentinel, so Guid.Empty is still applied as a filter,
            // unlike ProjID below.
            if (ID.HasValue)
            {
				strSql.Append(" AND a.[ID] = @ID ");
				SqlParameter parameter = new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16);
				parameter.Value=ID;
				parameters.Add(parameter);
            }

            // Guid.Empty counts as no filter for ProjID.
            if (ProjID.HasValue && ProjID != Guid.Empty)
            {
				strSql.Append(" AND a.[ProjID] = @ProjID ");
				SqlParameter parameter = new SqlParameter("@ProjID",SqlDbType.UniqueIdentifier,16);
				parameter.Value=ProjID;
				parameters.Add(parameter);
            }

            // ProjType 0 counts as no filter, so rows with ProjType 0 can't be selected on their
            // own.
            if (ProjType.HasValue && ProjType != 0)
            {
				strSql.Append(" AND a.[ProjType] = @ProjType ");
				SqlParameter parameter = new SqlParameter("@ProjType",SqlDbType.Int,4);
				parameter.Value=ProjType;
				parameters.Add(parameter);
            }

            // The flag decides whether Name takes part at all. When it is set, a blank Name asks
            // for rows whose Name is NULL. Any other Name is used as a LIKE pattern exactly as
            // passed, so a caller who wants a partial match must include the % wildcards.
            if (IsSearchName)
            {
                if (string.IsNullOrWhiteSpace(Name))
                {
					strSql.Append(" AND a.[Name] is null ");
                }
                else
                {
				strSql.Append(" AND a.[Name] like @Name ");
				SqlParameter parameter = new SqlParameter("@Name",SqlDbType.NVarChar,128);
				parameter.Value=Name;
				parameters.Add(parameter);
                 }
            }

            // CourseTime has no blank form. When the flag is set, a null value selects rows with
            // NULL CourseTime, and any number is an equality test.
            if (IsSearchCourseTime)
            {
                if (CourseTime != null)
                {
				strSql.Append(" AND a.[CourseTime] = @CourseTime ");
				SqlParameter parameter = new SqlParameter("@CourseTime",SqlDbType.Int,4);
				parameter.Value=CourseTime;
				parameters.Add(parameter);
                }
                else
                {
					strSql.Append(" AND a.[CourseTime] is null ");
                }
            }

            if (IsSearchTrainObject)
            {
                if (string.IsNullOrWhiteSpace(TrainObject))
                {
					strSql.Append(" AND a.[TrainObject] is null ");
                }
                else
                {
				strSql.Append(" AND a.[TrainObject] like @TrainObject ");
				SqlParameter parameter = new SqlParameter("@TrainObject",SqlDbType.NVarChar,128);
				parameter.Value=TrainObject;
				parameters.Add(parameter);
                 }
            }

            // Date filters use exact equality, so a value with a time part matches only rows
            // stored with that same time.
            if (EndTime.HasValue)
            {
				strSql.Append(" AND a.[EndTime] = @EndTime ");
				SqlParameter parameter = new SqlParameter("@EndTime",SqlDbType.DateTime);
				parameter.Value=EndTime;
				parameters.Add(parameter);
            }

            if (StartTme.HasValue)
            {
				strSql.Append(" AND a.[StartTme] = @StartTme ");
				SqlParameter parameter = new SqlParameter("@StartTme",SqlDbType.DateTime);
				parameter.Value=StartTme;
				parameters.Add(parameter);
            }

            if (IsSearchPlace)
            {
                if (string.IsNullOrWhiteSpace(Place))
                {
					strSql.Append(" AND a.[Place] is null ");
                }
                else
                {
				strSql.Append(" AND a.[Place] like @Place ");
				SqlParameter parameter = new SqlParameter("@Place",SqlDbType.NVarChar,128);
				parameter.Value=Place;
				parameters.Add(parameter);
                 }
            }

            if (TrainSTime.HasValue)
            {
				strSql.Append(" AND a.[TrainSTime] = @TrainSTime ");
				SqlParameter parameter = new SqlParameter("@TrainSTime",SqlDbType.DateTime);
				parameter.Value=TrainSTime;
				parameters.Add(parameter);
            }

            // ChargerId and Creator have no IsSearch flag. Blank means no filter, and there is no
            // way to ask for NULL.
            if (!string.IsNullOrWhiteSpace(ChargerId))
            {
				strSql.Append(" AND a.[ChargerId] like @ChargerId ");
				SqlParameter parameter = new SqlParameter("@ChargerId",SqlDbType.VarChar,64);
				parameter.Value=ChargerId;
				parameters.Add(parameter);
            }

            if (IsSearchChargerPhone)
            {
                if (string.IsNullOrWhiteSpace(ChargerPhone))
                {
					strSql.Append(" AND a.[ChargerPhone] is null ");
                }
                else
                {
				strSql.Append(" AND a.[ChargerPhone] like @ChargerPhone ");
				SqlParameter parameter = new SqlParameter("@ChargerPhone",SqlDbType.VarChar,32);
				parameter.Value=ChargerPhone;
				parameters.Add(parameter);
                 }
            }

            // -2 is treated as no State filter, so any other value, negatives included, is matched
            // exactly.
            if (State.HasValue && State != -2)
            {
				strSql.Append(" AND a.[State] = @State ");
				SqlParameter parameter = new SqlParameter("@State",SqlDbType.Int,4);
				parameter.Value=State;
				parameters.Add(parameter);
            }

            if (!string.IsNullOrWhiteSpace(Creator))
            {
				strSql.Append(" AND a.[Creator] like @Creator ");
				SqlParameter parameter = new SqlParameter("@Creator",SqlDbType.NVarChar,32);
				parameter.Value=Creator;
				parameters.Add(parameter);
            }

            if (AddTime.HasValue)
            {
				strSql.Append(" AND a.[AddTime] = @AddTime ");
				SqlParameter parameter = new SqlParameter("@AddTime",SqlDbType.DateTime);
				parameter.Value=AddTime;
				parameters.Add(parameter);
            }

            // Follows the same flag pattern as CourseTime: with the flag set, a null UpdateTime
            // selects rows that have none.
            if (IsSearchUpdateTime)
            {
                if (UpdateTime != null)
                {
				strSql.Append(" AND a.[UpdateTime] = @UpdateTime ");
				SqlParameter parameter = new SqlParameter("@UpdateTime",SqlDbType.DateTime);
				parameter.Value=UpdateTime;
				parameters.Add(parameter);
                }
                else
                {
					strSql.Append(" AND a.[UpdateTime] is null ");
                }
            }

            if (IsSearchUpdatePerson)
            {
                if (string.IsNullOrWhiteSpace(UpdatePerson))
                {
					strSql.Append(" AND a.[UpdatePerson] is null ");
                }
                else
                {
				strSql.Append(" AND a.[UpdatePerson] like @UpdatePerson ");
				SqlParameter parameter = new SqlParameter("@UpdatePerson",SqlDbType.VarChar,32);
				parameter.Value=UpdatePerson;
				parameters.Add(parameter);
                 }
            }

            // DelSign is filtered only when supplied, so without it the rows soft-deleted by
            // DeleteStuApply are returned as well.
            if (DelSign.HasValue)
            {
				strSql.Append(" AND a.[DelSign] = @DelSign ");
				SqlParameter parameter = new SqlParameter("@DelSign",SqlDbType.Int,4);
				parameter.Value=DelSign;
				parameters.Add(parameter);
            }

            if (IsSearchTrainInfo)
            {
                if (string.IsNullOrWhiteSpace(TrainInfo))
                {
					strSql.Append(" AND a.[TrainInfo] is null ");
                }
                else
                {
				strSql.Append(" AND a.[TrainInfo] like @TrainInfo ");
				SqlParameter parameter = new SqlParameter("@TrainInfo",SqlDbType.NVarChar,128);
				parameter.Value=TrainInfo;
				parameters.Add(parameter);
                 }
            }

            if (IsApplyNum.HasValue)
            {
				strSql.Append(" AND a.[IsApplyNum] = @IsApplyNum ");
				SqlParameter parameter = new SqlParameter("@IsApplyNum",SqlDbType.Int,4);
				parameter.Value=IsApplyNum;
				parameters.Add(parameter);
            }

            if (ApplyNum.HasValue)
            {
				strSql.Append(" AND a.[ApplyNum] = @ApplyNum ");
				SqlParameter parameter = new SqlParameter("@ApplyNum",SqlDbType.Int,4);
				parameter.Value=ApplyNum;
				parameters.Add(parameter);
            }

            if (TrainETime.HasValue)
            {
				strSql.Append(" AND a.[TrainETime] = @TrainETime ");
				SqlParameter parameter = new SqlParameter("@TrainETime",SqlDbType.DateTime);
				parameter.Value=TrainETime;
				parameters.Add(parameter);
            }

            // Company is skipped when it is blank or when it is "0".
            if (string.IsNullOrWhiteSpace(Company))
            {
            }
            else
            {
                if (Company != "0")
                {
                    // Read per customerToken on each call. It chooses whether the Company test
                    // looks at the quota table or at the sign-up row itself.
                    var IsEnrollMultiple = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsEnrollMultiple;//是否允许教师同时报名多个单位培训
                    if (IsEnrollMultiple)
                    {
                        // Matches when a quota row for this sign-up has the same Company, or when
                        // Company starts with the quota's Company followed by a colon. For
                        // example, Company "12:5" matches quota values "12:5" and "12", but not
                        // "1", since "12:5" does not fit the pattern "1:%".
                        strSql.Append("  AND exists (select 1 from tdTraMS_TrainingNoticeQuota b where a.ID=b.TrainingNoticeId AND ( @Company  like b.[Company]+':%'  OR b.[Company]=@Company )) ");
                    }
                    else
                    {
                        // Applies the same equal-or-colon-prefix test to the sign-up row's own
                        // Company column instead of the quota table.
                        strSql.Append("  AND ( @Company like   a.[Company]+':%'  OR a.[Company]=@Company ) ");
                    }
                    // One @Company parameter serves both branches, which name it the same way.
                    SqlParameter parameter = new SqlParameter("@Company", SqlDbType.VarChar, 32);
                    parameter.Value = Company;
                    parameters.Add(parameter);
                }
            }
            // Any LevelPlanId value, Guid.Empty included, becomes an equality filter.
            if (LevelPlanId.HasValue)
            {
                strSql.Append(" AND a.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier);
                parameter.Value = LevelPlanId;
                parameters.Add(parameter);
            }
            if (string.IsNullOrWhiteSpace(MoudleCode))
            {
            }
            else
            {
                // Here the stored MoudleCode is the LIKE pattern, and the argument is the text
                // tested against it. A stored value with wildcards such as "A%" matches an
                // argument of "AB", while one without wildcards needs the argument to equal it.
                strSql.Append("  AND ( @MoudleCode like a.[MoudleCode] ) ");
                SqlParameter parameter = new SqlParameter("@MoudleCode", SqlDbType.VarChar, 32);
                parameter.Value = MoudleCode;
                parameters.Add(parameter);
            }
            // The same parameter array goes to DoPageInfo and to the query it returns, so the
            // paged SQL can rely only on the parameters added above.
            var para = parameters.ToArray();
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, para, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, para, CommandType.Text);
            // The model's DataTableToArray maps the rows to T, which the constraint requires to
            // derive from the model and to have a parameterless constructor.
            return StuApplyModel.DataTableToArray<T>(dt);
        }

        /// <summary>
        /// 查询教师报名信息（后台管理员）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Username"></param>
        /// <param name="Name"></param>
        /// <param name="ProjType"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public T[] SearchManager<T>(string customerToken, string Username,string Name,int? ProjType, PageInfo pageInfo)
        where T : StuApplyModel, new()
        {
            // Fixed to rows with DelSign=0, so sign-ups soft-deleted by DeleteStuApply never
            // appear here, unlike in Search.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The left joins reach the year resolve detail through the training program matched on
            // ProjID. Without a Username no condition reads p or r, so sign-ups with no matching
            // program still appear.
            strSql.Append(" select a.* FROM tdTraMS_StuApply a left join tdTraMS_TrainingProgram p on p.TrainingProgramId = a.ProjID left join tdTraMS_YearResolveDetail r on r.ResolveDetailId = p.ResolveDetailId where 1=1 and a.DelSign=0 ");

            if (string.IsNullOrWhiteSpace(Username))
            {
            }
            else
            {
				// Filtering on r in the WHERE clause drops sign-ups whose program or resolve
				// detail was not found, because their ClassManagerId is NULL and fails the
				// equality.
				strSql.Append("  AND  r.ClassManagerId =@Username ");
				SqlParameter parameter = new SqlParameter("@Username",SqlDbType.VarChar,32);
				parameter.Value=Username;
                parameters.Add(parameter);
            }

            // Name is used as a LIKE pattern as given, so the caller supplies any wildcards.
            if (!string.IsNullOrWhiteSpace(Name))
            {
				strSql.Append("  AND  a.Name like @Name ");
				SqlParameter parameter = new SqlParameter("@Name",SqlDbType.NVarChar,64);
				parameter.Value=Name;
                parameters.Add(parameter);
            }          
            // As in Search, ProjType 0 means no filter.
            if (ProjType.HasValue && ProjType != 0)
            {
                strSql.Append(" AND a.[ProjType] = @ProjType ");
                SqlParameter parameter = new SqlParameter("@ProjType", SqlDbType.Int, 4);
                parameter.Value = ProjType;
                parameters.Add(parameter);
            }

            // Paging, execution and mapping follow the same path as in Search.
            var para = parameters.ToArray();
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, para, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, para, CommandType.Text);
            return StuApplyModel.DataTableToArray<T>(dt);
        }

        /// <summary>
        /// 老师报名删除
        /// </summary>
        /// <param name="ProjID"></param>
        /// <returns></returns>
        public bool DeleteStuApply(string customerToken, Guid ProjID)
        {

            // Soft-deletes a whole project: every row with this ProjID gets DelSign=1 and stays in
            // the table. Returns true if at least one row matched, and rows that were already
            // marked are updated again and still count.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update  [tdTraMS_StuApply]  set DelSign=1 ");
            strSql.Append(" where  [ProjID]=@ProjID ");
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@ProjID", SqlDbType.UniqueIdentifier, 16));
            parameters[parameters.Count - 1].Value = ProjID;
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), CommandType.Text) > 0;
        }
    }
}
