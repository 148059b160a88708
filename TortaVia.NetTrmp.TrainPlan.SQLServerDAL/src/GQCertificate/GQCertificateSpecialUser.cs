/*
 * Reads and writes rows of the tdTraMS_GQCertificateSpecialUser table on a SQL Server database
 * chosen per call by a customer token. GetModelPara turns one model into a parameter array, and
 * Add and Update both run their fixed SQL text against that array. Delete removes a row by ID.
 * Search builds a WHERE clause from whichever filters are given, pages it, and maps the rows back
 * into model objects. The only state the class keeps is its two static SQL strings, so calls can
 * come in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.Logger;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{
    /// <summary>
    /// 工前考核特殊人员管理
    /// </summary>
    public class GQCertificateSpecialUser : TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate.IGQCertificateSpecialUser
    {
		public static readonly string insertsql = "insert into [tdTraMS_GQCertificateSpecialUser]([ID],[ApplyId],[ProjectID],[StuID],[Username],[Realname],[Gender],[IDCard],[Degree],[EquipName],[PeopleType],[CardType],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[ProjID],CertificateNo,Authority,Credit,CreditType,YearInfo,ValidDate,CardGetDate,ExamStatu,[Job],[JobRank],AuditState) values (@ID,@ApplyId,@ProjectID,@StuID,@Username,@Realname,@Gender,@IDCard,@Degree,@EquipName,@PeopleType,@CardType,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@ProjID,@CertificateNo,@Authority,@Credit,@CreditType,@YearInfo,@ValidDate,@CardGetDate,@ExamStatu,@Job,@JobRank,@AuditState)";
		/// <summary>
		/// Every column except the key is assigned from a parameter, so a model with a property
		/// left null writes NULL over the stored value rather than keeping it; load the full record
		/// before updating.
		/// </summary>
		public static readonly string updatesql = "update [tdTraMS_GQCertificateSpecialUser] set [ApplyId]=@ApplyId,[StuID]=@StuID,[Username]=@Username,[Realname]=@Realname,[Gender]=@Gender,[IDCard]=@IDCard,[Degree]=@Degree,[EquipName]=@EquipName,[PeopleType]=@PeopleType,[CardType]=@CardType,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[ProjectID]=@ProjectID,[ProjID]=@ProjID,[CertificateNo]=@CertificateNo,[Authority]=@Authority,[Credit]=@Credit,[CreditType]=@CreditType,[YearInfo]=@YearInfo,[ValidDate]=@ValidDate,[CardGetDate]=@CardGetDate,[ExamStatu]=@ExamStatu, [Job]=@Job,AuditState=@AuditState WHERE [ID]=@ID";

        /// <summary>
        /// Builds one parameter per model property so that the same array can serve both the insert
        /// and the update statements. Nullable GUID, number and date properties compare against
        /// null and send DBNull.Value; string properties use the ?? operator for the same result.
        /// ID, DeleteSign and CreateTime are sent as their values with no null check.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser model)
        {
			// The (object) cast is needed in each conditional so both branches share a type;
			// without it, DBNull and a Guid or string would not compile as one expression.
			SqlParameter[] param = new SqlParameter[] {
					new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16){SqlValue=model.ID},
					new SqlParameter("@ApplyId",SqlDbType.UniqueIdentifier,16){SqlValue=(model.ApplyId==null)?(object)DBNull.Value:model.ApplyId},
					new SqlParameter("@ProjectID",SqlDbType.UniqueIdentifier,16){SqlValue=(model.ProjectID==null)?(object)DBNull.Value:model.ProjectID},
					new SqlParameter("@ProjID",SqlDbType.UniqueIdentifier,16){SqlValue=(model.ProjID==null)?(object)DBNull.Value:model.ProjID},
					new SqlParameter("@StuID",SqlDbType.UniqueIdentifier,16){SqlValue=(model.StuID==null)?(object)DBNull.Value:model.StuID},
					new SqlParameter("@Username",SqlDbType.VarChar,32){SqlValue=(object)model.Username??DBNull.Value},
					new SqlParameter("@Realname",SqlDbType.NVarChar,32){SqlValue=(object)model.Realname??DBNull.Value},
					new SqlParameter("@Gender",SqlDbType.NVarChar,2){SqlValue=(object)model.Gender??DBNull.Value},
					new SqlParameter("@IDCard",SqlDbType.VarChar,32){SqlValue=(object)model.IDCard??DBNull.Value},
					new SqlParameter("@Degree",SqlDbType.NVarChar,8){SqlValue=(object)model.Degree??DBNull.Value},
					new SqlParameter("@EquipName",SqlDbType.NVarChar,64){SqlValue=(object)model.EquipName??DBNull.Value},
					new SqlParameter("@PeopleType",SqlDbType.NVarChar,4){SqlValue=(object)model.PeopleType??DBNull.Value},
					new SqlParameter("@CardType",SqlDbType.NVarChar,16){SqlValue=(object)model.CardType??DBNull.Value},
					new SqlParameter("@DeleteSign",SqlDbType.Int,4){SqlValue=model.DeleteSign},
					new SqlParameter("@Creator",SqlDbType.VarChar,32){SqlValue=(object)model.Creator??DBNull.Value},
					new SqlParameter("@CreateTime",SqlDbType.DateTime){SqlValue=model.CreateTime},
					new SqlParameter("@UpdateUser",SqlDbType.VarChar,32){SqlValue=(object)model.UpdateUser??DBNull.Value},
					new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue=(model.UpdateTime==null)?(object)DBNull.Value:model.UpdateTime},
					new SqlParameter("@CertificateNo",SqlDbType.VarChar,32){SqlValue=(object)model.CertificateNo??DBNull.Value},
              new SqlParameter("@Authority",SqlDbType.NVarChar,64){SqlValue = (object)model.Authority??DBNull.Value},
					new SqlParameter("@Credit",SqlDbType.Decimal){SqlValue=(model.Credit==null)?(object)DBNull.Value:model.Credit},
					new SqlParameter("@CreditType",SqlDbType.NVarChar,8){SqlValue=(object)model.CreditType??DBNull.Value},
					new SqlParameter("@YearInfo",SqlDbType.Int){SqlValue=(model.YearInfo==null)?(object)DBNull.Value:model.YearInfo},
					new SqlParameter("@ValidDate",SqlDbType.DateTime){SqlValue=(model.ValidDate==null)?(object)DBNull.Value:model.ValidDate},
					new SqlParameter("@CardGetDate",SqlDbType.DateTime){SqlValue=(model.CardGetDate==null)?(object)DBNull.Value:model.CardGetDate},
					new SqlParameter("@ExamStatu",SqlDbType.NVarChar,16){SqlValue=(object)model.ExamStatu??DBNull.Value},
				new SqlParameter("@Job",SqlDbType.NVarChar,32){SqlValue=(object)model.Job??DBNull.Value},
				new SqlParameter("@JobRank",SqlDbType.NVarChar,32){SqlValue=(object)model.JobRank??DBNull.Value},
				new SqlParameter("@AuditState",SqlDbType.Int,32){SqlValue=(model.AuditState==null)?(object)DBNull.Value:model.AuditState}
			};
            return param;
		}

        /// <summary>
        /// Returns true when the insert affects at least one row; a duplicate ID or a constraint
        /// error surfaces as an exception from the helper rather than as false.
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        /// <summary>
        /// Matches on model.ID only, so the result is false when no row has that ID, and true once
        /// a row is rewritten.
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Removes the row outright rather than setting DeleteSign, and returns false when the ID
        /// is not found.
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            string mySql = "DELETE FROM [tdTraMS_GQCertificateSpecialUser] WHERE  [ID]=@ID ";
            SqlParameter[] sqlPara = new SqlParameter[]{
                        new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){SqlValue=ID}
                    };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(mySql, sqlPara, CommandType.Text) > 0;
        }

        /// <summary>
        /// Each non-null argument adds one AND condition, so a call with every filter null returns
        /// all rows, paged by pageInfo. String filters use LIKE with the text exactly as passed,
        /// while GUID, int and date filters use equality. T must derive from the model and have a
        /// parameterless constructor so DataTableToList can create and fill each item.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ID, Guid? ApplyId, Guid? ProjectID, Guid? ProjID, Guid? StuID, string Username, string RealName, string Gender, string IDCard, string EquipName, string PeopleType, string CardType, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? AuditState, PageInfo pageInfo) where T:TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser , new()
        {
            StringBuilder mySql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            // WHERE 1=1 is always true, so every later filter can begin with AND whether or not an
            // earlier one was added.
            mySql.Append("SELECT * FROM [tdTraMS_GQCertificateSpecialUser] WHERE 1=1 ");
            if (ID != null)
            {
                mySql.Append(" AND [ID] = @ID ");
                SqlParameter sqlPara = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16) { SqlValue = ID.Value };
                parameters.Add(sqlPara);
            }
            if (ApplyId != null)
            {
                mySql.Append(" AND [ApplyId] = @ApplyId ");
                SqlParameter sqlPara = new SqlParameter("@ApplyId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ApplyId.Value };
                parameters.Add(sqlPara);
            }
            if (ProjectID != null)
            {
                mySql.Append(" AND [ProjectID] = @ProjectID ");
                SqlParameter sqlPara = new SqlParameter("@ProjectID", SqlDbType.UniqueIdentifier, 16) { SqlValue = ProjectID.Value };
                parameters.Add(sqlPara);
            }
            if (ProjID != null)
            {
                mySql.Append(" AND [ProjID] = @ProjID ");
                SqlParameter sqlPara = new SqlParameter("@ProjID", SqlDbType.UniqueIdentifier, 16) { SqlValue = ProjID.Value };
                parameters.Add(sqlPara);
            }
            if (StuID != null)
            {
                mySql.Append(" AND [StuID] = @StuID ");
                SqlParameter sqlPara = new SqlParameter("@StuID", SqlDbType.UniqueIdentifier, 16) { SqlValue = StuID.Value };
                parameters.Add(sqlPara);
            }
            // No wildcards are added here: passing "abc" matches only the exact value, while
            // "abc%" matches any value starting with it. An empty string is not null, so it still
            // adds a filter and matches only empty values.
            if (Username != null)
            {
                mySql.Append(" AND [Username] like @Username ");
                SqlParameter sqlPara = new SqlParameter("@Username", SqlDbType.VarChar, 32) { SqlValue = Username };
                parameters.Add(sqlPara);
            }
            if (RealName != null)
            {
                mySql.Append(" AND [Realname] like @Realname ");
                SqlParameter sqlPara = new SqlParameter("@Realname", SqlDbType.NVarChar, 32) { SqlValue = RealName };
                parameters.Add(sqlPara);
            }
            if (Gender != null)
            {
                mySql.Append(" AND [Gender] like @Gender ");
                SqlParameter sqlPara = new SqlParameter("@Gender", SqlDbType.NVarChar, 2) { SqlValue = Gender };
                parameters.Add(sqlPara);
            }
            if (IDCard != null)
            {
                mySql.Append(" AND [IDCard] like @IDCard ");
                SqlParameter sqlPara = new SqlParameter("@IDCard", SqlDbType.VarChar, 32) { SqlValue = IDCard };
                parameters.Add(sqlPara);
            }
            if (EquipName != null)
            {
                mySql.Append(" AND [EquipName] like @EquipName ");
                SqlParameter sqlPara = new SqlParameter("@EquipName", SqlDbType.NVarChar, 64) { SqlValue = EquipName };
                parameters.Add(sqlPara);
            }
            if (PeopleType != null)
            {
                mySql.Append(" AND [PeopleType] like @PeopleType ");
                SqlParameter sqlPara = new SqlParameter("@PeopleType", SqlDbType.NVarChar, 4) { SqlValue = PeopleType };
                parameters.Add(sqlPara);
            }
            if (CardType != null)
            {
                mySql.Append(" AND [CardType] like @CardType ");
                SqlParameter sqlPara = new SqlParameter("@CardType", SqlDbType.NVarChar, 16) { SqlValue = CardType };
                parameters.Add(sqlPara);
            }
            // Because DeleteSign is compared only when given, a null argument returns both deleted
            // and live rows.
            if (DeleteSign != null)
            {
                mySql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter sqlPara = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                parameters.Add(sqlPara);
            }
            if (Creator != null)
            {
                mySql.Append(" AND [Creator] like @Creator ");
                SqlParameter sqlPara = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                parameters.Add(sqlPara);
            }
            // Equality on a DateTime matches only rows stored at exactly that moment, not the
            // whole day.
            if (CreateTime != null)
            {
                mySql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter sqlPara = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                parameters.Add(sqlPara);
            }
            if (UpdateUser != null)
            {
                mySql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter sqlPara = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
                parameters.Add(sqlPara);
            }
            if (UpdateTime != null)
            {
                mySql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter sqlPara = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                parameters.Add(sqlPara);
            }
            // -1 works as a second "no filter" value beside null, so callers can pass -1 from a
            // list meaning all states. For example, AuditState 2 adds one condition and one
            // parameter, while -1 adds neither.
            if (AuditState != null && AuditState != -1)
            {
                mySql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter sqlPara = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState.Value };
                parameters.Add(sqlPara);
            }
            // Built after all filters so the array holds one entry per condition added; with
            // ApplyId and CardType "A%" given, the SQL gains two AND clauses and the array has two
            // parameters.
            var param = parameters.ToArray();
            // The paged SQL is produced from the builder, parameters and pageInfo, then run below
            // with the same parameter array, so placeholders in the returned text must still be
            // these names.
            var _sqlstr = DBConnection.GetSqlHelper(customerToken).DoPageInfo(mySql, param, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(_sqlstr, param, CommandType.Text);
            // Maps each returned row to a new T; an empty table gives an empty list.
            return TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser.DataTableToList<T>(dt);
        }
    }
}
