/*
 * Reads and writes qualification-application rows in tdTraMS_CertificateApply and their applicant
 * rows in tdTraMS_CertificateUser, fetching a SQL helper for each call from DBConnection by the
 * customer token. GetModelPara turns a model into seventeen positional parameters that both
 * insertsql and updatesql consume. ApplyUserData reuses those statements, together with
 * CertificateUser's, to write an application and its applicants as one batch handed to
 * ExeMulitSqlWithTrans. Deletion is soft and sets DeleteSign to 1. The query methods add AND
 * clauses to a "where 1=1" base only for the filters the caller supplies, then let
 * SqlHelper_Extend.DoPageInfo produce the final paged query text before running it.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// 资格申请表数据访问类
    /// </summary>
    public class CertificateApply : IDAL.ICertificateApply
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public CertificateApply()
        {
        }
        #endregion

        #region 方法                  
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid ApplyID)
        {
            // Counts matching rows whatever their DeleteSign, so an application already removed by
            // Delete still counts as existing; SqlHelper_Extend.Exists turns the count into the
            // true/false result.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_CertificateApply]");
            strSql.Append(" where  [ApplyID]=@ApplyID ");
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier, 16)); sqlParameters[sqlParameters.Count - 1].Value = ApplyID;
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), sqlParameters.ToArray());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, Model.CertificateApply model)
        {
            // Uses the shared insertsql with parameters from GetModelPara. ApplyID is taken from
            // the model as is, with no new Guid generated here, and the result is true only when
            // the insert reports more than zero affected rows.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 获取一个SqlParameter数组
        /// </summary>
        /// <param name="model">数据</param>
        /// <returns>SqlParameter[]</returns>
        public static SqlParameter[] GetModelPara(Model.CertificateApply model)
        {

            // The index assignments below depend on this fixed order: spv[n] must stay the n-th
            // entry, so adding a parameter in the middle shifts every later index. Every name here
            // appears in both insertsql and updatesql, which lets one array serve both; in the
            // update, @ApplyID is used only in the WHERE clause.
            SqlParameter[] spv = new SqlParameter[17] { 
                    new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier,16),
                    new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16),
                    new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16),
                    new SqlParameter("@ExtendData", SqlDbType.Xml, -1),
                    new SqlParameter("@Remark", SqlDbType.NVarChar,256),
                    new SqlParameter("@DeleteSign", SqlDbType.Int, 4),
                    new SqlParameter("@Creator", SqlDbType.VarChar,32),
                    new SqlParameter("@CreateTime", SqlDbType.DateTime),
                    new SqlParameter("@UpdateUser", SqlDbType.VarChar,32),
                    new SqlParameter("@UpdateTime", SqlDbType.DateTime),
                    new SqlParameter("@CompanyId", SqlDbType.VarChar,32),
                    new SqlParameter("@CompanyName", SqlDbType.NVarChar,128),

                    new SqlParameter("@ImpChargerID", SqlDbType.NVarChar,32),
                    new SqlParameter("@ImpChargerPhone", SqlDbType.VarChar,32),
                    new SqlParameter("@PlanChargerID", SqlDbType.NVarChar,32),
                    new SqlParameter("@AuditState", SqlDbType.Int, 4),
                    new SqlParameter("@TypeID", SqlDbType.UniqueIdentifier,16)
    };

            spv[0].Value = model.ApplyID;
            spv[1].Value = model.ViewFormId;
            spv[2].Value = model.EditFormId;
            // A null ExtendData becomes DBNull through ??, but an empty string is passed through
            // unchanged, unlike the blank-checked text fields below.
            spv[3].Value = (object)model.ExtendData ?? DBNull.Value;
            // Blank or whitespace-only text is stored as NULL rather than as spaces: a Remark of "
            // " writes NULL. The same rule covers Creator, UpdateUser and the three charger
            // fields.
            if (string.IsNullOrWhiteSpace(model.Remark))
            { spv[4].Value = DBNull.Value; }
            else { spv[4].Value = model.Remark; }
            spv[5].Value = model.DeleteSign;
            if (string.IsNullOrWhiteSpace(model.Creator))
            { spv[6].Value = DBNull.Value; }
            else { spv[6].Value = model.Creator; }
            spv[7].Value = model.CreateTime;
            if (string.IsNullOrWhiteSpace(model.UpdateUser))
            { spv[8].Value = DBNull.Value; }
            else { spv[8].Value = model.UpdateUser; }
            // UpdateTime, AuditState and TypeID are checked with HasValue and sent as DBNull when
            // empty, while CreateTime and DeleteSign are written from the model without any check.
            if (!model.UpdateTime.HasValue)
            { spv[9].Value = DBNull.Value; }
            else { spv[9].Value = model.UpdateTime; }
            // CompanyId and CompanyName are assigned as they are, with no blank-to-NULL
            // conversion.
            spv[10].Value = model.CompanyId;
            spv[11].Value = model.CompanyName;
            if (string.IsNullOrWhiteSpace(model.ImpChargerID))
            { spv[12].Value = DBNull.Value; }
            else { spv[12].Value = model.ImpChargerID; }
            if (string.IsNullOrWhiteSpace(model.ImpChargerPhone))
            { spv[13].Value = DBNull.Value; }
            else { spv[13].Value = model.ImpChargerPhone; }
            if (string.IsNullOrWhiteSpace(model.PlanChargerID))
            { spv[14].Value = DBNull.Value; }
            else { spv[14].Value = model.PlanChargerID; }
            if (!model.AuditState.HasValue)
            { spv[15].Value = DBNull.Value; }
            else { spv[15].Value = model.AuditState; }
            if (!model.TypeID.HasValue)
            { spv[16].Value = DBNull.Value; }
            else { spv[16].Value = model.TypeID; }
            return spv;
        }
        /// <summary>
        /// Also queued by ApplyUserData inside its transaction batch; its placeholders must keep
        /// matching the parameter names GetModelPara creates.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_CertificateApply]([ApplyID],[ViewFormId],[EditFormId],[ExtendData],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[CompanyId],[CompanyName],[ImpChargerID],[ImpChargerPhone],[PlanChargerID],[AuditState],[TypeID]) values (@ApplyID,@ViewFormId,@EditFormId,@ExtendData,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@CompanyId,@CompanyName,@ImpChargerID,@ImpChargerPhone,@PlanChargerID,@AuditState,@TypeID)";
        /// <summary>
        /// Overwrites every column except ApplyID, including Creator and CreateTime, so the model
        /// passed to Update must be fully populated; any blank text field becomes NULL in the
        /// stored row.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_CertificateApply] set [ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[CompanyId]=@CompanyId,[CompanyName]=@CompanyName,[ImpChargerID]=@ImpChargerID,[ImpChargerPhone]=@ImpChargerPhone,[PlanChargerID]=@PlanChargerID,[AuditState]=@AuditState, [TypeID]=@TypeID where [ApplyID]=@ApplyID";
        /// <summary>
        /// 修改一条数据
        /// </summary>		
        public bool Update(string customerToken, Model.CertificateApply model)
        {
            // Returns false when no row has the model's ApplyID, because zero affected rows fails
            // the > 0 test.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid ApplyID)
        {
            // Soft delete: the row stays in the table with DeleteSign 1. GetApply and
            // GetUserFillin exclude it through their DeleteSign = 0 condition, but Exists, Search
            // and GetList still return it unless the caller filters on DeleteSign.
            string deletesql = "update [tdTraMS_CertificateApply] set DeleteSign = 1 WHERE  [ApplyID]=@ApplyID ";
            SqlParameter[] spvs = new SqlParameter[1] { new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier) { SqlValue=ApplyID} };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(deletesql,spvs, CommandType.Text) > 0;
        }

        /// <summary>
        /// 查询数据集
        /// </summary>
        /// <param name="ApplyID"></param>
        /// <param name="ViewFormId"></param>
        /// <param name="EditFormId"></param>
        /// <param name="ExtendData"></param>
        /// <param name="Remark"></param>
        /// <param name="DeleteSign"></param>
        /// <param name="Creator"></param>
        /// <param name="CreateTime"></param>
        /// <param name="UpdateUser"></param>
        /// <param name="UpdateTime"></param>
        /// <param name="CompanyId"></param>
        /// <param name="CompanyName"></param>
        /// <param name="ImpChargerID"></param>
        /// <param name="PlanChargerID"></param>
        /// <param name="AuditState"></param>
        /// <param name="TypeID"></param>
        /// <param name="pageInfo">分页查询参数</param>
        /// <returns>数组</returns>
        public T[] Search<T>(string customerToken, Guid? ApplyID, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, String CompanyId, String CompanyName, String ImpChargerID, String PlanChargerID, int? AuditState, Guid? TypeID, String planType, PageInfo pageInfo) where T : Model.CertificateApply,new()
        {
            // Adds one AND clause and one parameter for each supplied filter, so with every filter
            // null the query selects all rows, soft-deleted ones included, before paging. The
            // extra Type column is the text of the first /root/Type node in ExtendData, or NULL
            // when that node is absent.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            strSql.Append("select  ExtendData.value(' (/root/Type)[1] ', ' nvarchar(1024) ') as Type ,[ApplyID],[ViewFormId],[EditFormId],[ExtendData],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[CompanyId],[CompanyName],[ImpChargerID],[ImpChargerPhone],[PlanChargerID],[AuditState],[TypeID] FROM tdTraMS_CertificateApply where 1=1 ");

            if (ApplyID != null)
            {
                strSql.Append(" AND [ApplyID] = @ApplyID ");
                SqlParameter parameters = new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier, 16); parameters.Value = ApplyID;
                sqlParameters.Add(parameters);
            }
            if (ViewFormId != null)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter parameters = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16); parameters.Value = ViewFormId;
                sqlParameters.Add(parameters);
            }
            if (EditFormId != null)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter parameters = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16); parameters.Value = EditFormId;
                sqlParameters.Add(parameters);
            }
            // Both sides are cast to NVARCHAR(MAX) because SQL Server cannot compare xml values
            // with =, so the match is made on the serialized text.
            if (!string.IsNullOrEmpty(ExtendData))
            {
                strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                SqlParameter parameters = new SqlParameter("@ExtendData", SqlDbType.Xml, -1); parameters.Value = ExtendData;
                sqlParameters.Add(parameters);
            }
            if (DeleteSign != null)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter parameters = new SqlParameter("@DeleteSign", SqlDbType.Int, 4); parameters.Value = DeleteSign;
                sqlParameters.Add(parameters);
            }

            // An exact DateTime match, so a date-only value such as midnight of a day matches only
            // rows whose CreateTime is exactly midnight.
            if (CreateTime != null)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter parameters = new SqlParameter("@CreateTime", SqlDbType.DateTime); parameters.Value = CreateTime;
                sqlParameters.Add(parameters);
            }
            // The caller's value is the LIKE pattern: without wildcards it acts as an equality
            // test, while "A%" matches every CompanyId that starts with A.
            if (!string.IsNullOrWhiteSpace(CompanyId))
            {
                strSql.Append(" AND [CompanyId] like @CompanyId ");
                SqlParameter parameters = new SqlParameter("@CompanyId", SqlDbType.VarChar, 32); parameters.Value = CompanyId;
                sqlParameters.Add(parameters);
            }
            if (!string.IsNullOrWhiteSpace(CompanyName))
            {
                strSql.Append(" AND [CompanyName] like @CompanyName ");
                SqlParameter parameters = new SqlParameter("@CompanyName", SqlDbType.NVarChar, 128); parameters.Value = CompanyName;
                sqlParameters.Add(parameters);
            }
            if (TypeID != null)
            {
                strSql.Append(" AND [TypeID] = @TypeID ");
                SqlParameter parameters = new SqlParameter("@TypeID", SqlDbType.UniqueIdentifier, 16); parameters.Value = TypeID;
                sqlParameters.Add(parameters);
            }
            // A planType of "全部" or an empty one adds no filter. Any other value must equal the
            // first /root/Type text in ExtendData, which is the same expression used for the
            // selected Type column.
            if (planType != "全部" && !string.IsNullOrEmpty(planType))
            {
                strSql.Append(" AND ExtendData.value(' (/root/Type)[1] ', ' nvarchar(1024) ')  = @planType ");
                SqlParameter parameters = new SqlParameter("@planType", SqlDbType.NVarChar, 32); parameters.Value = planType;
                sqlParameters.Add(parameters);
            }
            if (!string.IsNullOrWhiteSpace(Remark))
            {
                strSql.Append(" AND [Remark] = @Remark ");
                SqlParameter parameters = new SqlParameter("@Remark", SqlDbType.NVarChar, 16); parameters.Value = Remark;
                sqlParameters.Add(parameters);
            }
            // Besides null, -1 also means no filter: -1 returns rows in every audit state, while 0
            // returns only rows whose AuditState is 0.
            if (AuditState != null && AuditState != -1)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter parameters = new SqlParameter("@AuditState", SqlDbType.Int, 4); parameters.Value = AuditState;
                sqlParameters.Add(parameters);
            }
            // DoPageInfo receives the builder, parameters and pageInfo and returns the paged SQL
            // text; the same parameter array is then bound to that text for execution.
            var spv = sqlParameters.ToArray();
            string query= SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken),strSql,spv, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(query, spv, CommandType.Text);
            // Converts the result rows into T instances through DataTableToArray<T>; the generic
            // constraint ties T to CertificateApply and requires a parameterless constructor.
            return Model.CertificateApply.DataTableToArray<T>(dt);
        }
        #endregion
        /// <summary>
        /// 查询数据集
        /// </summary>
        /// <param name="ApplyID"></param>
        /// <param name="ViewFormId"></param>
        /// <param name="EditFormId"></param>
        /// <param name="ExtendData"></param>
        /// <param name="Remark"></param>
        /// <param name="DeleteSign"></param>
        /// <param name="Creator"></param>
        /// <param name="CreateTime"></param>
        /// <param name="UpdateUser"></param>
        /// <param name="UpdateTime"></param>
        /// <param name="CompanyId"></param>
        /// <param name="CompanyName"></param>
        /// <param name="ImpChargerID"></param>
        /// <param name="PlanChargerID"></param>
        /// <param name="AuditState"></param>
        /// <param name="TypeID"></param>
        /// <param name="pageInfo">分页查询参数</param>
        /// <returns>数据集</returns>
        public DataTable GetList(string customerToken, Guid? ApplyID, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, String CompanyId, String CompanyName, String ImpChargerID, String PlanChargerID, int? AuditState, Guid? TypeID, PageInfo pageInfo)
        {
            // Applies the same filters as Search for ApplyID through TypeID, but without the
            // Remark, plan type and AuditState conditions or the Type column, and returns the raw
            // DataTable instead of model objects.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            strSql.Append("select [ApplyID],[ViewFormId],[EditFormId],[ExtendData],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[CompanyId],[CompanyName],[ImpChargerID],[ImpChargerPhone],[PlanChargerID],[AuditState],[TypeID] FROM tdTraMS_CertificateApply where 1=1 ");

            if (ApplyID != null)
            {
                strSql.Append(" AND [ApplyID] = @ApplyID ");
                SqlParameter parameters = new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier, 16); parameters.Value = ApplyID;
                sqlParameters.Add(parameters);
            }
            if (ViewFormId != null)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter parameters = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16); parameters.Value = ViewFormId;
                sqlParameters.Add(parameters);
            }
            if (EditFormId != null)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter parameters = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16); parameters.Value = EditFormId;
                sqlParameters.Add(parameters);
            }
            // As in Search, the xml column and parameter are compared through NVARCHAR(MAX) casts.
            if (!string.IsNullOrEmpty(ExtendData))
            {
                strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                SqlParameter parameters = new SqlParameter("@ExtendData", SqlDbType.Xml, -1); parameters.Value = ExtendData;
                sqlParameters.Add(parameters);
            }
            if (DeleteSign != null)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter parameters = new SqlParameter("@DeleteSign", SqlDbType.Int, 4); parameters.Value = DeleteSign;
                sqlParameters.Add(parameters);
            }

            if (CreateTime != null)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter parameters = new SqlParameter("@CreateTime", SqlDbType.DateTime); parameters.Value = CreateTime;
                sqlParameters.Add(parameters);
            }
            // LIKE with the caller's value as the pattern, so any wildcards must be supplied by
            // the caller.
            if (!string.IsNullOrWhiteSpace(CompanyId))
            {
                strSql.Append(" AND [CompanyId] like @CompanyId ");
                SqlParameter parameters = new SqlParameter("@CompanyId", SqlDbType.VarChar, 32); parameters.Value = CompanyId;
                sqlParameters.Add(parameters);
            }
            if (!string.IsNullOrWhiteSpace(CompanyName))
            {
                strSql.Append(" AND [CompanyName] like @CompanyName ");
                SqlParameter parameters = new SqlParameter("@CompanyName", SqlDbType.NVarChar, 128); parameters.Value = CompanyName;
                sqlParameters.Add(parameters);
            }
            if (TypeID != null)
            {
                strSql.Append(" AND [TypeID] = @TypeID ");
                SqlParameter parameters = new SqlParameter("@TypeID", SqlDbType.UniqueIdentifier, 16); parameters.Value = TypeID;
                sqlParameters.Add(parameters);
            }
            // Paging text comes from DoPageInfo, and the helper is fetched again with the same
            // token to run it.
            var spv = sqlParameters.ToArray();
            string query= SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken),strSql, spv, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(query, spv, CommandType.Text);
        }
        /// <summary>
        /// 保存资格申请及申请人员数据
        /// </summary>	
        /// <param name="certificateApply">资格申请信息</param>
        /// <param name="userList">资格申请人员信息</param>
        /// <param name="isAdd">是否添加</param>
        /// <returns>bool</returns>
        public bool ApplyUserData(string customerToken, Model.CertificateApply certificateApply, List<Model.CertificateUser> userList, bool isAdd)
        {
            // sqlList and spvsList are parallel: statement i runs with parameter array i. Every
            // Add to one list must therefore be paired with an Add to the other in the same order.
            List<string> sqlList = new List<string>();
            List<SqlParameter[]> spvsList = new List<SqlParameter[]>();
            //先删除原有的申请人员信息
            if (userList.Count > 0)
            {
                // Old applicants are cleared only when new ones are supplied, so an empty userList
                // leaves existing applicant rows untouched. The delete is queued first so that it
                // cannot remove the rows inserted after it.
                SqlParameter[] spvs = new SqlParameter[1] { new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier, 16) };
                spvs[0].Value = certificateApply.ApplyID;
                sqlList.Add("delete from tdTraMS_CertificateUser where ApplyID=@ApplyID");
                spvsList.Add(spvs);
            }
            //添加对应的申请信息
            foreach (Model.CertificateUser user in userList)
            {
                // Each applicant gets a fresh ID, takes ApplyID and Creator from the application,
                // and has DeleteSign and AuditState reset to 0. These assignments change the
                // caller's objects in userList. For example, two users with isAdd true give four
                // statements: the delete, two user inserts, then the application insert.
                user.ID = Guid.NewGuid();
                user.ApplyID = certificateApply.ApplyID;
                user.Creator = certificateApply.Creator;
                user.CreateTime = DateTime.Now;
                user.DeleteSign = 0;
                user.AuditState = 0;
                spvsList.Add(CertificateUser.GetModelPara(user));
                sqlList.Add(CertificateUser.insertsql);
            }
            //如果时添加，则添加一条申请数据
            if (isAdd)
            {
                // The application insert is queued after the applicant rows, so it runs last in
                // the batch.
                spvsList.Add(CertificateApply.GetModelPara(certificateApply));
                sqlList.Add(CertificateApply.insertsql);
                //提交事务
                return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlList, spvsList, false, null);
            }
            else
            {
                //否则更改申请数据
                spvsList.Add(CertificateApply.GetModelPara(certificateApply));
                // Editing writes every application column through updatesql, so certificateApply
                // must carry full data, not just the changed fields.
                sqlList.Add(CertificateApply.updatesql);
                //提交事务
                return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlList, spvsList, false, null);
            }

        }

        /// <summary>
        /// 查询数据集
        /// </summary>
        /// <param name="CompanyId"></param>
        /// <param name="TypeID"></param>
        /// <param name="searchText">查询内容 Name </param>
        /// <returns>数据集</returns>
        public DataTable GetApply(string customerToken, string CompanyID, string searchText, PageInfo pageInfo, Guid? TypeID, Boolean isFillin, string userName, Boolean isDetails)
        {
            #region 添加查询条件
            // The inner join on tdTraMS_CertificateType drops applications whose TypeID is NULL or
            // matches no type row. DeleteSign = 0 hides soft-deleted rows and also rows with any
            // other value such as -1. The type's Name is returned as TypeName.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            strSql.Append(@"select apply.*,applyType.Name as TypeName from tdTraMS_CertificateApply apply 
  join tdTraMS_CertificateType applyType on apply.TypeID = applyType.ID 
  where apply.DeleteSign = 0   ");//将删除的记录过滤掉
            //只查询本路局的计划
            if (!string.IsNullOrWhiteSpace(CompanyID))
            {
                // Matches the company itself or any ID that extends it after a colon: "A01"
                // returns CompanyID "A01" and "A01:B2" but not "A011". The single @companyID
                // parameter is used in both places.
                strSql.Append(" AND  (apply.CompanyID=@companyID or apply.CompanyID like @companyID+':%')  ");
                SqlParameter spv = new SqlParameter("@companyID", SqlDbType.VarChar, 32); spv.Value = CompanyID;
                sqlParameters.Add(spv);
            }
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // The search text is wrapped in % on both sides, so it matches anywhere in
                // CompanyName; any % or _ inside it also acts as a LIKE wildcard.
                strSql.Append(" AND (apply.CompanyName like '%'+@searchText+'%') ");
                SqlParameter spv = new SqlParameter("@searchText", SqlDbType.VarChar, 32); spv.Value = searchText;
                sqlParameters.Add(spv);
            }
            // Guid.Empty is treated like null and adds no type filter.
            if (TypeID.HasValue && TypeID != Guid.Empty)
            {
                strSql.Append(" AND (apply.TypeID=@typeID) ");
                SqlParameter spv = new SqlParameter("@typeID", SqlDbType.UniqueIdentifier, 16); spv.Value = TypeID;
                sqlParameters.Add(spv);
            }
            if (isFillin)
            {
                // Fill-in mode keeps only applications with AuditState 1 whose ImpChargerID equals
                // userName. isDetails adds the AuditState 1 condition on its own, and setting both
                // flags just repeats it.
                strSql.Append(" AND (apply.AuditState =1 and apply.ImpChargerID=@impChargerID ) ");
                SqlParameter spv = new SqlParameter("@impChargerID", SqlDbType.VarChar, 32); spv.Value = userName;
                sqlParameters.Add(spv);
            }
            if (isDetails)
            {
                strSql.Append(" AND (apply.AuditState =1) ");
            }

            #endregion
            SqlParameter[] spvs = sqlParameters.ToArray();
            string query= SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken),strSql, spvs, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(query, spvs, CommandType.Text);
        }

        /// <summary>
        /// 查询数据集
        /// </summary>
        /// <param name="CompanyId"></param>
        /// <param name="TypeID"></param>
        /// <param name="searchText">查询内容 Name </param>
        /// <returns>数据集</returns>
        public DataTable GetUserFillin(string customerToken, string CompanyID, string impChargerID, string searchText, PageInfo pageInfo, Guid? TypeID, Guid? applyID)
        {
            #region 添加查询条件
            // Returns one row per applicant, combined with its application and type name. The
            // applicant's own TypeName comes back as NoName so that it does not clash with the
            // type table's Name, which is aliased TypeName.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // Although the joins are LEFT, applyUser.DeleteSign!=1 is not true when no applicant
            // matched, because a NULL comparison is unknown. Applications without applicants
            // therefore drop out, and applicants with a NULL DeleteSign drop out too, while
            // applicants with DeleteSign 0 or -1 are kept.
            strSql.Append(@"
select
apply.ImpChargerID,apply.PlanChargerID,apply.ApplyID,apply.CompanyName,applyUser.ID,applyUser.Name,applyUser.ApplyType,applyUser.isImplement,applyUser.TypeName as NoName,applyUser.CertificateNo,applyUser.FillinID,applyType.Name as TypeName,applyUser.AuditState,apply.CreateTime,applyUser.Creator,applyUser.DeleteSign,applyUser.Remark1
from tdTraMS_CertificateApply apply 
 left join tdTraMS_CertificateType applyType on apply.TypeID = applyType.ID
 left join tdTraMS_CertificateUser applyUser on apply.ApplyID = applyUser.ApplyID   where apply.DeleteSign = 0 and applyUser.DeleteSign!=1  and apply.AuditState=1 
 ");//将删除的记录过滤掉
            //只查询本路局的计划
            if (!string.IsNullOrWhiteSpace(CompanyID))
            {
                // Same company-or-colon-prefix rule as in GetApply.
                strSql.Append(" AND  (apply.CompanyID=@companyID or apply.CompanyID like @companyID+':%')  ");
                SqlParameter spv = new SqlParameter("@companyID", SqlDbType.VarChar, 32); spv.Value = CompanyID;
                sqlParameters.Add(spv);
            }
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Here the text is matched against applicant names rather than company names.
                strSql.Append(" AND (applyUser.Name like '%'+@searchText+'%') ");
                SqlParameter spv = new SqlParameter("@searchText", SqlDbType.VarChar, 32); spv.Value = searchText;
                sqlParameters.Add(spv);
            }
            if (TypeID.HasValue && TypeID != Guid.Empty)
            {
                strSql.Append(" AND (apply.TypeID=@typeID) ");
                SqlParameter spv = new SqlParameter("@typeID", SqlDbType.UniqueIdentifier, 16); spv.Value = TypeID;
                sqlParameters.Add(spv);
            }
            // Guid.Empty counts as no filter; otherwise only the applicants of that one
            // application are returned.
            if (applyID.HasValue && applyID != Guid.Empty)
            {
                strSql.Append(" AND (applyUser.ApplyID =@applyID) ");
                SqlParameter spv = new SqlParameter("@applyID", SqlDbType.UniqueIdentifier, 16); spv.Value = applyID;
                sqlParameters.Add(spv);
            }
            #endregion
            SqlParameter[] spvs = sqlParameters.ToArray();
            string query= SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken),strSql, spvs, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(query, spvs, CommandType.Text);
        }
        /// <summary>
        /// 查询是否有实施记录
        /// </summary>
        /// <returns>数据集</returns>
        public DataTable GetIsImplemen(string customerToken)
        {
            #region 添加查询条件
            // Produces one row per ApplyID over applicants whose DeleteSign is not 1. isTrue
            // counts those with isImplement 1, isFalse counts those with DeleteSign -1, and
            // countApply counts all of them. Applicants with DeleteSign 0, -1 and 1, where only
            // the first has isImplement 1, give isTrue 1, isFalse 1 and countApply 2.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // COUNT over a CASE with no ELSE counts only rows where the WHEN holds, since every
            // other row yields NULL and COUNT skips NULLs.
            strSql.Append($@"select applyUser.ApplyID, 
 count(CASE  WHEN applyUser.isImplement=1 THEN 1 end) as isTrue,
 count(CASE  WHEN applyUser.DeleteSign=-1 THEN 1 end) as isFalse,
 COUNT(applyUser.ID) as countApply
                         from 
                         tdTraMS_CertificateUser applyUser   where applyUser.DeleteSign!=1
                         GROUP BY 
                         applyUser.ApplyID");
            #endregion
            // The parameter array is empty because the grouped query has no placeholders;
            // DoPageInfo is still called, with a null pageInfo, to build the final text.
            SqlParameter[] spvs = sqlParameters.ToArray();
            string query= SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken),strSql, spvs, null);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(query, spvs, CommandType.Text);
        }
    }
}
