/*
 * Reads and writes rows of the tdTraMS_RequireSkillPeople table, each holding a SkillID, Type, Num
 * and OrderNum, with parameterised SQL run through the helper that DBConnection returns for the
 * customer token. Add and Update bind the same five-parameter array from GetModelPara, so both
 * statements depend on its names. Search adds an AND clause for each filter argument that is set
 * to a fixed select, has SqlHelper_Extend.DoPageInfo produce the final text from it and pageInfo,
 * and converts the returned table to model objects. GetWorkType lists the distinct Type values.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// Holds no instance state: the only fields are the two static SQL strings, and each call
    /// fetches its own helper from the customer token.
    /// </summary>
    public class RequireSkillPeople : IRequireSkillPeople
    {
        public RequireSkillPeople()
        {}

        #region  BasicMethod

        /// <summary>
        /// 执行添加sql
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_RequireSkillPeople]([ID],[SkillID],[Type],[Num],[OrderNum]) values (@ID,@SkillID,@Type,@Num,@OrderNum)";

        /// <param name="model">要转换的模型</param>
        /// <returns>得到参数数组</returns>
        public static SqlParameter[] GetModelPara(Model.Requirement.RequireSkillPeople model)
        {
            // Indexes below follow this order: 0 ID, 1 SkillID, 2 Type, 3 Num, 4 OrderNum.
            var sqlParams = new SqlParameter[]
            {
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
                new SqlParameter("@SkillID", SqlDbType.UniqueIdentifier, 16),
				new SqlParameter("@Type", SqlDbType.NVarChar,32),
				new SqlParameter("@Num", SqlDbType.Int,4),
                new SqlParameter("@OrderNum", SqlDbType.Int, 4)
            };
            sqlParams[0].Value = model.ID;
            sqlParams[1].Value = model.SkillID;
            // A null Type is passed as DBNull.
            sqlParams[2].Value = (object)model.Type ?? DBNull.Value;
            // Num and OrderNum are written unchanged, and the ?? above maps only null, so an empty
            // Type is stored as an empty string rather than NULL.
            sqlParams[3].Value = model.Num;
            sqlParams[4].Value = model.OrderNum;
            return sqlParams;
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid ID)
        {
            var strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_RequireSkillPeople]");
            strSql.Append(" where  [ID]=@ID ");
            // The list holds a single parameter, so Count - 1 is index 0.
            var sqlParams = new List<SqlParameter>() { new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16) };
            sqlParams[sqlParams.Count - 1].Value = ID;
            // The statement counts rows with this ID, and SqlHelper_Extend.Exists turns that count
            // into the result.
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), sqlParams.ToArray());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, Model.Requirement.RequireSkillPeople model)
        {
            // True when the insert affected a row; the ID is taken from the model, not generated
            // here.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, Model.Requirement.RequireSkillPeople model)
        {
            // Overwrites SkillID, Type, Num and OrderNum of the row whose ID matches the model;
            // false when no such row exists.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 执行更新条件sql
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_RequireSkillPeople] set [SkillID]=@SkillID,[Type]=@Type,[Num]=@Num, [OrderNum]=@OrderNum where [ID]=@ID";

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            var strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_RequireSkillPeople] ");
            strSql.Append(" where  [ID]=@ID ");
            var sqlParams = new List<SqlParameter>(){new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16)};
			sqlParams[sqlParams.Count-1].Value = ID;
            // False when no row with this ID was deleted.
            return (DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), sqlParams.ToArray(), CommandType.Text) > 0);
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID, Guid? SkillID, string Type, int? Num, int? OrderNum, PageInfo pageInfo) where T : Model.Requirement.RequireSkillPeople, new()
		{
			var strSql = new StringBuilder();
			var sqlParams = new List<SqlParameter>();

			// "where 1=1" lets each filter start with AND regardless of which earlier ones were
			// added.
			strSql.Append("select [ID],[SkillID],[Type],[Num],[OrderNum] FROM tdTraMS_RequireSkillPeople where 1=1 ");
			// There are no IsSearch flags here, so a null or blank argument always means no
			// condition, and passing all of them empty returns every row, subject only to
			// pageInfo.
			if (ID.HasValue)
            {
                strSql.Append(" AND [ID] = @ID ");
                var sqlParam = new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16); 
                sqlParam.Value = ID;
                sqlParams.Add(sqlParam);
            }

			if (SkillID.HasValue)
            {
                strSql.Append(" AND [SkillID] like @SkillID ");
                var sqlParam = new SqlParameter("@SkillID", SqlDbType.UniqueIdentifier,16); 
                sqlParam.Value = SkillID;
                sqlParams.Add(sqlParam);
            }

			// A blank Type adds no condition, and a given value goes to like as written, so only
			// caller-supplied wildcards widen the match.
			if (!string.IsNullOrWhiteSpace(Type)) 
			{
                strSql.Append(" AND [Type] like @Type ");
				var sqlParam = new SqlParameter("@Type", SqlDbType.NVarChar,32); 
                sqlParam.Value = Type;
                sqlParams.Add(sqlParam);
			}

			if (Num.HasValue)
            {
                strSql.Append(" AND [Num] like @Num ");
                var sqlParam = new SqlParameter("@Num", SqlDbType.Int,4); 
                sqlParam.Value = Num;
                sqlParams.Add(sqlParam);
            }
			if (OrderNum.HasValue)
            {
                strSql.Append(" AND [OrderNum] like @OrderNum ");
                var sqlParam = new SqlParameter("@OrderNum", SqlDbType.Int,4); 
                sqlParam.Value = OrderNum;
                sqlParams.Add(sqlParam);
            }
            var arrSqlParams = sqlParams.ToArray();
            // The query that runs is the text DoPageInfo returns from strSql and pageInfo, with
            // the same parameter array passed to both steps.
            var strOrder = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, arrSqlParams, pageInfo);
			var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strOrder, arrSqlParams, CommandType.Text);
			// T must derive from RequireSkillPeople and have a parameterless constructor, because
			// DataTableToArray<T> creates the results.
			return Model.Requirement.RequireSkillPeople.DataTableToArray<T>(dt);
		}
        /// <summary>
        /// 获取工种
        /// </summary>        
        public DataTable GetWorkType(string customerToken)
        {
            var strSql = new StringBuilder();
            // distinct gives each Type once, and rows whose Type is NULL, as written for a null
            // model Type, also appear as a single row.
            strSql.Append("select distinct Type  from [tdTraMS_RequireSkillPeople] ");
            var sqlParams = new List<SqlParameter>();
            // Returns the raw single-column DataTable rather than model objects; the empty list is
            // passed because the statement has no parameters.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParams, CommandType.Text);
        }
        #endregion  BasicMethod
    }
}
