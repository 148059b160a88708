/*
 * Stores, changes, deletes and searches rows of the tdTraMS_GQCertificateThreeMajorUser table,
 * using a SQL helper that DBConnection.GetSqlHelper picks from the customer token passed to every
 * method. Add and Update run the two static statements below with the parameter array from
 * GetModelPara, so the statement text and that array must name the same parameters. Search builds
 * its WHERE clause from whichever filter arguments are not null. It passes the query to
 * SqlHelper_Extend.DoPageInfo, runs the SQL that returns and maps the rows to model objects. The
 * class keeps no per-call state: each method builds its own parameters and gets the helper again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;

using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.Common.Model;
using ThreeMajorUserModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateThreeMajorUser;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{
    /// <summary>
    /// 数据访问类:GQCertificateThreeMajorUser
    /// </summary>
    public class GQCertificateThreeMajorUser : IGQCertificateThreeMajorUser
    {
        #region SQL

        /// <summary>
        /// Every column is filled from a parameter of the same name, so a column added here also
        /// needs a matching entry in GetModelPara, or the command fails at execution for want of a
        /// value.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_GQCertificateThreeMajorUser]([ID],[ProjectID],[ApplyId],[Username],[RealName],[Gender],[IDCard],[EquipId],[ApplyEquipId],[TakeType],[TakeExamDate],[ReEquipId],[ReExamDate],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[ProjID],[ExamOne],[ExamTwo],[ExamThree],[CertificateNo],[Authority],[Credit],[CreditType],[YearInfo],[ValidDate],[CardGetDate],[ExamStatu],AuditState) values (@ID,@ProjectID,@ApplyId,@Username,@RealName,@Gender,@IDCard,@EquipId,@ApplyEquipId,@TakeType,@TakeExamDate,@ReEquipId,@ReExamDate,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@ProjID,@ExamOne,@ExamTwo,@ExamThree,@CertificateNo,@Authority,@Credit,@CreditType,@YearInfo,@ValidDate,@CardGetDate,@ExamStatu,@AuditState)";
        /// <summary>
        /// Every column except ID is overwritten, and ID only picks the row. This includes Creator
        /// and CreateTime, so an update must carry the row's existing creation values or they are
        /// replaced with whatever the model holds.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_GQCertificateThreeMajorUser] set [ProjectID]=@ProjectID,[Username]=@Username,[RealName]=@RealName,[Gender]=@Gender,[IDCard]=@IDCard,[EquipId]=@EquipId,[ApplyEquipId]=@ApplyEquipId,[TakeType]=@TakeType,[TakeExamDate]=@TakeExamDate,[ReEquipId]=@ReEquipId,[ReExamDate]=@ReExamDate,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[ApplyId]=@ApplyId,[ProjID]=@ProjID,[ExamOne]=@ExamOne,[ExamTwo]=@ExamTwo,[ExamThree]=@ExamThree,[CertificateNo]=@CertificateNo,[Authority]=@Authority,[Credit]=@Credit,[CreditType]=@CreditType,[YearInfo]=@YearInfo,[ValidDate]=@ValidDate,[CardGetDate]=@CardGetDate,[ExamStatu]=@ExamStatu,AuditState=@AuditState WHERE [ID]=@ID";
        #endregion

        #region GetModelPara

        public static SqlParameter[] GetModelPara(ThreeMajorUserModel model)
        {
            // Nullable properties go through (object)value ?? DBNull.Value because ADO.NET sends a
            // parameter with a null value as if it were not supplied, while DBNull sends SQL NULL.
            // ID, DeleteSign and CreateTime are assigned directly with no such fallback.
            SqlParameter[] parameters ={
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){ SqlValue = model.ID },
                new SqlParameter("@ProjectID", SqlDbType.UniqueIdentifier,16){ SqlValue = (object)model.ProjectID ?? DBNull.Value },
                new SqlParameter("@ApplyId", SqlDbType.UniqueIdentifier,16){ SqlValue = (object)model.ApplyId ?? DBNull.Value },
                new SqlParameter("@ProjID", SqlDbType.UniqueIdentifier,16){ SqlValue = (object)model.ProjID ?? DBNull.Value },
                new SqlParameter("@Username", SqlDbType.VarChar,32){ SqlValue = (object)model.Username ?? DBNull.Value },
                new SqlParameter("@RealName", SqlDbType.NVarChar,32){ SqlValue = (object)model.RealName ?? DBNull.Value },
                new SqlParameter("@Gender", SqlDbType.NVarChar,2){ SqlValue = (object)model.Gender ?? DBNull.Value },
                new SqlParameter("@IDCard", SqlDbType.VarChar,32){ SqlValue = (object)model.IDCard ?? DBNull.Value },
                new SqlParameter("@EquipId", SqlDbType.UniqueIdentifier,16){ SqlValue = (object)model.EquipId ?? DBNull.Value },
                new SqlParameter("@ApplyEquipId", SqlDbType.UniqueIdentifier,16){ SqlValue = (object)model.ApplyEquipId ?? DBNull.Value },
                new SqlParameter("@TakeType", SqlDbType.NVarChar,8){ SqlValue = (object)model.TakeType ?? DBNull.Value },
                new SqlParameter("@TakeExamDate", SqlDbType.DateTime){ SqlValue = (object)model.TakeExamDate ?? DBNull.Value },
                new SqlParameter("@ReEquipId", SqlDbType.UniqueIdentifier,16){ SqlValue = (object)model.ReEquipId ?? DBNull.Value },
                new SqlParameter("@ReExamDate", SqlDbType.DateTime){ SqlValue = (object)model.ReExamDate ?? DBNull.Value },
                new SqlParameter("@Remark", SqlDbType.NVarChar,256){ SqlValue = (object)model.Remark ?? DBNull.Value },
                new SqlParameter("@DeleteSign", SqlDbType.Int,4){ SqlValue = model.DeleteSign },
                new SqlParameter("@Creator", SqlDbType.VarChar,32){ SqlValue = (object)model.Creator ?? DBNull.Value },
                new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue = model.CreateTime },
                new SqlParameter("@UpdateUser", SqlDbType.VarChar,32){ SqlValue = (object)model.UpdateUser ?? DBNull.Value },
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue = (object)model.UpdateTime ?? DBNull.Value },
                new SqlParameter("@ExamOne", SqlDbType.Decimal){ SqlValue = (object)model.ExamOne ?? DBNull.Value },
                new SqlParameter("@ExamTwo", SqlDbType.Decimal){ SqlValue = (object)model.ExamTwo ?? DBNull.Value },
                new SqlParameter("@ExamThree", SqlDbType.Decimal){ SqlValue = (object)model.ExamThree ?? DBNull.Value },
                new SqlParameter("@CertificateNo", SqlDbType.VarChar,32){ SqlValue = (object)model.CertificateNo ?? DBNull.Value },
                new SqlParameter("@Authority", SqlDbType.NVarChar,64){ SqlValue = (object)model.Authority ?? DBNull.Value },
                new SqlParameter("@Credit", SqlDbType.Decimal){ SqlValue = (object)model.Credit ?? DBNull.Value },
                new SqlParameter("@CreditType", SqlDbType.NVarChar,8){ SqlValue = (object)model.CreditType ?? DBNull.Value },
                new SqlParameter("@YearInfo", SqlDbType.Int){ SqlValue = (object)model.YearInfo ?? DBNull.Value },
                new SqlParameter("@ValidDate", SqlDbType.DateTime){ SqlValue = (object)model.ValidDate ?? DBNull.Value },
                new SqlParameter("@CardGetDate", SqlDbType.DateTime){ SqlValue = (object)model.CardGetDate ?? DBNull.Value },
                new SqlParameter("@ExamStatu", SqlDbType.NVarChar,16){ SqlValue = (object)model.ExamStatu ?? DBNull.Value },
                new SqlParameter("@AuditState", SqlDbType.Int){ SqlValue = (object)model.AuditState ?? DBNull.Value }
            };
            // A new array is built on each call. A SqlParameter can belong to only one command's
            // parameter collection at a time, so sharing instances across commands would make the
            // second use throw.
            return parameters;
        }
        #endregion

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, ThreeMajorUserModel model)
        {
            // Returns true only when the helper reports at least one affected row, so a zero count
            // from the insert comes back as false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, ThreeMajorUserModel model)
        {
            // Matches the row by model.ID, so an ID with no row affects zero rows and returns
            // false rather than inserting.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            // Removes the row itself instead of setting DeleteSign, so it will not appear in later
            // searches even when DeleteSign is not filtered.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("DELETE FROM [tdTraMS_GQCertificateThreeMajorUser] ");
            strSql.Append(" WHERE  [ID]=@ID ");
            // The key goes in as a typed uniqueidentifier parameter, not as text joined into the
            // SQL.
            SqlParameter[] parameters = {
                    new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){ SqlValue=ID }
            };

            // Returns false when no row had this ID, for example when it was already deleted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters, CommandType.Text) > 0;
        }


        /// <summary>
        /// Each non-null argument adds one AND condition, and a null argument leaves that column
        /// unfiltered; passing all nulls returns every row, subject to paging. Guid, int and date
        /// arguments are compared with =, and string arguments with LIKE using the value exactly as
        /// given. T must derive from the model and have a parameterless constructor for
        /// DataTableToList to create it.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ID, Guid? ProjectID, Guid? ApplyId, Guid? ProjID, string Username, string RealName, string Gender, string IDCard, Guid? EquipId, Guid? ApplyEquipId, string TakeType, DateTime? TakeExamDate, Guid? ReEquipId, DateTime? ReExamDate, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? AuditState, PageInfo pageInfo) where T : ThreeMajorUserModel, new()
        {
            // The SQL text and its parameter list grow together, so every placeholder appended has
            // exactly one matching parameter.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paramList = new List<SqlParameter>();

            #region StringBuilder
            // The constant WHERE 1=1 lets every filter below begin with AND, whichever filters
            // happen to be present.
            strSql.Append("SELECT * FROM [tdTraMS_GQCertificateThreeMajorUser] WHERE 1=1 ");


            // Filters the key with = on the unwrapped Guid value.
            if (ID != null)
            {
                strSql.Append(" AND [ID] = @ID ");
                SqlParameter parameter = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16)
                { SqlValue = ID.Value };
                paramList.Add(parameter);
            }
            if (ProjectID != null)
            {
                strSql.Append(" AND [ProjectID] = @ProjectID ");
                SqlParameter parameter = new SqlParameter("@ProjectID", SqlDbType.UniqueIdentifier, 16)
                { SqlValue = ProjectID.Value };
                paramList.Add(parameter);
            }
            if (ApplyId != null)
            {
                strSql.Append(" AND [ApplyId] = @ApplyId ");
                SqlParameter parameter = new SqlParameter("@ApplyId", SqlDbType.UniqueIdentifier, 16)
                { SqlValue = ApplyId.Value };
                paramList.Add(parameter);
            }
            if (ProjID != null)
            {
                strSql.Append(" AND [ProjID] = @ProjID ");
                SqlParameter parameter = new SqlParameter("@ProjID", SqlDbType.UniqueIdentifier, 16)
                { SqlValue = ProjID.Value };
                paramList.Add(parameter);
            }
            // LIKE gets no added wildcards, so a caller wanting partial matches must include them.
            // For example, "zh%" matches names that start with zh, while "zh" matches only the
            // exact value. An empty string is not null, so it still adds a filter that LIKE
            // matches only against empty values.
            if (Username != null)
            {
                strSql.Append(" AND [Username] like @Username ");
                SqlParameter parameter = new SqlParameter("@Username", SqlDbType.VarChar, 32)
                { SqlValue = Username };
                paramList.Add(parameter);
            }
            // Same LIKE rule as Username; the parameter is NVarChar to match the column's Unicode
            // type.
            if (RealName != null)
            {
                strSql.Append(" AND [RealName] like @RealName ");
                SqlParameter parameter = new SqlParameter("@RealName", SqlDbType.NVarChar, 32)
                { SqlValue = RealName };
                paramList.Add(parameter);
            }
            if (Gender != null)
            {
                strSql.Append(" AND [Gender] like @Gender ");
                SqlParameter parameter = new SqlParameter("@Gender", SqlDbType.NVarChar, 2)
                { SqlValue = Gender };
                paramList.Add(parameter);
            }
            // The ID card filter also uses LIKE, so a card number with % or _ in it would be read
            // as a pattern.
            if (IDCard != null)
            {
                strSql.Append(" AND [IDCard] like @IDCard ");
                SqlParameter parameter = new SqlParameter("@IDCard", SqlDbType.VarChar, 32)
                { SqlValue = IDCard };
                paramList.Add(parameter);
            }
            if (EquipId != null)
            {
                strSql.Append(" AND [EquipId] = @EquipId ");
                SqlParameter parameter = new SqlParameter("@EquipId", SqlDbType.UniqueIdentifier, 16)
                { SqlValue = EquipId.Value };
                paramList.Add(parameter);
            }
            if (ApplyEquipId != null)
            {
                strSql.Append(" AND [ApplyEquipId] = @ApplyEquipId ");
                SqlParameter parameter = new SqlParameter("@ApplyEquipId", SqlDbType.UniqueIdentifier, 16)
                { SqlValue = ApplyEquipId.Value };
                paramList.Add(parameter);
            }
            if (TakeType != null)
            {
                strSql.Append(" AND [TakeType] like @TakeType ");
                SqlParameter parameter = new SqlParameter("@TakeType", SqlDbType.NVarChar, 8)
                { SqlValue = TakeType };
                paramList.Add(parameter);
            }
            // Date filters use =, so the value must match the stored datetime exactly, including
            // the time part. A date at midnight will not find a row stamped later that day.
            if (TakeExamDate != null)
            {
                strSql.Append(" AND [TakeExamDate] = @TakeExamDate ");
                SqlParameter parameter = new SqlParameter("@TakeExamDate", SqlDbType.DateTime)
                { SqlValue = TakeExamDate.Value };
                paramList.Add(parameter);
            }
            if (ReEquipId != null)
            {
                strSql.Append(" AND [ReEquipId] = @ReEquipId ");
                SqlParameter parameter = new SqlParameter("@ReEquipId", SqlDbType.UniqueIdentifier, 16)
                { SqlValue = ReEquipId.Value };
                paramList.Add(parameter);
            }
            if (ReExamDate != null)
            {
                strSql.Append(" AND [ReExamDate] = @ReExamDate ");
                SqlParameter parameter = new SqlParameter("@ReExamDate", SqlDbType.DateTime)
                { SqlValue = ReExamDate.Value };
                paramList.Add(parameter);
            }
            if (Remark != null)
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter parameter = new SqlParameter("@Remark", SqlDbType.NVarChar, 256)
                { SqlValue = Remark };
                paramList.Add(parameter);
            }
            // DeleteSign is only filtered when given, so callers that want to leave out flagged
            // rows must pass the value themselves.
            if (DeleteSign != null)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter parameter = new SqlParameter("@DeleteSign", SqlDbType.Int, 4)
                { SqlValue = DeleteSign.Value };
                paramList.Add(parameter);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32)
                { SqlValue = Creator };
                paramList.Add(parameter);
            }
            // Like the other date filters, CreateTime must equal the stored value to the stored
            // precision.
            if (CreateTime != null)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter parameter = new SqlParameter("@CreateTime", SqlDbType.DateTime)
                { SqlValue = CreateTime.Value };
                paramList.Add(parameter);
            }
            if (UpdateUser != null)
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter parameter = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32)
                { SqlValue = UpdateUser };
                paramList.Add(parameter);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime)
                { SqlValue = UpdateTime.Value };
                paramList.Add(parameter);
            }
            // Both null and -1 mean "any audit state". For example, AuditState = -1 adds no
            // condition, while 0 adds [AuditState] = 0.
            if (AuditState != null && AuditState != -1)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int)
                { SqlValue = AuditState };
                paramList.Add(parameter);
            }
            #endregion
            // One array serves both the paging step and the final query, so any placeholder in the
            // SQL returned by DoPageInfo must be among these parameters.
            SqlParameter[] parameters = paramList.ToArray();

            // DoPageInfo receives the filtered query builder, the parameters and pageInfo, and
            // returns the SQL text that is actually executed.
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);

            // The helper is fetched again with the same customer token, so the query runs against
            // the same database that DoPageInfo was given.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
            // DataTableToList<T> turns each returned row into a T, so the list holds one item per
            // row on the requested page.
            return ThreeMajorUserModel.DataTableToList<T>(dt);
        }
    }
}
