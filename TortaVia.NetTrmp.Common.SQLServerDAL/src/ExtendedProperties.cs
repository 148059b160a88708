/*
 * Stores and queries extended property definitions in the SQL Server table
 * tdcom_ExtendedProperties. Add and Update map a model object onto a fixed set of thirteen
 * parameters, turning null values into DBNull. Delete only flags rows, and Exists and the two
 * property-list queries skip flagged rows. Search builds a WHERE clause from per-column flags,
 * while GetAvailableProperties and GetManageableProperties filter by customer, text and category
 * and join People for the creator's display name. All SQL runs through the static SqlHelper, which
 * also applies paging and sorting from a PageInfo.
 */
using TortaVia.NetTrmp.Common.IDAL;
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.DBUtility;

namespace TortaVia.NetTrmp.Common.SQLServerDAL
{
    /// <summary>
    /// Implements IExtendedProperties without holding any state of its own, so each call builds its
    /// own command text and parameter array and one instance can be reused.
    /// </summary>
    public class ExtendedProperties : IExtendedProperties
    {
        public ExtendedProperties()
        { }
        /// <summary>
        /// Returns true only for a row that is not soft-deleted (DeleteSign=0), so an id whose row
        /// was removed through Delete counts as missing even though the row is still in the table.
        /// </summary>
        public bool Exists(Guid PropertyId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from tdcom_ExtendedProperties");
            strSql.Append(" where PropertyId=@PropertyId and DeleteSign=0");
            // The size 16 matches the byte length of a Guid.
            SqlParameter[] parameters = {
					new SqlParameter("@PropertyId", SqlDbType.UniqueIdentifier,16)			};
            parameters[0].Value = PropertyId;

            return SqlHelper.Exists(strSql.ToString(), parameters);
        }
        /// <summary>
        /// Inserts one row with every column taken from the model, including DeleteSign and both
        /// timestamps, so the caller must set CreateTime, UpdateTime and DeleteSign before calling.
        /// Returns true when the insert affected at least one row.
        /// </summary>
        public bool Add(TortaVia.NetTrmp.Common.Model.ExtendedProperties model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into tdcom_ExtendedProperties(");
            strSql.Append("PropertyId,PropertyName,RelatedResource,DeleteSign,Creator,CreateTime,UpdateTime,SignificanceLevel,OrderIndex,AllowMulti,IsMandatory,RelatedCustomers,CreateCustomer)");
            strSql.Append(" values (");
            strSql.Append("@PropertyId,@PropertyName,@RelatedResource,@DeleteSign,@Creator,@CreateTime,@UpdateTime,@SignificanceLevel,@OrderIndex,@AllowMulti,@IsMandatory,@RelatedCustomers,@CreateCustomer)");
            // The array order is significant: the value assignments below address the parameters
            // by index, so adding or reordering an entry means renumbering every parameters[n]
            // line.
            SqlParameter[] parameters = {
					new SqlParameter("@PropertyId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@PropertyName", SqlDbType.NVarChar,64),
					new SqlParameter("@RelatedResource", SqlDbType.VarChar,64),
					new SqlParameter("@DeleteSign", SqlDbType.Int,4),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@CreateTime", SqlDbType.DateTime),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					new SqlParameter("@SignificanceLevel", SqlDbType.Int,4),
					new SqlParameter("@OrderIndex", SqlDbType.Int,4),
					new SqlParameter("@AllowMulti", SqlDbType.Int,4),
					new SqlParameter("@IsMandatory", SqlDbType.Int,4),
					new SqlParameter("@RelatedCustomers", SqlDbType.VarChar,256),
					new SqlParameter("@CreateCustomer", SqlDbType.Int)};
            // PropertyId is the key the caller supplies, and Update, Delete and Exists later look
            // rows up by it.
            parameters[0].Value = model.PropertyId;
            if (model.PropertyName == null)
                parameters[1].Value = DBNull.Value;
            else
                parameters[1].Value = model.PropertyName;
            // A null RelatedResource is stored as NULL, like the other strings.
            parameters[2].Value = (object)model.RelatedResource ?? DBNull.Value;
            // DeleteSign, CreateTime, UpdateTime and CreateCustomer are assigned without a null
            // check, unlike the nullable columns handled around them.
            parameters[3].Value = model.DeleteSign;
            if (model.Creator == null)
                parameters[4].Value = DBNull.Value;
            else
                parameters[4].Value = model.Creator;
            parameters[5].Value = model.CreateTime;
            parameters[6].Value = model.UpdateTime;
            // SignificanceLevel, OrderIndex, AllowMulti and IsMandatory are each sent as DBNull
            // when the model value is null, which leaves the column NULL.
            if (model.SignificanceLevel == null)
                parameters[7].Value = DBNull.Value;
            else
                parameters[7].Value = model.SignificanceLevel;
            if (model.OrderIndex == null)
                parameters[8].Value = DBNull.Value;
            else
                parameters[8].Value = model.OrderIndex;
            if (model.AllowMulti == null)
                parameters[9].Value = DBNull.Value;
            else
                parameters[9].Value = model.AllowMulti;
            if (model.IsMandatory == null)
                parameters[10].Value = DBNull.Value;
            else
                parameters[10].Value = model.IsMandatory;
            // Unlike the other strings, RelatedCustomers is also stored as NULL when it is empty
            // or only whitespace, so "" and "   " never reach the table.
            if (string.IsNullOrWhiteSpace(model.RelatedCustomers))
                parameters[11].Value = DBNull.Value;
            else
                parameters[11].Value = model.RelatedCustomers;
            parameters[12].Value = model.CreateCustomer;
            // A duplicate key or a value longer than its declared parameter size surfaces as the
            // exception from the database call rather than as a false result.
            return SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters) > 0;
        }
        /// <summary>
        /// Overwrites every column of the row with this PropertyId, including Creator, CreateTime
        /// and CreateCustomer, so the model must carry the stored values for columns that should
        /// stay unchanged.
        /// </summary>
        public bool Update(TortaVia.NetTrmp.Common.Model.ExtendedProperties model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update tdcom_ExtendedProperties set ");
            strSql.Append("PropertyName=@PropertyName,");
            strSql.Append("RelatedResource=@RelatedResource,");
            strSql.Append("DeleteSign=@DeleteSign,");
            strSql.Append("Creator=@Creator,");
            strSql.Append("CreateTime=@CreateTime,");
            strSql.Append("UpdateTime=@UpdateTime,");
            strSql.Append("SignificanceLevel=@SignificanceLevel,");
            strSql.Append("OrderIndex=@OrderIndex,");
            strSql.Append("AllowMulti=@AllowMulti,");
            strSql.Append("RelatedCustomers=@RelatedCustomers,");
            strSql.Append("CreateCustomer=@CreateCustomer,");
            strSql.Append("IsMandatory=@IsMandatory");
            // The WHERE clause does not test DeleteSign, so a soft-deleted row can be updated too,
            // and passing DeleteSign 0 in the model brings it back.
            strSql.Append(" where PropertyId=@PropertyId ");
            SqlParameter[] parameters = {
					new SqlParameter("@PropertyId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@PropertyName", SqlDbType.NVarChar,64),
					new SqlParameter("@RelatedResource", SqlDbType.VarChar,64),
					new SqlParameter("@DeleteSign", SqlDbType.Int,4),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@CreateTime", SqlDbType.DateTime),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					new SqlParameter("@SignificanceLevel", SqlDbType.Int,4),
					new SqlParameter("@OrderIndex", SqlDbType.Int,4),
					new SqlParameter("@AllowMulti", SqlDbType.Int,4),
					new SqlParameter("@IsMandatory", SqlDbType.Int,4),
					new SqlParameter("@RelatedCustomers", SqlDbType.VarChar,256),
					new SqlParameter("@CreateCustomer", SqlDbType.Int)};
            // Null handling matches Add, so the same model converts to identical parameter values
            // in both methods.
            parameters[0].Value = model.PropertyId;
            if (model.PropertyName == null)
                parameters[1].Value = DBNull.Value;
            else
                parameters[1].Value = model.PropertyName;
            parameters[2].Value = (object)model.RelatedResource ?? DBNull.Value;
            parameters[3].Value = model.DeleteSign;
            if (model.Creator == null)
                parameters[4].Value = DBNull.Value;
            else
                parameters[4].Value = model.Creator;
            parameters[5].Value = model.CreateTime;
            parameters[6].Value = model.UpdateTime;
            if (model.SignificanceLevel == null)
                parameters[7].Value = DBNull.Value;
            else
                parameters[7].Value = model.SignificanceLevel;
            if (model.OrderIndex == null)
                parameters[8].Value = DBNull.Value;
            else
                parameters[8].Value = model.OrderIndex;
            if (model.AllowMulti == null)
                parameters[9].Value = DBNull.Value;
            else
                parameters[9].Value = model.AllowMulti;
            if (model.IsMandatory == null)
                parameters[10].Value = DBNull.Value;
            else
                parameters[10].Value = model.IsMandatory;
            // Whitespace-only RelatedCustomers becomes NULL here as in Add, so later CHARINDEX
            // matches on this column cannot find the row.
            if (string.IsNullOrWhiteSpace(model.RelatedCustomers))
                parameters[11].Value = DBNull.Value;
            else
                parameters[11].Value = model.RelatedCustomers;
            parameters[12].Value = model.CreateCustomer;
            // Returns false when no row has this PropertyId.
            return SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters) > 0;
        }
        /// <summary>
        /// Soft delete: the row stays in the table with DeleteSign=1, which hides it from Exists
        /// and from the two property-list queries while Search can still return it.
        /// </summary>
        public bool Delete(Guid PropertyId)
        {
            StringBuilder strSql = new StringBuilder();
            // UpdateTime is taken from the database server clock through getdate(), not from the
            // application.
            strSql.Append("update tdcom_ExtendedProperties set DeleteSign=1,[UpdateTime]=getdate()  ");
            strSql.Append(" where PropertyId=@PropertyId ");

            SqlParameter[] parameters = {
					new SqlParameter("@PropertyId", SqlDbType.UniqueIdentifier,16)			};
            parameters[0].Value = PropertyId;


            // The statement does not require DeleteSign=0, so deleting an already deleted id still
            // reports true as long as the row exists.
            return SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters) > 0;
        }
        /// <summary>
        /// Each IsSearchX flag decides whether its column is filtered at all. When the flag is set
        /// and the value is null, or blank for strings, the filter becomes "column is null" rather
        /// than being skipped. PropertyId is the one filter without a flag and is applied whenever
        /// it is non-null.
        /// </summary>
        public DataTable Search(Guid? PropertyId, bool IsSearchPropertyName, string PropertyName, bool IsSearchRelatedResource, string RelatedResource,
            bool IsSearchDeleteSign, int? DeleteSign, bool IsSearchCreator, string Creator, bool IsSearchCreateTime, DateTime? CreateTime, bool IsSearchUpdateTime, DateTime? UpdateTime,
            bool IsSearchSignificanceLevel, int? SignificanceLevel, bool IsSearchOrderIndex, int? OrderIndex, bool IsSearchAllowMulti, int? AllowMulti, bool IsSearchIsMandatory, int? IsMandatory,
            bool IsSearchRelatedCustomer, int RelatedCustomer, bool IsSearchCreateCustomer, int? CreateCustomer, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select PropertyId,PropertyName,RelatedResource,DeleteSign,Creator,CreateTime,UpdateTime,SignificanceLevel,OrderIndex,AllowMulti,IsMandatory,RelatedCustomers,CreateCustomer ");
            strSql.Append(" FROM tdcom_ExtendedProperties ");
            // The constant "1=1" lets every later condition be appended uniformly with "and"
            // whether or not any filter comes before it.
            strSql.Append(" where 1=1 ");

            // All thirteen parameters are always sent, and the ones whose condition is not
            // appended get DBNull, so the array shape stays fixed for the paging helpers.
            SqlParameter[] parameters = {
					new SqlParameter("@PropertyId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@PropertyName", SqlDbType.NVarChar,64),
					new SqlParameter("@RelatedResource", SqlDbType.VarChar,64),
					new SqlParameter("@DeleteSign", SqlDbType.Int,4),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@CreateTime", SqlDbType.DateTime),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					new SqlParameter("@SignificanceLevel", SqlDbType.Int,4),
					new SqlParameter("@OrderIndex", SqlDbType.Int,4),
					new SqlParameter("@AllowMulti", SqlDbType.Int,4),
					new SqlParameter("@IsMandatory", SqlDbType.Int,4),
                    new SqlParameter("@RelatedCustomer", SqlDbType.Int),
					new SqlParameter("@CreateCustomer", SqlDbType.Int)			};
            if (PropertyId != null)
            {
                strSql.Append(" and PropertyId=@PropertyId ");
                parameters[0].Value = PropertyId.Value;
            }
            else
            {
                parameters[0].Value = DBNull.Value;
            }
            if (IsSearchPropertyName)
            {
                if (string.IsNullOrWhiteSpace(PropertyName))
                {
                    strSql.Append(" and PropertyName is null ");
                    parameters[1].Value = DBNull.Value;
                }
                else
                {
                    // LIKE is used with the value unchanged and no wildcards added, so a caller
                    // wanting a partial match must include % itself, while a plain value behaves
                    // like equality.
                    strSql.Append(" and PropertyName like @PropertyName ");
                    parameters[1].Value = PropertyName;
                }
            }
            else
            {
                parameters[1].Value = DBNull.Value;
            }
            if (IsSearchRelatedResource)
            {
                if (string.IsNullOrWhiteSpace(RelatedResource))
                {
                    strSql.Append(" and RelatedResource is null ");
                    parameters[2].Value = DBNull.Value;
                }
                else
                {
                    // Matches a pipe-delimited list. For example, a RelatedResource of "|3|7|"
                    // with the value "7" searches for "|7|" and matches, but the value "1" does
                    // not match inside "|11|".
                    strSql.Append("and CHARINDEX('|'+@RelatedResource+'|', RelatedResource, 1) > 0 ");
                    parameters[2].Value = RelatedResource;
                }
            }
            else
            {
                parameters[2].Value = DBNull.Value;
            }
            if (IsSearchDeleteSign)
            {
                if (DeleteSign != null)
                {
                    strSql.Append(" and DeleteSign=@DeleteSign ");
                    parameters[3].Value = DeleteSign.Value;
                }
                else
                {
                    strSql.Append(" and DeleteSign is null ");
                    parameters[3].Value = DBNull.Value;
                }
            }
            else
            {
                parameters[3].Value = DBNull.Value;
            }
            if (IsSearchCreator)
            {
                if (string.IsNullOrWhiteSpace(Creator))
                {
                    strSql.Append(" and Creator is null ");
                    parameters[4].Value = DBNull.Value;
                }
                else
                {
                    // As with PropertyName, the caller supplies any LIKE wildcards for Creator.
                    strSql.Append(" and Creator like @Creator ");
                    parameters[4].Value = Creator;
                }
            }
            else
            {
                parameters[4].Value = DBNull.Value;
            }
            if (IsSearchCreateTime)
            {
                if (CreateTime != null)
                {
                    // Exact DateTime equality, so only a timestamp identical to the stored value
                    // matches.
                    strSql.Append(" and CreateTime=@CreateTime ");
                    parameters[5].Value = CreateTime.Value;
                }
                else
                {
                    strSql.Append(" and CreateTime is null ");
                    parameters[5].Value = DBNull.Value;
                }
            }
            else
            {
                parameters[5].Value = DBNull.Value;
            }
            if (IsSearchUpdateTime)
            {
                if (UpdateTime != null)
                {
                    strSql.Append(" and UpdateTime=@UpdateTime ");
                    parameters[6].Value = UpdateTime.Value;
                }
                else
                {
                    strSql.Append(" and UpdateTime is null ");
                    parameters[6].Value = DBNull.Value;
                }
            }
            else
            {
                parameters[6].Value = DBNull.Value;
            }
            if (IsSearchSignificanceLevel)
            {
                if (SignificanceLevel != null)
                {
                    strSql.Append(" and SignificanceLevel=@SignificanceLevel ");
                    parameters[7].Value = SignificanceLevel.Value;
                }
                else
                {
                    strSql.Append(" and SignificanceLevel is null ");
                    parameters[7].Value = DBNull.Value;
                }
            }
            else
            {
                parameters[7].Value = DBNull.Value;
            }
            if (IsSearchOrderIndex)
            {
                if (OrderIndex != null)
                {
                    strSql.Append(" and OrderIndex=@OrderIndex ");
                    parameters[8].Value = OrderIndex.Value;
                }
                else
                {
                    strSql.Append(" and OrderIndex is null ");
                    parameters[8].Value = DBNull.Value;
                }
            }
            else
            {
                parameters[8].Value = DBNull.Value;
            }
            if (IsSearchAllowMulti)
            {
                if (AllowMulti != null)
                {
                    strSql.Append(" and AllowMulti=@AllowMulti ");
                    parameters[9].Value = AllowMulti.Value;
                }
                else
                {
                    strSql.Append(" and AllowMulti is null ");
                    parameters[9].Value = DBNull.Value;
                }
            }
            else
            {
                parameters[9].Value = DBNull.Value;
            }
            if (IsSearchIsMandatory)
            {
                if (IsMandatory != null)
                {
                    strSql.Append(" and IsMandatory=@IsMandatory ");
                    parameters[10].Value = IsMandatory.Value;
                }
                else
                {
                    strSql.Append(" and IsMandatory is null ");
                    parameters[10].Value = DBNull.Value;
                }
            }
            else
            {
                parameters[10].Value = DBNull.Value;
            }
            // RelatedCustomer is a non-nullable int, so this filter has no "is null" branch and is
            // applied with whatever number is passed once the flag is set.
            if (IsSearchRelatedCustomer)
            {
                // The id is cast to text and wrapped in pipes. For 42 the pattern is "|42|", which
                // matches "|5|42|" but not "|142|". A NULL RelatedCustomers makes CHARINDEX return
                // NULL, so that row is excluded.
                strSql.Append(" and CHARINDEX('|' + CAST(@RelatedCustomer AS varchar(16)) + '|', RelatedCustomers) > 0");
                parameters[11].Value = RelatedCustomer;
            }
            else
            {
                parameters[11].Value = DBNull.Value;
            }
            if (IsSearchCreateCustomer)
            {
                if (CreateCustomer != null)
                {
                    strSql.Append(" and CreateCustomer=@CreateCustomer ");
                    parameters[12].Value = CreateCustomer.Value;
                }
                else
                {
                    strSql.Append(" and CreateCustomer is null ");
                    parameters[12].Value = DBNull.Value;
                }
            }
            else
            {
                parameters[12].Value = DBNull.Value;
            }

            // cmdText holds the plain filtered query before paging or sorting rewrites it.
            var cmdText = strSql.ToString();
            if (pageInfo != null)
            {
                if (pageInfo.IsPage)
                {
                    // The row count is computed from the unpaged filtered text before
                    // PreparePageCommand replaces cmdText, so the total reflects every match and
                    // not just one page.
                    SqlHelper.GetCountInfo(strSql.ToString(), pageInfo, parameters);
                    cmdText = SqlHelper.PreparePageCommand(cmdText, pageInfo,  parameters);
                }
                else
                {
                    // Without paging, only the sort order from pageInfo is added, and a null
                    // pageInfo returns the rows in whatever order the server produces.
                    cmdText = SqlHelper.AppendSortString(cmdText, pageInfo);
                }
            }

            return SqlHelper.ExecuteDataTable(cmdText, parameters);
        }

        /// <summary>
        /// Lists the non-deleted properties a customer may use: those it created, those whose
        /// RelatedCustomers is exactly "-1", or those whose pipe-delimited RelatedCustomers list
        /// contains its id. Name filters are contains-matches and category is a pipe-delimited
        /// match on RelatedResource.
        /// </summary>
        public DataTable GetAvailableProperties(int customerId, string propertyName, string creatorId, string creatorName, int category, PageInfo pageInfo)
        {
            var commandText = new StringBuilder();
            commandText.Append(@"
select 
    PropertyId,
    PropertyName,
    RelatedResource,
    DeleteSign,
    Creator,
    CreateTime,
    UpdateTime,
    SignificanceLevel,
    OrderIndex,
    AllowMulti,
    IsMandatory,
    RelatedCustomers,
    CreateCustomer,
    People.[Name] as 'CreatorName'
FROM tdcom_ExtendedProperties left join People on tdcom_ExtendedProperties.Creator = People.[Username]
where DeleteSign=0");
            // customerId is an int formatted straight into the text. For 8 the clause tests
            // CreateCustomer=8, RelatedCustomers='-1', or a RelatedCustomers containing "|8|". The
            // "-1" test compares the whole column, so a list such as "|-1|3|" does not pass
            // through that branch.
            commandText.AppendFormat(" and (tdcom_ExtendedProperties.CreateCustomer={0} or tdcom_ExtendedProperties.RelatedCustomers='-1' or CHARINDEX('|{0}|', tdcom_ExtendedProperties.RelatedCustomers) > 0)", customerId);
            var parameters = new List<SqlParameter>();
            // Null or empty text skips the filter. Otherwise the value is wrapped in % on both
            // sides, so "size" also matches "Shoe size".
            if (!string.IsNullOrEmpty(propertyName))
            {
                commandText.Append(" and tdcom_ExtendedProperties.[PropertyName] like @propertyName ");
                parameters.Add(new SqlParameter() { ParameterName = "@propertyName", SqlDbType = SqlDbType.NVarChar, SqlValue = $"%{propertyName}%" });
            }
            if (!string.IsNullOrEmpty(creatorId))
            {
                commandText.Append(" and tdcom_ExtendedProperties.Creator = @creatorId ");
                parameters.Add(new SqlParameter() { ParameterName = "@creatorId", SqlDbType = SqlDbType.NVarChar, SqlValue = creatorId });
            }
            // This filters on the joined People.Name, so once a creatorName is given, rows whose
            // creator has no People entry drop out because their Name is NULL.
            if (!string.IsNullOrEmpty(creatorName))
            {
                commandText.Append(" and People.Name like @creatorName ");
                parameters.Add(new SqlParameter() { ParameterName = "@creatorName", SqlDbType = SqlDbType.NVarChar, SqlValue = $"%{creatorName}%" });
            }
            // A category of zero or less applies no category filter. A positive value, for example
            // 5, requires "|5|" to appear in RelatedResource.
            if (category > 0)
            {
                commandText.AppendFormat(" and CHARINDEX('|{0}|', RelatedResource, 1) > 0 ", category);
            }
            // DoPageInfo receives the query and its parameters and returns the text that is
            // executed, and the same parameters go to the final call so every placeholder it
            // contains has a value.
            var str = SqlHelper.DoPageInfo(commandText, parameters.ToArray(), pageInfo);
            return SqlHelper.ExecuteDataTable(str, parameters.ToArray());
        }

        /// <summary>
        /// Has the same shape as GetAvailableProperties but limits the list to properties the
        /// customer itself created, ignoring RelatedCustomers sharing.
        /// </summary>
        public DataTable GetManageableProperties(int customerId, string propertyName, string creatorId, string creatorName, int category, PageInfo pageInfo)
        {
            var commandText = new StringBuilder();
            commandText.Append(@"
select 
    PropertyId,
    PropertyName,
    RelatedResource,
    DeleteSign,
    Creator,
    CreateTime,
    UpdateTime,
    SignificanceLevel,
    OrderIndex,
    AllowMulti,
    IsMandatory,
    RelatedCustomers,
    CreateCustomer,
    People.[Name] as 'CreatorName'
FROM tdcom_ExtendedProperties left join People on tdcom_ExtendedProperties.Creator = People.[Username]
where DeleteSign=0");
            // A negative customerId leaves out the customer condition entirely, so -1 lists every
            // non-deleted property from all customers. Zero is treated as a real id and filters on
            // CreateCustomer=0.
            if (customerId >= 0)
                commandText.AppendFormat(" and (tdcom_ExtendedProperties.CreateCustomer={0})", customerId);
            var parameters = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(propertyName))
            {
                commandText.Append(" and tdcom_ExtendedProperties.[PropertyName] like @propertyName ");
                parameters.Add(new SqlParameter() { ParameterName = "@propertyName", SqlDbType = SqlDbType.NVarChar, SqlValue = $"%{propertyName}%" });
            }
            if (!string.IsNullOrEmpty(creatorId))
            {
                commandText.Append(" and tdcom_ExtendedProperties.Creator = @creatorId ");
                parameters.Add(new SqlParameter() { ParameterName = "@creatorId", SqlDbType = SqlDbType.NVarChar, SqlValue = creatorId });
            }
            if (!string.IsNullOrEmpty(creatorName))
            {
                commandText.Append(" and People.Name like @creatorName ");
                parameters.Add(new SqlParameter() { ParameterName = "@creatorName", SqlDbType = SqlDbType.NVarChar, SqlValue = $"%{creatorName}%" });
            }
            // The category filter works as in GetAvailableProperties, where only positive values
            // restrict RelatedResource.
            if (category > 0)
            {
                commandText.AppendFormat(" and CHARINDEX('|{0}|', RelatedResource, 1) > 0 ", category);
            }
            // Paging and execution follow GetAvailableProperties, with the same parameter list
            // passed to both DoPageInfo and ExecuteDataTable.
            var str = SqlHelper.DoPageInfo(commandText, parameters.ToArray(), pageInfo);
            return SqlHelper.ExecuteDataTable(str, parameters.ToArray());
        }
    }
}
