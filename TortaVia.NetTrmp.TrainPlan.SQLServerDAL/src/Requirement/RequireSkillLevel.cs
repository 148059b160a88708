/*
 * Stores and queries skill level requirement rows in tdTraMS_RequireSkillLevel, on the SQL Server
 * database that a customer token picks for each call. Add and Update share one parameter builder
 * that fills the placeholders of two fixed statements and turns blank text and missing values into
 * DBNull for the optional columns. Exists and Delete work by ID alone. Search combines optional
 * filters; for several columns a flag switches between ignoring the column, matching a value and
 * matching NULL. It then runs a paged query and converts the rows to an array of the caller's
 * type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Requirement
{
    /// <summary>
    /// RequireSkillLevel的数据访问类。
    /// </summary>
    public class RequireSkillLevel : IRequireSkillLevel
    {
        /// <summary>
        /// The class holds no instance state, so each method gets its SQL helper from the customer
        /// token it is given.
        /// </summary>
        public RequireSkillLevel()
        {}

        #region Sql命令

        /// <summary>
        /// 新增数据的Sql命令。
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_RequireSkillLevel]([ID],[Company],[CompanyName],[WorkType],[Remark],[AuditState],[Creator],[AddDate],[DelSign],[Year],[ViewFormId],[EditFormId],[ExtendData]) values (@ID,@Company,@CompanyName,@WorkType,@Remark,@AuditState,@Creator,@AddDate,@DelSign,@Year,@ViewFormId,@EditFormId,@ExtendData)";

        /// <summary>
        /// 更新数据的Sql命令。
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_RequireSkillLevel] set [Company]=@Company,[CompanyName]=@CompanyName,[WorkType]=@WorkType,[Remark]=@Remark,[AuditState]=@AuditState,[Creator]=@Creator,[AddDate]=@AddDate,[DelSign]=@DelSign,[Year]=@Year,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData where [ID]=@ID";
        #endregion


        #region 数据库事务数据处理

        /// <summary>
        /// 根据实体类，创建SqlParameter数组。
        /// </summary>
        /// <param name="model">RequireSkillLevel对象。</param>
        /// <returns>操作数据库的SqlParameter数组。</returns>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSkillLevel model)
        {
            // Array positions matter here, because the assignments below fill parameters by index.
            // Adding or reordering an entry means shifting every index after it, while the
            // statements still bind the parameters by name.
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@Company", SqlDbType.VarChar,32),
					new SqlParameter("@CompanyName", SqlDbType.NVarChar,32),
					new SqlParameter("@WorkType", SqlDbType.NVarChar,32),
					new SqlParameter("@Remark", SqlDbType.NVarChar,128),
					new SqlParameter("@AuditState", SqlDbType.Int,4),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@AddDate", SqlDbType.DateTime),
					new SqlParameter("@DelSign", SqlDbType.Int,4),
					new SqlParameter("@ViewFormId",SqlDbType.UniqueIdentifier),
					new SqlParameter("@EditFormId",SqlDbType.UniqueIdentifier),
					new SqlParameter("@ExtendData",SqlDbType.Xml),
					new SqlParameter("@Year", SqlDbType.Int,4)
					};

            // ID, Company, CompanyName, DelSign, ViewFormId, EditFormId and Year are
            // assigned without a DBNull fallback, so callers must fill them as the columns
            // require.
            parameters[0].Value = model.ID;
            parameters[1].Value = model.Company;
            parameters[2].Value = model.CompanyName;

            // Blank or whitespace-only text is stored as NULL, not as an empty string; for
            // example, a WorkType of "  " becomes NULL. This matches Search, where a set flag with
            // a blank value looks for NULL.
            if (string.IsNullOrWhiteSpace(model.WorkType))
                parameters[3].Value = DBNull.Value;
            else
                parameters[3].Value = model.WorkType;

            if (string.IsNullOrWhiteSpace(model.Remark))
                parameters[4].Value = DBNull.Value;
            else
                parameters[4].Value = model.Remark;

            // A missing AuditState becomes NULL. With a value, it is boxed as the nullable's inner
            // int.
            if (!model.AuditState.HasValue)
                parameters[5].Value = DBNull.Value;
            else
                parameters[5].Value = model.AuditState;

            if (string.IsNullOrWhiteSpace(model.Creator))
                parameters[6].Value = DBNull.Value;
            else
                parameters[6].Value = model.Creator;

            // AddDate follows the same rule, so Search's NULL branch for AddDate finds rows that
            // were saved without one.
            if (!model.AddDate.HasValue)
                parameters[7].Value = DBNull.Value;
            else
                parameters[7].Value = model.AddDate;

            parameters[8].Value = model.DelSign;
            parameters[9].Value = model.ViewFormId;
            parameters[10].Value = model.EditFormId;
            // A non-null ExtendData is sent in an Xml parameter for an xml column, so its text has
            // to parse as XML.
            parameters[11].Value = (object)model.ExtendData ?? DBNull.Value;
            parameters[12].Value = model.Year;

            return parameters;
        }
        #endregion

        #region 数据库操作方法

        #region Exists 判断编号是否存在
        /// <summary>
        /// 判断编号是否存在。
        /// </summary>
        /// <param name="ID">数据库的唯一标识。</param>
        /// <returns>存在则返回true，不存在则返回false。</returns>
        public bool Exists(string customerToken,Guid ID)
        {
            // Counts the rows with the given ID. Turning that count into true or false is left to
            // the shared Exists helper.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_RequireSkillLevel]");
            strSql.Append(" where  [ID]=@ID ");
            List<SqlParameter> sp = new List<SqlParameter>();
            sp.Add(new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16));
            sp[sp.Count - 1].Value = ID;

            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), sp.ToArray());
        }
        #endregion

        #region Add 新增一条记录
        /// <summary>
        /// 新增一条记录。
        /// </summary>
        /// <param name="model">RequireSkillLevel对象。</param>
        /// <returns>有记录受影响则返回true。</returns>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSkillLevel model)
        {
	        // Returns true when the insert reports at least one affected row.
	        return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text)>0;
        }
        #endregion

        #region Update 更新一条记录
        /// <summary>
        /// 更新一条记录。
        /// </summary>
        /// <param name="model">RequireSkillLevel对象。</param>
        /// <returns>有记录受影响则返回true。</returns>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSkillLevel model)
        {
           // Every column except ID is overwritten, including Creator and AddDate, so blank values
           // in the model clear those columns to NULL. A false result means no row had model.ID.
           return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text)>0;
        }
        #endregion

        #region Delete 根据主键删除记录
        /// <summary>
        /// 根据主键删除记录。
        /// </summary>
        /// <param name="ID">数据库的唯一标识。</param>
        /// <returns>有记录受影响则返回true。</returns>
        public bool Delete(string customerToken, Guid ID)
        {
            // Removes the row with a DELETE rather than setting DelSign. A false result means no
            // row had that ID.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_RequireSkillLevel] ");
            strSql.Append(" where  [ID]=@ID ");
            List<SqlParameter> sp = new List<SqlParameter>();
            sp.Add(new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16));
            sp[sp.Count - 1].Value = ID;
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), sp.ToArray(), CommandType.Text)>0;
        }
        #endregion

        #region Search 按条件分页查询数据
        /// <summary>
        /// 按条件分页查询数据。
        /// </summary>
        /// <returns>RequireSkillLevel数组。</returns>
        public T[] Search<T>
            (
            string customerToken, 
            Guid? ID, 
            string Company,
            string CompanyName, 
            bool IsSearchWorkType,
            string WorkType, 
            bool IsSearchRemark, 
            string Remark, 
            bool IsSearchAuditState,
            int? AuditState, 
            bool IsSearchCreator, 
            string Creator, 
            bool IsSearchAddDate,
            DateTime? AddDate,
            int? DelSign,
            int? Year,
            Guid?    ViewFormId,
            Guid?            EditFormId,
            string                ExtendData,
            PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSkillLevel, new()
        {
            // Text filters use like with the caller's value as given, so any % wildcards must
            // already be in the argument. Company is the one filter that also matches values
            // starting with the company and a colon.
            StringBuilder strSql = new StringBuilder();
            var sp=new  List<SqlParameter>();
            strSql.Append("select * FROM tdTraMS_RequireSkillLevel where 1=1 ");

            
            // On a Guid?, a test against null is the same as HasValue, and the boxed Guid is what
            // goes into the parameter.
            if (ID != null)
            {
                strSql.Append(" AND [ID] = @ID ");
                SqlParameter parameter = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                parameter.Value = ID;
                sp.Add(parameter);
            }
            // A blank Company skips the filter. A value such as "A1" matches "A1" and "A1:B2" but
            // not "A10".
            if (!string.IsNullOrWhiteSpace(Company))
            {
                strSql.Append(@" AND ([Company] like @Company+':%'  OR [Company]=@Company )");
                SqlParameter parameter = new SqlParameter("@Company", SqlDbType.VarChar, 32);
                parameter.Value = Company;
                sp.Add(parameter);
            }
            if (!string.IsNullOrWhiteSpace(CompanyName))
            {
                strSql.Append(" AND [CompanyName] like @CompanyName ");
                SqlParameter parameter = new SqlParameter("@CompanyName", SqlDbType.NVarChar, 32);
                parameter.Value = CompanyName;
                sp.Add(parameter);
            }
            // Each IsSearch flag picks one of three cases. False ignores the column, true with a
            // value matches it, and true with a blank or missing value finds rows where the column
            // is NULL. For example, IsSearchWorkType true with WorkType "" adds [WorkType] is null
            // and no parameter.
            if (IsSearchWorkType)
            {
                if (string.IsNullOrWhiteSpace(WorkType))
                {
                    strSql.Append(" AND [WorkType] is null ");
                }
                else
                {
                    strSql.Append(" AND [WorkType] like @WorkType ");
                    var parameter = new SqlParameter("@WorkType", SqlDbType.NVarChar, 32);
                    parameter.Value = WorkType;
                    sp.Add(parameter);
                }
            }
            if (IsSearchRemark)
            {
                if (string.IsNullOrWhiteSpace(Remark))
                {
                    strSql.Append(" AND [Remark] is null ");
                }
                else
                {
                    strSql.Append(" AND [Remark] like @Remark ");
                    SqlParameter parameter = new SqlParameter("@Remark", SqlDbType.NVarChar, 128);
                    parameter.Value = Remark;
                    sp.Add(parameter);
                }
            }
            // AuditState checks HasValue rather than blankness, so a set flag with AuditState null
            // looks for NULL, and 0 is matched as an ordinary value.
            if (IsSearchAuditState)
            {
                if (AuditState.HasValue)
                {
                    strSql.Append(" AND [AuditState] = @AuditState ");
                    SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int, 4);
                    parameter.Value = AuditState;
                    sp.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [AuditState] is null ");
                }
            }
            if (IsSearchCreator)
            {
                if (string.IsNullOrWhiteSpace(Creator))
                {
                    strSql.Append(" AND [Creator] is null ");
                }
                else
                {
                    strSql.Append(" AND [Creator] like @Creator ");
                    SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32);
                    parameter.Value = Creator;
                    sp.Add(parameter);
                }
            }
            // AddDate equality needs the exact stored time, so a date with no time part only
            // matches rows saved at midnight.
            if (IsSearchAddDate)
            {
                if (AddDate.HasValue)
                {
                    strSql.Append(" AND [AddDate] = @AddDate ");
                    SqlParameter parameter = new SqlParameter("@AddDate", SqlDbType.DateTime);
                    parameter.Value = AddDate;
                    sp.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [AddDate] is null ");
                }
            }
            // DelSign, Year and the two form IDs have no flag. A null value just leaves the column
            // unfiltered, so these columns cannot be searched for NULL.
            if (DelSign.HasValue)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4);
                parameter.Value = DelSign;
                sp.Add(parameter);
            }
            if (Year.HasValue)
            {
                strSql.Append(" AND [Year] = @Year ");
                SqlParameter parameter = new SqlParameter("@Year", SqlDbType.Int, 4);
                parameter.Value = Year;
                sp.Add(parameter);
            }
            if (ViewFormId.HasValue)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter parameter = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16){SqlValue = ViewFormId.Value};
                sp.Add(parameter);
            }
            if (EditFormId.HasValue)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter parameter = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16){SqlValue = EditFormId.Value};
                sp.Add(parameter);
            }

            // Whitespace-only ExtendData counts as no filter, like the other text arguments that
            // have no flag.
            if (!string.IsNullOrWhiteSpace(ExtendData))
            {
                // Compares the whole Xml value as nvarchar(max) with equality, not with like, so a
                // partial fragment does not match.
                strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                // A size of -1 marks the parameter as having no fixed length, so a long XML value
                // is passed whole for the comparison.
                SqlParameter parameter = new SqlParameter("@ExtendData", SqlDbType.Xml, -1){SqlValue = ExtendData};
                sp.Add(parameter);
            }
            
            // The same array is passed to the paging helper and then again with the SQL text it
            // returns, so the paged text must keep these parameter names.
            var listPara = sp.ToArray();
            var paginfosql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, listPara, pageInfo);

            var searchDt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(paginfosql, listPara, CommandType.Text);
            // Unlike the job certificate search, this one returns an array built by the model's
            // static converter. T is the model or a subclass with a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSkillLevel.DataTableToArray<T>(searchDt);
        }
        #endregion


        #endregion
    }
}
