/*
 * Stores links between a resource, identified by category and id, and extended property contexts
 * in tdcom_ResourcePropertyContextRelation, using SqlHelper with parameterised SQL. Exists, Add,
 * Update and Delete act on one row by RelationId. Search builds a filter over rows with
 * DeleteSign=0, joins in the context name, and optionally counts and pages through pageInfo.
 * SaveRelation rewrites a resource's links in one batch: it soft-deletes them with DeleteSign=1
 * and then revives or inserts the ones passed in. GetRelatedContext reads back the live links for
 * one property and resource, with context and property details.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.IDAL;
using TortaVia.Utility.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.DBUtility;

namespace TortaVia.NetTrmp.Common.SQLServerDAL	
{
	/// <summary>
	/// 数据访问类:ResourcePropertyContextRelation
	/// </summary>
	public class ResourcePropertyContextRelation : IResourcePropertyContextRelation
	{
		public ResourcePropertyContextRelation()
		{}
		#region  BasicMethod


		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(Guid RelationId)
		{
			// Counts every row with this RelationId, whether soft-deleted or not, and the boolean
			// comes from SqlHelper.Exists.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from tdcom_ResourcePropertyContextRelation");
			strSql.Append(" where RelationId=@RelationId ");
			SqlParameter[] parameters = {
					new SqlParameter("@RelationId", SqlDbType.UniqueIdentifier,16)			};
			parameters[0].Value = RelationId;

			return SqlHelper.Exists(strSql.ToString(),parameters);
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(Model.ResourcePropertyContextRelation model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into tdcom_ResourcePropertyContextRelation(");
			strSql.Append("RelationId,ResourceCategory,ResourceId,PropertyContext,PropertyId,Creator,CreateTime,UpdateTime,DeleteSign)");
			strSql.Append(" values (");
			strSql.Append("@RelationId,@ResourceCategory,@ResourceId,@PropertyContext,@PropertyId,@Creator,@CreateTime,@UpdateTime,@DeleteSign)");
			SqlParameter[] parameters = {
					new SqlParameter("@RelationId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@ResourceCategory", SqlDbType.Int,4),
					new SqlParameter("@ResourceId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@PropertyContext", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@PropertyId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@CreateTime", SqlDbType.DateTime),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					new SqlParameter("@DeleteSign", SqlDbType.Int,4)};
			// RelationId is always sent as given. Each other column becomes SQL NULL when its
			// model value is null.
			parameters[0].Value = model.RelationId;
			if (model.ResourceCategory != null)
				parameters[1].Value = model.ResourceCategory;
			else
				parameters[1].Value = DBNull.Value;
			if (model.ResourceId != null)
				parameters[2].Value = model.ResourceId;
			else
				parameters[2].Value = DBNull.Value;
			if (model.PropertyContext != null)
				parameters[3].Value = model.PropertyContext;
			else
				parameters[3].Value = DBNull.Value;
			if (model.PropertyId != null)
				parameters[4].Value = model.PropertyId;
			else
				parameters[4].Value = DBNull.Value;
			if (model.Creator != null)
				parameters[5].Value = model.Creator;
			else
				parameters[5].Value = DBNull.Value;
			if (model.CreateTime != null)
				parameters[6].Value = model.CreateTime;
			else
				parameters[6].Value = DBNull.Value;
			if (model.UpdateTime != null)
				parameters[7].Value = model.UpdateTime;
			else
				parameters[7].Value = DBNull.Value;
			if (model.DeleteSign != null)
				parameters[8].Value = model.DeleteSign;
			else
				parameters[8].Value = DBNull.Value;

			// True when the insert affected a row. RelationId is not generated here, so the caller
			// must supply it.
			int result = SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters,CommandType.Text);
            return result > 0;
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(Model.ResourcePropertyContextRelation model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update tdcom_ResourcePropertyContextRelation set ");
			strSql.Append("ResourceCategory=@ResourceCategory,");
			strSql.Append("ResourceId=@ResourceId,");
			strSql.Append("PropertyContext=@PropertyContext,");
			strSql.Append("PropertyId=@PropertyId,");
			strSql.Append("Creator=@Creator,");
			strSql.Append("CreateTime=@CreateTime,");
			strSql.Append("UpdateTime=@UpdateTime,");
			strSql.Append("DeleteSign=@DeleteSign");
			// RelationId is the key and is not changed. All eight other columns are overwritten,
			// including Creator and CreateTime.
			strSql.Append(" where RelationId=@RelationId ");
			SqlParameter[] parameters = {
					new SqlParameter("@RelationId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@ResourceCategory", SqlDbType.Int,4),
					new SqlParameter("@ResourceId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@PropertyContext", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@PropertyId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@CreateTime", SqlDbType.DateTime),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					new SqlParameter("@DeleteSign", SqlDbType.Int,4)};
			parameters[0].Value = model.RelationId;
			if (model.ResourceCategory != null)
				parameters[1].Value = model.ResourceCategory;
			else
				parameters[1].Value = DBNull.Value;
			if (model.ResourceId != null)
				parameters[2].Value = model.ResourceId;
			else
				parameters[2].Value = DBNull.Value;
			if (model.PropertyContext != null)
				parameters[3].Value = model.PropertyContext;
			else
				parameters[3].Value = DBNull.Value;
			if (model.PropertyId != null)
				parameters[4].Value = model.PropertyId;
			else
				parameters[4].Value = DBNull.Value;
			if (model.Creator != null)
				parameters[5].Value = model.Creator;
			else
				parameters[5].Value = DBNull.Value;
			parameters[6].Value = model.CreateTime;
			parameters[7].Value = model.UpdateTime;
			if (model.DeleteSign != null)
				parameters[8].Value = model.DeleteSign;
			else
				parameters[8].Value = DBNull.Value;

			// False when no row has this RelationId.
			int result = SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters,CommandType.Text);
            return result > 0;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(Guid RelationId)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from tdcom_ResourcePropertyContextRelation ");
			// Removes the row outright, whereas SaveRelation only sets DeleteSign=1.
			strSql.Append(" where RelationId=@RelationId ");
			SqlParameter[] parameters = {
					new SqlParameter("@RelationId", SqlDbType.UniqueIdentifier,16)			};
			parameters[0].Value = RelationId;

			int result = SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters,CommandType.Text);
            return result > 0;
		}

		/// <summary>
		/// 搜索数据
		/// </summary>
		public DataTable Search(Guid? RelationId,bool IsSearchResourceCategory,int? ResourceCategory,bool IsSearchResourceId,Guid? ResourceId,bool IsSearchPropertyContext,Guid? PropertyContext,bool IsSearchPropertyId,Guid? PropertyId,bool IsSearchCreator,string Creator,bool IsSearchCreateTime,DateTime? CreateTime,bool IsSearchUpdateTime,DateTime? UpdateTime,bool IsSearchDeleteSign,int? DeleteSign,PageInfo pageInfo)
		{
			StringBuilder strSql=new StringBuilder();
            // The left join keeps relations whose PropertyContext has no matching context, giving
            // a null PropertyContextName. The base filter keeps only DeleteSign=0 rows before any
            // optional filter is added.
            strSql.Append(@"
select 
    tdcom_ResourcePropertyContextRelation.RelationId,
    tdcom_ResourcePropertyContextRelation.ResourceCategory,
    tdcom_ResourcePropertyContextRelation.ResourceId,
    tdcom_ResourcePropertyContextRelation.PropertyContext,

    tdcom_ResourcePropertyContextRelation.PropertyId,
    tdcom_ResourcePropertyContextRelation.Creator,
    tdcom_ResourcePropertyContextRelation.CreateTime,
    tdcom_ResourcePropertyContextRelation.UpdateTime,

    tdcom_ResourcePropertyContextRelation.DeleteSign,
    tdcom_ExtendedPropertyContext.[ContextName] as 'PropertyContextName'
FROM tdcom_ResourcePropertyContextRelation left join tdcom_ExtendedPropertyContext on tdcom_ResourcePropertyContextRelation.PropertyContext = tdcom_ExtendedPropertyContext.ContextId
where tdcom_ResourcePropertyContextRelation.DeleteSign=0 ");

			// Every parameter gets a value on every path, DBNull when its filter is off, so the
			// whole array can go to the count, paging and query calls.
			SqlParameter[] parameters = {
					new SqlParameter("@RelationId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@ResourceCategory", SqlDbType.Int,4),
					new SqlParameter("@ResourceId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@PropertyContext", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@PropertyId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@CreateTime", SqlDbType.DateTime),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					new SqlParameter("@DeleteSign", SqlDbType.Int,4)};
        	// RelationId has no IsSearch flag, so null simply means no filter on it.
        	if(RelationId!=null)
			{
				strSql.Append(" and tdcom_ResourcePropertyContextRelation.RelationId=@RelationId ");
				parameters[0].Value = RelationId.Value;
			}
			else
			{
				parameters[0].Value = DBNull.Value;
			}

			// Each IsSearch flag turns a filter on. With the flag on, a null value matches rows
			// where that column is null instead of dropping the filter; for example,
			// IsSearchResourceId true with ResourceId null adds 'ResourceId is null'.
			if (IsSearchResourceCategory) {
				if (ResourceCategory != null)
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.ResourceCategory=@ResourceCategory ");
					parameters[1].Value = ResourceCategory.Value;
				}
				else
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.ResourceCategory is null ");
					parameters[1].Value = DBNull.Value;
				}
			} else {
				parameters[1].Value = DBNull.Value;
			}

			if (IsSearchResourceId) {
				if (ResourceId != null)
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.ResourceId=@ResourceId ");
					parameters[2].Value = ResourceId.Value;
				}
				else
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.ResourceId is null ");
					parameters[2].Value = DBNull.Value;
				}
			} else {
				parameters[2].Value = DBNull.Value;
			}

			if (IsSearchPropertyContext) {
				if (PropertyContext != null)
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.PropertyContext=@PropertyContext ");
					parameters[3].Value = PropertyContext.Value;
				}
				else
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.PropertyContext is null ");
					parameters[3].Value = DBNull.Value;
				}
			} else {
				parameters[3].Value = DBNull.Value;
			}

			if (IsSearchPropertyId) {
				if (PropertyId != null)
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.PropertyId=@PropertyId ");
					parameters[4].Value = PropertyId.Value;
				}
				else
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.PropertyId is null ");
					parameters[4].Value = DBNull.Value;
				}
			} else {
				parameters[4].Value = DBNull.Value;
			}

        	// A blank or whitespace Creator counts as null here. A non-blank value goes to like
        	// unchanged, so it matches exactly unless it contains % or _.
        	if(IsSearchCreator)
			{
				if (string.IsNullOrWhiteSpace(Creator))
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.Creator is null ");
					parameters[5].Value = DBNull.Value;
				}
				else
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.Creator like @Creator ");
					parameters[5].Value = Creator;
				}
			}
			else
			{
				parameters[5].Value = DBNull.Value;
			}

			// Times are compared with equality, so a row matches only when the stored DateTime
			// equals the given value exactly.
			if (IsSearchCreateTime) {
				if (CreateTime != null)
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.CreateTime=@CreateTime ");
					parameters[6].Value = CreateTime.Value;
				}
				else
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.CreateTime is null ");
					parameters[6].Value = DBNull.Value;
				}
			} else {
				parameters[6].Value = DBNull.Value;
			}

			if (IsSearchUpdateTime) {
				if (UpdateTime != null)
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.UpdateTime=@UpdateTime ");
					parameters[7].Value = UpdateTime.Value;
				}
				else
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.UpdateTime is null ");
					parameters[7].Value = DBNull.Value;
				}
			} else {
				parameters[7].Value = DBNull.Value;
			}

			// The base query already requires DeleteSign=0. So DeleteSign 0 here changes nothing,
			// while any other value, or null, returns no rows.
			if (IsSearchDeleteSign) {
				if (DeleteSign != null)
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.DeleteSign=@DeleteSign ");
					parameters[8].Value = DeleteSign.Value;
				}
				else
				{
					strSql.Append(" and tdcom_ResourcePropertyContextRelation.DeleteSign is null ");
					parameters[8].Value = DBNull.Value;
				}
			} else {
				parameters[8].Value = DBNull.Value;
			}

			string finalSql=strSql.ToString();
			// With pageInfo null, the SQL runs unsorted and unpaged. When paging, the count is
			// taken on finalSql before PreparePageCommand replaces it with the paged form.
			if(pageInfo!=null)
			{
				if(pageInfo.IsPage)
				{
					SqlHelper.GetCountInfo(finalSql, pageInfo, parameters);
					finalSql=SqlHelper.PreparePageCommand(finalSql, pageInfo, parameters);
				}
				else
				{
					finalSql=SqlHelper.AppendSortString(finalSql, pageInfo);
				}

			}

			return SqlHelper.ExecuteDataTable(finalSql, parameters);

		}
        #endregion  BasicMethod

        /// <summary>
        /// Sets the links of one resource for the given properties. Each key is a PropertyId, and
        /// its list holds the PropertyContext ids that should be live afterwards.
        /// </summary>
        public void SaveRelation(Guid resourceId, int resourceCategory, Dictionary<Guid, List<Guid>> relatedPropertyContext, string userId)
        {
            // A null or empty dictionary returns before anything is sent, so no existing links are
            // touched.
            if (relatedPropertyContext == null || relatedPropertyContext.Count == 0)
            {
                return;
            }

            StringBuilder strSql = new StringBuilder();
            // First soft-deletes every link of this resource whose PropertyId is among the keys;
            // for example, keys A and B give PropertyId in('A','B'). A key with an empty list is
            // therefore left with no live links.
            strSql.AppendFormat(@"update [tdcom_ResourcePropertyContextRelation] set [DeleteSign]=1 where [ResourceCategory]=@ResourceCategory and [ResourceId]=@ResourceId and PropertyId in('{0}'); ", string.Join("','", relatedPropertyContext.Keys));
            foreach (KeyValuePair<Guid, List<Guid>> propertyContexts in relatedPropertyContext)
            {
                foreach (Guid contextId in propertyContexts.Value)
                {
                    // In each block, {0} is the PropertyId key and {1} the context id. A row for
                    // this resource and context, matched without regard to PropertyId, is revived
                    // with DeleteSign=0; otherwise a row is inserted with a fresh newid()
                    // RelationId. The insert does not set CreateTime, UpdateTime or DeleteSign.
                    // Because these blocks run after the soft delete above, every context passed
                    // in ends up live again.
                    strSql.AppendFormat(@"
if exists(
	select * from tdcom_ResourcePropertyContextRelation where ResourceCategory = @ResourceCategory and ResourceId = @ResourceId and PropertyContext = '{1}'
)
begin
	update tdcom_ResourcePropertyContextRelation set DeleteSign = 0  where ResourceCategory = @ResourceCategory and ResourceId = @ResourceId and PropertyContext = '{1}'
end
else
begin
	insert into tdcom_ResourcePropertyContextRelation([RelationId], [ResourceCategory], [ResourceId], [PropertyId], [PropertyContext], [Creator]) values
	(newid(), @ResourceCategory, @ResourceId, '{0}', '{1}', @Creator)
end; ", propertyContexts.Key, contextId);
                }
            }

            // The whole batch travels as one SQL string, with one parameter array shared by all
            // its statements.
            List<string> sqlList = new List<string>();
            List<SqlParameter[]> parameterList = new List<SqlParameter[]>();
            sqlList.Add(strSql.ToString());
            SqlParameter[] parameters = {
                new SqlParameter("@ResourceCategory", SqlDbType.Int),
                new SqlParameter("@ResourceId", SqlDbType.UniqueIdentifier),
                new SqlParameter("@Creator", SqlDbType.VarChar)
            };
            // The parameters carry no sizes, so SqlClient infers them from the values, including
            // the length of the Creator string.
            parameters[0].Value = resourceCategory;
            parameters[1].Value = resourceId;
            // A null userId is stored as an empty Creator rather than NULL.
            parameters[2].Value = userId ?? string.Empty;
            parameterList.Add(parameters);
            SqlHelper.ExeMulitSqlWithTrans(sqlList, parameterList);
        }

        public DataTable GetRelatedContext(Guid propertyId, Guid resourceId)
        {
            // Returns only live links (DeleteSign=0) for this property and resource. Left joins
            // add the context's name, ParentContext and QueryId and the property's name, giving
            // nulls where no match exists. The first two sort keys are the same on every row
            // because PropertyId is fixed by the filter, so rows come out ordered by ContextName.
            string strSql = @"
select 
	tdcom_ResourcePropertyContextRelation.RelationId,
	tdcom_ResourcePropertyContextRelation.ResourceCategory,
	tdcom_ResourcePropertyContextRelation.ResourceId,
	tdcom_ResourcePropertyContextRelation.PropertyContext,
	tdcom_ResourcePropertyContextRelation.PropertyId,
	tdcom_ResourcePropertyContextRelation.Creator,
	tdcom_ResourcePropertyContextRelation.CreateTime,
	tdcom_ResourcePropertyContextRelation.UpdateTime,
	tdcom_ResourcePropertyContextRelation.DeleteSign,
	tdcom_ExtendedPropertyContext.ContextName,
    tdcom_ExtendedPropertyContext.ParentContext,
    tdcom_ExtendedPropertyContext.QueryId,
	tdcom_ExtendedProperties.PropertyName
 FROM 
	tdcom_ResourcePropertyContextRelation 
	left join tdcom_ExtendedPropertyContext on PropertyContext = tdcom_ExtendedPropertyContext.ContextId
	left join tdcom_ExtendedProperties on tdcom_ResourcePropertyContextRelation.PropertyId = tdcom_ExtendedProperties.PropertyId
 where 
	tdcom_ResourcePropertyContextRelation.DeleteSign=0 and
	tdcom_ResourcePropertyContextRelation.PropertyId = @PropertyId and 
	tdcom_ResourcePropertyContextRelation.ResourceId = @ResourceId

order by tdcom_ResourcePropertyContextRelation.PropertyId asc, tdcom_ExtendedProperties.PropertyName asc, tdcom_ExtendedPropertyContext.ContextName asc
";
            SqlParameter[] parameters = {
                new SqlParameter("@PropertyId", SqlDbType.UniqueIdentifier),
                new SqlParameter("@ResourceId", SqlDbType.UniqueIdentifier)
            };
            // The two parameters follow the order in which the array declares them: PropertyId
            // first, then ResourceId.
            parameters[0].Value = propertyId;
            parameters[1].Value = resourceId;

            return SqlHelper.ExecuteDataTable(strSql, parameters);
        }
    }
}
