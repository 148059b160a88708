/*
 * Reads and writes rows of the tdTraMS_PlanYearRunClass table, which links a plan year and one of
 * its detail rows to a run-class state, for the database chosen by the customer token.
 * GetModelPara maps a model onto the parameters used by both the insert and update texts that Add
 * and Update run. Exists and Delete key on RunClassId and can be narrowed by PlanYearDetailId.
 * Search assembles optional filters, lets the helper's DoPageInfo apply paging and converts the
 * rows back into models.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;


namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear
{
	public class PlanYearRunClass : IPlanYearRunClass
	{
		/// <summary>
		/// The values order matches the parameter names produced by GetModelPara. RunClassId is the
		/// caller's value, not generated here.
		/// </summary>
		public static readonly string insertsql = "insert into [tdTraMS_PlanYearRunClass]([RunClassId],[PlanYearId],[PlanYearDetailId],[RunClassState],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign]) values (@RunClassId,@PlanYearId,@PlanYearDetailId,@RunClassState,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign)";

        /// <summary>
        /// All columns other than RunClassId are overwritten, so a null UpdateTime or UpdatePerson
        /// clears the stored value.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_PlanYearRunClass] set [PlanYearId]=@PlanYearId,[PlanYearDetailId]=@PlanYearDetailId,[RunClassState]=@RunClassState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign where [RunClassId]=@RunClassId";

		public PlanYearRunClass()
		{
		}

        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearRunClass model)
        {
			// AddTime is bound directly with no DBNull fallback, unlike Creator, UpdateTime and
			// UpdatePerson. Those three become DBNull.Value when null so SQL receives NULL.
			SqlParameter[] parameters = {
					new SqlParameter("@RunClassId", SqlDbType.UniqueIdentifier,16){SqlValue = model.RunClassId},
					new SqlParameter("@PlanYearId", SqlDbType.UniqueIdentifier,16){SqlValue = model.PlanYearId},
					new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier,16){SqlValue = model.PlanYearDetailId},
					new SqlParameter("@RunClassState", SqlDbType.Int,4){SqlValue = model.RunClassState},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue = (object)model.Creator ?? DBNull.Value},
					new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue = model.AddTime},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = model.UpdateTime ?? (object)DBNull.Value},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue = (object)model.UpdatePerson ??DBNull.Value},
					new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue = model.DelSign}};
			return parameters;
		}


		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string customerToken, Guid RunClassId, Guid? PlanYearDetailId)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_PlanYearRunClass]");
			strSql.Append(" where  [RunClassId]=@RunClassId ");
			var pms = new List<SqlParameter>();
			pms.Add(new SqlParameter("@RunClassId", SqlDbType.UniqueIdentifier, 16){Value= RunClassId});
			
			// A supplied PlanYearDetailId narrows the check to rows that have both ids. A null one
			// checks RunClassId alone.
			if (PlanYearDetailId != null)
			{
				strSql.Append(" AND [PlanYearDetailId] = @PlanYearDetailId ");
				pms.Add(new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier, 16){Value=PlanYearDetailId.Value});
			}

			// The helper's Exists runs the count query built above with the same parameters.
			return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(),pms.ToArray());
		}

        
		public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearRunClass model)
		{
			int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text);
			return rows > 0;
		}

		public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearRunClass model)
		{
			int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text);
			return rows > 0;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken, Guid RunClassId,Guid? PlanYearDetailId)
		{
			var strSql=new StringBuilder();
            strSql.Append("delete from [tdTraMS_PlanYearRunClass] ");
			strSql.Append(" where  [RunClassId]=@RunClassId ");
            List<SqlParameter> pms = new List<SqlParameter> {
					new SqlParameter("@RunClassId",SqlDbType.UniqueIdentifier,16){Value=RunClassId}};
            // With a PlanYearDetailId, a row whose RunClassId matches but whose detail id differs
            // is kept.
            if (PlanYearDetailId != null)
            {
                strSql.Append(" AND [PlanYearDetailId] = @PlanYearDetailId ");
                pms.Add(new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier, 16) { Value = PlanYearDetailId.Value });
            }
			int rows=DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(),pms.ToArray(), CommandType.Text);
			// True when at least one row was deleted. A non-matching detail id gives false even if
			// the RunClassId exists.
			return rows > 0;
		}


		public List<T> Search<T>(string customerToken, Guid? RunClassId, Guid? PlanYearId, Guid? PlanYearDetailId, Int32? RunClassState, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, Int32? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearRunClass, new()
		{
			var strSql = new StringBuilder();
			var pms = new List<SqlParameter>();
			// where 1=1 lets each of the nine optional filters append with AND. When all filters
			// are null, every row is selected, subject only to paging.
			strSql.Append("select * FROM tdTraMS_PlanYearRunClass where 1=1 ");
			if (RunClassId != null)
			{
				strSql.Append(" AND [RunClassId] = @RunClassId ");
				var param = new SqlParameter("@RunClassId", SqlDbType.UniqueIdentifier, 16) { SqlValue = RunClassId.Value };
				pms.Add(param);
			}
			if (PlanYearId != null)
			{
				strSql.Append(" AND [PlanYearId] = @PlanYearId ");
				var param = new SqlParameter("@PlanYearId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanYearId.Value };
				pms.Add(param);
			}
			if (PlanYearDetailId != null)
			{
				strSql.Append(" AND [PlanYearDetailId] = @PlanYearDetailId ");
				var param = new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanYearDetailId.Value };
				pms.Add(param);
			}
			if (RunClassState != null)
			{
				strSql.Append(" AND [RunClassState] = @RunClassState ");
				var param = new SqlParameter("@RunClassState", SqlDbType.Int, 4) { SqlValue = RunClassState.Value };
				pms.Add(param);
			}
			if (Creator != null)
			{
				// Creator and UpdatePerson are matched with LIKE using the caller's string as the
				// pattern, so wildcards must be supplied by the caller.
				strSql.Append(" AND [Creator] like @Creator ");
				var param = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
				pms.Add(param);
			}
			if (AddTime != null)
			{
				strSql.Append(" AND [AddTime] = @AddTime ");
				var param = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
				pms.Add(param);
			}
			if (UpdateTime != null)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				var param = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
				pms.Add(param);
			}
			if (UpdatePerson != null)
			{
				strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
				var param = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
				pms.Add(param);
			}
			if (DelSign != null)
			{
				strSql.Append(" AND [DelSign] = @DelSign ");
				var param = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
				pms.Add(param);
			}
			var parameters = pms.ToArray();

			// Paging is applied by the helper to the finished filter query. The same parameter
			// array is then bound to the SQL it returns.
			var sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);

			DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);

			// Each row of the page is converted to a T through the model type's DataTableToList.
			return TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearRunClass.DataTableToList<T>(dt);
		}
	}
}
