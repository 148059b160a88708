/*
 * Reads and writes rows of the tdTraMS_CertificateUser table in the database that
 * DBConnection.GetSqlHelper returns for the customerToken passed to each call. Inserts and full
 * updates share one parameter array built from the model by GetModelPara, so both statements write
 * the same columns from the same values. Deletion is soft: Delete and OnState only change
 * DeleteSign, and no reader here filters on it unless the caller asks. The two filtered readers
 * differ: Search skips a filter whose argument is null or blank, while GetList turns most such
 * arguments into an IS NULL condition. Both pass the built query through
 * SqlHelper_Extend.DoPageInfo before running it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Newtonsoft.Json;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// 数据访问类:CertificateUser
    /// </summary>
    public class CertificateUser : TortaVia.NetTrmp.TrainPlan.IDAL.ICertificateUser
    {
        public CertificateUser()
        { }

        #region  BasicMethod
        #region GetModelPara，DataTableToModelList
        /// <summary>
        /// 获得数据列表参数
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.CertificateUser model)
        {
            // Parameter positions are fixed, because the assignments below address them by index.
            // Inserting or reordering an entry here would shift every later assignment onto the
            // wrong column. The names must also match the placeholders in insertsql and updatesql,
            // which bind by name, not by position.
            SqlParameter[] parameters = {
                    new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
                    new SqlParameter("@DeleteSign", SqlDbType.Int,4),
                    new SqlParameter("@Creator", SqlDbType.VarChar,32),
                    new SqlParameter("@CreateTime", SqlDbType.DateTime),
                    new SqlParameter("@UpdateUser", SqlDbType.VarChar,32),
                    new SqlParameter("@UpdateTime", SqlDbType.DateTime),
                    new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier,16),
                    new SqlParameter("@Name", SqlDbType.NVarChar,32),
                    new SqlParameter("@Gender", SqlDbType.NVarChar,2),
                    new SqlParameter("@Job", SqlDbType.NVarChar,32),
                    new SqlParameter("@IDCard", SqlDbType.VarChar,32),
                    new SqlParameter("@ApplyType", SqlDbType.Int,4),
                    new SqlParameter("@Remark", SqlDbType.NVarChar,128),
                    new SqlParameter("@WorkType", SqlDbType.NVarChar,32),
                    new SqlParameter("@TypeName", SqlDbType.NVarChar,32),
                    new SqlParameter("@isImplement", SqlDbType.Int,4),
                    new SqlParameter("@CertificateNo", SqlDbType.VarChar,64),
                    new SqlParameter("@FillinID", SqlDbType.UniqueIdentifier,16),
                     new SqlParameter("@AuditState", SqlDbType.NVarChar,32),
                    new SqlParameter("@ActionItem", SqlDbType.NVarChar,32),
                    new SqlParameter("@Remark1", SqlDbType.NVarChar,32)
              };

            // ID, DeleteSign and CreateTime are copied without a null check, so the model's value
            // is always sent. Every other field becomes DBNull when it is missing.
            parameters[0].Value = model.ID;
            parameters[1].Value = model.DeleteSign;
            // Blank strings, including whitespace-only ones, are stored as NULL rather than as
            // empty text. A row saved with a blank Creator is therefore found by GetList with a
            // null or blank Creator argument, which adds an IS NULL condition.
            if (string.IsNullOrWhiteSpace(model.Creator)) parameters[2].Value = DBNull.Value; else parameters[2].Value = model.Creator;
            parameters[3].Value = model.CreateTime;
            if (string.IsNullOrWhiteSpace(model.UpdateUser)) parameters[4].Value = DBNull.Value; else parameters[4].Value = model.UpdateUser;
            // Nullable values such as UpdateTime are only tested against null, and a present value
            // is sent unchanged.
            if (model.UpdateTime == null) parameters[5].Value = DBNull.Value; else parameters[5].Value = model.UpdateTime;
            if (model.ApplyID == null) parameters[6].Value = DBNull.Value; else parameters[6].Value = model.ApplyID;
            // A non-blank string passes through untrimmed, so leading or trailing spaces are
            // stored as given.
            if (string.IsNullOrWhiteSpace(model.Name)) parameters[7].Value = DBNull.Value; else parameters[7].Value = model.Name;
            if (string.IsNullOrWhiteSpace(model.Gender)) parameters[8].Value = DBNull.Value; else parameters[8].Value = model.Gender;
            if (string.IsNullOrWhiteSpace(model.Job)) parameters[9].Value = DBNull.Value; else parameters[9].Value = model.Job;
            if (string.IsNullOrWhiteSpace(model.IDCard)) parameters[10].Value = DBNull.Value; else parameters[10].Value = model.IDCard;
            // Only null maps to NULL here. A zero ApplyType, or a Guid.Empty in the Guid fields,
            // is not null and is written as is.
            if (model.ApplyType == null) parameters[11].Value = DBNull.Value; else parameters[11].Value = model.ApplyType;
            if (string.IsNullOrWhiteSpace(model.Remark)) parameters[12].Value = DBNull.Value; else parameters[12].Value = model.Remark;
            if (string.IsNullOrWhiteSpace(model.WorkType)) parameters[13].Value = DBNull.Value; else parameters[13].Value = model.WorkType;
            if (string.IsNullOrWhiteSpace(model.TypeName)) parameters[14].Value = DBNull.Value; else parameters[14].Value = model.TypeName;
            if (model.isImplement == null) parameters[15].Value = DBNull.Value; else parameters[15].Value = model.isImplement;
            if (string.IsNullOrWhiteSpace(model.CertificateNo)) parameters[16].Value = DBNull.Value; else parameters[16].Value = model.CertificateNo;
            if (model.FillinID == null) parameters[17].Value = DBNull.Value; else parameters[17].Value = model.FillinID;
            // AuditState is only compared with null, unlike the other text fields, so an empty or
            // whitespace value is written as given rather than as NULL.
            if (model.AuditState == null) parameters[18].Value = DBNull.Value; else parameters[18].Value = model.AuditState;
            if (string.IsNullOrWhiteSpace(model.ActionItem)) parameters[19].Value = DBNull.Value; else parameters[19].Value = model.ActionItem;
            if (string.IsNullOrWhiteSpace(model.Remark1)) parameters[20].Value = DBNull.Value; else parameters[20].Value = model.Remark1;
            // A new array is built on every call, so Add and Update never share parameter objects
            // between commands.
            return parameters;

        }
        #endregion

        #region  ExistsMethod
        /// <summary>
        ///  判断数据是否存在
        /// </summary>
        /// <param name="customerToken">客户标识码</param>
        /// <param name="ID"></param>     
        /// <returns>bool</returns>       
        public bool Exists(string customerToken, Guid ID)
        {
            // Counts rows with this ID whatever their DeleteSign, so a row marked by Delete or
            // OnState still reports as existing.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_CertificateUser]");
            strSql.Append(" where  [ID]=@ID ");

            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16));
            parameters[parameters.Count - 1].Value = ID;
            // Uses the same per-token helper as the writers, so for a given token Exists and Add
            // look at the same database.
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), parameters.ToArray());
        }

        #endregion


        #region  AddMethod
        /// <summary>
        /// The column list and the values list pair up by position. All 21 columns are inserted,
        /// FillinID, ActionItem and Remark1 included, each bound to the same-named parameter from
        /// GetModelPara.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_CertificateUser]([ID],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[ApplyID],[Name],[Gender],[Job],[IDCard],[ApplyType],[Remark],[WorkType],[TypeName],[isImplement],[CertificateNo],[AuditState],FillinID,ActionItem,Remark1) values (@ID,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@ApplyID,@Name,@Gender,@Job,@IDCard,@ApplyType,@Remark,@WorkType,@TypeName,@isImplement,@CertificateNo,@AuditState,@FillinID,@ActionItem,@Remark1)";
        /// <summary>
        /// 增加一条模型数据
        /// </summary>      
        /// <returns></returns>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.CertificateUser model)
        {
            // A single-row insert affects one row, so true means the row was written and false
            // that nothing was.
            int result = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text);
            return result > 0;
        }
        #endregion

        #region UpdateMethod
        public static readonly string updatesql = "update [tdTraMS_CertificateUser] set [DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[ApplyID]=@ApplyID,[Name]=@Name,[Gender]=@Gender,[Job]=@Job,[IDCard]=@IDCard,[ApplyType]=@ApplyType,[Remark]=@Remark,[WorkType]=@WorkType,[TypeName]=@TypeName,[isImplement]=@isImplement,[CertificateNo]=@CertificateNo,[FillinID]=@FillinID, [AuditState]=@AuditState,ActionItem=@ActionItem ,Remark1=@Remark1 where [ID]=@ID";
        /// <summary>
        /// 更新一条数据
        /// </summary>      
        /// <returns></returns>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.CertificateUser model)
        {
            // False means no row had the model's ID.
            int result = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text);
            return result > 0;
        }
        #endregion

        #region UpdateMethod
        /// <summary>
        /// 更新是否实施
        /// </summary>      
        /// <returns></returns>
        public bool UpdateIsImplement(string customerToken, Guid id)
        {
            // Sets the flag to 1 unconditionally and touches no audit column, so UpdateUser and
            // UpdateTime keep their earlier values.
            string strSql = "update  [tdTraMS_CertificateUser]  set [isImplement]=1 where [ID]=@ID";
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier) { SqlValue = id });
            // The result counts the matched row even when its flag was already 1, so true only
            // shows that a row with this ID exists.
            int result = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql, parameters.ToArray(), CommandType.Text);
            return result > 0;
        }
        #endregion

        #region  DeleteMethod
        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="customerToken">客户标识码</param>
        /// <param name="FillinID">传入Guid</param>
        /// <returns></returns>
        public bool Delete(string customerToken, Guid FillinID)
        {
            StringBuilder strSql = new StringBuilder();
            // Soft delete: the rows stay in the table with DeleteSign set to 1, whereas OnState
            // writes -1.
            strSql.Append("update  [tdTraMS_CertificateUser]  set DeleteSign=1 ");

            // Matches on FillinID, not on ID, so every row sharing that FillinID is marked in one
            // statement. True is returned if at least one row was marked.
            strSql.Append(" where  [FillinID]=@FillinID ");

            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@FillinID", System.Data.SqlDbType.UniqueIdentifier, 16));
            parameters[parameters.Count - 1].Value = FillinID;
            int result = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), CommandType.Text);
            return result > 0;
        }
        #endregion

        #region  DeleteMethod
        /// <summary>
        /// 将一条数据的删除标记置为-1
        /// </summary>
        /// <param name="customerToken">客户标识码</param>
        /// <param name="ID">传入Guid</param>
        /// <returns></returns>
        public bool OnState(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            // Marks a single row by ID with DeleteSign -1, a value distinct from the 1 that Delete
            // writes, so a DeleteSign filter in Search or GetList can tell the two apart.
            strSql.Append("update  [tdTraMS_CertificateUser]  set DeleteSign=-1 ");

            strSql.Append(" where  [ID]=@ID ");

            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16));
            parameters[parameters.Count - 1].Value = ID;
            int result = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), CommandType.Text);
            return result > 0;
        }
        #endregion

        #region search
        /// <summary>
        /// 根据传入代理参数查找数据，应该提供指定的查询方法，而不是本方法
        /// </summary>
        /// <typeparam name="T">对象类型必须与表名一致</typeparam>
        /// <param name="customerToken">客户标识码</param>
        /// <param name="ID">ID</param>
        /// <param name="DeleteSign">DeleteSign</param>
        /// <param name="Creator">Creator</param>
        /// <param name="CreateTime">CreateTime</param>
        /// <param name="UpdateUser">UpdateUser</param>
        /// <param name="UpdateTime">UpdateTime</param>
        /// <param name="ApplyID">ApplyID</param>
        /// <param name="Name">Name</param>
        /// <param name="Gender">Gender</param>
        /// <param name="Job">Job</param>
        /// <param name="IDCard">IDCard</param>
        /// <param name="ApplyType">ApplyType</param>
        /// <param name="Remark">Remark</param>
        /// <param name="WorkType">WorkType</param>
        /// <param name="TypeName">TypeName</param>
        /// <param name="isImplement">isImplement</param>
        /// <param name="CertificateNo">CertificateNo</param>
        /// <param name="pageInfo">分页信息</param>
        /// <returns>结果对象集合</returns>
        public List<T> Search<T>(string customerToken, Guid? ID, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, Guid? ApplyID, string Name, string Gender, string Job, string IDCard, int? ApplyType, string Remark, string WorkType, string TypeName, int? isImplement, string CertificateNo, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.CertificateUser, new()
        {
            // Builds one WHERE clause from whichever arguments are present.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // The constant 1=1 lets every filter start with AND, whichever filters come first and
            // even when none is given. FillinID, AuditState, ActionItem and Remark1 are returned
            // but have no filter argument here.
            strSql.Append("select [ID],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[ApplyID],[Name],[Gender],[Job],[IDCard],[ApplyType],[Remark],[WorkType],[TypeName],[isImplement],[CertificateNo],[FillinID],[AuditState],ActionItem,Remark1 FROM tdTraMS_CertificateUser where 1=1 ");

            // A null argument adds neither a condition nor a parameter, so the list only holds
            // names that appear in the SQL text. With every argument null, all rows are returned
            // within the page, including soft-deleted ones.
            if (ID != null)
            {
                strSql.Append(" AND [ID] = @ID ");
                SqlParameter pID = new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16);
                pID.Value = ID;
                parameters.Add(pID);
            }
            if (DeleteSign != null)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter pDeleteSign = new SqlParameter("@DeleteSign", System.Data.SqlDbType.Int, 4);
                pDeleteSign.Value = DeleteSign;
                parameters.Add(pDeleteSign);
            }

            // Text filters use LIKE with the caller's string unchanged, and no % is added. For
            // example, 'Li' matches only the value 'Li', while 'Li%' matches every value starting
            // with Li; any % or _ the caller includes acts as a wildcard.
            if (!string.IsNullOrWhiteSpace(Creator))
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter pCreator = new SqlParameter("@Creator", System.Data.SqlDbType.VarChar, 32);
                pCreator.Value = Creator;
                parameters.Add(pCreator);
            }

            // Time filters are exact equality on DateTime, so a date-only value at midnight
            // matches only rows stored at exactly that instant.
            if (CreateTime != null)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter pCreateTime = new SqlParameter("@CreateTime", System.Data.SqlDbType.DateTime);
                pCreateTime.Value = CreateTime;
                parameters.Add(pCreateTime);
            }

            if (!string.IsNullOrWhiteSpace(UpdateUser))
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter pUpdateUser = new SqlParameter("@UpdateUser", System.Data.SqlDbType.VarChar, 32);
                pUpdateUser.Value = UpdateUser;
                parameters.Add(pUpdateUser);
            }

            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter pUpdateTime = new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime);
                pUpdateTime.Value = UpdateTime;
                parameters.Add(pUpdateTime);
            }

            if (ApplyID != null)
            {
                strSql.Append(" AND [ApplyID] = @ApplyID ");
                SqlParameter pApplyID = new SqlParameter("@ApplyID", System.Data.SqlDbType.UniqueIdentifier, 16);
                pApplyID.Value = ApplyID;
                parameters.Add(pApplyID);
            }

            if (!string.IsNullOrWhiteSpace(Name))
            {
                strSql.Append(" AND [Name] like @Name ");
                SqlParameter pName = new SqlParameter("@Name", System.Data.SqlDbType.NVarChar, 32);
                pName.Value = Name;
                parameters.Add(pName);
            }

            if (!string.IsNullOrWhiteSpace(Gender))
            {
                strSql.Append(" AND [Gender] like @Gender ");
                SqlParameter pGender = new SqlParameter("@Gender", System.Data.SqlDbType.NVarChar, 2);
                pGender.Value = Gender;
                parameters.Add(pGender);
            }

            if (!string.IsNullOrWhiteSpace(Job))
            {
                strSql.Append(" AND [Job] like @Job ");
                SqlParameter pJob = new SqlParameter("@Job", System.Data.SqlDbType.NVarChar, 32);
                pJob.Value = Job;
                parameters.Add(pJob);
            }

            if (!string.IsNullOrWhiteSpace(IDCard))
            {
                strSql.Append(" AND [IDCard] like @IDCard ");
                SqlParameter pIDCard = new SqlParameter("@IDCard", System.Data.SqlDbType.VarChar, 32);
                pIDCard.Value = IDCard;
                parameters.Add(pIDCard);
            }

            if (ApplyType != null)
            {
                strSql.Append(" AND [ApplyType] = @ApplyType ");
                SqlParameter pApplyType = new SqlParameter("@ApplyType", System.Data.SqlDbType.Int, 4);
                pApplyType.Value = ApplyType;
                parameters.Add(pApplyType);
            }

            if (!string.IsNullOrWhiteSpace(Remark))
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter pRemark = new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar, 128);
                pRemark.Value = Remark;
                parameters.Add(pRemark);
            }

            if (!string.IsNullOrWhiteSpace(WorkType))
            {
                strSql.Append(" AND [WorkType] like @WorkType ");
                SqlParameter pWorkType = new SqlParameter("@WorkType", System.Data.SqlDbType.NVarChar, 32);
                pWorkType.Value = WorkType;
                parameters.Add(pWorkType);
            }

            if (!string.IsNullOrWhiteSpace(TypeName))
            {
                strSql.Append(" AND [TypeName] like @TypeName ");
                SqlParameter pTypeName = new SqlParameter("@TypeName", System.Data.SqlDbType.NVarChar, 32);
                pTypeName.Value = TypeName;
                parameters.Add(pTypeName);
            }

            if (isImplement != null)
            {
                strSql.Append(" AND [isImplement] = @isImplement ");
                SqlParameter pisImplement = new SqlParameter("@isImplement", System.Data.SqlDbType.Int, 4);
                pisImplement.Value = isImplement;
                parameters.Add(pisImplement);
            }

            if (!string.IsNullOrWhiteSpace(CertificateNo))
            {
                strSql.Append(" AND [CertificateNo] like @CertificateNo ");
                SqlParameter pCertificateNo = new SqlParameter("@CertificateNo", System.Data.SqlDbType.VarChar, 64);
                pCertificateNo.Value = CertificateNo;
                parameters.Add(pCertificateNo);
            }



            // The array is built once and used for both the paging call and the final query, so
            // DoPageInfo sees the same parameters that the executed SQL needs.
            SqlParameter[] pParams = parameters.ToArray();
            // DoPageInfo receives the filtered SQL together with pageInfo and returns the text
            // that is actually executed. The builder itself is never run.
            string order = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, pParams, pageInfo);
            // GetSqlHelper is called again with the same token instead of reusing the earlier
            // result.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(order, pParams, CommandType.Text);

            // Rows are mapped by the model's DataTableToArray. The generic constraint requires T
            // to derive from the CertificateUser model and to have a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.CertificateUser.DataTableToArray<T>(dt);
        }
        /// <summary>
        /// 根据传入代理参数查找数据，应该提供指定的查询方法，而不是本方法
        /// </summary>
        /// <param name="customerToken">客户标识码</param>
        /// <param name="ID">ID</param>
        /// <param name="DeleteSign">DeleteSign</param>
        /// <param name="Creator">Creator</param>
        /// <param name="CreateTime">CreateTime</param>
        /// <param name="UpdateUser">UpdateUser</param>
        /// <param name="UpdateTime">UpdateTime</param>
        /// <param name="ApplyID">ApplyID</param>
        /// <param name="Name">Name</param>
        /// <param name="Gender">Gender</param>
        /// <param name="Job">Job</param>
        /// <param name="IDCard">IDCard</param>
        /// <param name="ApplyType">ApplyType</param>
        /// <param name="Remark">Remark</param>
        /// <param name="WorkType">WorkType</param>
        /// <param name="TypeName">TypeName</param>
        /// <param name="isImplement">isImplement</param>
        /// <param name="CertificateNo">CertificateNo</param>
        /// <param name="pageInfo">分页信息</param>
        /// <returns>结果数据</returns>
        public DataTable GetList(string customerToken, Guid? ID, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, Guid? ApplyID, string Name, string Gender, string Job, string IDCard, int? ApplyType, string Remark, string WorkType, string TypeName, int? isImplement, string CertificateNo, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo)
        {
            // Unlike Search, most filters here are never skipped: a null or blank argument becomes
            // an IS NULL condition. Only ID, DeleteSign and CreateTime are left out when null.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // Selects fewer columns than Search: WorkType, FillinID, AuditState, ActionItem and
            // Remark1 are absent, and WorkType cannot be filtered at all.
            strSql.Append("select [ID],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[ApplyID],[Name],[Gender],[Job],[IDCard],[ApplyType],[Remark],[TypeName],[isImplement],[CertificateNo] FROM tdTraMS_CertificateUser where 1=1 ");

            if (ID != null)
            {
                strSql.Append(" AND [ID] = @ID ");
                SqlParameter pID = new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16);
                pID.Value = ID;
                parameters.Add(pID);
            }
            if (DeleteSign != null)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter pDeleteSign = new SqlParameter("@DeleteSign", System.Data.SqlDbType.Int, 4);
                pDeleteSign.Value = DeleteSign;
                parameters.Add(pDeleteSign);
            }

            // A null Creator adds AND [Creator] is null with no parameter. Calling with every
            // optional argument null therefore returns only rows where Creator, UpdateUser,
            // UpdateTime, ApplyID, Name, Gender, Job, IDCard, ApplyType, Remark, TypeName,
            // isImplement and CertificateNo are all NULL.
            if (string.IsNullOrWhiteSpace(Creator))
            { strSql.Append(" AND [Creator] is null "); }
            else
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter pCreator = new SqlParameter("@Creator", System.Data.SqlDbType.VarChar, 32);
                pCreator.Value = Creator;
                parameters.Add(pCreator);
            }

            if (CreateTime != null)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter pCreateTime = new SqlParameter("@CreateTime", System.Data.SqlDbType.DateTime);
                pCreateTime.Value = CreateTime;
                parameters.Add(pCreateTime);
            }

            if (string.IsNullOrWhiteSpace(UpdateUser))
            { strSql.Append(" AND [UpdateUser] is null "); }
            else
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter pUpdateUser = new SqlParameter("@UpdateUser", System.Data.SqlDbType.VarChar, 32);
                pUpdateUser.Value = UpdateUser;
                parameters.Add(pUpdateUser);
            }

            // For nullable values the IS NULL text sits in the else branch, but the effect matches
            // the text fields: a missing UpdateTime restricts the result to rows with no
            // UpdateTime.
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter pUpdateTime = new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime);
                pUpdateTime.Value = UpdateTime;
                parameters.Add(pUpdateTime);
            }
            else
            { strSql.Append(" AND [UpdateTime] is null "); }

            // A null ApplyID keeps only rows without an application link, not rows of every
            // application.
            if (ApplyID != null)
            {
                strSql.Append(" AND [ApplyID] = @ApplyID ");
                SqlParameter pApplyID = new SqlParameter("@ApplyID", System.Data.SqlDbType.UniqueIdentifier, 16);
                pApplyID.Value = ApplyID;
                parameters.Add(pApplyID);
            }
            else
            { strSql.Append(" AND [ApplyID] is null "); }

            if (string.IsNullOrWhiteSpace(Name))
            { strSql.Append(" AND [Name] is null "); }
            else
            {
                strSql.Append(" AND [Name] like @Name ");
                SqlParameter pName = new SqlParameter("@Name", System.Data.SqlDbType.NVarChar, 32);
                pName.Value = Name;
                parameters.Add(pName);
            }

            if (string.IsNullOrWhiteSpace(Gender))
            { strSql.Append(" AND [Gender] is null "); }
            else
            {
                strSql.Append(" AND [Gender] like @Gender ");
                SqlParameter pGender = new SqlParameter("@Gender", System.Data.SqlDbType.NVarChar, 2);
                pGender.Value = Gender;
                parameters.Add(pGender);
            }

            if (string.IsNullOrWhiteSpace(Job))
            { strSql.Append(" AND [Job] is null "); }
            else
            {
                strSql.Append(" AND [Job] like @Job ");
                SqlParameter pJob = new SqlParameter("@Job", System.Data.SqlDbType.NVarChar, 32);
                pJob.Value = Job;
                parameters.Add(pJob);
            }

            if (string.IsNullOrWhiteSpace(IDCard))
            { strSql.Append(" AND [IDCard] is null "); }
            else
            {
                strSql.Append(" AND [IDCard] like @IDCard ");
                SqlParameter pIDCard = new SqlParameter("@IDCard", System.Data.SqlDbType.VarChar, 32);
                pIDCard.Value = IDCard;
                parameters.Add(pIDCard);
            }

            if (ApplyType != null)
            {
                strSql.Append(" AND [ApplyType] = @ApplyType ");
                SqlParameter pApplyType = new SqlParameter("@ApplyType", System.Data.SqlDbType.Int, 4);
                pApplyType.Value = ApplyType;
                parameters.Add(pApplyType);
            }
            else
            { strSql.Append(" AND [ApplyType] is null "); }

            if (string.IsNullOrWhiteSpace(Remark))
            { strSql.Append(" AND [Remark] is null "); }
            else
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter pRemark = new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar, 128);
                pRemark.Value = Remark;
                parameters.Add(pRemark);
            }

            if (string.IsNullOrWhiteSpace(TypeName))
            { strSql.Append(" AND [TypeName] is null "); }
            else
            {
                strSql.Append(" AND [TypeName] like @TypeName ");
                SqlParameter pTypeName = new SqlParameter("@TypeName", System.Data.SqlDbType.NVarChar, 32);
                pTypeName.Value = TypeName;
                parameters.Add(pTypeName);
            }

            // A null isImplement adds IS NULL rather than accepting any value. Rows set to 1 by
            // UpdateIsImplement, or holding any other value, are therefore excluded.
            if (isImplement != null)
            {
                strSql.Append(" AND [isImplement] = @isImplement ");
                SqlParameter pisImplement = new SqlParameter("@isImplement", System.Data.SqlDbType.Int, 4);
                pisImplement.Value = isImplement;
                parameters.Add(pisImplement);
            }
            else
            { strSql.Append(" AND [isImplement] is null "); }

            if (string.IsNullOrWhiteSpace(CertificateNo))
            { strSql.Append(" AND [CertificateNo] is null "); }
            else
            {
                strSql.Append(" AND [CertificateNo] like @CertificateNo ");
                SqlParameter pCertificateNo = new SqlParameter("@CertificateNo", System.Data.SqlDbType.VarChar, 64);
                pCertificateNo.Value = CertificateNo;
                parameters.Add(pCertificateNo);
            }



            // Parameters exist only for the filters that compare against a value; the IS NULL
            // conditions need none.
            SqlParameter[] pParams = parameters.ToArray();
            // Paging is applied exactly as in Search, with the same parameter array passed to both
            // calls.
            string order = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, pParams, pageInfo);

            // The raw DataTable is returned without being mapped to a model.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(order, pParams, CommandType.Text);
        }
        /// <summary>
        /// 获取列表用户
        /// </summary>
        public DataTable GetUserList(string customerToken, Guid? ApplyID, Guid? ID)
        {
            // Looks up rows by application, by row ID, or by both, with no paging and no
            // DeleteSign filter, so soft-deleted rows are included.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // Returns the same 21 columns as Search, so its rows carry FillinID, AuditState,
            // ActionItem and Remark1.
            strSql.Append("select [ID],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[ApplyID],[Name],[Gender],[Job],[IDCard],[ApplyType],[Remark],[WorkType],[TypeName],[isImplement],[CertificateNo],[FillinID],[AuditState],ActionItem,Remark1 FROM tdTraMS_CertificateUser where 1=1 ");

            // Guid.Empty is treated like null and adds no condition. With both arguments null or
            // empty, every row of the table is returned.
            if (ApplyID != null && ApplyID != Guid.Empty)
            {
                strSql.Append(" AND [ApplyID] = @ApplyID ");
                SqlParameter pApplyID = new SqlParameter("@ApplyID", System.Data.SqlDbType.UniqueIdentifier, 16);
                pApplyID.Value = ApplyID;
                parameters.Add(pApplyID);
            }
            // When both conditions apply they narrow the result to the row with that ID, and only
            // if it belongs to that ApplyID.
            if (ID != null && ID != Guid.Empty)
            {
                strSql.Append(" AND [ID] = @ID ");
                SqlParameter pID = new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16);
                pID.Value = ID;
                parameters.Add(pID);
            }

            SqlParameter[] pParams = parameters.ToArray();
            // The text goes straight to ExecuteDataTable without DoPageInfo, so the size of the
            // result has no limit.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), pParams, CommandType.Text);
        }
        #endregion search


        #endregion  BasicMethod
    }
}
