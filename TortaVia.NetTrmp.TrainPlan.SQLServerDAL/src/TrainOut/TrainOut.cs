/*
 * Reads and writes outbound-training records and their linked participant, certificate, cost,
 * result and course rows in SQL Server, and builds report queries over them and over internal
 * training tables. Every public method takes a customerToken, gets a SQL helper from
 * DBConnection.GetSqlHelper for it, and builds SQL text in a StringBuilder with a SqlParameter
 * list that grows in step with the AND clauses it appends. Read methods pass the text, parameters
 * and PageInfo through SqlHelper_Extend.DoPageInfo and run the returned command, giving a
 * DataTable or, for Search, a typed list. Single-row writes use the static insertsql and updatesql
 * strings with parameters from GetModelPara. Multi-statement writes collect matching statement and
 * parameter lists and hand them together to ExeMulitSqlWithTrans. The class holds no instance
 * state; only those static SQL strings are shared between methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using Newtonsoft.Json;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOut
{
    /// <summary>
    /// Implements ITrainOut against table tdTraMS_TrainOut. Batch writes also use
    /// TrainOutEmpInfo.insertsql and TrainOutCertificate.insertsql and their GetModelPara methods.
    /// Each method asks for a helper again, even twice within one method, so no connection or
    /// helper is kept between calls.
    /// </summary>
    public class TrainOut : IDAL.TrainOut.ITrainOut
    {
        #region  BasicMethod
        #region   ExtensionMethod

        /// <summary>
        /// 将实体转换为参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(Model.TrainOut.TrainOut model)
        {
            // Writes the model's ExtendData text to the environment logger through its Error
            // method before any parameter is built. Add, Update, InsertTrainOutData and
            // InsertTrainOut all build their parameters here, so each training row they write
            // produces one such log line.
            Logger.ILoggerExtensions.Error(NetTrmpEnvironment.Logger, "数据返回modelXml：" + model.ExtendData);

            // Names and types here must match the @ names in insertsql and updatesql. Remark,
            // UpdatePerson, UpdateTime, ExtendData, CompanyTypeCode and CurrencyId fall back to
            // DBNull.Value when null. The other fields are passed as they are, and ADO.NET treats
            // a parameter whose value is plain null as not supplied, so those fields must be
            // filled before the statement runs. ExtendData is sent as Text, and the search queries
            // read it as XML through its value() method.
            SqlParameter[] parameters = {
					new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier,16){SqlValue = model.TrainOutId},
					new SqlParameter("@CompanyId", SqlDbType.VarChar,32){SqlValue = model.CompanyId},
					new SqlParameter("@CompanyName", SqlDbType.NVarChar,128){SqlValue = model.CompanyName},
					new SqlParameter("@ProjName", SqlDbType.NVarChar,128){SqlValue = model.ProjName},
					new SqlParameter("@ProjContent", SqlDbType.NVarChar,512){SqlValue = model.ProjContent},
					new SqlParameter("@BeginTime", SqlDbType.DateTime){SqlValue = model.BeginTime},
					new SqlParameter("@EndTime", SqlDbType.DateTime){SqlValue = model.EndTime},
					new SqlParameter("@TrainingLocation", SqlDbType.NVarChar,256){SqlValue = model.TrainingLocation},
					new SqlParameter("@CostBudgeting", SqlDbType.Decimal,9){SqlValue = model.CostBudgeting},
					new SqlParameter("@TravelType", SqlDbType.NVarChar,126){SqlValue = model.TravelType},
					new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue = model.AuditState},
					new SqlParameter("@IsInnerOrOut", SqlDbType.Int,4){SqlValue = model.IsInnerOrOut},
					new SqlParameter("@YearInfo", SqlDbType.Int,4){SqlValue = model.YearInfo},
					new SqlParameter("@MonthInfo", SqlDbType.Int,4){SqlValue = model.MonthInfo},
					new SqlParameter("@IsNeedGetCertificate", SqlDbType.Int,4){SqlValue = model.IsNeedGetCertificate},
					new SqlParameter("@PeopleLimitNum", SqlDbType.Int,4){SqlValue = model.PeopleLimitNum},
					new SqlParameter("@Remark", SqlDbType.NVarChar,256){SqlValue = model.Remark == null ? DBNull.Value : (object)model.Remark},
					new SqlParameter("@FiledStatus", SqlDbType.Int,4){SqlValue = model.FiledStatus},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue = model.Creator},
					new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue = model.AddTime},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue = model.UpdatePerson == null ? DBNull.Value : (object)model.UpdatePerson},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? DBNull.Value},
					new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue = model.DelSign},
                    new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16){SqlValue = model.ViewFormId},
                    new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16){SqlValue = model.EditFormId},
                    new SqlParameter("@ExtendData", SqlDbType.Text){SqlValue = model.ExtendData ?? (object)DBNull.Value},
                    new SqlParameter("@CompanyTypeCode", SqlDbType.VarChar,32){SqlValue = model.CompanyTypeCode ?? (object)DBNull.Value},
					new SqlParameter("@CurrencyId", SqlDbType.UniqueIdentifier){SqlValue = (object)model.CurrencyId ?? DBNull.Value}
                    };

            // A new array is built on every call. A SqlParameter can belong to only one command's
            // parameter collection at a time, so each statement in a batch needs its own instances
            // and must not share one array.
            return parameters;
        }

        #endregion  ExtensionMethod

        #region  Method

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid TrainOutId, string CompanyId)
        {
            // count(1) gives a single number for SqlHelper_Extend.Exists to test. The lookup is by
            // primary id only, and the row's DelSign is not checked, so rows marked deleted still
            // count as existing.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_TrainOut]");
            strSql.Append(" where  [TrainOutId]=@TrainOutId ");
            List<SqlParameter> paraList = new List<SqlParameter>
            {
                new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier,16){Value = TrainOutId}
            };

            // A blank or whitespace CompanyId leaves the check unscoped. With a value, the id must
            // also belong to that company exactly. Unlike the search methods, the check does not
            // also accept ids that begin with CompanyId followed by a colon.
            if (!string.IsNullOrWhiteSpace(CompanyId))
            {
                strSql.Append(" AND [CompanyId] = @CompanyId ");
                paraList.Add(new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { Value = CompanyId });
            }

            // The parameter array is built from the list only after the optional CompanyId entry
            // has been added, so the SQL text and the parameters always agree.
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), paraList.ToArray());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, Model.TrainOut.TrainOut model)
        {
            // Inserts one row from GetModelPara. The method returns true only when the helper
            // reports at least one affected row. The caller must supply TrainOutId and every field
            // that has no DBNull fallback.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, Model.TrainOut.TrainOut model)
        {
            // The row is matched on the model's TrainOutId, and every listed column is overwritten
            // from the model, Creator and AddTime included. Callers must therefore pass a fully
            // loaded record, not just the changed fields, or the stored values are replaced with
            // whatever the model holds. Zero matched rows gives false.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid TrainOutId, string CompanyId)
        {
            // Removes the row outright rather than setting DelSign. Participant, certificate and
            // other rows tied to this TrainOutId are not touched here.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_TrainOut] ");
            strSql.Append(" where  [TrainOutId]=@TrainOutId ");
            List<SqlParameter> paraList = new List<SqlParameter>
            {
                new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier,16){Value = TrainOutId}
            };

            // Same optional company scoping as Exists. If a CompanyId is given and it does not own
            // the id, nothing is deleted and the method returns false.
            if (!string.IsNullOrWhiteSpace(CompanyId))
            {
                strSql.Append(" AND [CompanyId] = @CompanyId ");
                paraList.Add(new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { Value = CompanyId });
            }

            // rows > 0 gives true even if the id matched several rows, which can only happen when
            // CompanyId is omitted and the id is not unique.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), paraList.ToArray(), CommandType.Text);
            return rows > 0;
        }

        /// <summary>
        /// 搜索对象
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? TrainOutId, string CompanyId, string CompanyName, string ProjName, string ProjContent, DateTime? BeginTime, DateTime? EndTime, string TrainingLocation, decimal? CostBudgeting,
            string TravelType, int? AuditState, int? IsInnerOrOut, int? YearInfo, int? MonthInfo, int? IsNeedGetCertificate, int? PeopleLimitNum, string Remark, int? FiledStatus, string Creator, DateTime? AddTime, string UpdatePerson,
            DateTime? UpdateTime, int? DelSign, int? isAnalysis, DateTime? beginTimeInfo, DateTime? endTimeInfo, string SrchText, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string CompanyTypeCode, Guid? CurrencyId, PageInfo pageInfo) where T : Model.TrainOut.TrainOut, new()
        {
            // Each non-null argument adds one AND clause and its parameter. A null argument means
            // no filter on that column, so passing only nulls returns every row, deleted ones
            // included unless DelSign is given.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();

            // The extra HostUnit column is the text of the first /root/HostUnit element in the
            // ExtendData XML, or NULL when that element is missing. The leading 1=1 lets every
            // later filter start with AND, whichever ones apply.
            strSql.Append(@"select *,ExtendData.value('(/root/HostUnit)[1]', 'nvarchar(max)') HostUnit FROM tdTraMS_TrainOut where 1=1 ");

            // Matches the text anywhere in ProjName, CompanyName or TrainingLocation. For example,
            // SrchText "safe" finds ProjName "Fire safety". Any % or _ inside SrchText still acts
            // as a wildcard.
            if (!string.IsNullOrEmpty(SrchText))
            {
                strSql.Append(" and (ProjName like '%'+@SrchText+'%' or CompanyName like '%'+@SrchText+'%' or TrainingLocation like '%'+@SrchText+'%' )");
                SqlParameter parameter = new SqlParameter("@SrchText", SqlDbType.NVarChar, 128);
                parameter.Value = SrchText;
                paraList.Add(parameter);
            }

            // Guid and DateTime filters such as this one use exact equality. A DateTime filter
            // matches only rows stored with that same instant, not the whole day.
            if (TrainOutId != null)
            {
                strSql.Append(" AND [TrainOutId] = @TrainOutId ");
                SqlParameter parameter = new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutId };
                paraList.Add(parameter);
            }

            // Matches the company itself or any id that begins with it followed by a colon. For
            // example, "C01" matches "C01" and "C01:02" but not "C010". Only null skips this
            // filter, so an empty string still adds it.
            if (CompanyId != null)
            {
                strSql.Append(" AND ([CompanyId]=@CompanyId or [CompanyId] like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { SqlValue = CompanyId };
                paraList.Add(parameter);
            }

            // String filters like this one use LIKE with the value exactly as given and add no
            // wildcards. Callers must include % themselves for a partial match. Without wildcards
            // the value must equal the whole column, apart from _ and bracket patterns.
            if (CompanyName != null)
            {
                strSql.Append(" AND [CompanyName] like @CompanyName ");
                SqlParameter parameter = new SqlParameter("@CompanyName", SqlDbType.NVarChar, 128) { SqlValue = CompanyName };
                paraList.Add(parameter);
            }

            if (ProjName != null)
            {
                strSql.Append(" AND [ProjName] like @ProjName ");
                SqlParameter parameter = new SqlParameter("@ProjName", SqlDbType.NVarChar, 128) { SqlValue = ProjName };
                paraList.Add(parameter);
            }

            if (ProjContent != null)
            {
                strSql.Append(" AND [ProjContent] like @ProjContent ");
                SqlParameter parameter = new SqlParameter("@ProjContent", SqlDbType.NVarChar, 512) { SqlValue = ProjContent };
                paraList.Add(parameter);
            }

            if (BeginTime != null)
            {
                strSql.Append(" AND [BeginTime] = @BeginTime ");
                SqlParameter parameter = new SqlParameter("@BeginTime", SqlDbType.DateTime) { SqlValue = BeginTime };
                paraList.Add(parameter);
            }

            if (EndTime != null)
            {
                strSql.Append(" AND [EndTime] = @EndTime ");
                SqlParameter parameter = new SqlParameter("@EndTime", SqlDbType.DateTime) { SqlValue = EndTime };
                paraList.Add(parameter);
            }

            if (TrainingLocation != null)
            {
                strSql.Append(" AND [TrainingLocation] like @TrainingLocation ");
                SqlParameter parameter = new SqlParameter("@TrainingLocation", SqlDbType.NVarChar, 256) { SqlValue = TrainingLocation };
                paraList.Add(parameter);
            }

            // CostBudgeting is compared exactly, so the stored decimal must equal the value given.
            if (CostBudgeting != null)
            {
                strSql.Append(" AND [CostBudgeting] = @CostBudgeting ");
                SqlParameter parameter = new SqlParameter("@CostBudgeting", SqlDbType.Decimal, 9) { SqlValue = CostBudgeting };
                paraList.Add(parameter);
            }

            if (TravelType != null)
            {
                strSql.Append(" AND [TravelType] like @TravelType ");
                SqlParameter parameter = new SqlParameter("@TravelType", SqlDbType.NVarChar, 126) { SqlValue = TravelType };
                paraList.Add(parameter);
            }

            if (AuditState != null)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState };
                paraList.Add(parameter);
            }

            if (IsInnerOrOut != null)
            {
                strSql.Append(" AND [IsInnerOrOut] = @IsInnerOrOut ");
                SqlParameter parameter = new SqlParameter("@IsInnerOrOut", SqlDbType.Int, 4) { SqlValue = IsInnerOrOut };
                paraList.Add(parameter);
            }

            if (YearInfo != null)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int, 4) { SqlValue = YearInfo };
                paraList.Add(parameter);
            }

            if (MonthInfo != null)
            {
                strSql.Append(" AND [MonthInfo] = @MonthInfo ");
                SqlParameter parameter = new SqlParameter("@MonthInfo", SqlDbType.Int, 4) { SqlValue = MonthInfo };
                paraList.Add(parameter);
            }

            if (IsNeedGetCertificate != null)
            {
                strSql.Append(" AND [IsNeedGetCertificate] = @IsNeedGetCertificate ");
                SqlParameter parameter = new SqlParameter("@IsNeedGetCertificate", SqlDbType.Int, 4) { SqlValue = IsNeedGetCertificate };
                paraList.Add(parameter);
            }

            if (PeopleLimitNum != null)
            {
                strSql.Append(" AND [PeopleLimitNum] = @PeopleLimitNum ");
                SqlParameter parameter = new SqlParameter("@PeopleLimitNum", SqlDbType.Int, 4) { SqlValue = PeopleLimitNum };
                paraList.Add(parameter);
            }

            if (Remark != null)
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter parameter = new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = Remark };
                paraList.Add(parameter);
            }

            if (FiledStatus != null)
            {
                strSql.Append(" AND [FiledStatus] like @FiledStatus ");
                SqlParameter parameter = new SqlParameter("@FiledStatus", SqlDbType.Int, 4) { SqlValue = FiledStatus };
                paraList.Add(parameter);
            }

            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                paraList.Add(parameter);
            }

            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime };
                paraList.Add(parameter);
            }



            // The AddTime window applies only when isAnalysis is 1, and each bound applies only
            // when it is given. The window includes the start and excludes the end, so an end of
            // midnight keeps everything before that day and nothing on it. With isAnalysis null or
            // any other value, both bounds are ignored.
            if (isAnalysis != null && isAnalysis == 1)
            {
                if (beginTimeInfo != null)
                {
                    strSql.Append(" And AddTime >= @beginTimeInfo  ");
                    SqlParameter parameter = new SqlParameter("@beginTimeInfo", SqlDbType.DateTime) { SqlValue = beginTimeInfo };
                    paraList.Add(parameter);
                }

                if (endTimeInfo != null)
                {
                    strSql.Append(" And AddTime < @endTimeInfo  ");
                    SqlParameter parameter = new SqlParameter("@endTimeInfo", SqlDbType.DateTime) { SqlValue = endTimeInfo };
                    paraList.Add(parameter);
                }
            }


            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter parameter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                paraList.Add(parameter);
            }

            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime };
                paraList.Add(parameter);
            }

            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign };
                paraList.Add(parameter);
            }

            if (ViewFormId != null)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter parameter = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ViewFormId };
                paraList.Add(parameter);
            }

            if (EditFormId != null)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter parameter = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = EditFormId };
                paraList.Add(parameter);
            }

            // Compares the whole ExtendData, cast to nvarchar(max), with the given string, so any
            // difference in XML text, such as spacing or attribute order, fails the match. Size -1
            // sends the parameter as nvarchar(max). A blank or whitespace value adds no filter.
            if (!string.IsNullOrWhiteSpace(ExtendData))
            {
                strSql.Append(" AND CAST([ExtendData] AS nvarchar(max)) = @ExtendData ");
                SqlParameter parameter = new SqlParameter("@ExtendData", SqlDbType.NVarChar, -1) { SqlValue = ExtendData };
                paraList.Add(parameter);
            }

            // An empty CompanyTypeCode is skipped here, while CompanyId above is skipped only on
            // null.
            if (!string.IsNullOrEmpty(CompanyTypeCode))
            {
                strSql.Append(" AND [CompanyTypeCode] = @CompanyTypeCode ");
                SqlParameter parameter = new SqlParameter("@CompanyTypeCode", SqlDbType.VarChar, 32) { SqlValue = CompanyTypeCode };
                paraList.Add(parameter);
            }

            if (CurrencyId != null)
            {
                strSql.Append(" AND [CurrencyId] = @CurrencyId ");
                SqlParameter parameter = new SqlParameter("@CurrencyId", SqlDbType.UniqueIdentifier) { SqlValue = CurrencyId };
                paraList.Add(parameter);
            }

            // The same array goes to DoPageInfo and to ExecuteDataTable, so the command text
            // DoPageInfo returns must use only these parameter names.
            SqlParameter[] parameterArray = paraList.ToArray();
            var strSqlCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            // The query runs with the text returned by DoPageInfo, not the raw builder text, so
            // any paging or ordering it adds takes effect here.
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlCmd, parameterArray, CommandType.Text);
            // Rows, including the computed HostUnit column, are mapped to T by
            // Model.TrainOut.TrainOut.DataTableToList. The constraint on T lets callers ask for a
            // derived model type.
            return Model.TrainOut.TrainOut.DataTableToList<T>(dt);
        }
        #endregion  Method

        /// <summary>
        /// 获取查询对外培训信息
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <returns></returns>
        public DataTable GetTrainOutSearch(string customerToken, string SrchText, string CompanyId, int? FiledStatus, int? IsInnerOrOut, string ApplicationStatus, string BeginTrainingTime, string EndTrainingTime, string IsApplication, string CreatorInfo, string Username, int? DelSign, int? TrainOutStatus, PageInfo pageInfo)
        {
            // Builds a paged DataTable of trainings with graduate counts and whole-result state
            // for the search screen. Every filter below qualifies its columns with trainOus,
            // because the joined tables share names such as AuditState, DelSign and CompanyId.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();

            // The inner join keeps only trainings that are not deleted and have at least one
            // participant row that is not deleted. DISTINCT gives one match per training, however
            // many participants it has. People comes from the main database named in the settings.
            // NumberGraduates counts participants whose result has AuditState 1, and becomes 0
            // through ISNULL when there are none. WholeAuditState becomes 0 when there is no
            // whole-result row.
            strSql.Append(@" select trainOus.*,trainOus.ExtendData.value('(/root/HostUnit)[1]', 'nvarchar(max)') HostUnit,trainOus.ExtendData.value('(/root/TrainClassCompanyInfo)[1]', 'nvarchar(max)') TrainClassCompanyInfo,ISNULL(OutResultNum.NumberGraduates,0) as NumberGraduates,wholeResult.WholeResultId WholeResultId,ISNULL(wholeResult.AuditState,0) WholeAuditState FROM tdTraMS_TrainOut as trainOus 

             inner join
            (
	            select distinct TrainOutId from tdTraMS_TrainOutEmpInfo as empInfos
	             left join " + NetTrmpEnvironment.Setting.Connection.MainDatabase.DATABASE + @".dbo.People as people on empInfos.Username=people.Username
	            where empInfos.DelSign=0 " + (!string.IsNullOrWhiteSpace(Username) ? " AND (empInfos.Username like '%'+@Username+'%' or people.Name like '%'+@Username+'%') " : "  ") + @" 
            ) info on trainOus.TrainOutId=info.TrainOutId and trainOus.DelSign=0
            left join 
             (select info.TrainOutId,count(info.TrainOutEmpInfoId) NumberGraduates from tdTraMS_TrainOutEmpInfo info left join tdTraMS_TrainOutResult result on info.TrainOutEmpInfoId=result.TrainOutEmpInfoId where 1=1 and AuditState=1 and info.DelSign=0 and result.DelSign=0  group by info.TrainOutId) as OutResultNum on OutResultNum.TrainOutId=info.TrainOutId 
            left join tdTraMS_TrainOutWholeResult as wholeResult on wholeResult.TrainOutId=trainOus.TrainOutId
            where 1=1  ");

            // The @Username clause is written into the inner subquery above only under this same
            // whitespace test, so the parameter is added in exactly the cases where the SQL uses
            // it. Changing one test without the other leaves a reference to an unsupplied
            // parameter, or an extra one. Without a size, ADO.NET sizes the NVarChar from the
            // value.
            if (!string.IsNullOrWhiteSpace(Username))
            {
                SqlParameter parameter = new SqlParameter("@Username", SqlDbType.NVarChar) { SqlValue = Username };
                paraList.Add(parameter);
            }

            // Same substring search as in Search, but on the trainOus alias, because the joined
            // subqueries bring in columns with clashing names.
            if (!string.IsNullOrEmpty(SrchText))
            {
                strSql.Append(" and (trainOus.ProjName like '%'+@SrchText+'%' or trainOus.CompanyName like '%'+@SrchText+'%' or trainOus.TrainingLocation like '%'+@SrchText+'%' )");
                SqlParameter parameter = new SqlParameter("@SrchText", SqlDbType.NVarChar, 128);
                parameter.Value = SrchText;
                paraList.Add(parameter);
            }

            // Same company-or-child rule as in Search: "C01" also matches "C01:02".
            if (CompanyId != null)
            {
                strSql.Append(" AND (trainOus.CompanyId=@CompanyId or trainOus.CompanyId like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { SqlValue = CompanyId };
                paraList.Add(parameter);
            }

            if (FiledStatus != null)
            {
                strSql.Append(" AND trainOus.FiledStatus like @FiledStatus ");
                SqlParameter parameter = new SqlParameter("@FiledStatus", SqlDbType.Int, 4) { SqlValue = FiledStatus };
                paraList.Add(parameter);
            }

            // -1 acts as "all" here. A null or -1 value leaves IsInnerOrOut unfiltered, and any
            // other value must match exactly.
            if (IsInnerOrOut != null)
            {
                if (IsInnerOrOut != -1)
                {
                    strSql.Append(" AND trainOus.IsInnerOrOut = @IsInnerOrOut ");
                    SqlParameter parameter = new SqlParameter("@IsInnerOrOut", SqlDbType.Int, 4) { SqlValue = IsInnerOrOut };
                    paraList.Add(parameter);
                }
            }

            // A blank value or "所有" adds no filter. "已完成" keeps trainings whose PeopleLimitNum
            // equals the graduate count from the OutResultNum subquery, and "未完成" keeps those
            // where they differ. Any other text adds no filter either.
            if (!string.IsNullOrWhiteSpace(ApplicationStatus) && ApplicationStatus != "所有")
            {
                if (ApplicationStatus == "已完成")
                {
                    strSql.Append(" AND trainOus.PeopleLimitNum = NumberGraduates ");
                }
                if (ApplicationStatus == "未完成")
                {
                    strSql.Append(" AND trainOus.PeopleLimitNum != NumberGraduates ");
                }
            }

            // The date range applies only when both ends are given. Each must be exactly
            // yyyy-MM-dd, or ParseExact throws FormatException. The training must lie wholly
            // inside the range: it begins on or after the start and ends before the day after the
            // end date, so a training ending at any time on the end date is kept.
            if (!string.IsNullOrWhiteSpace(BeginTrainingTime) && !string.IsNullOrWhiteSpace(EndTrainingTime))
            {
                DateTime beginTraining = DateTime.ParseExact(BeginTrainingTime, "yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture);
                DateTime endTraining = DateTime.ParseExact(EndTrainingTime, "yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture);
                strSql.Append(" AND trainOus.BeginTime >=@beginTraining and trainOus.EndTime<@endTraining ");
                SqlParameter parameter = new SqlParameter("@beginTraining", SqlDbType.DateTime) { SqlValue = beginTraining };
                paraList.Add(parameter);
                SqlParameter parameterEnd = new SqlParameter("@endTraining", SqlDbType.DateTime) { SqlValue = endTraining.AddDays(1) };
                paraList.Add(parameterEnd);
            }


            // IsApplication only acts as a switch; its content is never read. When it is set and
            // CreatorInfo is not blank, CreatorInfo is used as a LIKE pattern without added
            // wildcards.
            if (!string.IsNullOrWhiteSpace(IsApplication))
            {
                if (!string.IsNullOrWhiteSpace(CreatorInfo))
                {
                    strSql.Append(" AND trainOus.Creator like @CreatorInfo ");
                    SqlParameter parameter = new SqlParameter("@CreatorInfo", SqlDbType.VarChar, 32) { SqlValue = CreatorInfo };
                    paraList.Add(parameter);
                }
            }

            // The join above already requires DelSign = 0, so passing any other DelSign value here
            // returns no rows.
            if (DelSign != null)
            {
                strSql.Append(" AND trainOus.DelSign = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign };
                paraList.Add(parameter);
            }

            // As with IsInnerOrOut, -1 means no filter. Any other value must equal the training's
            // own AuditState, not the whole-result state.
            if (TrainOutStatus != null)
            {
                if (TrainOutStatus != -1)
                {
                    strSql.Append(" AND trainOus.AuditState = @TrainOutStatus ");
                    SqlParameter parameter = new SqlParameter("@TrainOutStatus", SqlDbType.Int, 4) { SqlValue = TrainOutStatus };
                    paraList.Add(parameter);
                }

            }



            // Unlike Search, the raw DataTable is returned, so callers read the computed columns
            // HostUnit, TrainClassCompanyInfo, NumberGraduates, WholeResultId and WholeAuditState
            // by name.
            SqlParameter[] parameterArray = paraList.ToArray();
            var strSqlCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlCmd, parameterArray, CommandType.Text);

        }

        /// <summary>
        /// 新增对外培训信息
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <returns></returns>
        public bool InsertTrainOutData(string customerToken, Model.TrainOut.TrainOut trainoutModel, List<Model.TrainOut.TrainOutEmpInfo> empinfoList, List<Model.TrainOut.TrainOutCertificate> certificateList)
        {
            // The two lists grow together, one parameter array per statement, so entry i of
            // sqlList always runs with entry i of parmsList. The statement order here is the order
            // in which they are handed over to run.
            List<string> sqlList = new List<string>();
            List<SqlParameter[]> parmsList = new List<SqlParameter[]>();

            // The training row comes first, so the participant and certificate rows that follow
            // refer to a TrainOutId added in the same batch.
            sqlList.Add(insertsql);
            parmsList.Add(GetModelPara(trainoutModel));

            // The delete is queued only when participants are supplied. It comes after the
            // training insert and before the participant inserts, so any participant rows already
            // stored under this TrainOutId are replaced, not added to. With an empty list,
            // existing participant rows are left alone.
            if (empinfoList.Count > 0)
            {
                SqlParameter[] prams = { new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier,16) };
                prams[0].Value = trainoutModel.TrainOutId;
                sqlList.Add("delete from tdTraMS_TrainOutEmpInfo where TrainOutId=@TrainOutId");
                parmsList.Add(prams);
            }

            // Mutates the caller's models: each gets a new id, the training's id and creator, the
            // current local time as AddTime, and DelSign 0. Calling again with the same list
            // produces rows with new ids. A null empinfoList throws at the Count check above,
            // before this loop runs.
            foreach (var model in empinfoList)
            {
                model.TrainOutEmpInfoId = Guid.NewGuid();
                model.TrainOutId = trainoutModel.TrainOutId;
                model.Creator = trainoutModel.Creator;
                model.AddTime = DateTime.Now;
                model.DelSign = 0;
                sqlList.Add(TrainOutEmpInfo.insertsql);
                parmsList.Add(TrainOutEmpInfo.GetModelPara(model));
            }

            // Certificates are linked through ProjId and tagged with ProjType
            // TrainOut_Application. They are added without a matching delete, so existing
            // certificate rows for this training are kept. certificateList must not be null.
            foreach (var model in certificateList)
            {
                model.TrainOutCertificateId = Guid.NewGuid();
                model.ProjId = trainoutModel.TrainOutId;
                model.ProjType = (int)Model.Enums.MoudleId.TrainOut_Application;
                model.Creator = trainoutModel.Creator;
                model.AddTime = DateTime.Now;
                model.DelSign = 0;
                sqlList.Add(TrainOutCertificate.insertsql);
                parmsList.Add(TrainOutCertificate.GetModelPara(model));
            }

            // The whole batch goes to ExeMulitSqlWithTrans in one call, and its boolean result is
            // returned.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlList, parmsList);
        }

        /// <summary>
        /// 培训人员信息录入
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <returns></returns>
        public bool InsertEmpInfo(string customerToken, List<Model.TrainOut.TrainOutEmpInfo> empinfoList, Guid TrainOutId, string sCurUserName)
        {
            List<string> sqlList = new List<string>();
            List<SqlParameter[]> parmsList = new List<SqlParameter[]>();

            // The delete is always queued, whatever the list size. Passing an empty list therefore
            // removes every participant row for TrainOutId and inserts nothing.
            SqlParameter[] prams = { new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier,16) };
            prams[0].Value = TrainOutId;
            sqlList.Add("delete from tdTraMS_TrainOutEmpInfo where TrainOutId=@TrainOutId ");
            parmsList.Add(prams);
            // The caller's models are filled in place with a new id, TrainOutId, sCurUserName as
            // Creator, the current local time and DelSign 0 before their parameters are built.
            foreach (var model in empinfoList)
            {
                model.TrainOutEmpInfoId = Guid.NewGuid();
                model.TrainOutId = TrainOutId;
                model.Creator = sCurUserName;
                model.AddTime = DateTime.Now;
                model.DelSign = 0;
                sqlList.Add(TrainOutEmpInfo.insertsql);
                parmsList.Add(TrainOutEmpInfo.GetModelPara(model));
            }
            // The delete and all inserts go to ExeMulitSqlWithTrans in one batch, in the order
            // queued: the delete first, then each participant in list order.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlList, parmsList);
        }

        /// <summary>
        /// 对外培训实际发生费用
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <returns></returns>
        public DataTable GetActualCost(string customerToken, Guid TrainOutId, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();

            // Sums cost rows per training through its participants, and reports 0 through ISNULL
            // when a training has no matching cost. For example, two approved participants with
            // costs of 100 and 50 give Cost 150. The DelSign condition sits in the join, so a
            // deleted training still passes but brings no participants.
            strSql.Append(@"select outs.[TrainOutId],ISNULL(sum(costs.Cost),0) as Cost from tdTraMS_TrainOut outs
                            left join tdTraMS_TrainOutEmpInfo info  on outs.TrainOutId=info.TrainOutId and outs.DelSign=0
                            left join tdTraMS_TrainOutCost costs on info.TrainOutEmpInfoId=costs.TrainOutEmpInfoId
                            left join tdTraMS_TrainOutResult result on result.TrainOutEmpInfoId=info.TrainOutEmpInfoId
                            where 1=1 ");
            // The result filter sits in WHERE, not in the join, so only participants whose result
            // has AuditState 1 are counted. A training with no approved result drops out entirely
            // instead of showing 0.
            strSql.Append(" AND result.AuditState=@AuditState ");
            SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = 1 };
            paraList.Add(parameter);

            // Guid.Empty means every training: the id filter is left out and one row per training
            // comes back.
            if (TrainOutId != Guid.Empty)
            {
                strSql.Append(" AND outs.TrainOutId=@TrainOutId ");
                SqlParameter parameterTrainOutId = new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutId };
                paraList.Add(parameterTrainOutId);
            }
            // GROUP BY must come after every WHERE condition, so any new filter has to be appended
            // above this line.
            strSql.Append(" group by outs.[TrainOutId] ");
            SqlParameter[] parameterArray = paraList.ToArray();
            var strSqlCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlCmd, parameterArray, CommandType.Text);
        }

        /// <summary>
        /// 获取一段时间内生效的对外培训数据
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <param name="Begin"></param>
        /// <param name="End"></param>
        /// <returns></returns>
        public DataTable GetValidTrainByDate(string customerToken, DateTime Begin, DateTime End)
        {
            // A training is returned when it overlaps the window, bounds included: it begins no
            // later than End and ends no earlier than Begin.
            string sql = "select * from tdTraMS_TrainOut where BeginTime<=@End and EndTime>=@Begin and DelSign=0";
            // Values are assigned by array position: index 0 is @Begin and index 1 is @End. For
            // example, a window from day 10 to day 20 returns a training running from day 18 to
            // day 25 but not one running from day 1 to day 9.
            SqlParameter[] parameters = { new SqlParameter("@Begin", SqlDbType.DateTime), new SqlParameter("@End", SqlDbType.DateTime) };
            parameters[0].Value = Begin;
            parameters[1].Value = End;

            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
        }

        /// <summary>
        /// 人事内训完成异地培训的个数
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <returns></returns>
        public DataTable TrainingNumberData(string customerToken, string companyId, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Three one-row subqueries are cross joined, so the result is one row with three
            // columns. The first counts this company's trainings whose count of participants with
            // an approved result equals PeopleLimitNum. A training with no approved participant
            // has no EmpInfoData row and is not counted. The second sums CountClassHour of
            // approved internal trainings. The third sums non-deleted course hours of participants
            // with an approved result. All three use AddTime or CreateTime within both bounds
            // inclusive, and the company-or-child rule.
            strSql.Append(@"select a.ActualOutwardTrainingNum,b.InternalClassHour,c.OutwardClassHour  from   
                          (select COUNT(*) ActualOutwardTrainingNum from tdTraMS_TrainOut train 
                            left join
	                         (
		                      select info.TrainOutId, count(*) EmpInfoNum from tdTraMS_TrainOutEmpInfo info
		                      left join tdTraMS_TrainOutResult result on info.TrainOutEmpInfoId = result.TrainOutEmpInfoId
		                      where 1 = 1 and AuditState = 1
		                      group by info.TrainOutId
	                         ) EmpInfoData 
                          on  train.TrainOutId = EmpInfoData.TrainOutId
                          where PeopleLimitNum = EmpInfoNum  and train.AddTime >= @beginTime and  train.AddTime <= @endTime and(train.CompanyId = @companyId or train.CompanyId like @companyId + ':%') 
                          ) a,
                          (select ISNULL(SUM(CountClassHour), 0) as InternalClassHour from tdTraMS_TrainImplement info where info.AuditState=1 and  info.CreateTime >= @beginTime and   info.CreateTime <= @endTime and(info.CompanyId = @companyId or info.CompanyId like @companyId + ':%') 
                          ) b,
                          (select ISNULL(SUM(course.ClassHour), 0) as OutwardClassHour from tdTraMS_TrainOutEmpInfo info
                           left join tdTraMS_TrainOutResult result on info.TrainOutEmpInfoId = result.TrainOutEmpInfoId
                            left join
	                        (
		                      select TrainOutEmpInfoId,sum(ClassHour) ClassHour from tdTraMS_TrainOutCourse where DelSign = 0 group by TrainOutEmpInfoId
	                        ) course on result.TrainOutEmpInfoId = course.TrainOutEmpInfoId
                          where 1 = 1 and AuditState = 1
                          and info.AddTime >= @beginTime and info.AddTime <= @endTime and(info.CompanyId = @companyId or info.CompanyId like @companyId + ':%')
                          )  c");
            // The loop adds @beginTime, @endTime and @companyId once each, in that order. Each
            // name appears several times in the SQL, but a single parameter per name covers every
            // use. beginTime and endTime must have values, because .Value on an empty nullable
            // throws InvalidOperationException.
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    SqlParameter beginTimeWhere = new SqlParameter("@beginTime", SqlDbType.DateTime) { SqlValue = beginTime.Value };
                    paraList.Add(beginTimeWhere);
                }
                if (i == 1)
                {
                    SqlParameter endTimeWhere = new SqlParameter("@endTime", SqlDbType.DateTime) { SqlValue = endTime.Value };
                    paraList.Add(endTimeWhere);
                }
                if (i == 2)
                {
                    SqlParameter companyIdWhere = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
                    paraList.Add(companyIdWhere);
                }
            }

            // Both bounds are inclusive, so an endTime of midnight excludes rows added later that
            // same day.
            SqlParameter[] parameterArray = paraList.ToArray();
            var strSqlCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlCmd, parameterArray, CommandType.Text);
        }

        /// <summary>
        /// 内外部培训次数
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <returns></returns>
        public DataTable InternalTrainers(string customerToken, string companyId, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Gives one row per student of an implementation whose plan-month detail is approved
            // and not deleted, of type M, A or Cs, added in the window and hosted by the company
            // or one of its children. An implementation without students still gives a row with a
            // NULL Username. A missing implementation AuditState is reported as 10000.
            strSql.Append(@" select student.Username,ISNULL(info.AuditState,10000) as AuditState,info.ImpId,detail.AddTime from tdTraMS_Implement_Info info 
                             left join tdTraMS_PlanMonthDetail detail on info.PMID = detail.PlanMonthDetailId 
                             left join tdTraMS_Implement_Student student on student.ImpId = info.ImpId and student.DeleteSign = 0 
                             where info.DeleteSign = 0 and detail.DelSign = 0 and detail.AuditState = @auditState 
                             and (detail.CompanyType = 'M' or detail.CompanyType = 'A' or detail.CompanyType = 'Cs')
                             and detail.AddTime >= @beginTime and  detail.AddTime <= @endTime and(detail.HostUnitID = @companyId or detail.HostUnitID like @companyId+':%')
                             ");
            // Adds the four parameters once each. @auditState is fixed at 1 and the others come
            // from the arguments. beginTime and endTime must not be null.
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    SqlParameter beginTimeWhere = new SqlParameter("@beginTime", SqlDbType.DateTime) { SqlValue = beginTime.Value };
                    paraList.Add(beginTimeWhere);
                }
                if (i == 1)
                {
                    SqlParameter endTimeWhere = new SqlParameter("@endTime", SqlDbType.DateTime) { SqlValue = endTime.Value };
                    paraList.Add(endTimeWhere);
                }
                if (i == 2)
                {
                    SqlParameter companyIdWhere = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
                    paraList.Add(companyIdWhere);
                }
                if (i == 3)
                {
                    SqlParameter auditStateWhere = new SqlParameter("@auditState", SqlDbType.Int, 4) { SqlValue = 1 };
                    paraList.Add(auditStateWhere);
                }
            }

            SqlParameter[] parameterArray = paraList.ToArray();
            var strSqlCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlCmd, parameterArray, CommandType.Text);
        }

        /// <summary>
        /// 异地参加培训人数
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <returns></returns>
        public DataTable TrainingPersonnel(string customerToken, string companyId, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Gives one row per participant added in the window whose training belongs to the
            // company or a child of it. A participant without a result row still appears, with
            // AuditState 10000. The WHERE test on trainOut.CompanyId drops participants whose
            // training row is missing, even though it is a left join.
            strSql.Append(@" select info.Username,ISNULL(result.AuditState,10000) as AuditState,info.AddTime from tdTraMS_TrainOutEmpInfo info 
                              left join tdTraMS_TrainOutResult result on info.TrainOutEmpInfoId = result.TrainOutEmpInfoId
                              left join tdTraMS_TrainOut trainOut on trainOut.TrainOutId = info.TrainOutId
                              left join
                              (
                       	     select TrainOutEmpInfoId, sum(ClassHour) ClassHour from tdTraMS_TrainOutCourse where DelSign = 0 group by TrainOutEmpInfoId
                              ) course on result.TrainOutEmpInfoId = course.TrainOutEmpInfoId
                              where 1 = 1
                              and info.AddTime >= @beginTime and  info.AddTime <= @endTime and(trainOut.CompanyId = @companyId or trainOut.CompanyId like @companyId + ':%')
                             ");
            // Same three parameters as TrainingNumberData, in the same order. beginTime and
            // endTime must have values.
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    SqlParameter beginTimeWhere = new SqlParameter("@beginTime", SqlDbType.DateTime) { SqlValue = beginTime.Value };
                    paraList.Add(beginTimeWhere);
                }
                if (i == 1)
                {
                    SqlParameter endTimeWhere = new SqlParameter("@endTime", SqlDbType.DateTime) { SqlValue = endTime.Value };
                    paraList.Add(endTimeWhere);
                }
                if (i == 2)
                {
                    SqlParameter companyIdWhere = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
                    paraList.Add(companyIdWhere);
                }
            }
            SqlParameter[] parameterArray = paraList.ToArray();
            var strSqlCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlCmd, parameterArray, CommandType.Text);
        }

        /// <summary>
        /// 内部培训实际发生费用
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <returns></returns>
        public DataTable InternalActualCost(string customerToken, string companyId, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Sums implementation period costs per plan-month detail for approved implementations,
            // 0 when there are no periods. The detail's AddTime and HostUnitID are tested in
            // WHERE, so implementations without a matching non-deleted detail drop out.
            strSql.Append(@" select ISNULL(SUM(perioder.Cost),0) as Cost,detail.HostUnitID,detail.AddTime,detail.PlanMonthDetailId from tdTraMS_Implement_Info info 
                             left join tdTraMS_Implement_Period perioder on info.ImpId=perioder.ImpId and info.DeleteSign=0 and perioder.DeleteSign=0 
                             left join tdTraMS_PlanMonthDetail detail on info.PMID=detail.PlanMonthDetailId and detail.DelSign=0
                             where 1=1 and info.AuditState=@auditState 
                             and detail.AddTime >= @beginTime and  detail.AddTime <= @endTime and(detail.HostUnitID = @companyId or detail.HostUnitID like @companyId + ':%')
                             ");
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    SqlParameter beginTimeWhere = new SqlParameter("@beginTime", SqlDbType.DateTime) { SqlValue = beginTime.Value };
                    paraList.Add(beginTimeWhere);
                }
                if (i == 1)
                {
                    SqlParameter endTimeWhere = new SqlParameter("@endTime", SqlDbType.DateTime) { SqlValue = endTime.Value };
                    paraList.Add(endTimeWhere);
                }
                if (i == 2)
                {
                    SqlParameter companyIdWhere = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
                    paraList.Add(companyIdWhere);
                }
                if (i == 3)
                {
                    SqlParameter auditStateWhere = new SqlParameter("@auditState", SqlDbType.Int, 4) { SqlValue = 1 };
                    paraList.Add(auditStateWhere);
                }
            }
            // Grouping also by info.PMID, which the join makes equal to PlanMonthDetailId, keeps
            // one row per plan-month detail. The GROUP BY is appended after the fixed WHERE text,
            // so it must stay the last clause added.
            strSql.Append(" group by detail.HostUnitID,detail.AddTime,detail.PlanMonthDetailId,info.PMID ");
            SqlParameter[] parameterArray = paraList.ToArray();
            var strSqlCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlCmd, parameterArray, CommandType.Text);
        }

        /// <summary>
        /// 人事部实际外出培训费用
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <returns></returns>
        public DataTable ActualGoingOutCost(string customerToken, string companyId, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Gives one row per approved result of this company's trainings in the window, with
            // that result's summed cost. No ISNULL wraps this sum, so Cost is NULL for a result
            // that has no cost rows. The result filter sits in WHERE, so trainings without an
            // approved result do not appear.
            strSql.Append(@" select train.IsInnerOrOut,train.BeginTime,train.EndTime,result.AuditState,result.TrainOutResultId,train.CompanyId,train.CompanyName,sum(outcost.Cost) as Cost from tdTraMS_TrainOut train 
                             left join tdTraMS_TrainOutEmpInfo info on train.TrainOutId=info.TrainOutId and train.DelSign=0
                             left join tdTraMS_TrainOutResult result on info.TrainOutEmpInfoId=result.TrainOutEmpInfoId 
                             left join tdTraMS_TrainOutCost outcost on outcost.TrainOutEmpInfoId=result.TrainOutEmpInfoId
                             where 1=1 AND result.AuditState = @auditState 
                             and train.AddTime >= @beginTime and  train.AddTime <= @endTime and(train.CompanyId = @companyId or train.CompanyId like @companyId + ':%')
                             ");
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    SqlParameter beginTimeWhere = new SqlParameter("@beginTime", SqlDbType.DateTime) { SqlValue = beginTime.Value };
                    paraList.Add(beginTimeWhere);
                }
                if (i == 1)
                {
                    SqlParameter endTimeWhere = new SqlParameter("@endTime", SqlDbType.DateTime) { SqlValue = endTime.Value };
                    paraList.Add(endTimeWhere);
                }
                if (i == 2)
                {
                    SqlParameter companyIdWhere = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
                    paraList.Add(companyIdWhere);
                }
                if (i == 3)
                {
                    SqlParameter auditStateWhere = new SqlParameter("@auditState", SqlDbType.Int, 4) { SqlValue = 1 };
                    paraList.Add(auditStateWhere);
                }
            }
            // Every non-aggregated column in the select list must appear here. Adding a selected
            // column without grouping on it makes SQL Server reject the query.
            strSql.Append(" group by train.IsInnerOrOut,train.BeginTime,train.EndTime,result.AuditState,result.TrainOutResultId,train.CompanyId,train.CompanyName ");
            SqlParameter[] parameterArray = paraList.ToArray();
            var strSqlCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlCmd, parameterArray, CommandType.Text);
        }

        /// <summary>
        /// 人事部实际外出培训
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <returns></returns>
        public DataTable ActuallyGoOut(string customerToken, string companyId, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Returns the full training rows behind the first count in TrainingNumberData:
            // trainings where PeopleLimitNum equals the number of participants with an approved
            // result, within the same window and company rule. SELECT * also brings EmpInfoData's
            // TrainOutId and EmpInfoNum columns.
            strSql.Append(@" select * from tdTraMS_TrainOut train
                            left join 
	                         (
		                      select info.TrainOutId, count(*) EmpInfoNum from tdTraMS_TrainOutEmpInfo info
		                      left join tdTraMS_TrainOutResult result on info.TrainOutEmpInfoId = result.TrainOutEmpInfoId
		                      where 1 = 1 and AuditState = 1
		                      group by info.TrainOutId
	                         ) EmpInfoData 
                             on  train.TrainOutId = EmpInfoData.TrainOutId
                             where PeopleLimitNum = EmpInfoNum
                             and train.AddTime>=@beginTime and  train.AddTime<=@endTime and  (train.CompanyId=@companyId or train.CompanyId like @companyId+':%')
                         ");
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    SqlParameter beginTimeWhere = new SqlParameter("@beginTime", SqlDbType.DateTime) { SqlValue = beginTime.Value };
                    paraList.Add(beginTimeWhere);
                }
                if (i == 1)
                {
                    SqlParameter endTimeWhere = new SqlParameter("@endTime", SqlDbType.DateTime) { SqlValue = endTime.Value };
                    paraList.Add(endTimeWhere);
                }
                if (i == 2)
                {
                    SqlParameter companyIdWhere = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
                    paraList.Add(companyIdWhere);
                }
            }
            SqlParameter[] parameterArray = paraList.ToArray();
            var strSqlCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlCmd, parameterArray, CommandType.Text);
        }

        /// <summary>
        /// 内训教师情况
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <returns></returns>
        public DataTable GetSourceTeachers(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Sums class hours, and hours times cost, per teacher and implementation creation time
            // over plan-month detail rows from the view. A view row qualifies when it has a
            // PublishID and either no add/modify/cancel record or an approved type M record, or
            // when it has no PublishID but has an approved record of type A or Cs.
            strSql.Append(@"select teacher.TeacherId,teacher.TeacherName, ISNULL(SUM(course.ClassHour),0) as CountClassHour,ISNULL(SUM(course.ClassHour*course.Cost),0) as Cost,ImplementInfo.CreateTime from [viTraMS_PlanMonth_DetailAllInfo] [ALLINFO] 
                            left join[tdTraMS_Implement_Info] ImplementInfo on [ALLINFO].[OldPMDID] = ImplementInfo.PMID and [ALLINFO].DelSign = 0 and ImplementInfo.DeleteSign = 0 and [ALLINFO].AuditState = 1 
                            left join tdTraMS_PlanCost_Course course on ImplementInfo.ImpId = course.ProjId 
                            left join tdTraMS_PlanCost_Teacher teacher on course.CourseId = teacher.CourseId 
                            where [ALLINFO].[DelSign] = 0 AND (( [PublishID] IS NOT NULL AND ([AddModifyCancelId] IS NULL 
                             OR([AddModifyCancelType] = 'M' AND[ALLINFO].[AMCAuditState] = 1))) OR( [PublishID] IS NULL 
                            AND[AddModifyCancelId] IS NOT NULL 
                            AND[AddModifyCancelType] = 'A' 
                            AND[AMCAuditState] = 1 ) 
                            OR( [PublishID] IS NULL 
                            AND[AddModifyCancelId] IS NOT NULL 
                            AND[AddModifyCancelType] = 'Cs' 
                            AND[AMCAuditState] = 1 ) ) 
                             ");
            // Only course rows whose ProjType is the Implement module value are counted. That
            // excludes cost courses that belong to other kinds of project.
            strSql.Append(" AND course.ProjType = @ProjType ");
            SqlParameter parameter = new SqlParameter("@ProjType", SqlDbType.Int, 4) { SqlValue = (int)Model.Enums.MoudleId.Implement };
            paraList.Add(parameter);

            // These WHERE tests on the course and implementation tables drop rows where the left
            // joins found no match, so only approved implementations that have courses remain.
            strSql.Append(" AND ImplementInfo.AuditState = @AuditStates ");
            SqlParameter parameterAuditState = new SqlParameter("@AuditStates", SqlDbType.Int, 4) { SqlValue = 1 };
            paraList.Add(parameterAuditState);

            // A null or -1 value leaves teacher type open. Any other value, 0 included, keeps only
            // teachers whose ISExternal equals it.
            if (teacherType != null)
            {
                if (teacherType != -1)
                {
                    if (teacherType == 0)
                    {
                        strSql.Append(" AND teacher.ISExternal = @teacherType ");
                        SqlParameter parameterTeacherType = new SqlParameter("@teacherType", SqlDbType.Int, 4) { SqlValue = teacherType };
                        paraList.Add(parameterTeacherType);
                    }
                    else
                    {
                        strSql.Append(" AND teacher.ISExternal = @teacherType ");
                        SqlParameter parameterTeacherType = new SqlParameter("@teacherType", SqlDbType.Int, 4) { SqlValue = teacherType };
                        paraList.Add(parameterTeacherType);
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(companyId))
            {
                strSql.Append(" AND ([ALLINFO].[HostUnitID]=@HostUnitID or [ALLINFO].[HostUnitID] like @HostUnitID+':%') ");
                SqlParameter parameterHostUnitId = new SqlParameter("@HostUnitID", SqlDbType.VarChar, 32) { SqlValue = companyId };
                paraList.Add(parameterHostUnitId);
            }

            // beginTime sets two bounds: the course year must be at least beginTime's year, and
            // the implementation must have been created at or after beginTime itself. For example,
            // a beginTime in the middle of year Y keeps year-Y courses only if they were created
            // after that instant.
            if (beginTime != null)
            {
                strSql.Append("AND course.Year >= @beginYear ");
                SqlParameter parameterBeginYear = new SqlParameter("@beginYear", SqlDbType.Int, 4) { SqlValue = beginTime.Value.Year };
                paraList.Add(parameterBeginYear);

                strSql.Append(" AND ImplementInfo.CreateTime >= @beginTime ");
                SqlParameter parameterBegin = new SqlParameter("@beginTime", SqlDbType.DateTime) { SqlValue = beginTime.Value };
                paraList.Add(parameterBegin);
            }

            // Mirrors the lower bound: the course year is at most endTime's year and CreateTime is
            // at or before endTime, both inclusive.
            if (endTime != null)
            {
                strSql.Append("AND course.Year <= @endYear ");
                SqlParameter parameterEndYear = new SqlParameter("@endYear", SqlDbType.Int, 4) { SqlValue = endTime.Value.Year };
                paraList.Add(parameterEndYear);

                strSql.Append(" AND ImplementInfo.CreateTime <= @endTime ");
                SqlParameter parameterEnd = new SqlParameter("@endTime", SqlDbType.DateTime) { SqlValue = endTime.Value };
                paraList.Add(parameterEnd);
            }
            // Grouping includes CreateTime, so the same teacher can appear once for each distinct
            // implementation creation time instead of once overall.
            strSql.Append(" group by teacher.TeacherId,teacher.TeacherName,ImplementInfo.CreateTime");

            SqlParameter[] parameterArray = paraList.ToArray();
            var strSqlCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlCmd, parameterArray, CommandType.Text);
        }

        /// <summary>
        /// 外出培训人员列表
        /// </summary>
        /// <param name="customerToken"></param> 
        /// <returns></returns>
        public DataTable GetOutUserList(string customerToken, string userName,string companyId, int isInnerOrOut, DateTime beginTime, DateTime endTime, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Gives one row per participant, with its training's dates, type, name and company and
            // its result id and state. AuditState is 0 when the participant has no result.
            // Participants are not filtered by DelSign.
            strSql.Append(@"select outInfo.BeginTime,outInfo.EndTime,outInfo.IsInnerOrOut,outInfo.ProjName,outInfo.CompanyId, info.TrainOutId,info.TrainOutEmpInfoId, ISNULL(result.TrainOutResultId,'00000000-0000-0000-0000-000000000000')  TrainOutResultId,info.Username,ISNULL(result.AuditState,0) as AuditState from tdTraMS_TrainOutEmpInfo info 
                            left join  tdTraMS_TrainOutResult result on info.TrainOutEmpInfoId=result.TrainOutEmpInfoId 
                            left join  tdTraMS_TrainOut outInfo on outInfo.TrainOutId=  info.TrainOutId WHERE 1=1");

            // The name is wrapped in % on both sides for a substring match. For example, "li"
            // becomes "%li%". The parameter is sized 34, so a longer pattern is cut to that
            // length.
            if (!string.IsNullOrEmpty(userName))
            {
                strSql.Append(" AND info.Username like @userName ");
                SqlParameter sqlParameter = new SqlParameter("@userName", SqlDbType.NVarChar, 34) { SqlValue = '%' + userName + '%' };
                paraList.Add(sqlParameter);
            }

            // -1 means both kinds of training; any other value must match IsInnerOrOut exactly.
            if (isInnerOrOut != -1)
            {
                strSql.Append(" AND outInfo.IsInnerOrOut = @isInnerOrOut ");
                SqlParameter sqlParameter = new SqlParameter("@isInnerOrOut", SqlDbType.Int, 4) { SqlValue = isInnerOrOut };
                paraList.Add(sqlParameter);
            }

            // DateTime.MinValue for beginTime switches the date filter off. Otherwise the training
            // must start at or after beginTime and end at or before endTime, so endTime must also
            // be set whenever beginTime is.
            if (beginTime != DateTime.MinValue)
            {
                strSql.Append(" AND  outInfo.BeginTime>=@BeginTime AND  outInfo.EndTime<=@EndTime ");
                SqlParameter sqlParameter = new SqlParameter("@BeginTime", SqlDbType.DateTime) { SqlValue = beginTime };
                SqlParameter sqlParameterEndTime = new SqlParameter("@EndTime", SqlDbType.DateTime) { SqlValue = endTime };
                paraList.Add(sqlParameter);
                paraList.Add(sqlParameterEndTime);
            }

            // Null or empty companyId leaves the company open. Otherwise the company-or-child rule
            // applies, as in the other queries.
            if (!string.IsNullOrEmpty(companyId))
            {
                strSql.Append(" AND (outInfo.CompanyId=@companyId or outInfo.CompanyId like @companyId+':%') ");
                SqlParameter sqlParameter = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
                paraList.Add(sqlParameter);
            }
            SqlParameter[] parameterArray = paraList.ToArray();
            var strSqlCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlCmd, parameterArray, CommandType.Text);
        }

        /// <summary>
        /// 增加多条数据
        /// </summary>
        public bool InsertTrainOut(string customerToken, List<Model.TrainOut.TrainOut> trainoutModel, List<Model.TrainOut.TrainOutEmpInfo> empinfoList)
        {
            // Same paired-list batch as InsertTrainOutData, but the models are written exactly as
            // given. No ids, links, creator, time or DelSign are filled in, and no existing
            // participants are deleted, so callers must set TrainOutId on each participant
            // themselves.
            List<string> sqlList = new List<string>();
            List<SqlParameter[]> parmsList = new List<SqlParameter[]>();

            // All trainings are queued before any participant, so a participant's TrainOutId can
            // refer to a training inserted earlier in the same batch.
            foreach (var model in trainoutModel)
            {
                sqlList.Add(insertsql);
                parmsList.Add(GetModelPara(model));
            }

            // Participant parameters come from TrainOutEmpInfo.GetModelPara, which maps the fields
            // of each participant as the caller set them.
            foreach (var model in empinfoList)
            {
                sqlList.Add(TrainOutEmpInfo.insertsql);
                parmsList.Add(TrainOutEmpInfo.GetModelPara(model));
            }

            // All statements go to ExeMulitSqlWithTrans in one call: trainings in list order, then
            // participants in list order.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlList, parmsList);
        }
        #region SQL
        #region Insert
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static readonly string insertsql = @"insert into [tdTraMS_TrainOut](
    [TrainOutId],[CompanyId],[CompanyName],[ProjName],[ProjContent],[BeginTime],[EndTime],[TrainingLocation],[CostBudgeting],[TravelType],[AuditState],[IsInnerOrOut],[YearInfo],[MonthInfo],[IsNeedGetCertificate],[PeopleLimitNum],[Remark],[FiledStatus],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[ViewFormId],[EditFormId],[ExtendData],[CompanyTypeCode],CurrencyId    ) 
values (
    @TrainOutId,@CompanyId,@CompanyName,@ProjName,@ProjContent,@BeginTime,@EndTime,@TrainingLocation,@CostBudgeting,@TravelType,@AuditState,@IsInnerOrOut,@YearInfo,@MonthInfo,@IsNeedGetCertificate,@PeopleLimitNum,@Remark,@FiledStatus,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@ViewFormId,@EditFormId,@ExtendData,@CompanyTypeCode,@CurrencyId)";
        #endregion
        #region Update
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static readonly string updatesql = @"update [tdTraMS_TrainOut] set
                            [CompanyId] = @CompanyId,[CompanyName] = @CompanyName,[ProjName] = @ProjName,[ProjContent] = @ProjContent,[BeginTime] = @BeginTime,[EndTime] = @EndTime,[TrainingLocation] = @TrainingLocation,[CostBudgeting] = @CostBudgeting,[TravelType] = @TravelType,[AuditState] = @AuditState,[IsInnerOrOut] = @IsInnerOrOut,[YearInfo] = @YearInfo,[MonthInfo] = @MonthInfo,[IsNeedGetCertificate] = @IsNeedGetCertificate,[PeopleLimitNum] = @PeopleLimitNum,[Remark] = @Remark,[FiledStatus] = @FiledStatus,[Creator] = @Creator,[AddTime] = @AddTime,[UpdatePerson] = @UpdatePerson,[UpdateTime] = @UpdateTime,[DelSign] = @DelSign,[ViewFormId] = @ViewFormId,[EditFormId] = @EditFormId,[ExtendData] = @ExtendData,[CompanyTypeCode] = @CompanyTypeCode where[TrainOutId] = @TrainOutId";
        #endregion
        #endregion
        #endregion
    }
}
