/*
 * Reads and writes rows of the tdTraMS_GQCertificateProject table for the project model, choosing
 * the database for each call through customerToken. Add and Update both bind the one parameter
 * array from GetModelPara to fixed static SQL strings, while Delete removes one row by ProjectId.
 * Search, GetSearchList and GetOverview each build a WHERE clause step by step, adding one
 * parameter per active filter. They then pass that SQL and those parameters to
 * SqlHelper_Extend.DoPageInfo, and execute the statement it returns with the same parameters. The
 * class keeps no instance state, so calls need no set order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;
using TortaVia.Utility;
///////////////////////////////////////////
/**
 * 对象功能：高铁合格证申报项目 数据访问类
 * */
///////////////////////////////////////////
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{

    /// <summary>
    /// SqlSererDAL : 继承IGQCertificateProject, 通过Sqlserver数据库访问GQCertificateProject。
    /// </summary>
    public class GQCertificateProject : IDAL.GQCertificate.IGQCertificateProject
    {
        #region C# 访问数据库，构造SqlParameter参数数组

        /// <summary>C#访问数据库， 从GQCertificateProject的 model对象中构造 SqlParameter[]</summary>
        public static SqlParameter[] GetModelPara(Model.GQCertificate.GQCertificateProject model)
        {
            // Maps every model member to a named parameter, so the insert and update statements
            // can share this one array. SqlClient binds by name, so the order here need not match
            // column order. Members that may be null are turned into DBNull.Value, which sends SQL
            // NULL; a plain null value would leave the parameter unsupplied. The array holds 39
            // parameters, one for each column in insertsql.
            SqlParameter[] sqlParameter = new SqlParameter[] { 
   new SqlParameter("@ProjectId", SqlDbType.UniqueIdentifier,16){SqlValue=model.ProjectId},
   new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier,16){SqlValue=model.PlanDetailId==null?(object)DBNull.Value:model.PlanDetailId},
   new SqlParameter("@PlanDetailName", SqlDbType.NVarChar,64){SqlValue=model.PlanDetailName},
   new SqlParameter("@YearInfo", SqlDbType.Int,4){SqlValue=model.YearInfo==null?(object)DBNull.Value:model.YearInfo},
   new SqlParameter("@CompanyId", SqlDbType.VarChar,32){SqlValue=model.CompanyId},
   new SqlParameter("@TrainName", SqlDbType.NVarChar,64){SqlValue=model.TrainName==null?(object)DBNull.Value:model.TrainName},
   new SqlParameter("@TrainPeriod", SqlDbType.Int,4){SqlValue=model.TrainPeriod==null?(object)DBNull.Value:model.TrainPeriod},
   new SqlParameter("@TrainCode", SqlDbType.VarChar,32){SqlValue=model.TrainCode==null?(object)DBNull.Value:model.TrainCode},
   new SqlParameter("@ClassHour", SqlDbType.Decimal,4){SqlValue=model.ClassHour==null?(object)DBNull.Value:model.ClassHour},
   new SqlParameter("@Credit", SqlDbType.Decimal,4){SqlValue=model.Credit==null?(object)DBNull.Value:model.Credit},
   new SqlParameter("@Remark", SqlDbType.NVarChar,256){SqlValue=model.Remark==null?(object)DBNull.Value:model.Remark},
   new SqlParameter("@TrainObject", SqlDbType.NVarChar,256){SqlValue=model.TrainObject==null?(object)DBNull.Value:model.TrainObject},
   new SqlParameter("@TrainStartDate", SqlDbType.DateTime){SqlValue=model.TrainStartDate==null?(object)DBNull.Value:model.TrainStartDate},
   new SqlParameter("@TrainEndDate", SqlDbType.DateTime){SqlValue=model.TrainEndDate==null?(object)DBNull.Value:model.TrainEndDate},
   new SqlParameter("@ApplyType", SqlDbType.Int,4){SqlValue=model.ApplyType},
   new SqlParameter("@TrainAddress", SqlDbType.NVarChar,128){SqlValue=model.TrainAddress==null?(object)DBNull.Value:model.TrainAddress},
   new SqlParameter("@ApplyDeadline", SqlDbType.DateTime){SqlValue=model.ApplyDeadline==null?(object)DBNull.Value:model.ApplyDeadline},
   new SqlParameter("@ApplyChargerID", SqlDbType.VarChar,32){SqlValue=model.ApplyChargerID==null?(object)DBNull.Value:model.ApplyChargerID},
   new SqlParameter("@ApplyChargerPhone", SqlDbType.VarChar,32){SqlValue=model.ApplyChargerPhone},
   new SqlParameter("@Status", SqlDbType.Int,4){SqlValue=model.Status==null?(object)DBNull.Value:model.Status},
   new SqlParameter("@ImpAuditState", SqlDbType.Int,4){SqlValue=model.ImpAuditState},
   new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue=model.AuditState==null?(object)DBNull.Value:model.AuditState},
   new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16){SqlValue=model.ViewFormId},
   new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16){SqlValue=model.EditFormId},
   new SqlParameter("@ExtendData", SqlDbType.Text){SqlValue=model.ExtendData==null?(object)DBNull.Value:model.ExtendData},
   new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue=model.Creator==null?(object)DBNull.Value:model.Creator},
   new SqlParameter("@CreateTime", SqlDbType.DateTime){SqlValue=model.CreateTime},
   new SqlParameter("@UpdateUser", SqlDbType.VarChar,32){SqlValue=model.UpdateUser==null?(object)DBNull.Value:model.UpdateUser},
   new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=model.UpdateTime==null?(object)DBNull.Value:model.UpdateTime},
   new SqlParameter("@DeleteSign", SqlDbType.Int,4){SqlValue=model.DeleteSign},
   new SqlParameter("@IsSign", SqlDbType.Int,4){SqlValue=model.IsSign},
   new SqlParameter("@SpecialWrokId ", SqlDbType.UniqueIdentifier,16){SqlValue=model.SpecialWrokId==null?(object)DBNull.Value:model.SpecialWrokId},
   new SqlParameter("@SpecialProjectId ", SqlDbType.UniqueIdentifier,16){SqlValue=model.SpecialProjectId==null?(object)DBNull.Value:model.SpecialProjectId},
   new SqlParameter("@SpecialWorkName ", SqlDbType.NVarChar,64){SqlValue=model.SpecialWorkName==null?(object)DBNull.Value:model.SpecialWorkName},
   new SqlParameter("@SpecialProjectName ", SqlDbType.NVarChar,32){SqlValue=model.SpecialProjectName==null?(object)DBNull.Value:model.SpecialProjectName},
   new SqlParameter("@ApplyStartTime ", SqlDbType.DateTime){SqlValue=model.ApplyStartTime==null?(object)DBNull.Value:model.ApplyStartTime},
   new SqlParameter("@IsApplyNum ", SqlDbType.Int,32){SqlValue=model.IsApplyNum==null?(object)DBNull.Value:model.IsApplyNum},
   new SqlParameter("@ApplyNum ", SqlDbType.Int,32){SqlValue=model.ApplyNum==null?(object)DBNull.Value:model.ApplyNum},
   new SqlParameter("@ApplyCompany ", SqlDbType.NVarChar,32){SqlValue=model.ApplyCompany==null?(object)DBNull.Value:model.ApplyCompany}
   };

            // A new array is built on every call, so each command gets its own parameter objects.
            return sqlParameter;
        }
        #endregion

        #region 执行insert SqlInsert　当前对象存储到数据库对应表中
        /// <summary>
        /// Lists the same 39 columns as GetModelPara, ProjectId included, so the caller must set
        /// ProjectId on the model before inserting; nothing here generates it.
        /// </summary>
        public static readonly string insertsql = "insert into " + "[tdTraMS_GQCertificateProject]" + "([ProjectId],[PlanDetailId],[PlanDetailName],[YearInfo],[CompanyId],[TrainName],[TrainPeriod],[TrainCode],[ClassHour],[Credit],[Remark],[TrainObject],[TrainStartDate],[TrainEndDate],[ApplyType],[TrainAddress],[ApplyDeadline],[ApplyChargerID],[ApplyChargerPhone],[Status],[AuditState],[ViewFormId],[EditFormId],[ExtendData],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[DeleteSign],[SpecialWrokId],[SpecialWorkName],[SpecialProjectId],[SpecialProjectName],[IsSign],[ImpAuditState],ApplyStartTime,IsApplyNum,ApplyNum,ApplyCompany)" + " values (@ProjectId,@PlanDetailId,@PlanDetailName,@YearInfo,@CompanyId,@TrainName,@TrainPeriod,@TrainCode,@ClassHour,@Credit,@Remark,@TrainObject,@TrainStartDate,@TrainEndDate,@ApplyType,@TrainAddress,@ApplyDeadline,@ApplyChargerID,@ApplyChargerPhone,@Status,@AuditState,@ViewFormId,@EditFormId,@ExtendData,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@DeleteSign,@SpecialWrokId,@SpecialWorkName,@SpecialProjectId,@SpecialProjectName,@IsSign,@ImpAuditState, @ApplyStartTime,@IsApplyNum,@ApplyNum,@ApplyCompany)";
        public bool Add(string customerToken, Model.GQCertificate.GQCertificateProject model)
        {
            // Returns true when at least one row was inserted, taken from the affected-row count;
            // database errors such as a duplicate key come back from the helper rather than as
            // false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(GQCertificateProject.insertsql, GQCertificateProject.GetModelPara(model), CommandType.Text) > 0;
        }
        #endregion

        #region 执行 update SqlUpdate　更新当前对象到数据库对应表中
        /// <summary>
        /// Overwrites every column except ProjectId, which is used only in the WHERE. Creator,
        /// CreateTime and DeleteSign are included, so the model must carry the row's full current
        /// values. Any member left at its default is written over the stored value.
        /// </summary>
        public static readonly string updatesql = "update " + "[tdTraMS_GQCertificateProject]" + " set [PlanDetailId]=@PlanDetailId,[PlanDetailName]=@PlanDetailName,[CompanyId]=@CompanyId,[TrainName]=@TrainName,[TrainPeriod]=@TrainPeriod,[TrainCode]=@TrainCode,[ClassHour]=@ClassHour,[Credit]=@Credit,[Remark]=@Remark,[TrainObject]=@TrainObject,[TrainStartDate]=@TrainStartDate,[TrainEndDate]=@TrainEndDate,[ApplyType]=@ApplyType,[TrainAddress]=@TrainAddress,[ApplyDeadline]=@ApplyDeadline,[ApplyChargerID]=@ApplyChargerID,[ApplyChargerPhone]=@ApplyChargerPhone,[Status]=@Status,[AuditState]=@AuditState,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[DeleteSign]=@DeleteSign,[YearInfo]=@YearInfo,[SpecialWrokId]=@SpecialWrokId,[SpecialWorkName]=@SpecialWorkName,[SpecialProjectId]=@SpecialProjectId,[SpecialProjectName]=@SpecialProjectName,[IsSign]=@IsSign,[ImpAuditState]=@ImpAuditState,ApplyStartTime=@ApplyStartTime,IsApplyNum=@IsApplyNum,ApplyNum=@ApplyNum,ApplyCompany=@ApplyCompany WHERE [ProjectId]=@ProjectId";
        public bool Update(string customerToken, Model.GQCertificate.GQCertificateProject model)
        {
            // False means no row matched model.ProjectId, because the affected-row count was 0.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(GQCertificateProject.updatesql, GQCertificateProject.GetModelPara(model), CommandType.Text) > 0;
        }
        #endregion

        #region 执行删除一条记录


        public bool Delete(string customerToken, Guid ProjectId)
        {
            // A physical delete. Rows removed here vanish from every query, unlike DeleteSign,
            // which the list queries only filter on.
            string sql = "DELETE FROM [tdTraMS_GQCertificateProject] WHERE  [ProjectId]=@ProjectId ";
            SqlParameter[] para = new SqlParameter[] {
              new SqlParameter("@ProjectId", SqlDbType.UniqueIdentifier,16){SqlValue =ProjectId }
            };
            // Returns true only when a row with that ProjectId existed and was removed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, para, CommandType.Text) > 0;
        }

        #endregion
        /// <summary>快捷方法执行搜索</summary>
        public List<T> Search<T>(string customerToken, Guid? ProjectId, Guid? PlanDetailId, string CompanyId, string TrainName, int? TrainPeriod, string TrainCode, decimal? ClassHour, decimal? Credit, string Remark, string TrainObject, string TrainDate, int? ApplyType, string TrainAddress, DateTime? ApplyDeadline, string ApplyChargerID, int? Status, int? AuditState, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, Guid? SpecialWrokId, Guid? SpecialProjectId, PageInfo pageInfo) where T : Model.GQCertificate.GQCertificateProject, new()
        {
            // Each non-null argument adds one AND condition and one parameter, and a null argument
            // means no filter on that column.
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> p = new List<SqlParameter>();
            // WHERE 1=1 lets every filter below begin with AND, whatever combination is active.
            // With no filters the query returns all rows, including those with DeleteSign set,
            // unless DeleteSign is passed.
            sql.Append("SELECT * FROM [tdTraMS_GQCertificateProject] WHERE 1=1 ");

            // Equality filters compare the Value of the nullable argument. For example, ProjectId
            // = g together with Status = 1 yields "WHERE 1=1 AND [ProjectId] = @ProjectId AND
            // [Status] = @Status".
            if (ProjectId != null)
            {
                sql.Append(" AND [ProjectId] = @ProjectId ");
                SqlParameter pProjectId = new SqlParameter("@ProjectId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ProjectId.Value };
                p.Add(pProjectId);
            }

            if (SpecialWrokId != null)
            {
                sql.Append(" AND [SpecialWrokId] = @SpecialWrokId ");
                SqlParameter pSpecialWrokId = new SqlParameter("@SpecialWrokId", SqlDbType.UniqueIdentifier, 16) { SqlValue = SpecialWrokId.Value };
                p.Add(pSpecialWrokId);
            }

            if (SpecialProjectId != null)
            {
                sql.Append(" AND [SpecialProjectId] = @SpecialProjectId ");
                SqlParameter pSpecialProjectId = new SqlParameter("@SpecialProjectId", SqlDbType.UniqueIdentifier, 16) { SqlValue = SpecialProjectId.Value };
                p.Add(pSpecialProjectId);
            }

            if (PlanDetailId != null)
            {
                sql.Append(" AND [PlanDetailId] = @PlanDetailId ");
                SqlParameter pPlanDetailId = new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanDetailId.Value };
                p.Add(pPlanDetailId);
            }

            // The string filters use LIKE but add no wildcards. "abc" matches only "abc", so the
            // caller must include % for partial matches. An empty string is not null, so it still
            // filters, and then matches only empty values.
            if (CompanyId != null)
            {
                sql.Append(" AND [CompanyId] like @CompanyId ");
                SqlParameter pCompanyId = new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { SqlValue = CompanyId };
                p.Add(pCompanyId);
            }

            if (TrainName != null)
            {
                sql.Append(" AND [TrainName] like @TrainName ");
                SqlParameter pTrainName = new SqlParameter("@TrainName", SqlDbType.NVarChar, 64) { SqlValue = TrainName };
                p.Add(pTrainName);
            }

            // For nullable numeric filters, 0 is a real filter value, unlike the 0 and -1
            // sentinels used by GetSearchList.
            if (TrainPeriod != null)
            {
                sql.Append(" AND [TrainPeriod] = @TrainPeriod ");
                SqlParameter pTrainPeriod = new SqlParameter("@TrainPeriod", SqlDbType.Int) { SqlValue = TrainPeriod.Value };
                p.Add(pTrainPeriod);
            }

            if (TrainCode != null)
            {
                sql.Append(" AND [TrainCode] like @TrainCode ");
                SqlParameter pTrainCode = new SqlParameter("@TrainCode", SqlDbType.VarChar, 32) { SqlValue = TrainCode };
                p.Add(pTrainCode);
            }

            if (ClassHour != null)
            {
                sql.Append(" AND [ClassHour] = @ClassHour ");
                SqlParameter pClassHour = new SqlParameter("@ClassHour", SqlDbType.Decimal, 4) { SqlValue = ClassHour.Value };
                p.Add(pClassHour);
            }

            if (Credit != null)
            {
                sql.Append(" AND [Credit] = @Credit ");
                SqlParameter pCredit = new SqlParameter("@Credit", SqlDbType.Decimal, 4) { SqlValue = Credit.Value };
                p.Add(pCredit);
            }

            if (Remark != null)
            {
                sql.Append(" AND [Remark] like @Remark ");
                SqlParameter pRemark = new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = Remark };
                p.Add(pRemark);
            }

            if (TrainObject != null)
            {
                sql.Append(" AND [TrainObject] like @TrainObject ");
                SqlParameter pTrainObject = new SqlParameter("@TrainObject", SqlDbType.NVarChar, 256) { SqlValue = TrainObject };
                p.Add(pTrainObject);
            }

            // This condition targets a [TrainDate] column, which takes a string filter and is
            // compared with LIKE.
            if (TrainDate != null)
            {
                sql.Append(" AND [TrainDate] like @TrainDate ");
                SqlParameter pTrainDate = new SqlParameter("@TrainDate", SqlDbType.VarChar, 32) { SqlValue = TrainDate };
                p.Add(pTrainDate);
            }

            if (ApplyType != null)
            {
                sql.Append(" AND [ApplyType] = @ApplyType ");
                SqlParameter pApplyType = new SqlParameter("@ApplyType", SqlDbType.Int, 4) { SqlValue = ApplyType.Value };
                p.Add(pApplyType);
            }

            if (TrainAddress != null)
            {
                sql.Append(" AND [TrainAddress] like @TrainAddress ");
                SqlParameter pTrainAddress = new SqlParameter("@TrainAddress", SqlDbType.NVarChar, 128) { SqlValue = TrainAddress };
                p.Add(pTrainAddress);
            }

            // Compares ApplyDeadline for exact equality, so the time part must match as well as
            // the date.
            if (ApplyDeadline != null)
            {
                sql.Append(" AND [ApplyDeadline] = @ApplyDeadline ");
                SqlParameter pApplyDeadline = new SqlParameter("@ApplyDeadline", SqlDbType.NVarChar, 128) { SqlValue = ApplyDeadline.Value };
                p.Add(pApplyDeadline);
            }

            if (ApplyChargerID != null)
            {
                sql.Append(" AND [ApplyChargerID] like @ApplyChargerID ");
                SqlParameter pApplyChargerID = new SqlParameter("@ApplyChargerID", SqlDbType.VarChar, 32) { SqlValue = ApplyChargerID };
                p.Add(pApplyChargerID);
            }

            if (Status != null)
            {
                sql.Append(" AND [Status] = @Status ");
                SqlParameter pStatus = new SqlParameter("@Status", SqlDbType.Int, 4) { SqlValue = Status.Value };
                p.Add(pStatus);
            }

            if (AuditState != null)
            {
                sql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter pAuditState = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState.Value };
                p.Add(pAuditState);
            }

            if (ViewFormId != null)
            {
                sql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter pViewFormId = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ViewFormId.Value };
                p.Add(pViewFormId);
            }

            if (EditFormId != null)
            {
                sql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter pEditFormId = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = EditFormId.Value };
                p.Add(pEditFormId);
            }

            if (Creator != null)
            {
                sql.Append(" AND [Creator] like @Creator ");
                SqlParameter pCreator = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                p.Add(pCreator);
            }

            if (CreateTime != null)
            {
                sql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter pCreateTime = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                p.Add(pCreateTime);
            }

            if (UpdateUser != null)
            {
                sql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter pUpdateUser = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
                p.Add(pUpdateUser);
            }

            if (UpdateTime != null)
            {
                sql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter pUpdateTime = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                p.Add(pUpdateTime);
            }

            // Pass DeleteSign = 0 to exclude rows flagged by soft delete, matching what
            // GetSearchList and GetOverview always do.
            if (DeleteSign != null)
            {
                sql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter pDeleteSign = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                p.Add(pDeleteSign);
            }

            // The array is built once and given both to DoPageInfo and to the execute call, so the
            // paged SQL and the command see the same filter parameters.
            SqlParameter[] paras = p.ToArray();
            // DoPageInfo receives the built SQL and the pageInfo, and its returned string, not
            // sql, is the text that is run.
            string SqlOrder = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sql, paras, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(SqlOrder, paras, CommandType.Text);
            // Converts the result rows to a list of T through the model's own DataTableToList, so
            // T may be any subclass of the model with a parameterless constructor.
            return Model.GQCertificate.GQCertificateProject.DataTableToList<T>(dt);
        }


        /// <summary>
        /// 获取管理页面检索列表
        /// </summary>
        /// <param name="customerToken">客户缩写标识</param>
        public DataTable GetSearchList(string customerToken, string companyId, int typeId, string serachText,
            int auditState, PageInfo pageInfo, string chargerId)
        {
            // Same build-then-page pattern as Search, but with sentinel arguments in place of
            // nullables: an empty companyId, searchText or chargerId, a typeId of 0 and an
            // auditState of -1 each mean "no filter".
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> p = new List<SqlParameter>();
            // The LEFT JOIN keeps projects that have no tdTraMS_GQCertificateImp row, and for
            // those GraduationAuditState and ImpId come back as NULL. A project with several Imp
            // rows appears once per row. Rows flagged by soft delete are always left out.
            sql.Append("SELECT tdTraMS_GQCertificateProject.*,tdTraMS_GQCertificateImp.AuditState as GraduationAuditState, " +
                "tdTraMS_GQCertificateImp.ImpId " +
                " FROM [tdTraMS_GQCertificateProject] " +
                " LEFT JOIN tdTraMS_GQCertificateImp ON tdTraMS_GQCertificateImp.ProjectID = tdTraMS_GQCertificateProject.ProjectId " +
                "WHERE tdTraMS_GQCertificateProject.DeleteSign=0 ");
            // Unlike Search, the company filter here is exact equality, not LIKE.
            if (!string.IsNullOrEmpty(companyId))
            {
                sql.Append(" AND tdTraMS_GQCertificateProject.[CompanyId] = @CompanyId ");
                SqlParameter pCompanyId = new SqlParameter("@CompanyId", SqlDbType.VarChar, 16) { SqlValue = companyId };
                p.Add(pCompanyId);
            }

            // A typeId of 0 means every apply type. Any other value, negative ones included,
            // filters by ApplyType.
            if (typeId != 0)
            {
                sql.Append(" AND tdTraMS_GQCertificateProject.[ApplyType] = @ApplyType ");
                SqlParameter pApplyType = new SqlParameter("@ApplyType", SqlDbType.Int, 4) { SqlValue = typeId };
                p.Add(pApplyType);
            }

            if (!string.IsNullOrEmpty(serachText))
            {
                // The wildcards are added in SQL around the parameter, so searchText "abc" becomes
                // like '%abc%' and matches any TrainName containing it.
                sql.Append(" AND tdTraMS_GQCertificateProject.[TrainName] like '%'+ @TrainName+'%' ");
                SqlParameter pTrainName = new SqlParameter("@TrainName", SqlDbType.NVarChar, 64) { SqlValue = serachText };
                p.Add(pTrainName);
            }

            // An auditState of -1 means every audit state, and 0 is a real state to filter on. The
            // condition is on the project's own AuditState, not the joined Imp AuditState.
            if (auditState != -1)
            {
                sql.Append(" AND tdTraMS_GQCertificateProject.[AuditState] = @AuditState ");
                SqlParameter pAuditState = new SqlParameter("@AuditState", SqlDbType.Int) { SqlValue = auditState };
                p.Add(pAuditState);
            }

            //非管理员，查看自己项目或者自己创建的项目
            if (!string.IsNullOrEmpty(chargerId))
            {
                // One parameter is used twice, so the row shows when the user is either the
                // charger or the creator. Only one SqlParameter is added because both uses share
                // the name.
                sql.Append(" AND (tdTraMS_GQCertificateProject.[ApplyChargerID] = @ApplyChargerID OR tdTraMS_GQCertificateProject.[Creator] = @ApplyChargerID) ");
                SqlParameter pApplyChargerID = new SqlParameter("@ApplyChargerID", SqlDbType.NVarChar, 32) { SqlValue = chargerId };
                p.Add(pApplyChargerID);
            }

            SqlParameter[] paras = p.ToArray();
            // Paging and any ORDER BY come from DoPageInfo, and the joined columns appear in the
            // returned table under the aliases set in the SELECT above.
            string sqlOrder = SqlHelper_Extend.DoPageInfo(
                DBConnection.GetSqlHelper(customerToken), sql, paras, pageInfo);
            DataTable dataTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlOrder,
                paras,
                CommandType.Text);
            // Returns the raw DataTable rather than models, because the rows carry the extra
            // joined columns GraduationAuditState and ImpId.
            return dataTable;
        }


        /// <summary>
        /// 概览查询
        /// </summary>
        public DataTable GetOverview(string customerToken, string companyId, int typeId, string serachText,
                                     int auditState, int graduateState, PageInfo pageInfo)
        {
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> p = new List<SqlParameter>();
            // Beyond the GetSearchList columns, AuditTime is a correlated subquery giving the
            // later of two dates. The first is the newest tdTraMS_StuForm AddTime for one
            // undeleted tdTraMS_StuApply of the project. The second is the newest CreateTime of
            // undeleted tdTraMS_GQCertificateApply rows. UNION merges them and the outer MAX picks
            // the later one, so dates of Jan 3 and Jan 5 give Jan 5. If neither table has matches,
            // AuditTime is NULL.
            sql.Append(@"SELECT tdTraMS_GQCertificateProject.*,tdTraMS_GQCertificateImp.AuditState as GraduationAuditState,tdTraMS_GQCertificateImp.ImpId,  
							(select MAX(applyTimeTb.AddTime) from ( 
								 SELECT top 1  MAX(AddTime) as AddTime  FROM [tdTraMS_StuForm] WHERE   [tdTraMS_StuForm].StuID = (select top 1 ID FROM [tdTraMS_StuApply] WHERE [tdTraMS_StuApply].ProjID = tdTraMS_GQCertificateProject.ProjectId AND DelSign = 0)  
							UNION 
								   SELECT top 1  MAX(CreateTime) as AddTime  FROM [tdTraMS_GQCertificateApply] WHERE   [tdTraMS_GQCertificateApply].ProjectId = tdTraMS_GQCertificateProject.ProjectId  AND [tdTraMS_GQCertificateApply].DeleteSign = 0 
							) as applyTimeTb) as AuditTime
							FROM [tdTraMS_GQCertificateProject]   
							LEFT JOIN tdTraMS_GQCertificateImp ON tdTraMS_GQCertificateImp.ProjectID = tdTraMS_GQCertificateProject.ProjectId 
							WHERE tdTraMS_GQCertificateProject.DeleteSign=0 ");
            // The filters match GetSearchList with the same sentinels, but there is no chargerId
            // restriction, so every matching project of the company is returned.
            if (!string.IsNullOrEmpty(companyId))
            {
                sql.Append(" AND tdTraMS_GQCertificateProject.[CompanyId] = @CompanyId ");
                SqlParameter pCompanyId = new SqlParameter("@CompanyId", SqlDbType.VarChar, 16) { SqlValue = companyId };
                p.Add(pCompanyId);
            }

            if (typeId != 0)
            {
                sql.Append(" AND tdTraMS_GQCertificateProject.[ApplyType] = @ApplyType ");
                SqlParameter pApplyType = new SqlParameter("@ApplyType", SqlDbType.Int, 4) { SqlValue = typeId };
                p.Add(pApplyType);
            }

            if (!string.IsNullOrEmpty(serachText))
            {
                sql.Append(" AND tdTraMS_GQCertificateProject.[TrainName] like '%'+ @TrainName+'%' ");
                SqlParameter pTrainName = new SqlParameter("@TrainName", SqlDbType.NVarChar, 64) { SqlValue = serachText };
                p.Add(pTrainName);
            }


            // As in GetSearchList, -1 skips the filter on the project's own AuditState.
            if (auditState != -1)
            {
                sql.Append(" AND tdTraMS_GQCertificateProject.[AuditState] = @AuditState ");
                SqlParameter pAuditState = new SqlParameter("@AuditState", SqlDbType.Int) { SqlValue = auditState };
                p.Add(pAuditState);
            }

            // This filters on the joined Imp AuditState, so when it is active, projects without an
            // Imp row drop out, because NULL = @GraduateAuditState is never true. With
            // graduateState -1 those projects stay.
            if (graduateState != -1)
            {
                sql.Append(" AND tdTraMS_GQCertificateImp.AuditState = @GraduateAuditState ");
                SqlParameter pGraduateAuditState = new SqlParameter("@GraduateAuditState", SqlDbType.Int) { SqlValue = graduateState };
                p.Add(pGraduateAuditState);
            }

            // Same order as the other queries: collect parameters, let DoPageInfo produce the
            // paged statement, then execute that text with the same array.
            SqlParameter[] paras = p.ToArray();
            string sqlOrder = SqlHelper_Extend.DoPageInfo(
                DBConnection.GetSqlHelper(customerToken), sql, paras, pageInfo);
            // The returned table holds the project columns plus GraduationAuditState, ImpId and
            // AuditTime for each row.
            DataTable dataTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlOrder,
                paras,
                CommandType.Text);
            return dataTable;
        }
    }
}
