/*
 * Stores, changes, deletes and lists certificate rows in the tdTraMS_GQCertificateInfo table. Each
 * call takes a customerToken, which DBConnection.GetSqlHelper turns into the helper that runs the
 * SQL. The single-row insert and update use the shared insertsql and updatesql statements, and
 * GetModelPara binds their parameters from a model. The two query methods start from WHERE 1=1 and
 * add one AND clause and one parameter for each filter the caller sets.
 * SqlHelper_Extend.DoPageInfo then turns that query into the paged SQL that is actually run.
 * SaveMulitCertificate reuses the insert statement and parameter builder to send many rows in one
 * call to ExeMulitSqlWithTrans.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.Utility.DataBase;
using GQCertificateInfoModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{
	/// <summary>
    /// 公司资质（从业资格）库数据访问类
	/// </summary>
    public class GQCertificateInfo : IGQCertificateInfo
	{
         #region 参数数组
        public static readonly string insertsql = "insert into [tdTraMS_GQCertificateInfo]([ID],[UserName],[RealName],[CompanyID],[CompanyName],[Sources],[CertificateNo],[CertificeteName],[Authority],[ObtainType],[Level],[Category],[Score],[CertificateID],[InitialDate],[DueDate],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[ImpId],[ProjectId],[YearInfo],[OperationType],[Project],[CreditNature],[WorkType],[PositionRank],[Job],[RequiredAchievements],[ExpectedResults],[HSEAchievements],ViewFormId,EditFormId,ExtendData) values (@ID,@UserName,@RealName,@CompanyID,@CompanyName,@Sources,@CertificateNo,@CertificeteName,@Authority,@ObtainType,@Level,@Category,@Score,@CertificateID,@InitialDate,@DueDate,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@ImpId,@ProjectId,@YearInfo,@OperationType,@Project,@CreditNature,@WorkType,@PositionRank,@Job,@RequiredAchievements,@ExpectedResults,@HSEAchievements,@ViewFormId,@EditFormId,@ExtendData)";
        /// <summary>
        /// Sets every column except ID, and the row is chosen by ID. An update therefore overwrites
        /// all fields, including Creator and CreateTime, with whatever the model holds. A model
        /// loaded only in part would replace the stored values with its own nulls or defaults.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_GQCertificateInfo] set [UserName]=@UserName,[RealName]=@RealName,[CompanyID]=@CompanyID,[CompanyName]=@CompanyName,[Sources]=@Sources,[CertificateNo]=@CertificateNo,[CertificeteName]=@CertificeteName,[Authority]=@Authority,[ObtainType]=@ObtainType,[Level]=@Level,[Category]=@Category,[Score]=@Score,[CertificateID]=@CertificateID,[InitialDate]=@InitialDate,[DueDate]=@DueDate,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[ImpId]=@ImpId,[ProjectId]=@ProjectId,[YearInfo]=@YearInfo,[OperationType]=@OperationType,[Project]=@Project,[CreditNature]=@CreditNature,[WorkType]=@WorkType,[PositionRank]=@PositionRank,[Job]=@Job,[RequiredAchievements]=@RequiredAchievements,[ExpectedResults]=@ExpectedResults,[HSEAchievements]=@HSEAchievements,ViewFormId=@ViewFormId,EditFormId=@EditFormId,ExtendData=@ExtendData WHERE [ID]=@ID";
        
        /// <summary>
        /// 将Model转成参数数组,保存使用
        /// </summary>
        public static SqlParameter[] GetModelPara(GQCertificateInfoModel model)
        {
            // Builds one parameter for each placeholder in insertsql and updatesql, so both
            // statements can use the same array. SqlClient binds parameters by name, so the order
            // in the array does not matter. Nullable and reference fields go through (object)x ??
            // DBNull.Value so that a null becomes SQL NULL. Fields without that coalesce are
            // passed exactly as the model holds them. A new array is built on every call, because
            // one SqlParameter cannot belong to two command parameter collections.
            return new SqlParameter[] {
                                   
                  new SqlParameter("@ID"  , SqlDbType.UniqueIdentifier) {SqlValue=model.ID},
                  new SqlParameter("@UserName", SqlDbType.VarChar) {SqlValue=model.UserName},
                  new SqlParameter("@RealName", SqlDbType.NVarChar) {SqlValue=model.RealName},
                  new SqlParameter("@CompanyID", SqlDbType.VarChar) {SqlValue=model.CompanyID},
                  new SqlParameter("@CompanyName", SqlDbType.NVarChar) {SqlValue=(object)model.CompanyName??DBNull.Value},
                  new SqlParameter("@Sources", SqlDbType.Int) {SqlValue=model.Sources},
                  new SqlParameter("@CertificateNo", SqlDbType.VarChar) {SqlValue=model.CertificateNo},
                  new SqlParameter("@CertificeteName", SqlDbType.NVarChar) {SqlValue=(object)model.CertificeteName??DBNull.Value},
                  new SqlParameter("@Authority", SqlDbType.NVarChar) {SqlValue=(object)model.Authority??DBNull.Value},
                  new SqlParameter("@ObtainType", SqlDbType.NVarChar) {SqlValue=(object)model.ObtainType??DBNull.Value},
                  new SqlParameter("@Level", SqlDbType.NVarChar) {SqlValue=(object)model.Level??DBNull.Value},
                  new SqlParameter("@Category", SqlDbType.Int) {SqlValue=model.Category},
                  new SqlParameter("@Score", SqlDbType.Float) {SqlValue=model.Score},
                  new SqlParameter("@CertificateID", SqlDbType.VarChar) {SqlValue=(object)model.CertificateID??DBNull.Value},
                  new SqlParameter("@InitialDate", SqlDbType.DateTime) {SqlValue=(object)model.InitialDate??DBNull.Value},
                  new SqlParameter("@DueDate", SqlDbType.DateTime) {SqlValue=(object)model.DueDate??DBNull.Value},
                  new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier) {SqlValue=model.ViewFormId},
                  new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier) {SqlValue=model.EditFormId},
                  new SqlParameter("@ExtendData", SqlDbType.Xml) {SqlValue=(object)model.ExtendData??DBNull.Value},    
                 
                  new SqlParameter("@Remark", SqlDbType.NVarChar) {SqlValue=(object)model.Remark??DBNull.Value},
                  new SqlParameter("@DeleteSign", SqlDbType.Int) {SqlValue=model.DeleteSign},
                  new SqlParameter("@Creator", SqlDbType.VarChar) {SqlValue=(object)model.Creator??DBNull.Value},
                  new SqlParameter("@CreateTime", SqlDbType.DateTime) {SqlValue=model.CreateTime},
                  new SqlParameter("@UpdateUser", SqlDbType.VarChar) {SqlValue=(object)model.UpdateUser??DBNull.Value},
                  new SqlParameter("@UpdateTime", SqlDbType.DateTime) {SqlValue=(object)model.UpdateTime??DBNull.Value},
                  new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier) {SqlValue=(object)model.ImpId??DBNull.Value},
                  new SqlParameter("@ProjectId", SqlDbType.UniqueIdentifier) {SqlValue=(object)model.ProjectId??DBNull.Value},
                  new SqlParameter("@YearInfo", SqlDbType.Int,4) {SqlValue=(object)model.YearInfo??DBNull.Value},
                  new SqlParameter("@OperationType", SqlDbType.NVarChar) {SqlValue=(object)model.OperationType??DBNull.Value},
                  new SqlParameter("@Project", SqlDbType.NVarChar) {SqlValue=(object)model.Project??DBNull.Value},
                  new SqlParameter("@CreditNature", SqlDbType.NVarChar) {SqlValue=(object)model.CreditNature??DBNull.Value},
                  new SqlParameter("@WorkType", SqlDbType.NVarChar) {SqlValue=(object)model.WorkType??DBNull.Value},
                  new SqlParameter("@PositionRank", SqlDbType.NVarChar) {SqlValue=(object)model.PositionRank??DBNull.Value},
                  new SqlParameter("@Job", SqlDbType.NVarChar) {SqlValue=(object)model.Job??DBNull.Value},
                  new SqlParameter("@RequiredAchievements", SqlDbType.Decimal) {SqlValue=(object)model.RequiredAchievements??DBNull.Value},
                  new SqlParameter("@ExpectedResults", SqlDbType.Decimal) {SqlValue=(object)model.ExpectedResults??DBNull.Value},
                  new SqlParameter("@HSEAchievements", SqlDbType.Decimal) {SqlValue=(object)model.HSEAchievements??DBNull.Value}
               
                   };
        }
        #endregion

        #region 增删改查方法
      

        /// <summary>
        /// 新增公司资质（从业资格）
        /// </summary>
        /// <returns></returns>
        public bool Add(string customerToken, GQCertificateInfoModel model)
        {
	      // Shares the insert statement with SaveMulitCertificate, so a column change needs only
	      // the shared string and GetModelPara.
	      string sql = insertsql;
	      // Returns true when the helper reports more than zero affected rows; a single-row insert
	      // reports one.
	      return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, GetModelPara(model), CommandType.Text) > 0;
        }
    
        /// <summary>
        /// 更新公司资质（从业资格）
        /// </summary>
        /// <returns></returns>
        public bool Update(string customerToken,GQCertificateInfoModel model)
        {
	      // The WHERE [ID]=@ID in updatesql means the model's ID selects the row to change.
	      string sql = updatesql;
	     // Returns false when no row has the model's ID, because the update then affects zero
	     // rows.
	     return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, GetModelPara(model), CommandType.Text) > 0;
        }


        /// <summary>
        /// 删除
        /// </summary>
        public bool Delete(string customerToken,Guid ID)
        {
            // Removes the row physically, which is not the same as setting DeleteSign. A row
            // removed here cannot be found later by the isOverdue == 2 filter in GetListBySearch,
            // which looks for DeleteSign = 1.
            string sql = "DELETE FROM [tdTraMS_GQCertificateInfo] WHERE  [ID]=@ID ";
           
            SqlParameter[] paras = {
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = ID}
		    };

            // True only if a row with this ID existed and was removed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, paras, CommandType.Text) > 0;
        }

        /// <summary>
        /// 通过条件查询(所有字段完全匹配)
        /// </summary>
        public List<T> Search<T>(string customerToken,
                        Guid? ID,
                        string UserName,
                        string RealName,
                        string CompanyID,
                        string CompanyName,
                        int? Sources,
                        string CertificateNo,
                        string CertificeteName,
                        string Authority,
                        string Level,
                        string Category,
                        Decimal? Score,
                        string CertificateID,
                        DateTime? InitialDate,
                        DateTime? DueDate,
                        Guid? ViewFormId,
                        Guid? EditFormId,
                        string ExtendData,
                        string Remark,
                        int? DeleteSign,
                        string Creator,
                        DateTime? CreateTime,
                        string UpdateUser,
                        DateTime? UpdateTime,
                        string operationType,
                        string project,
                       PageInfo pageInfo)
                      where T : GQCertificateInfoModel, new()
        {
            // A null argument means no filter on that column. Each non-null argument appends
            // exactly one AND clause and one parameter with a unique name, so the SQL and the
            // parameter list stay in step.
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();

            // WHERE 1=1 lets every later clause begin with AND, whichever filters turn out to be
            // set.
            sql.Append("SELECT * FROM [tdTraMS_GQCertificateInfo] WHERE 1=1 ");

            if (ID != null)
            {
                // Guid and numeric filters use equality; the nullable value is unwrapped with a
                // cast once it is known to be non-null.
                sql.Append(" AND [ID] = @ID ");
                SqlParameter para = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                para.SqlValue = (Guid)ID;
                paraList.Add(para);
            }

            if (UserName != null)
            {
                // The string filters use LIKE with the value exactly as given, with no % added.
                // "zhang" therefore matches only "zhang", while a caller passing "zhang%" gets a
                // prefix match. An empty string is not null, so it adds a filter that matches only
                // empty values.
                sql.Append(" AND [UserName] like @UserName ");
                // With Size set to 32, SqlClient sends at most 32 characters of a longer input
                // value. The other sized string parameters below are cut to their own sizes in the
                // same way.
                SqlParameter para = new SqlParameter("@UserName", SqlDbType.VarChar, 32);
                para.SqlValue = UserName;
                paraList.Add(para);
            }

            if (RealName != null)
            {
                sql.Append(" AND [RealName] like @RealName ");
                SqlParameter para = new SqlParameter("@RealName", SqlDbType.NVarChar, 16);
                para.SqlValue = RealName;
                paraList.Add(para);
            }

            if (CompanyID != null)
            {
                sql.Append(" AND [CompanyID] like @CompanyID ");
                SqlParameter para = new SqlParameter("@CompanyID", SqlDbType.VarChar, 16);
                para.SqlValue = CompanyID;
                paraList.Add(para);
            }

            if (CompanyName != null)
            {
                sql.Append(" AND [CompanyName] like @CompanyName ");
                SqlParameter para = new SqlParameter("@CompanyName", SqlDbType.NVarChar, 32);
                para.SqlValue = CompanyName;
                paraList.Add(para);
            }

            if (Sources != null)
            {
                sql.Append(" AND [Sources] = @Sources ");
                SqlParameter para = new SqlParameter("@Sources", SqlDbType.Int, 4);
                para.SqlValue = (int)Sources;
                paraList.Add(para);
            }

            if (CertificateNo != null)
            {
                // Certificate number, name and issuing authority use the same
                // LIKE-without-wildcards rule and are capped at 64 characters.
                sql.Append(" AND [CertificateNo] like @CertificateNo ");
                SqlParameter para = new SqlParameter("@CertificateNo", SqlDbType.VarChar, 64);
                para.SqlValue = CertificateNo;
                paraList.Add(para);
            }

            if (CertificeteName != null)
            {
                sql.Append(" AND [CertificeteName] like @CertificeteName ");
                SqlParameter para = new SqlParameter("@CertificeteName", SqlDbType.NVarChar, 64);
                para.SqlValue = CertificeteName;
                paraList.Add(para);
            }

            if (Authority != null)
            {
                sql.Append(" AND [Authority] like @Authority ");
                SqlParameter para = new SqlParameter("@Authority", SqlDbType.NVarChar, 64);
                para.SqlValue = Authority;
                paraList.Add(para);
            }

            if (Level != null)
            {
                sql.Append(" AND [Level] like @Level ");
                SqlParameter para = new SqlParameter("@Level", SqlDbType.NVarChar, 32);
                para.SqlValue = Level;
                paraList.Add(para);
            }

            if (Category != null)
            {
                sql.Append(" AND [Category] like @Category ");
                SqlParameter para = new SqlParameter("@Category", SqlDbType.Int);
                para.SqlValue = Category;
                paraList.Add(para);
            }

            if (Score != null)
            {
                sql.Append(" AND [Score] = @Score ");
                SqlParameter para = new SqlParameter("@Score", SqlDbType.Float, 8);
                para.SqlValue = (Decimal)Score;
                paraList.Add(para);
            }

            if (CertificateID != null)
            {
                sql.Append(" AND [CertificateID] like @CertificateID ");
                SqlParameter para = new SqlParameter("@CertificateID", SqlDbType.VarChar, 64);
                para.SqlValue = CertificateID;
                paraList.Add(para);
            }

            if (InitialDate != null)
            {
                // Date filters compare with equality on DateTime, so the whole value, time of day
                // included, must match the stored value.
                sql.Append(" AND [InitialDate] = @InitialDate ");
                SqlParameter para = new SqlParameter("@InitialDate", SqlDbType.DateTime);
                para.SqlValue = (DateTime)InitialDate;
                paraList.Add(para);
            }

            if (DueDate != null)
            {
                sql.Append(" AND [DueDate] = @DueDate ");
                SqlParameter para = new SqlParameter("@DueDate", SqlDbType.DateTime);
                para.SqlValue = (DateTime)DueDate;
                paraList.Add(para);
            }

            if (ViewFormId != null)
            {
                sql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter para = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16);
                para.SqlValue = (Guid)ViewFormId;
                paraList.Add(para);
            }

            if (EditFormId != null)
            {
                sql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter para = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16);
                para.SqlValue = (Guid)EditFormId;
                paraList.Add(para);
            }

            // Unlike the other string filters, this one skips both null and empty input. SQL
            // Server cannot compare xml values with =, so both sides are cast to NVARCHAR(MAX) and
            // compared as exact text.
            if (!string.IsNullOrEmpty(ExtendData))
            {
                sql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                SqlParameter para = new SqlParameter("@ExtendData", SqlDbType.Text);
                para.SqlValue = ExtendData;
                paraList.Add(para);
            }

            if (Remark != null)
            {
                sql.Append(" AND [Remark] like @Remark ");
                SqlParameter para = new SqlParameter("@Remark", SqlDbType.NVarChar, 256);
                para.SqlValue = Remark;
                paraList.Add(para);
            }

            // DeleteSign is an equality filter, so passing 0 or 1 selects rows that are not
            // deleted or deleted; null leaves both.
            if (DeleteSign != null)
            {
                sql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter para = new SqlParameter("@DeleteSign", SqlDbType.Int, 4);
                para.SqlValue = (int)DeleteSign;
                paraList.Add(para);
            }

            if (Creator != null)
            {
                sql.Append(" AND [Creator] like @Creator ");
                SqlParameter para = new SqlParameter("@Creator", SqlDbType.VarChar, 32);
                para.SqlValue = Creator;
                paraList.Add(para);
            }

            if (CreateTime != null)
            {
                sql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter para = new SqlParameter("@CreateTime", SqlDbType.DateTime);
                para.SqlValue = (DateTime)CreateTime;
                paraList.Add(para);
            }

            if (UpdateUser != null)
            {
                sql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter para = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32);
                para.SqlValue = UpdateUser;
                paraList.Add(para);
            }

            if (UpdateTime != null)
            {
                sql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter para = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
                para.SqlValue = (DateTime)UpdateTime;
                paraList.Add(para);
            }

           
            // Skipped for null, empty or the literal "全部", which serves as the select-all value.
            // Otherwise the value is wrapped in % for a substring match: "abc" becomes "%abc%" and
            // matches "xabcx".
            if (!string.IsNullOrEmpty(operationType) && operationType != "全部")
            {
             
                sql.Append(" AND OperationType like @OperationType ");
                SqlParameter para = new SqlParameter("@OperationType", SqlDbType.NVarChar, 256);
                para.Value = "%" + operationType + "%";
                paraList.Add(para);
            }
            // Same substring rule and "全部" sentinel as operationType, applied to the Project
            // column.
            if (!string.IsNullOrEmpty(project) && project != "全部")
            {
             
                sql.Append(" AND Project like @Project ");
                SqlParameter para = new SqlParameter("@Project", SqlDbType.NVarChar, 256);
                para.Value ="%" + project + "%";
                paraList.Add(para);
            }


            // The same array goes to DoPageInfo and to ExecuteDataTable. The paged SQL built from
            // the StringBuilder and pageInfo is run with exactly these parameters, so every
            // placeholder it contains must come from paraList.
            SqlParameter[] paras = paraList.ToArray();
            string pageInfoSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sql, paras, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pageInfoSql, paras, CommandType.Text);
            // The T : GQCertificateInfoModel, new() constraint lets DataTableToList create a T for
            // each row, so callers can ask for a derived model type.
            return GQCertificateInfoModel.DataTableToList<T>(dt);
        }


        /// <summary>
        /// 带条件分页查询数据
        /// </summary>
        public DataTable GetListBySearch(string customerToken, string CompanyID, string searchText,PageInfo pageInfo,
            DateTime startData,DateTime endDate,int isOverdue,string cardType, int? yearInfo,
            string level, string operationType, string project  ,string obation ,string sPeopleType ,string sPosition,int? sources)
        {
            // Returns the raw DataTable. Several arguments use sentinel values meaning "no
            // filter": cardType "-1" or blank, sources null or -1, "全部" for the text lists, and
            // DateTime.MinValue for startData and endDate. isOverdue picks the due-date or
            // deletion state.
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();

            sql.Append("select * FROM tdTraMS_GQCertificateInfo where 1=1 ");

            // An equality filter on YearInfo, added only when yearInfo has a value.
            if (yearInfo != null)
            {
                sql.Append(" AND  YearInfo = @YearInfo  ");
                SqlParameter para = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
                para.Value = yearInfo;
                paraList.Add(para);
            }

            // The company filter is skipped when cardType is "3". Otherwise it matches the exact
            // ID or an ID that begins with it followed by a colon: "A01" matches "A01" and
            // "A01:B02" but not "A012".
            if (!string.IsNullOrWhiteSpace(CompanyID)&& cardType!="3")
            {
                sql.Append(" AND  (CompanyID=@companyID or CompanyID like @companyID+':%')  ");               
                SqlParameter para = new SqlParameter("@companyID", SqlDbType.VarChar, 32);
                para.Value = CompanyID;
                paraList.Add(para);             

            }
            // Category is matched with = against the cardType text.
            if (!string.IsNullOrWhiteSpace(cardType)&& cardType!="-1")
            {
                sql.Append(" AND [Category] =@Category ");             
                SqlParameter para = new SqlParameter("@Category", SqlDbType.NVarChar, 64);
                para.Value = cardType;
                paraList.Add(para);

            }
            if (!string.IsNullOrWhiteSpace(searchText))
            {               
                // Matches the text as a substring of either UserName or RealName. Here the % is
                // added in the SQL rather than in the parameter value.
                sql.Append(" AND ([UserName] like '%'+@searchText+'%' or RealName like '%'+@searchText+'%') ");               
                SqlParameter paraUser = new SqlParameter("@searchText", SqlDbType.VarChar, 32);
                paraUser.Value = searchText;
                paraList.Add(paraUser);
            }
            //0-过期，1，30天内过期，2：删除
            if (isOverdue == 0)//过期
            {
                // datediff in days is negative only when DueDate is before today. A certificate
                // due yesterday gives -1 and is included, while one due today gives 0 and is not.
                // This branch adds no DeleteSign condition, so deleted rows can appear.
                sql.Append(" AND  datediff(d,GETDATE(),DueDate)<0 ");
            }
            else if (isOverdue == 1) //30天内过期
            {
                // Keeps undeleted rows due today or later. The upper bound on the due date comes
                // only from endDate; when neither date is given, every future due date matches.
                sql.Append(" AND [DeleteSign] = 0 AND  datediff(d,GETDATE(),DueDate)>=0 "); 
                // When both dates are set, the range is inclusive at both ends, so a DueDate equal
                // to startData or endDate is returned.
                if (startData!=DateTime.MinValue && endDate!=DateTime.MinValue)
                {
                    sql.Append(" AND [DeleteSign] = 0 AND ([DueDate] >= @startTime and [DueDate] <= @endTime) ");

                    SqlParameter paraStart = new SqlParameter("@startTime", System.Data.SqlDbType.DateTime);
                    paraStart.Value = startData;
                    paraList.Add(paraStart);

                    SqlParameter paraEnd = new SqlParameter("@endTime", System.Data.SqlDbType.DateTime);
                    paraEnd.Value = endDate;
                    paraList.Add(paraEnd);
                }
                else
                {
                    // When only one bound is given, just that one is applied. The parameter names
                    // can repeat those of the branch above because only one branch runs.
                    if (startData != DateTime.MinValue)
                    {
                        sql.Append(" AND [DeleteSign] = 0 AND [DueDate] >= @startTime ");

                        SqlParameter paraStart = new SqlParameter("@startTime", System.Data.SqlDbType.DateTime);
                        paraStart.Value = startData;
                        paraList.Add(paraStart);
                    }
                    if (endDate != DateTime.MinValue)
                    {
                        sql.Append(" AND [DeleteSign] = 0 AND  [DueDate] <= @endTime  ");
                        SqlParameter paraEnd = new SqlParameter("@endTime", System.Data.SqlDbType.DateTime);
                        paraEnd.Value = endDate;
                        paraList.Add(paraEnd);
                    }
                }
            }

            else if (isOverdue == 2) //删除
            {
                // Deleted rows only, with no due-date condition. The -1 branch below keeps
                // undeleted rows, and any other isOverdue value adds no state filter at all.
                sql.Append(" AND [DeleteSign] = 1 ");
            }
            else if (isOverdue == -1) //未删除的
            {
                sql.Append(" AND [DeleteSign] = 0 ");
            }

            if (!string.IsNullOrEmpty(level)&& level!="全部")
            {
                // Level is an exact match here, unlike the LIKE used for Level in Search.
                sql.Append(" AND Level=@Level ");              
            
                SqlParameter para = new SqlParameter("@Level", SqlDbType.NVarChar, 32);
                para.Value = level;
                paraList.Add(para);
            }
            if (!string.IsNullOrEmpty(operationType) && operationType != "全部")
            {

                // Same "%value%" substring rule as in Search.
                sql.Append(" AND OperationType like @OperationType ");
                SqlParameter para = new SqlParameter("@OperationType", SqlDbType.NVarChar, 256);
                para.Value ="%"+ operationType + "%";
                paraList.Add(para);
            }
            if (!string.IsNullOrEmpty(project) && project != "全部")
            {

                sql.Append(" AND Project like @Project ");
                SqlParameter para = new SqlParameter("@Project", SqlDbType.NVarChar, 256);
                para.Value = "%" + project + "%";
                paraList.Add(para);
            }
            // Both null and -1 mean any source.
            if(sources != null && sources != -1)
            {
                sql.Append(" AND  Sources = @sources  ");

                SqlParameter para = new SqlParameter("@sources", SqlDbType.Int, 4);
                para.Value = sources;
                paraList.Add(para);
            }
            if (!string.IsNullOrEmpty(obation)&& obation!="全部")
            {

                // ObtainType is an exact match; null, empty or "全部" skips it.
                sql.Append(" AND ObtainType=@ObtainType ");

                SqlParameter para = new SqlParameter("@ObtainType", SqlDbType.NVarChar, 256);
                para.Value = obation;
                paraList.Add(para);
            }
            if (!string.IsNullOrEmpty(sPeopleType))
            {
             
             
               
                    // A row passes when Job contains the value or Job is an empty string, so rows
                    // with a blank Job match any person type. A NULL Job fails both tests. Unlike
                    // most filters here, "全部" is not treated as select-all.
                    sql.Append(" AND (Job like '%'+@Job+'%' or Job = '')");
                SqlParameter para = new SqlParameter("@Job", SqlDbType.NVarChar, 256);
                para.Value = sPeopleType;
                paraList.Add(para);
            }
            if (!string.IsNullOrEmpty(sPosition)&&sPosition!="全部")
            {


                // Same contains-or-empty rule for WorkType, but this filter is skipped for "全部".
                sql.Append(" AND (WorkType like '%'+@WorkType+'%'  or WorkType='')");
                SqlParameter para = new SqlParameter("@WorkType", SqlDbType.NVarChar, 256);
                para.Value = sPosition;
                paraList.Add(para);
            }

            // Paging and execution work as in Search, with one shared parameter array.
            SqlParameter[] paras = paraList.ToArray();
            string pageInfoSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sql, paras, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pageInfoSql, paras, CommandType.Text);
        }
      
        /// <summary>
        /// Builds two lists of equal length: entry i of list is the SQL and entry i of paraList
        /// holds its parameters. Both lists go to ExeMulitSqlWithTrans in one call.
        /// </summary>
        public bool SaveMulitCertificate(string customerToken, List<GQCertificateInfoModel> addList)
        {
            List<string> list = new List<string>();
            List<SqlParameter[]> paraList = new List<SqlParameter[]>();

            foreach (GQCertificateInfoModel certificate in addList)
            {
                // Every entry is the same insert statement; only the parameter arrays differ.
                list.Add(insertsql);
                // GetModelPara returns a new array for each model, so no SqlParameter is shared
                // between the commands.
                paraList.Add(GetModelPara(certificate));
            }
            return SqlHelper_Extend.ExeMulitSqlWithTrans(
                        DBConnection.GetSqlHelper(customerToken),
                        list, paraList, false, null);
        }
		#endregion
	}
}
