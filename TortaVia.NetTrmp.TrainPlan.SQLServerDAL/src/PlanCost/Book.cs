/*
 * Reads and writes rows of the tdTraMS_PlanCost_Book table. Every public method gets its helper
 * from DBConnection.GetSqlHelper(customerToken), so the token picks the helper that runs the
 * statement. Add, Update and AddList all take their parameters from GetModelPara, which pairs the
 * fixed insertsql and updatesql texts with one model. Search builds a filtered SELECT, passes it
 * through SqlHelper_Extend.DoPageInfo for paging, and maps the returned DataTable to typed models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost;
using BookModel = TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Book;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanCost
{
    /// <summary>
    /// 物料造价库——材料表数据访问类
    /// </summary>
    public class Book:IBook
    {
        public static readonly string insertsql = "insert into [tdTraMS_PlanCost_Book]([MaterialId],[Year],[ProjType],[ProjId],[Press],[Name],[Cost],[Number],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@MaterialId,@Year,@ProjType,@ProjId,@Press,@Name,@Cost,@Number,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";
        /// <summary>
        /// Matches on MaterialId and overwrites every other column, including Creator and
        /// CreateTime. An update therefore needs a fully populated model, or those fields are
        /// replaced with whatever the model holds.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_PlanCost_Book] set [Year]=@Year,[ProjType]=@ProjType,[ProjId]=@ProjId,[Press]=@Press,[Name]=@Name,[Cost]=@Cost,[Number]=@Number,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime WHERE [MaterialId]=@MaterialId";

        /// <summary>
        /// 获取SQL参数对象
        /// </summary>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(BookModel model)
		{
			// One array serves both insertsql and updatesql, since each uses all fourteen names.
			// Only UpdateUser and UpdateTime turn null into DBNull.Value, so a model that has
			// never been updated can still be inserted with those columns empty.
			SqlParameter[] prams = 
			{
				new SqlParameter("@MaterialId",SqlDbType.UniqueIdentifier){ SqlValue= model.MaterialId},

                new SqlParameter("@Year",SqlDbType.Int){ SqlValue= model.Year},

                new SqlParameter("@ProjType",SqlDbType.Int){ SqlValue= model.ProjType},

                new SqlParameter("@ProjId",SqlDbType.UniqueIdentifier){ SqlValue= model.ProjId},

                new SqlParameter("@Press",SqlDbType.VarChar){ SqlValue= model.Press},

                new SqlParameter("@Name",SqlDbType.VarChar){ SqlValue= model.Name},

                new SqlParameter("@Cost",SqlDbType.Decimal){ SqlValue= model.Cost},

                new SqlParameter("@Number",SqlDbType.Int){ SqlValue= model.Number},

                new SqlParameter("@Remark",SqlDbType.NVarChar){ SqlValue= model.Remark},

                new SqlParameter("@DeleteSign",SqlDbType.Int){ SqlValue= model.DeleteSign},

                new SqlParameter("@Creator",SqlDbType.VarChar){ SqlValue= model.Creator},

                new SqlParameter("@CreateTime",SqlDbType.DateTime){ SqlValue= model.CreateTime},

                new SqlParameter("@UpdateUser",SqlDbType.VarChar){ SqlValue= (object)model.UpdateUser ?? DBNull.Value},

                new SqlParameter("@UpdateTime",SqlDbType.DateTime){ SqlValue= (object)model.UpdateTime ?? DBNull.Value}
			};
			// A new array is built on each call. AddList relies on this, giving each statement its
			// own parameter objects.
			return prams;
		}
		/// <summary>
		/// 增加数据
		/// </summary>
		public bool Add(string customerToken, BookModel model)
		{
			// True when the insert affects at least one row.
			int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text);
			return rows > 0;
		}

		/// <summary>
		/// 更新数据
		/// </summary>
		public bool Update(string customerToken, BookModel model)
		{
			// Returns false when no row has the model's MaterialId, because zero rows are
			// affected.
			int rows =DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text);
			return rows > 0;
		}
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken,Guid MaterialId)
		{
			// Removes the row outright. The DeleteSign column is neither read nor set here.
			StringBuilder strSql = new StringBuilder();
			strSql.Append("DELETE FROM [tdTraMS_PlanCost_Book] ");
			strSql.Append(" WHERE  [MaterialId]=@MaterialId ");
			SqlParameter[] parameters = new[]{ new SqlParameter("@MaterialId", SqlDbType.UniqueIdentifier) { SqlValue = MaterialId }};
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters, CommandType.Text);
			// False means no row had that MaterialId.
			return rows > 0;
		}
        /// <summary>
        /// 数据查询
        /// </summary>
        public List<T> Search<T>(string customerToken,Guid? MaterialId, Int32? Year, Int32? ProjType, Guid? ProjId, String Press, String Name, Decimal? Cost, Int32? Number, String Remark, Int32? DeleteSign, String Creator, DateTime? CreateTime, String UpdateUser, DateTime? UpdateTime, PageInfo pageInfo)
        where T : BookModel,new()
        {
            // Every argument left null adds no filter, so passing all nulls returns the whole
            // table, subject only to paging.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> var_params = new List<SqlParameter>();
            // The constant "1=1" lets each optional filter below begin with AND, whatever filters
            // come before it.
            strSql.Append(@"SELECT * FROM [tdTraMS_PlanCost_Book] WHERE 1=1 ");
            if (MaterialId != null)
            {
                strSql.Append(" AND [MaterialId] = @MaterialId ");
                SqlParameter p = new SqlParameter("@MaterialId", SqlDbType.UniqueIdentifier, 16) { SqlValue = MaterialId.Value };
                var_params.Add(p);
            }
            if (Year != null)
            {
                strSql.Append(" AND [Year] = @Year ");
                SqlParameter p = new SqlParameter("@Year", SqlDbType.Int, 4) { SqlValue = Year.Value };
                var_params.Add(p);
            }
            if (ProjType != null)
            {
                strSql.Append(" AND [ProjType] = @ProjType ");
                SqlParameter p = new SqlParameter("@ProjType", SqlDbType.Int, 4) { SqlValue = ProjType.Value };
                var_params.Add(p);
            }
            if (ProjId != null)
            {
                strSql.Append(" AND [ProjId] = @ProjId ");
                SqlParameter p = new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ProjId.Value };
                var_params.Add(p);
            }
            // Press, Name, Remark, Creator and UpdateUser are compared with LIKE and no wildcards
            // are added. Passing "abc" matches only "abc", while "abc%" matches values that start
            // with it, so the caller decides how wide the match is.
            if (Press != null)
            {
                strSql.Append(" AND [Press] like @Press ");
                SqlParameter p = new SqlParameter("@Press", SqlDbType.VarChar, 50) { SqlValue = Press };
                var_params.Add(p);
            }
            if (Name != null)
            {
                strSql.Append(" AND [Name] like @Name ");
                SqlParameter p = new SqlParameter("@Name", SqlDbType.VarChar, 36) { SqlValue = Name };
                var_params.Add(p);
            }
            // Cost, Number and the two DateTime filters are exact equality tests. A CreateTime
            // filter only hits rows stored at that exact instant.
            if (Cost != null)
            {
                strSql.Append(" AND [Cost] = @Cost ");
                SqlParameter p = new SqlParameter("@Cost", SqlDbType.Decimal, 5) { SqlValue = Cost.Value };
                var_params.Add(p);
            }
            if (Number != null)
            {
                strSql.Append(" AND [Number] = @Number ");
                SqlParameter p = new SqlParameter("@Number", SqlDbType.Int, 4) { SqlValue = Number.Value };
                var_params.Add(p);
            }
            if (Remark != null)
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter p = new SqlParameter("@Remark", SqlDbType.NVarChar, 500) { SqlValue = Remark };
                var_params.Add(p);
            }
            if (DeleteSign != null)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter p = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                var_params.Add(p);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter p = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                var_params.Add(p);
            }
            if (CreateTime != null)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter p = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                var_params.Add(p);
            }
            if (UpdateUser != null)
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter p = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
                var_params.Add(p);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter p = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                var_params.Add(p);
            }

            // The same array goes both to DoPageInfo and to the query, so its parameter names must
            // match the text that DoPageInfo returns.
            SqlParameter[] ccParameters = var_params.ToArray();
            // The text actually executed is the result of DoPageInfo applied to strSql with
            // pageInfo, not strSql itself.
            var finalSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, ccParameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(finalSql, ccParameters, CommandType.Text);
            // T is BookModel or a subclass with a parameterless constructor, which is what
            // DataTableToList<T> requires.
            return BookModel.DataTableToList<T>(dt);
        }
		/// <summary>
		/// 批量插入
		/// </summary>
        public bool AddList(string customerToken,List<BookModel> books)
        {
            // sqls[i] pairs with parameters[i] by index. Every entry is the same insertsql, bound
            // to a different book.
            List<string> sqls = new List<string>();
            List<SqlParameter[]> parameters = new List<SqlParameter[]>();
            // A null books list throws NullReferenceException here, before any database call is
            // made.
            foreach (BookModel book in books)
            {
                sqls.Add(insertsql);
                parameters.Add(GetModelPara(book));
            }
            // Both lists and the helper are passed to ExeMulitSqlWithTrans. Its bool result is
            // returned as is, so how an empty list or a failing row is reported depends on that
            // method.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, parameters, false, null);
        }
    }
}
