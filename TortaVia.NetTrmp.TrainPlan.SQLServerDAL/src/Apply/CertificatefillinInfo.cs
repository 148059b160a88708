/*
 * Maps CertificateFillin_Info records to and from the tdTraMS_CertificateFillin_Info table in SQL
 * Server. Every statement runs on the helper that DBConnection.GetSqlHelper returns for the
 * customer token. Add, Update and the batch import share one parameter builder, GetModelPara,
 * together with the static insertsql and updatesql strings, so the parameter names in the builder
 * must match the placeholders in both strings. Delete only sets DeleteSign to 1: Search and
 * GetFillinInfo hide such rows, while GetList filters on DeleteSign only when asked. The list
 * queries build their WHERE clause step by step in a StringBuilder alongside a matching parameter
 * list, hand both to SqlHelper_Extend.DoPageInfo, and execute the SQL text it returns.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.Model.Apply;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Apply
{
    /// <summary>
	/// 数据访问类:CertificateFillin_Info
	/// </summary>
	public class CertificatefillinInfo : ICertificatefillinInfo
    {
        public CertificatefillinInfo()
        { }
        #region  ExtensionMethod

        /// <summary>
        /// 获取业务对象的参数数组
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(CertificateFillin_Info model)
        {
            // The order of this array is fixed, because the code below fills values by index.
            // Inserting or moving an entry shifts every later index and puts values under the
            // wrong parameter names. The 29 names cover every placeholder used by insertsql and
            // updatesql.
            SqlParameter[] parameters = {
					new SqlParameter("@FillinID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@CompanyID", SqlDbType.VarChar,16),
					new SqlParameter("@CompanyName", SqlDbType.NVarChar,32),
					new SqlParameter("@Sources", SqlDbType.Int,4),
					new SqlParameter("@CertificateNo", SqlDbType.VarChar,64),
					new SqlParameter("@CertificeteName", SqlDbType.NVarChar,64),
					new SqlParameter("@Authority", SqlDbType.NVarChar,64),
					new SqlParameter("@ObtainType", SqlDbType.NVarChar,32),
					new SqlParameter("@Level", SqlDbType.NVarChar,32),
					new SqlParameter("@Category", SqlDbType.NVarChar,64),
					new SqlParameter("@Score", SqlDbType.Float,8),
					new SqlParameter("@CertificateID", SqlDbType.VarChar,64),
					new SqlParameter("@InitialDate", SqlDbType.DateTime),
					new SqlParameter("@DueDate", SqlDbType.DateTime),
					new SqlParameter("@ImpChargerID", SqlDbType.NVarChar,32),
					new SqlParameter("@ImpChargerPhone", SqlDbType.NVarChar,32),
					new SqlParameter("@PlanChargerID", SqlDbType.NVarChar,32),
					new SqlParameter("@AuditState", SqlDbType.Int,4),
					new SqlParameter("@TypeID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@ExtendData", SqlDbType.Xml,-1),
					new SqlParameter("@Remark", SqlDbType.NVarChar,256),
					new SqlParameter("@DeleteSign", SqlDbType.Int,4),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@CreateTime", SqlDbType.DateTime),
					new SqlParameter("@UpdateUser", SqlDbType.VarChar,32),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
                    new SqlParameter("@UserName", SqlDbType.NVarChar,32)
                    };
            // FillinID and CompanyID are assigned as they are. FillinID is the key that updatesql
            // uses in its WHERE clause.
            parameters[0].Value = model.FillinID;
            parameters[1].Value = model.CompanyID;
            // A blank or whitespace-only string is stored as SQL NULL rather than as text. For
            // example, a CompanyName of "   " becomes DBNull.Value. The same mapping repeats below
            // for most optional text fields.
            if (string.IsNullOrWhiteSpace(model.CompanyName))
                parameters[2].Value = DBNull.Value;
            else
                parameters[2].Value = model.CompanyName;
            parameters[3].Value = model.Sources;
            parameters[4].Value = model.CertificateNo;
            if (string.IsNullOrWhiteSpace(model.CertificeteName))
                parameters[5].Value = DBNull.Value;
            else
                parameters[5].Value = model.CertificeteName;
            if (string.IsNullOrWhiteSpace(model.Authority))
                parameters[6].Value = DBNull.Value;
            else
                parameters[6].Value = model.Authority;
            if (string.IsNullOrWhiteSpace(model.ObtainType))
                parameters[7].Value = DBNull.Value;
            else
                parameters[7].Value = model.ObtainType;
            if (string.IsNullOrWhiteSpace(model.Level))
                parameters[8].Value = DBNull.Value;
            else
                parameters[8].Value = model.Level;
            // Category is handled differently from the other text fields. A null Category is sent
            // as an empty string rather than NULL, and whitespace is kept as given.
            parameters[9].Value = model.Category ?? string.Empty;
            // A missing Score is written as 0, so a record saved without a score reads back as 0,
            // not NULL.
            parameters[10].Value = model.Score ?? 0;
            if (string.IsNullOrWhiteSpace(model.CertificateID))
                parameters[11].Value = DBNull.Value;
            else
                parameters[11].Value = model.CertificateID;
            // Nullable values such as InitialDate, AuditState, TypeID and UpdateTime are sent as
            // DBNull.Value when they are null, and as their value otherwise.
            if (model.InitialDate == null)
                parameters[12].Value = DBNull.Value;
            else
                parameters[12].Value = model.InitialDate;
            // DueDate is passed through with no null mapping. ViewFormId, EditFormId, ExtendData,
            // DeleteSign and CreateTime further down are passed through the same way.
            parameters[13].Value = model.DueDate;
            if (string.IsNullOrWhiteSpace(model.ImpChargerID))
                parameters[14].Value = DBNull.Value;
            else
                parameters[14].Value = model.ImpChargerID;
            if (string.IsNullOrWhiteSpace(model.ImpChargerPhone))
                parameters[15].Value = DBNull.Value;
            else
                parameters[15].Value = model.ImpChargerPhone;
            if (string.IsNullOrWhiteSpace(model.PlanChargerID))
                parameters[16].Value = DBNull.Value;
            else
                parameters[16].Value = model.PlanChargerID;
            if (model.AuditState == null)
                parameters[17].Value = DBNull.Value;
            else
                parameters[17].Value = model.AuditState;
            if (model.TypeID == null)
                parameters[18].Value = DBNull.Value;
            else
                parameters[18].Value = model.TypeID;
            parameters[19].Value = model.ViewFormId;
            parameters[20].Value = model.EditFormId;
            parameters[21].Value = model.ExtendData;
            if (string.IsNullOrWhiteSpace(model.Remark))
                parameters[22].Value = DBNull.Value;
            else
                parameters[22].Value = model.Remark;
            parameters[23].Value = model.DeleteSign;
            if (string.IsNullOrWhiteSpace(model.Creator))
                parameters[24].Value = DBNull.Value;
            else
                parameters[24].Value = model.Creator;
            parameters[25].Value = model.CreateTime;
            if (string.IsNullOrWhiteSpace(model.UpdateUser))
                parameters[26].Value = DBNull.Value;
            else
                parameters[26].Value = model.UpdateUser;
            if (model.UpdateTime == null)
                parameters[27].Value = DBNull.Value;
            else
                parameters[27].Value = model.UpdateTime;
            if (string.IsNullOrWhiteSpace(model.UserName))
                parameters[28].Value = DBNull.Value;
            else
                parameters[28].Value = model.UserName;
            // The same array serves both the insert and the update. In the update, @FillinID
            // appears only in the WHERE clause, so it picks the row to change rather than a column
            // to set.
            return parameters;
        }

        #endregion  ExtensionMethod


        #region 基本方法

        /// <summary> 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid FillinID, string CompanyID, DateTime? DueDate)
        {
            // Counts rows with the given FillinID. CompanyID and DueDate narrow the count only
            // when they are supplied, so passing null for both checks the id alone.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_CertificateFillin_Info]");
            strSql.Append(" where  [FillinID]=@FillinID ");
            List<SqlParameter> listParameters = new List<SqlParameter>();
            listParameters.Add(new SqlParameter("@FillinID", SqlDbType.UniqueIdentifier, 16));
            listParameters[listParameters.Count - 1].Value = FillinID;

            // A blank or whitespace-only CompanyID adds no company condition.
            if (!string.IsNullOrWhiteSpace(CompanyID))
            {
                strSql.Append(" AND [CompanyID] = @CompanyID ");
                listParameters.Add(new SqlParameter("@CompanyID", SqlDbType.VarChar, 16));
                listParameters[listParameters.Count - 1].Value = CompanyID;
            }

            // DueDate is compared with =, so the stored time part must match as well as the date.
            if (DueDate.HasValue)
            {
                strSql.Append(" AND [DueDate] = @DueDate ");
                listParameters.Add(new SqlParameter("@DueDate", SqlDbType.DateTime));
                listParameters[listParameters.Count - 1].Value = DueDate.Value;
            }

            // No DeleteSign condition is added, so a soft-deleted row still counts here.
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), listParameters.ToArray());
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, CertificateFillin_Info model)
        {
            // Returns true when the insert affects at least one row. Values come from
            // GetModelPara, so blank text fields are stored as NULL and a null Score as 0.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, CertificateFillin_Info model)
        {
            // Rewrites every column except FillinID from the model, including Creator and
            // CreateTime, so the caller must pass a fully loaded model. A FillinID that matches no
            // row affects 0 rows and returns false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid FillinID)
        {

            StringBuilder strSql = new StringBuilder();
            // This is a soft delete: the row stays in the table with DeleteSign set to 1, which
            // hides it from Search and GetFillinInfo. Deleting the same id twice still returns
            // true, because the update matches the row again.
            strSql.Append("update  [tdTraMS_CertificateFillin_Info] set DeleteSign=1  ");
            strSql.Append(" where  [FillinID]=@FillinID ");

            List<SqlParameter> listParameters = new List<SqlParameter>();
            listParameters.Add(new SqlParameter("@FillinID", SqlDbType.UniqueIdentifier, 16));
            listParameters[listParameters.Count - 1].Value = FillinID;

            // Returns false only when no row has this FillinID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), listParameters.ToArray(), CommandType.Text) > 0;
        }

        /// <summary>
        /// 根据条件检索对象集合
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? FillinID, Guid? ApplyID, string CompanyID, string CompanyName, int? Sources, string CertificateNo, string CertificeteName, string Authority, string ObtainType, string Level, string Category, float? Score, string CertificateID, DateTime? InitialDate, DateTime? DueDate, string ImpChargerID, string ImpChargerPhone, string PlanChargerID, int? AuditState, Guid? TypeID, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : CertificateFillin_Info, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listParameters = new List<SqlParameter>();
            // Because of the left join, a fillin with two CertificateUser rows comes back twice,
            // once per Name. A fillin with no user row comes back once, with Name set to NULL.
            strSql.Append(@"select fillin.*, fuser.Name FROM tdTraMS_CertificateFillin_Info fillin  left join tdTraMS_CertificateUser fuser
        on fillin.FillinID = fuser.FillinID   where fillin.DeleteSign = 0  ");
                // A null FillinID adds no condition, so the query spans all non-deleted fillins.
                if (FillinID.HasValue)
                {
                    strSql.Append(" AND fillin.[FillinID] = @FillinID ");
                    listParameters.Add(new SqlParameter("@FillinID", SqlDbType.UniqueIdentifier, 16));
                    listParameters[listParameters.Count - 1].Value = FillinID;
                }

                // The ApplyID test sits in the WHERE clause on the joined table. When ApplyID is
                // given, fillins with no CertificateUser row drop out, because NULL = @ApplyID is
                // never true.
                if (ApplyID.HasValue)
                {
                    strSql.Append(" AND fuser.ApplyID= @ApplyID ");
                    listParameters.Add(new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier, 16));
                    listParameters[listParameters.Count - 1].Value = ApplyID;
                }

            // The one array is passed both to DoPageInfo and to ExecuteDataTable, so the SQL that
            // runs is bound to these same parameters.
            SqlParameter[] parameterList = listParameters.ToArray();

            // DoPageInfo receives the builder and pageInfo and returns the SQL text that is
            // actually executed.
            var solvedSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterList, pageInfo);

            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(solvedSql, parameterList, CommandType.Text);

            // The rows become T objects through CertificateFillin_Info.DataTableToArray. The new()
            // constraint on T lets that conversion create instances.
            return CertificateFillin_Info.DataTableToArray<T>(dt);
        }



        /// <summary>
        /// 根据条件检索对象集合
        /// </summary>
        public DataTable GetList(string customerToken, Guid? FillinID, string CompanyID, string CompanyName, int? Sources, string CertificateNo, string CertificeteName, string Authority, string ObtainType, string Level, string Category, decimal? Score, string CertificateID, DateTime? InitialDate, DateTime? DueDate, string ImpChargerID, string ImpChargerPhone, string PlanChargerID, int? AuditState, Guid? TypeID, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listParameters = new List<SqlParameter>();
            // Reads only this table, without the user join that Search uses. The query starts with
            // where 1=1 so that every condition can be appended with AND. Two kinds of filter
            // follow: some are skipped when their argument is missing, and others turn a missing
            // argument into an IS NULL test. For example, with all arguments null, only rows whose
            // CompanyName, Authority, ObtainType, Level, Score, CertificateID, InitialDate,
            // DueDate, ImpChargerID, PlanChargerID, AuditState, TypeID, Remark, Creator,
            // UpdateUser and UpdateTime are all NULL are returned.
            strSql.Append("select [FillinID],[CompanyID],[CompanyName],[Sources],[CertificateNo],[CertificeteName],[Authority],[ObtainType],[Level],[Category],[Score],[CertificateID],[InitialDate],[DueDate],[ImpChargerID],[ImpChargerPhone],[PlanChargerID],[AuditState],[TypeID],[ViewFormId],[EditFormId],[ExtendData],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime] FROM tdTraMS_CertificateFillin_Info where 1=1 ");
            if (FillinID.HasValue)
            {
                strSql.Append(" AND [FillinID] = @FillinID ");
                listParameters.Add(new SqlParameter("FillinID", SqlDbType.UniqueIdentifier, 16));
                listParameters[listParameters.Count - 1].Value = FillinID;
            }

            // The text filters use LIKE with the value passed unchanged, so the caller must add %
            // for a partial match. For example, "AB" matches only "AB", while "AB%" also matches
            // "ABC".
            if (!string.IsNullOrWhiteSpace(CompanyID))
            {
                strSql.Append(" AND [CompanyID] like @CompanyID ");
                listParameters.Add(new SqlParameter("CompanyID", SqlDbType.VarChar, 16));
                listParameters[listParameters.Count - 1].Value = CompanyID;
            }

            // A blank CompanyName does not widen the search. It restricts the result to rows where
            // CompanyName is NULL, which is how GetModelPara stores blank names.
            if (string.IsNullOrWhiteSpace(CompanyName))
            {
                strSql.Append(" AND [CompanyName] is null ");
            }
            else
            {
                strSql.Append(" AND [CompanyName] like @CompanyName ");
                listParameters.Add(new SqlParameter("CompanyName", SqlDbType.NVarChar, 32));
                listParameters[listParameters.Count - 1].Value = CompanyName;
            }

            // Sources is an optional filter: a null value adds no condition.
            if (Sources.HasValue)
            {
                strSql.Append(" AND [Sources] = @Sources ");
                listParameters.Add(new SqlParameter("Sources", SqlDbType.Int, 4));
                listParameters[listParameters.Count - 1].Value = Sources;
            }

            if (!string.IsNullOrWhiteSpace(CertificateNo))
            {
                strSql.Append(" AND [CertificateNo] like @CertificateNo ");
                listParameters.Add(new SqlParameter("CertificateNo", SqlDbType.VarChar, 64));
                listParameters[listParameters.Count - 1].Value = CertificateNo;
            }

            if (!string.IsNullOrWhiteSpace(CertificeteName))
            {
                strSql.Append(" AND [CertificeteName] like @CertificeteName ");
                listParameters.Add(new SqlParameter("CertificeteName", SqlDbType.NVarChar, 64));
                listParameters[listParameters.Count - 1].Value = CertificeteName;
            }

            // Authority, ObtainType and Level follow the CompanyName rule: a blank value means the
            // column must be NULL.
            if (string.IsNullOrWhiteSpace(Authority))
            {
                strSql.Append(" AND [Authority] is null ");
            }
            else
            {
                strSql.Append(" AND [Authority] like @Authority ");
                listParameters.Add(new SqlParameter("Authority", SqlDbType.NVarChar, 64));
                listParameters[listParameters.Count - 1].Value = Authority;
            }

            if (string.IsNullOrWhiteSpace(ObtainType))
            {
                strSql.Append(" AND [ObtainType] is null ");
            }
            else
            {
                strSql.Append(" AND [ObtainType] like @ObtainType ");
                listParameters.Add(new SqlParameter("ObtainType", SqlDbType.NVarChar, 32));
                listParameters[listParameters.Count - 1].Value = ObtainType;
            }

            if (string.IsNullOrWhiteSpace(Level))
            {
                strSql.Append(" AND [Level] is null ");
            }
            else
            {
                strSql.Append(" AND [Level] like @Level ");
                listParameters.Add(new SqlParameter("Level", SqlDbType.NVarChar, 32));
                listParameters[listParameters.Count - 1].Value = Level;
            }

            // Category is skipped when blank, unlike the fields around it. This matters because
            // GetModelPara stores a null Category as an empty string, not NULL.
            if (!string.IsNullOrWhiteSpace(Category))
            {
                strSql.Append(" AND [Category] like @Category ");
                listParameters.Add(new SqlParameter("Category", SqlDbType.NVarChar, 64));
                listParameters[listParameters.Count - 1].Value = Category;
            }

            // A given Score is compared for exact equality on the float column, and a null Score
            // requires the column to be NULL.
            if (Score.HasValue)
            {
                strSql.Append(" AND [Score] = @Score ");
                listParameters.Add(new SqlParameter("Score", SqlDbType.Float, 8));
                listParameters[listParameters.Count - 1].Value = Score;
            }
            else
            {
                strSql.Append(" AND [Score] is null ");
            }

            if (string.IsNullOrWhiteSpace(CertificateID))
            {
                strSql.Append(" AND [CertificateID] is null ");
            }
            else
            {
                strSql.Append(" AND [CertificateID] like @CertificateID ");
                listParameters.Add(new SqlParameter("CertificateID", SqlDbType.VarChar, 64));
                listParameters[listParameters.Count - 1].Value = CertificateID;
            }

            // Both dates need an exact match when given and must be NULL when not given.
            if (InitialDate.HasValue)
            {
                strSql.Append(" AND [InitialDate] = @InitialDate ");
                listParameters.Add(new SqlParameter("InitialDate", SqlDbType.DateTime));
                listParameters[listParameters.Count - 1].Value = InitialDate;
            }
            else
            {
                strSql.Append(" AND [InitialDate] is null ");
            }

            if (DueDate.HasValue)
            {
                strSql.Append(" AND [DueDate] = @DueDate ");
                listParameters.Add(new SqlParameter("DueDate", SqlDbType.DateTime));
                listParameters[listParameters.Count - 1].Value = DueDate;
            }
            else
            {
                strSql.Append(" AND [DueDate] is null ");
            }

            // ImpChargerID and PlanChargerID follow the blank-means-NULL rule.
            if (string.IsNullOrWhiteSpace(ImpChargerID))
            {
                strSql.Append(" AND [ImpChargerID] is null ");
            }
            else
            {
                strSql.Append(" AND [ImpChargerID] like @ImpChargerID ");
                listParameters.Add(new SqlParameter("ImpChargerID", SqlDbType.NVarChar, 32));
                listParameters[listParameters.Count - 1].Value = ImpChargerID;
            }

            if (string.IsNullOrWhiteSpace(PlanChargerID))
            {
                strSql.Append(" AND [PlanChargerID] is null ");
            }
            else
            {
                strSql.Append(" AND [PlanChargerID] like @PlanChargerID ");
                listParameters.Add(new SqlParameter("PlanChargerID", SqlDbType.NVarChar, 32));
                listParameters[listParameters.Count - 1].Value = PlanChargerID;
            }

            // AuditState and TypeID need an exact match when given and must be NULL when not
            // given.
            if (AuditState.HasValue)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                listParameters.Add(new SqlParameter("AuditState", SqlDbType.Int, 4));
                listParameters[listParameters.Count - 1].Value = AuditState;
            }
            else
            {
                strSql.Append(" AND [AuditState] is null ");
            }

            if (TypeID.HasValue)
            {
                strSql.Append(" AND [TypeID] = @TypeID ");
                listParameters.Add(new SqlParameter("TypeID", SqlDbType.UniqueIdentifier, 16));
                listParameters[listParameters.Count - 1].Value = TypeID;
            }
            else
            {
                strSql.Append(" AND [TypeID] is null ");
            }

            // Like EditFormId, this condition is added only when ViewFormId is given.
            if (ViewFormId.HasValue)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter parameter_ViewFormId = new SqlParameter("ViewFormId", SqlDbType.UniqueIdentifier, 16);
                parameter_ViewFormId.Value = ViewFormId;
                listParameters.Add(parameter_ViewFormId);
            }

            if (EditFormId.HasValue)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                listParameters.Add(new SqlParameter("EditFormId", SqlDbType.UniqueIdentifier, 16));
                listParameters[listParameters.Count - 1].Value = EditFormId;
            }

            // This test uses IsNullOrEmpty rather than IsNullOrWhiteSpace, so a whitespace-only
            // ExtendData string still adds the filter.
            if (!string.IsNullOrEmpty(ExtendData))
            {
                // xml cannot be compared with =, so the column is compared as text.
                strSql.Append(" AND convert(nvarchar(max),[ExtendData]) = @ExtendData ");
                listParameters.Add(new SqlParameter("ExtendData", SqlDbType.NVarChar, -1));
                listParameters[listParameters.Count - 1].Value = ExtendData;
            }

            if (string.IsNullOrWhiteSpace(Remark))
            {
                strSql.Append(" AND [Remark] is null ");
            }
            else
            {
                strSql.Append(" AND [Remark] like @Remark ");
                listParameters.Add(new SqlParameter("Remark", SqlDbType.NVarChar, 256));
                listParameters[listParameters.Count - 1].Value = Remark;
            }

            // When DeleteSign is null, soft-deleted rows are returned too. Pass 0 to hide them.
            if (DeleteSign.HasValue)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                listParameters.Add(new SqlParameter("DeleteSign", SqlDbType.Int, 4));
                listParameters[listParameters.Count - 1].Value = DeleteSign;
            }

            if (string.IsNullOrWhiteSpace(Creator))
            {
                strSql.Append(" AND [Creator] is null ");
            }
            else
            {
                strSql.Append(" AND [Creator] like @Creator ");
                listParameters.Add(new SqlParameter("Creator", SqlDbType.VarChar, 32));
                listParameters[listParameters.Count - 1].Value = Creator;
            }

            // CreateTime is skipped when null, unlike UpdateTime below, which then requires the
            // column to be NULL.
            if (CreateTime.HasValue)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                listParameters.Add(new SqlParameter("CreateTime", SqlDbType.DateTime));
                listParameters[listParameters.Count - 1].Value = CreateTime;
            }

            if (string.IsNullOrWhiteSpace(UpdateUser))
            {
                strSql.Append(" AND [UpdateUser] is null ");
            }
            else
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                listParameters.Add(new SqlParameter("UpdateUser", SqlDbType.VarChar, 32));
                listParameters[listParameters.Count - 1].Value = UpdateUser;
            }

            if (UpdateTime.HasValue)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                listParameters.Add(new SqlParameter("UpdateTime", SqlDbType.DateTime));
                listParameters[listParameters.Count - 1].Value = UpdateTime;
            }
            else
            {
                strSql.Append(" AND [UpdateTime] is null ");
            }

            // The parameter array is built only after every condition has been appended, so it
            // holds exactly the placeholders that appear in the text.
            SqlParameter[] parameterList = listParameters.ToArray();

            // No paging happens here itself: pageInfo is simply handed to DoPageInfo, which
            // returns the SQL to run.
            string solvedSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterList, pageInfo);

            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(solvedSql, parameterList, CommandType.Text);
        }

        /// <summary>
        /// 根据条件检索对象
        /// </summary>
        public DataTable GetFillinInfo(string customerToken, Guid? FillinID)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listParameters = new List<SqlParameter>();

            // Uses the same left join and DeleteSign = 0 filter as Search, so the result has one
            // row per joined user.
            strSql.Append(@"
        select fillin.*, fuser.Name FROM tdTraMS_CertificateFillin_Info fillin  left join tdTraMS_CertificateUser fuser
        on fillin.FillinID = fuser.FillinID   where fillin.DeleteSign = 0 
            ");

            // Both null and Guid.Empty mean no id filter. In either case every non-deleted fillin
            // is returned.
            if (FillinID.HasValue && FillinID != Guid.Empty)
            {
                strSql.Append(" AND fillin.FillinID=@FillinID");
                listParameters.Add(new SqlParameter("@FillinID", SqlDbType.UniqueIdentifier, 16));
                listParameters[listParameters.Count - 1].Value = FillinID;
            }

            SqlParameter[] parameterList = listParameters.ToArray();

            // pageInfo is passed as null here, so DoPageInfo gets no paging request.
            string solvedSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterList, null);

            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(solvedSql, parameterList, CommandType.Text);
        }

        /// <summary>
        /// 批量增加多个数据保存事务
        /// </summary>
        public bool ImportMuliDataTran(string customerToken, List<CertificateFillin_Info> info)
        {
            // Builds two parallel lists: entry i of sql pairs with entry i of parametersNew. A
            // null info list makes the foreach throw a NullReferenceException before any SQL runs.
            List<string> sql = new List<string>();
            List<SqlParameter[]> parametersNew = new List<SqlParameter[]>();
            foreach (CertificateFillin_Info item in info)
            {
                sql.Add(insertsql);
                // Each item gets a fresh parameter array from GetModelPara. A SqlParameter can
                // belong to only one parameter collection at a time, so reusing one array across
                // commands would fail.
                parametersNew.Add(GetModelPara(item));
            }

            // The whole batch goes to ExeMulitSqlWithTrans in a single call, and its result is
            // returned unchanged.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sql, parametersNew, false, null);
        }
        #endregion  基本方法

        #region  ExtensionMethod

        /// <summary>
        /// Lists the 29 columns in the same order as GetModelPara and binds each column to the
        /// parameter of the same name. UserName is written here but is not among the columns that
        /// GetList selects.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_CertificateFillin_Info]([FillinID],[CompanyID],[CompanyName],[Sources],[CertificateNo],[CertificeteName],[Authority],[ObtainType],[Level],[Category],[Score],[CertificateID],[InitialDate],[DueDate],[ImpChargerID],[ImpChargerPhone],[PlanChargerID],[AuditState],[TypeID],[ViewFormId],[EditFormId],[ExtendData],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[UserName]) values (@FillinID,@CompanyID,@CompanyName,@Sources,@CertificateNo,@CertificeteName,@Authority,@ObtainType,@Level,@Category,@Score,@CertificateID,@InitialDate,@DueDate,@ImpChargerID,@ImpChargerPhone,@PlanChargerID,@AuditState,@TypeID,@ViewFormId,@EditFormId,@ExtendData,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@UserName)";
        /// <summary>
        /// Sets every column except FillinID, which only selects the row. Only Update uses this
        /// statement.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_CertificateFillin_Info] set [CompanyID]=@CompanyID,[CompanyName]=@CompanyName,[Sources]=@Sources,[CertificateNo]=@CertificateNo,[CertificeteName]=@CertificeteName,[Authority]=@Authority,[ObtainType]=@ObtainType,[Level]=@Level,[Category]=@Category,[Score]=@Score,[CertificateID]=@CertificateID,[InitialDate]=@InitialDate,[DueDate]=@DueDate,[ImpChargerID]=@ImpChargerID,[ImpChargerPhone]=@ImpChargerPhone,[PlanChargerID]=@PlanChargerID,[AuditState]=@AuditState,[TypeID]=@TypeID,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[UserName]=@UserName where [FillinID]=@FillinID";
        #endregion  ExtensionMethod
    }
}
