/*
 * Maps rows of the tdTraMS_JobApplication table to and from the JobApplication model through
 * parameterised SQL. Every call goes to the database helper that DBConnection.GetSqlHelper returns
 * for the given customer token. GetModelPara turns a model into the thirteen parameters shared by
 * the insert and update statements, so Add and Update bind identical names and NULL rules. Exists
 * and Delete key on ID alone. Search assembles a WHERE clause from whichever filters the caller
 * supplies, hands it to the helper for paging, and converts the resulting table into an array of
 * the requested model type.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// 数据访问类:JobApplication
    /// </summary>
    public class JobApplication:IJobApplication
    {

        #region 表达式
        /// <summary>
        /// 生成插入语句
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_JobApplication]([ID],[Company],[CompanyName],[ProjectType],[Remark],[AuditState],[Creator],[AddDate],[DelSign],[ExtendData],[Year],[ViewFormId],[EditFormId]) values (@ID,@Company,@CompanyName,@ProjectType,@Remark,@AuditState,@Creator,@AddDate,@DelSign,@ExtendData,@Year,@ViewFormId,@EditFormId)";
        /// <summary>
        /// 生成更新语句
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_JobApplication] set [Company]=@Company,[CompanyName]=@CompanyName,[ProjectType]=@ProjectType,[Remark]=@Remark,[AuditState]=@AuditState,[Creator]=@Creator,[AddDate]=@AddDate,[DelSign]=@DelSign,[ExtendData]=@ExtendData,[Year]=@Year,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId where [ID]=@ID";
      #endregion 

        #region 构造函数
        public JobApplication() { }
        #endregion

        #region 构造参数数组
        /// <summary>
        /// 构造model参数数组
        /// </summary>
        /// <param name="model">用于构造参数数组的实体</param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(Model.Requirement.JobApplication model)
        {
            // The assignments below address parameters by index, so they depend on this order;
            // adding or moving a parameter means renumbering every parameters[n] assignment, even
            // though the SQL itself binds by name.
            SqlParameter[] parameters = {
                   new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
                   new SqlParameter("@Company", SqlDbType.VarChar,32),
                   new SqlParameter("@CompanyName", SqlDbType.NVarChar,32),
                   new SqlParameter("@ProjectType", SqlDbType.NVarChar,32),
                   new SqlParameter("@Remark", SqlDbType.NVarChar,128),
                   new SqlParameter("@AuditState", SqlDbType.Int,4),
                   new SqlParameter("@Creator", SqlDbType.VarChar,32),
                   new SqlParameter("@AddDate", SqlDbType.DateTime),
                   new SqlParameter("@DelSign", SqlDbType.Int,4),
                   new SqlParameter("@ExtendData", SqlDbType.Xml),
                   new SqlParameter("@Year", SqlDbType.Int,4),
                   new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16),
                   new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16)};

            // ID is sent exactly as set on the model; insertsql writes it into the key column and
            // updatesql uses it only in the WHERE clause, so the caller must supply it in both
            // cases.
            parameters[0].Value =model.ID;
            // Company, CompanyName, DelSign, ViewFormId and EditFormId are passed unchanged; the
            // optional text, int and date fields and ExtendData turn into NULL when blank or
            // unset.
            parameters[1].Value =model.Company;
            parameters[2].Value =model.CompanyName;
            // A ProjectType of only spaces is stored as NULL, which is the same value Search
            // matches when IsSearchProjectType is set and ProjectType is blank.
            if (!string.IsNullOrWhiteSpace(model.ProjectType))
                parameters[3].Value =model.ProjectType;
            else
                parameters[3].Value = DBNull.Value;
            if (!string.IsNullOrWhiteSpace(model.Remark))
                parameters[4].Value =model.Remark;
            else
                parameters[4].Value = DBNull.Value;
            if (model.AuditState!=null)
                parameters[5].Value =model.AuditState;
            else
                parameters[5].Value = DBNull.Value;
            if (!string.IsNullOrWhiteSpace(model.Creator))
                parameters[6].Value =model.Creator;
            else
                parameters[6].Value = DBNull.Value;
            if (model.AddDate!=null)
                parameters[7].Value =model.AddDate;
            else
                parameters[7].Value = DBNull.Value;
            parameters[8].Value =model.DelSign;
            // The cast to object lets ?? combine the field with DBNull.Value; only null is
            // replaced here, so unlike the text fields above, an empty or blank ExtendData is
            // passed through unchanged.
            parameters[9].Value =(object)model.ExtendData ?? DBNull.Value;
            if (model.Year!=null)
                parameters[10].Value =model.Year;
            else
                parameters[10].Value = DBNull.Value;
            parameters[11].Value =model.ViewFormId;
            parameters[12].Value =model.EditFormId;

            return parameters;
        }

        #endregion

        #region 方法
        /// <summary>
        /// 是否存在该记录 
        /// </summary>
        public bool Exists(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            // count(1) yields one number for this key; the helper's Exists receives the query text
            // and the single @ID parameter and produces the bool returned here.
            strSql.Append("select count(1) from [tdTraMS_JobApplication]");
            strSql.Append(" where  [ID]=@ID ");

            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16));
            paras[paras.Count - 1].Value = ID;


            return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(), paras.ToArray());
        }

        /// <summary>
        /// 增加一条记录
        /// </summary>
        public bool Add(string customerToken, Model.Requirement.JobApplication model)
        {
            string sql = JobApplication.insertsql;
            // The result is true only when the insert reports at least one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }
        /// <summary>
        /// 更新一条记录
        /// </summary>
        public bool Update(string customerToken, Model.Requirement.JobApplication model)
        {
            // updatesql assigns every column except ID, so fields left unset on the model
            // overwrite stored values with NULL or their defaults; load the full record before
            // changing part of it. Returns false when no row has model.ID.
            string sql = JobApplication.updatesql;
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }
        /// <summary>
        /// 删除一条记录
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_JobApplication] ");
            strSql.Append(" where  [ID]=@ID ");

            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16));
            paras[paras.Count - 1].Value = ID;

            // Removes the row outright rather than setting DelSign; the result is false when no
            // row had this ID.
            return  DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), paras.ToArray(), System.Data.CommandType.Text) > 0;
        }

        
        /// <summary>
        /// Filters come in two styles. ID, Company, CompanyName, DelSign, ViewFormId and EditFormId
        /// apply only when given a value, so null or blank means no filter on that column. Each
        /// IsSearchX flag switches its field on: with a value it filters by that value, with null
        /// or blank it matches rows where the column is NULL, and with the flag off the value is
        /// ignored. For example, IsSearchAuditState=true with AuditState=null adds "[AuditState] is
        /// null", while IsSearchAuditState=false with AuditState=2 adds nothing. T must be the
        /// model or a subclass with a parameterless constructor.
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID, string Company, string CompanyName, bool IsSearchProjectType, string ProjectType, bool IsSearchRemark, string Remark, bool IsSearchAuditState, int? AuditState, bool IsSearchCreator, string Creator, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, bool IsSearchExtendData, string ExtendData, bool IsSearchYear, int? Year, Guid? ViewFormId, Guid? EditFormId, PageInfo pageInfo) where T : Model.Requirement.JobApplication, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            strSql.Append("select [ID],[Company],[CompanyName],[ProjectType],[Remark],[AuditState],[Creator],[AddDate],[DelSign],[ExtendData],[Year],[ViewFormId],[EditFormId] ");
            // "1=1" lets each later condition start with AND no matter which filters are present,
            // including when none are.
            strSql.Append("FROM tdTraMS_JobApplication where 1=1 ");
            if (ID.HasValue)
            {
                strSql.Append(" AND [ID] = @ID ");
                var p = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                p.Value = ID;
                paras.Add(p);
            }
            if (!string.IsNullOrWhiteSpace(Company))
            {
                // Matches the exact code or any code that starts with it followed by a colon:
                // Company "A01" matches "A01" and "A01:B", but not "A011".
                strSql.Append(" AND ([Company] like @Company+':%'  OR [Company]=@Company ) ");
                var p = new SqlParameter("@Company", SqlDbType.VarChar, 32);
                p.Value = Company;
                paras.Add(p);
            }
            if (!string.IsNullOrWhiteSpace(CompanyName))
            {
                // No wildcards are added, so the caller must put % or _ into CompanyName for a
                // partial match; without them this acts like equality under the column's
                // collation. The same holds for the other LIKE filters below.
                strSql.Append(" AND [CompanyName] like @CompanyName ");
                var p = new SqlParameter("@CompanyName", SqlDbType.NVarChar, 32);
                p.Value = CompanyName;
                paras.Add(p);
            }
            if (IsSearchProjectType)
            {
                if (string.IsNullOrWhiteSpace(ProjectType))
                {
                    strSql.Append(" AND [ProjectType] is null ");
                }
                else
                {
                    strSql.Append(" AND [ProjectType] like @ProjectType ");
                    var p = new SqlParameter("@ProjectType", SqlDbType.NVarChar, 32);
                    p.Value = ProjectType;
                    paras.Add(p);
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
                    var p = new SqlParameter("@Remark", SqlDbType.NVarChar, 128);
                    p.Value = Remark;
                    paras.Add(p);
                }
            }
            if (IsSearchAuditState)
            {
                if (AuditState.HasValue)
                {
                    strSql.Append(" AND [AuditState] = @AuditState ");
                    var p = new SqlParameter("@AuditState", SqlDbType.Int, 4);
                    p.Value = AuditState;
                    paras.Add(p);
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
                    var p = new SqlParameter("@Creator", SqlDbType.VarChar, 32);
                    p.Value = Creator;
                    paras.Add(p);
                }
            }
            if (IsSearchAddDate)
            {
                if (AddDate.HasValue)
                {
                    // AddDate is compared exactly, time of day included, so a value on the same
                    // day but with a different time does not match.
                    strSql.Append(" AND [AddDate] = @AddDate ");
                    var p = new SqlParameter("@AddDate", SqlDbType.DateTime);
                    p.Value = AddDate;
                    paras.Add(p);
                }
                else
                {
                    strSql.Append(" AND [AddDate] is null ");
                }
            }
            if (DelSign.HasValue)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                var p = new SqlParameter("@DelSign", SqlDbType.Int, 4);
                p.Value = DelSign;
                paras.Add(p);
            }
            if (IsSearchExtendData)
            {
                // Like the other flagged fields, a blank ExtendData matches NULL; xml cannot be
                // compared directly, so the column is compared as text.
                if (!string.IsNullOrWhiteSpace(ExtendData))
                {
                    strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                    var p = new SqlParameter("@ExtendData", SqlDbType.Xml, -1);
                    p.Value = ExtendData;
                    paras.Add(p);
                }
                else
                {
                    strSql.Append(" AND [ExtendData] is null ");
                }
            }
            if (IsSearchYear)
            {
                if (Year.HasValue)
                {
                    strSql.Append(" AND [Year] = @Year ");
                    var p = new SqlParameter("@Year", SqlDbType.Int, 4);
                    p.Value = Year;
                    paras.Add(p);
                }
                else
                {
                    strSql.Append(" AND [Year] is null ");
                }
            }
            if (ViewFormId.HasValue)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                var p = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16);
                p.Value = ViewFormId;
                paras.Add(p);
            }
            if (EditFormId.HasValue)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                var p = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16);
                p.Value = EditFormId;
                paras.Add(p);
            }

            // One parameter array serves both calls below, so every @name appended to strSql has
            // its parameter present in it.
            var objArray = paras.ToArray();

            // DoPageInfo receives the built query, its parameters and pageInfo and returns the SQL
            // text that is executed next; a helper is fetched from the token for each of the two
            // calls.
            string sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, objArray, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, objArray, System.Data.CommandType.Text);
            // The model's DataTableToArray turns the returned rows into T instances.
            return Model.Requirement.JobApplication.DataTableToArray<T>(dt);
        }

        #endregion
    }
}
