/*
 * Stores and queries rows of tdTraMS_GQCertificateTakeReUser through the GQCertificateTakeReUser
 * model. GetModelPara gives one model's values as parameters to the fixed insert and update
 * statements. Add, Update and Delete run those statements through the helper that DBConnection
 * returns for a customer token, and they treat one or more affected rows as success. Search joins
 * the optional filters that are not null into a WHERE clause, sends it through the helper's paging
 * call, and converts the returned table into typed objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{
    /// <summary>
    /// 工前考核补考/复审人员
    /// </summary>
    public class GQCertificateTakeReUser : TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate.IGQCertificateTakeReUser
    {
        /// <summary>
        /// The values must follow the same parameter names GetModelPara produces, 32 in all,
        /// including the three decimal exam scores. The caller supplies the ID. Adding a column
        /// here without also adding its parameter makes the insert fail when it runs.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_GQCertificateTakeReUser]([ID],[ProjectID],[ApplyId],[ProjID],[Username],[RealName],[Gender],[IDCard],[EquipId],[ApplyEquipId],[TakeType],[TakeExamDate],[ReEquipId],[ReExamDate],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[ExamOne],[ExamTwo],[ExamThree],[CertificateNo],[Authority],[Credit],[CreditType],[YearInfo],[ValidDate],[CardGetDate],[ExamStatu],[AuditState]) values (@ID,@ProjectID,@ApplyId,@ProjID,@Username,@RealName,@Gender,@IDCard,@EquipId,@ApplyEquipId,@TakeType,@TakeExamDate,@ReEquipId,@ReExamDate,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@ExamOne,@ExamTwo,@ExamThree,@CertificateNo,@Authority,@Credit,@CreditType,@YearInfo,@ValidDate,@CardGetDate,@ExamStatu,@AuditState)";
        /// <summary>
        /// Every stored field except ID is replaced. A model loaded only in part therefore clears
        /// the columns it leaves null. A nonexistent ID affects no row, and Update then returns
        /// false.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_GQCertificateTakeReUser] set [ProjectID]=@ProjectID,[ApplyId]=@ApplyId,[ProjID]=@ProjID,[Username]=@Username,[RealName]=@RealName,[Gender]=@Gender,[IDCard]=@IDCard,[EquipId]=@EquipId,[ApplyEquipId]=@ApplyEquipId,[TakeType]=@TakeType,[TakeExamDate]=@TakeExamDate,[ReEquipId]=@ReEquipId,[ReExamDate]=@ReExamDate,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[ExamOne]=@ExamOne,[ExamTwo]=@ExamTwo,[ExamThree]=@ExamThree,[CertificateNo]=@CertificateNo,[Authority]=@Authority,[Credit]=@Credit,[CreditType]=@CreditType,[YearInfo]=@YearInfo,[ValidDate]=@ValidDate,[CardGetDate]=@CardGetDate,[ExamStatu]=@ExamStatu,[AuditState]=@AuditState WHERE [ID]=@ID";

        /// <summary>
        /// Gives a null value to SQL as DBNull.Value, so nullable properties become NULL and no
        /// parameter is left without a value.
        /// </summary>
        private static object V(object value) { return value ?? DBNull.Value; }

        /// <summary>
        /// A new array is returned each time, because a SqlParameter already attached to one
        /// command cannot be added to another. ID, DeleteSign and CreateTime skip the null mapping,
        /// and every other value goes through V.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser model)
        {
            return new SqlParameter[] {
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16) { SqlValue = model.ID },
                new SqlParameter("@ProjectID", SqlDbType.UniqueIdentifier, 16) { SqlValue = V(model.ProjectID) },
                new SqlParameter("@ApplyId", SqlDbType.UniqueIdentifier, 16) { SqlValue = V(model.ApplyId) },
                new SqlParameter("@ProjID", SqlDbType.UniqueIdentifier, 16) { SqlValue = V(model.ProjID) },
                new SqlParameter("@Username", SqlDbType.VarChar, 32) { SqlValue = V(model.Username) },
                new SqlParameter("@RealName", SqlDbType.NVarChar, 32) { SqlValue = V(model.RealName) },
                new SqlParameter("@Gender", SqlDbType.NVarChar, 2) { SqlValue = V(model.Gender) },
                new SqlParameter("@IDCard", SqlDbType.VarChar, 32) { SqlValue = V(model.IDCard) },
                new SqlParameter("@EquipId", SqlDbType.UniqueIdentifier, 16) { SqlValue = V(model.EquipId) },
                new SqlParameter("@ApplyEquipId", SqlDbType.UniqueIdentifier, 16) { SqlValue = V(model.ApplyEquipId) },
                new SqlParameter("@TakeType", SqlDbType.NVarChar, 16) { SqlValue = V(model.TakeType) },
                new SqlParameter("@TakeExamDate", SqlDbType.DateTime) { SqlValue = V(model.TakeExamDate) },
                new SqlParameter("@ReEquipId", SqlDbType.UniqueIdentifier, 16) { SqlValue = V(model.ReEquipId) },
                new SqlParameter("@ReExamDate", SqlDbType.DateTime) { SqlValue = V(model.ReExamDate) },
                new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = V(model.Remark) },
                new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = model.DeleteSign },
                new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = V(model.Creator) },
                new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = model.CreateTime },
                new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = V(model.UpdateUser) },
                new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = V(model.UpdateTime) },
                new SqlParameter("@ExamOne", SqlDbType.Decimal) { SqlValue = V(model.ExamOne) },
                new SqlParameter("@ExamTwo", SqlDbType.Decimal) { SqlValue = V(model.ExamTwo) },
                new SqlParameter("@ExamThree", SqlDbType.Decimal) { SqlValue = V(model.ExamThree) },
                new SqlParameter("@CertificateNo", SqlDbType.VarChar, 32) { SqlValue = V(model.CertificateNo) },
                new SqlParameter("@Authority", SqlDbType.NVarChar, 64) { SqlValue = V(model.Authority) },
                new SqlParameter("@Credit", SqlDbType.Decimal) { SqlValue = V(model.Credit) },
                new SqlParameter("@CreditType", SqlDbType.NVarChar, 8) { SqlValue = V(model.CreditType) },
                new SqlParameter("@YearInfo", SqlDbType.Int) { SqlValue = V(model.YearInfo) },
                new SqlParameter("@ValidDate", SqlDbType.DateTime) { SqlValue = V(model.ValidDate) },
                new SqlParameter("@CardGetDate", SqlDbType.DateTime) { SqlValue = V(model.CardGetDate) },
                new SqlParameter("@ExamStatu", SqlDbType.NVarChar, 16) { SqlValue = V(model.ExamStatu) },
                new SqlParameter("@AuditState", SqlDbType.Int) { SqlValue = V(model.AuditState) }
            };
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser model)
        {
            // True means at least one row was inserted. Exceptions raised while executing are left
            // for the caller to handle.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser model)
        {
            // Reuses Add's parameters, with @ID used only to find the row to change.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Delete(string customerToken, Guid ID)
        {
            // The key is the only parameter the DELETE statement needs.
            SqlParameter[] sqlPara = { new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16) { SqlValue = ID } };
            // Removes the row outright and does not touch DeleteSign. It returns false if the ID
            // matched nothing.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("DELETE FROM [tdTraMS_GQCertificateTakeReUser] WHERE [ID]=@ID", sqlPara, CommandType.Text) > 0;
        }

        /// <summary>
        /// 非 null 的条件以 AND 相连：Guid/数值/日期取等，字符串用 like（按传入值匹配）
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ID, Guid? ProjectID, Guid? ApplyId, Guid? ProjID, string Username, string RealName, string Gender, string IDCard, Guid? EquipId, Guid? ApplyEquipId, string TakeType, DateTime? TakeExamDate, Guid? ReEquipId, DateTime? ReExamDate, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? AuditState, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser, new()
        {
            // WHERE 1=1 allows each active filter to begin with AND. If every filter is null, all
            // rows are selected and only paging limits the result.
            StringBuilder mySql = new StringBuilder("SELECT * FROM [tdTraMS_GQCertificateTakeReUser] WHERE 1=1 ");
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Appends the SQL fragment and its parameter in one step so the two cannot drift
            // apart. Empty nullable structs box to null and add no condition. Parameter names copy
            // the column names, and since each column appears once, no name repeats.
            void Eq(string column, SqlDbType type, object value) { if (value != null) { mySql.Append($" AND [{column}] = @{column} "); parameters.Add(new SqlParameter("@" + column, type) { SqlValue = value }); } }
            // Wildcards are not added, so TakeType or Remark values need % themselves to match
            // part of the text. A plain value matches like an equality test. An empty string,
            // unlike null, still filters to rows whose value is empty.
            void Like(string column, SqlDbType type, string value) { if (value != null) { mySql.Append($" AND [{column}] like @{column} "); parameters.Add(new SqlParameter("@" + column, type) { SqlValue = value }); } }
            Eq("ID", SqlDbType.UniqueIdentifier, ID);
            Eq("ProjectID", SqlDbType.UniqueIdentifier, ProjectID);
            Eq("ApplyId", SqlDbType.UniqueIdentifier, ApplyId);
            Eq("ProjID", SqlDbType.UniqueIdentifier, ProjID);
            Like("Username", SqlDbType.VarChar, Username);
            Like("RealName", SqlDbType.NVarChar, RealName);
            Like("Gender", SqlDbType.NVarChar, Gender);
            Like("IDCard", SqlDbType.VarChar, IDCard);
            Eq("EquipId", SqlDbType.UniqueIdentifier, EquipId);
            Eq("ApplyEquipId", SqlDbType.UniqueIdentifier, ApplyEquipId);
            Like("TakeType", SqlDbType.NVarChar, TakeType);
            Eq("TakeExamDate", SqlDbType.DateTime, TakeExamDate);
            Eq("ReEquipId", SqlDbType.UniqueIdentifier, ReEquipId);
            Eq("ReExamDate", SqlDbType.DateTime, ReExamDate);
            Like("Remark", SqlDbType.NVarChar, Remark);
            Eq("DeleteSign", SqlDbType.Int, DeleteSign);
            Like("Creator", SqlDbType.VarChar, Creator);
            Eq("CreateTime", SqlDbType.DateTime, CreateTime);
            Like("UpdateUser", SqlDbType.VarChar, UpdateUser);
            Eq("UpdateTime", SqlDbType.DateTime, UpdateTime);
            // -1 表示不按审核状态筛选
            if (AuditState != -1) Eq("AuditState", SqlDbType.Int, AuditState);
            // One array serves both DoPageInfo and ExecuteDataTable, so the paged SQL text runs
            // against exactly these parameters.
            var param = parameters.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            // What runs is the SQL text DoPageInfo builds from mySql and pageInfo, not the unpaged
            // text.
            var dt = helper.ExecuteDataTable(helper.DoPageInfo(mySql, param, pageInfo), param, CommandType.Text);
            // DataTableToList on the model fills the result. T must be the model or a subclass of
            // it with a parameterless constructor, as the method constraint requires.
            return TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser.DataTableToList<T>(dt);
        }
    }
}
