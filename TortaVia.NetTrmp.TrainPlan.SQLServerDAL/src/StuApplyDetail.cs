/*
 * Reads and writes rows of the tdTraMS_StuApplyDetail table in the customer database chosen by the
 * token passed to each method, via DBConnection.GetSqlHelper. GetModelPara binds a model's
 * thirteen fields to the named parameters shared by insertsql and updatesql, which Add and Update
 * execute. Exists and Delete work on a single row by ID. Search builds a filtered SELECT in which
 * Company is matched hierarchically, lets SqlHelper_Extend.DoPageInfo turn it into paged SQL, and
 * maps the resulting DataTable to model objects.
 */
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using StuApplyDetailModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.StuApplyDetail;
using TortaVia.NetTrmp.Common.Model;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// Stateless implementation of IStuApplyDetail; each call carries its own customer token, so
    /// instances are interchangeable.
    /// </summary>
    public class StuApplyDetail : IStuApplyDetail
    {
        public StuApplyDetail() { }

        #region SQL

        public static readonly string insertsql = "insert into [tdTraMS_StuApplyDetail]([ID],[Company],[CompanyName],[Username],[IDCard],[Name],[ApplyID],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[StuID]) values (@ID,@Company,@CompanyName,@Username,@IDCard,@Name,@ApplyID,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@StuID)";

        /// <summary>
        /// Updates every column except ID, StuID and Creator included, so Update needs a fully
        /// populated model; fields the model leaves empty are written as NULL or as passed, not
        /// kept.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_StuApplyDetail] set [Company]=@Company,[CompanyName]=@CompanyName,[Username]=@Username,[IDCard]=@IDCard,[Name]=@Name,[ApplyID]=@ApplyID,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign, [StuID]=@StuID where [ID]=@ID";

        #endregion

        #region 辅助方法

        /// <summary>
        /// Creates the thirteen parameters in a fixed order and fills them by index, so reordering
        /// the array would put values into the wrong parameters. ID, Username, ApplyID, Creator,
        /// AddTime, DelSign and StuID are copied unchanged. Company, CompanyName, IDCard, Name and
        /// UpdatePerson become DBNull.Value when null or blank, and UpdateTime does so when null.
        /// Example: a model with Company = "" is written with NULL in [Company].
        /// </summary>
        public static SqlParameter[] GetModelPara(StuApplyDetailModel model)
        {
            SqlParameter[] para ={
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
                new SqlParameter("@Company", SqlDbType.VarChar,32),
                new SqlParameter("@CompanyName", SqlDbType.NVarChar,64),
                new SqlParameter("@Username", SqlDbType.VarChar,32),
                new SqlParameter("@IDCard", SqlDbType.VarChar,32),
                new SqlParameter("@Name", SqlDbType.NVarChar,32),
                new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier,16),
                new SqlParameter("@Creator", SqlDbType.NVarChar,32),
                new SqlParameter("@AddTime", SqlDbType.DateTime),
                new SqlParameter("@UpdateTime", SqlDbType.DateTime),
                new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32),
                new SqlParameter("@DelSign", SqlDbType.Int,4),
                new SqlParameter("@StuID", SqlDbType.UniqueIdentifier,16)
            };
            para[0].Value = model.ID;
            if (string.IsNullOrWhiteSpace(model.Company))
                para[1].Value = DBNull.Value;
            else
                para[1].Value = model.Company;
            if (string.IsNullOrWhiteSpace(model.CompanyName))
                para[2].Value = DBNull.Value;
            else
                para[2].Value = model.CompanyName;
            // Username skips the blank-to-NULL mapping used for the neighbouring strings, so a
            // blank Username is not turned into NULL here.
            para[3].Value = model.Username;
            if (string.IsNullOrWhiteSpace(model.IDCard))
                para[4].Value = DBNull.Value;
            else
                para[4].Value = model.IDCard;
            if (string.IsNullOrWhiteSpace(model.Name))
                para[5].Value = DBNull.Value;
            else
                para[5].Value = model.Name;
            para[6].Value = model.ApplyID;
            para[7].Value = model.Creator;
            para[8].Value = model.AddTime;
            if (model.UpdateTime == null)
                para[9].Value = DBNull.Value;
            else
                para[9].Value = model.UpdateTime;
            if (string.IsNullOrWhiteSpace(model.UpdatePerson))
                para[10].Value = DBNull.Value;
            else
                para[10].Value = model.UpdatePerson;
            para[11].Value = model.DelSign;
            para[12].Value = model.StuID;
            return para;
        }

        #endregion

        #region 对外方法

        /// <summary>
        /// Counts rows with this ID and leaves the decision on that count to
        /// SqlHelper_Extend.Exists.
        /// </summary>
        public bool Exists(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_StuApplyDetail]");
            strSql.Append(" where  [ID]=@ID ");
            List<SqlParameter> listSqlParameter = new List<SqlParameter>();
            listSqlParameter.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16)); listSqlParameter[listSqlParameter.Count - 1].Value = ID;
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), listSqlParameter.ToArray());
        }

        /// <summary>
        /// Returns true when the insert affected a row; database errors are not caught, so they
        /// reach the caller.
        /// </summary>
        public bool Add(string customerToken, StuApplyDetailModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// Returns false when no row has model.ID, because nothing is updated; no row is inserted
        /// in that case.
        /// </summary>
        public bool Update(string customerToken, StuApplyDetailModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;

        }

        /// <summary>
        /// Removes the row outright without touching DelSign; returns true only when a row with
        /// that ID was deleted.
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_StuApplyDetail] ");
            strSql.Append(" where  [ID]=@ID ");
            List<SqlParameter> listSqlParameter = new List<SqlParameter>();
            listSqlParameter.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16)); listSqlParameter[listSqlParameter.Count - 1].Value = ID;
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), listSqlParameter.ToArray()) > 0;
        }

        /// <summary>
        /// Assembles the WHERE clause piece by piece after where 1=1, so each present filter simply
        /// appends AND. Arguments without a flag (ID, Username, ApplyID, Creator, AddTime, DelSign,
        /// StuID) filter only when non-null or non-blank. Flagged arguments filter only when their
        /// IsSearch flag is true; they then test IS NULL for a null or blank value and compare
        /// otherwise. Example: IsSearchName = true with Name = "" adds AND [Name] is null, while
        /// IsSearchName = false leaves Name out entirely.
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID, bool IsSearchCompany, string Company, bool IsSearchCompanyName, string CompanyName, string Username, bool IsSearchIDCard, string IDCard, bool IsSearchName, string Name, Guid? ApplyID, string Creator, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, Guid? StuID, PageInfo pageInfo) where T : StuApplyDetailModel, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listSqlParameter = new List<SqlParameter>();
            strSql.Append("select [ID],[Company],[CompanyName],[Username],[IDCard],[Name],[ApplyID],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[StuID]  FROM tdTraMS_StuApplyDetail where 1=1 ");
            if (ID != null)
            {
                strSql.Append(" AND [ID] = @ID ");
                SqlParameter sqlParameter = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16) { Value = ID }; listSqlParameter.Add(sqlParameter);
            }
            // The Company test is reversed: the argument is matched against each row's Company
            // followed by :%, so a row matches when its Company equals the argument or is a
            // leading colon-separated part of it. Example: Company = "A:B" matches rows whose
            // Company is A:B, or A since 'A:B' like 'A:%' holds, but not rows with A:B:C or B.
            if (IsSearchCompany == true)
            {
                if (string.IsNullOrWhiteSpace(Company))
                {
                    strSql.Append(" AND [Company] is null ");
                }
                else
                {
                    //子集团需要查询出该子集团及父级集团的上级项目 WHERE  '父集团:子集团'  like  '[CompanyToken]:%'
                    strSql.Append("  AND ( @Company like [Company]+':%'  OR [Company]=@Company ) ");
                    SqlParameter sqlParameter = new SqlParameter("@Company", SqlDbType.VarChar, 32) { Value = Company }; listSqlParameter.Add(sqlParameter);

                }
            }
            if (IsSearchCompanyName == true)
            {
                if (string.IsNullOrWhiteSpace(CompanyName))
                {
                    strSql.Append(" AND [CompanyName] is null ");
                }
                else
                {
                    strSql.Append(" AND [CompanyName] like @CompanyName ");
                    SqlParameter sqlParameter = new SqlParameter("@CompanyName", SqlDbType.NVarChar, 64) { Value = CompanyName }; listSqlParameter.Add(sqlParameter);

                }
            }
            // LIKE receives the value unchanged, so partial matches need wildcards from the
            // caller; otherwise it behaves as an exact match.
            if (!string.IsNullOrWhiteSpace(Username))
            {
                strSql.Append(" AND [Username] like @Username ");
                SqlParameter sqlParameter = new SqlParameter("@Username", SqlDbType.VarChar, 32) { Value = Username }; listSqlParameter.Add(sqlParameter);
            }
            if (IsSearchIDCard == true)
            {
                if (string.IsNullOrWhiteSpace(IDCard))
                {
                    strSql.Append(" AND [IDCard] is null ");
                }
                else
                {
                    strSql.Append(" AND [IDCard] like @IDCard ");
                    SqlParameter sqlParameter = new SqlParameter("@IDCard", SqlDbType.VarChar, 32) { Value = IDCard }; listSqlParameter.Add(sqlParameter);

                }
            }
            if (IsSearchName == true)
            {
                if (string.IsNullOrWhiteSpace(Name))
                {
                    strSql.Append(" AND [Name] is null ");
                }
                else
                {
                    strSql.Append(" AND [Name] like @Name ");
                    SqlParameter sqlParameter = new SqlParameter("@Name", SqlDbType.NVarChar, 32) { Value = Name }; listSqlParameter.Add(sqlParameter);

                }
            }
            if (ApplyID != null)
            {
                strSql.Append(" AND [ApplyID] = @ApplyID ");
                SqlParameter sqlParameter = new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier, 16) { Value = ApplyID }; listSqlParameter.Add(sqlParameter);
            }
            if (!string.IsNullOrWhiteSpace(Creator))
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter sqlParameter = new SqlParameter("@Creator", SqlDbType.NVarChar, 32) { Value = Creator }; listSqlParameter.Add(sqlParameter);
            }
            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter sqlParameter = new SqlParameter("@AddTime", SqlDbType.DateTime) { Value = AddTime }; listSqlParameter.Add(sqlParameter);
            }
            if (IsSearchUpdateTime == true)
            {
                if ((UpdateTime != null))
                {
                    strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter sqlParameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { Value = UpdateTime }; listSqlParameter.Add(sqlParameter);

                }
                else
                {
                    strSql.Append(" AND [UpdateTime] is null ");

                }
            }
            if (IsSearchUpdatePerson == true)
            {
                if (string.IsNullOrWhiteSpace(UpdatePerson))
                {
                    strSql.Append(" AND [UpdatePerson] is null ");
                }
                else
                {
                    strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                    SqlParameter sqlParameter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { Value = UpdatePerson }; listSqlParameter.Add(sqlParameter);

                }
            }
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter sqlParameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) { Value = DelSign }; listSqlParameter.Add(sqlParameter);
            }
            if (StuID != null)
            {
                strSql.Append(" AND [StuID] = @StuID ");
                SqlParameter sqlParameter = new SqlParameter("@StuID", SqlDbType.UniqueIdentifier, 16) { Value = StuID }; listSqlParameter.Add(sqlParameter);
            }
            // The same parameters are used both to build the paged SQL and to execute it, so the
            // text DoPageInfo returns runs with exactly the names added above.
            SqlParameter[] sqlParameters = listSqlParameter.ToArray();
            string sqlDoPageInfo = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, sqlParameters, pageInfo);
            // This second GetSqlHelper call returns the helper cached for the token, the same one
            // passed to DoPageInfo.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlDoPageInfo, sqlParameters);
            // Each row becomes a T, which the constraint requires to derive from
            // StuApplyDetailModel and to have a parameterless constructor.
            return StuApplyDetailModel.DataTableToArray<T>(dt);
        }

        #endregion
    }
}
