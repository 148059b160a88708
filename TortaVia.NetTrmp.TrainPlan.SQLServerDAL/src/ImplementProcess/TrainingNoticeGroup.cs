/*
 * Stores and queries training-notice group rows in a single SQL Server table, and every call gets
 * its database helper from the caller's customer token. Add and Update share one parameter
 * builder, so both statements bind all eight columns by name. Update matches on GroupId and
 * rewrites every other column, including Creator and AddTime. Delete binds only the id. Search
 * builds a filtered SELECT from whichever criteria are supplied, has the helper rewrite it for
 * paging, and maps the rows to instances of the requested model subtype.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{
	public class TrainingNoticeGroup: ITrainingNoticeGroup
	{
		public static readonly string insertsql = @"insert into [tdTraMS_TrainingNoticeGroup]([GroupId],[GroupName],[OrderNum],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@GroupId,@GroupName,@OrderNum,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";
        /// <summary>
        /// Because Creator and AddTime are in the SET list, the model passed to Update must carry
        /// their current values, or the stored ones are overwritten with whatever the model holds.
        /// </summary>
        public static readonly string updatesql = @"update [tdTraMS_TrainingNoticeGroup] set [GroupName]=@GroupName,[OrderNum]=@OrderNum,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign WHERE [GroupId]=@GroupId";

		/// <summary>
		/// The parameter names here must match the placeholders in both insertsql and updatesql.
		/// Only UpdatePerson and UpdateTime are turned into DBNull when null; the other values are
		/// passed exactly as the model holds them.
		/// </summary>
		public static System.Data.SqlClient.SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup model)
        {
            System.Data.SqlClient.SqlParameter[] parms = new System.Data.SqlClient.SqlParameter[]
			{
				new System.Data.SqlClient.SqlParameter("@GroupId",System.Data.SqlDbType.UniqueIdentifier) { SqlValue = model.GroupId },
				new System.Data.SqlClient.SqlParameter("@GroupName",System.Data.SqlDbType.NVarChar) { SqlValue = model.GroupName },
				new System.Data.SqlClient.SqlParameter("@OrderNum",System.Data.SqlDbType.Int) { SqlValue = model.OrderNum },
				new System.Data.SqlClient.SqlParameter("@Creator",System.Data.SqlDbType.NVarChar) { SqlValue = model.Creator },
				new System.Data.SqlClient.SqlParameter("@AddTime",System.Data.SqlDbType.DateTime) { SqlValue = model.AddTime },
				new System.Data.SqlClient.SqlParameter("@UpdatePerson",System.Data.SqlDbType.NVarChar) { SqlValue = (object)model.UpdatePerson ?? DBNull.Value },
				new System.Data.SqlClient.SqlParameter("@UpdateTime",System.Data.SqlDbType.DateTime) { SqlValue = (object)model.UpdateTime ?? DBNull.Value },
				new System.Data.SqlClient.SqlParameter("@DelSign",System.Data.SqlDbType.Int) { SqlValue = model.DelSign }
			};

            return parms;
        }
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup model)
		{
			// Returns true only when ExecuteNonQuery reports more than zero affected rows.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql,GetModelPara(model),CommandType.Text)>0;
		}
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup model)
		{
			// If no row has the model's GroupId, zero rows are affected and the method returns
			// false.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql,GetModelPara(model),CommandType.Text)>0;
		}
        public bool Delete(string customerToken, Guid GroupId)
		{
			StringBuilder strSql = new StringBuilder("DELETE FROM [tdTraMS_TrainingNoticeGroup] WHERE ");

            System.Data.SqlClient.SqlParameter[] parms = new System.Data.SqlClient.SqlParameter[] {
				new System.Data.SqlClient.SqlParameter("@GroupId",System.Data.SqlDbType.UniqueIdentifier) { SqlValue = GroupId }
            };
			
			// The filter is appended after the parameter array is built. The text and the
			// parameter must both use the name @GroupId.
			strSql.Append(" [GroupId]=@GroupId ");
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(),parms,CommandType.Text)>0;
		}

        public List<T> Search<T>(string customerToken, Guid? GroupId, string GroupName, int? OrderNum, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup, new()
        {
            StringBuilder strSql = new StringBuilder();
			System.Collections.Generic.List<System.Data.SqlClient.SqlParameter> parms = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>();
			// Starting with WHERE 1=1 lets every optional filter begin with AND, whichever filters
			// are present. With no criteria at all, every row is returned, whatever its DelSign.
			strSql.Append("SELECT * FROM [tdTraMS_TrainingNoticeGroup] WHERE 1=1 ");
			if (GroupId.HasValue)
			{
				strSql.Append(" AND [GroupId] = @GroupId ");
				System.Data.SqlClient.SqlParameter sqlParameter = new System.Data.SqlClient.SqlParameter("@GroupId", System.Data.SqlDbType.UniqueIdentifier,16) { SqlValue = GroupId.Value };
				parms.Add(sqlParameter);
			}
			// Only null skips a text filter, so an empty string is still applied. LIKE is used
			// without adding wildcards, so the caller supplies them: "Safety%" matches names that
			// begin with Safety, while "Safety" alone matches much like equality.
			if (GroupName != null)
			{
				strSql.Append(" AND [GroupName] like @GroupName ");
				System.Data.SqlClient.SqlParameter sqlParameter = new System.Data.SqlClient.SqlParameter("@GroupName", System.Data.SqlDbType.NVarChar,128) { SqlValue = GroupName };
				parms.Add(sqlParameter);
			}
			if (OrderNum.HasValue)
			{
				strSql.Append(" AND [OrderNum] = @OrderNum ");
				System.Data.SqlClient.SqlParameter sqlParameter = new System.Data.SqlClient.SqlParameter("@OrderNum", System.Data.SqlDbType.Int,4) { SqlValue = OrderNum.Value };
				parms.Add(sqlParameter);
			}
			if (Creator != null)
			{
				strSql.Append(" AND [Creator] like @Creator ");
				System.Data.SqlClient.SqlParameter sqlParameter = new System.Data.SqlClient.SqlParameter("@Creator", System.Data.SqlDbType.NVarChar,64) { SqlValue = Creator };
				parms.Add(sqlParameter);
			}
			// Date filters compare for exact equality. A date-only value such as midnight on a
			// given day matches only rows stored at exactly that moment.
			if (AddTime.HasValue)
			{
				strSql.Append(" AND [AddTime] = @AddTime ");
				System.Data.SqlClient.SqlParameter sqlParameter = new System.Data.SqlClient.SqlParameter("@AddTime", System.Data.SqlDbType.DateTime) { SqlValue = AddTime.Value };
				parms.Add(sqlParameter);
			}
			if (UpdatePerson != null)
			{
				strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
				System.Data.SqlClient.SqlParameter sqlParameter = new System.Data.SqlClient.SqlParameter("@UpdatePerson", System.Data.SqlDbType.NVarChar,64) { SqlValue = UpdatePerson };
				parms.Add(sqlParameter);
			}
			if (UpdateTime.HasValue)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				System.Data.SqlClient.SqlParameter sqlParameter = new System.Data.SqlClient.SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
				parms.Add(sqlParameter);
			}
			if (DelSign.HasValue)
			{
				strSql.Append(" AND [DelSign] = @DelSign ");
				System.Data.SqlClient.SqlParameter sqlParameter = new System.Data.SqlClient.SqlParameter("@DelSign", System.Data.SqlDbType.Int,4) { SqlValue = DelSign.Value };
				parms.Add(sqlParameter);
            }

            // The same array goes to both DoPageInfo and ExecuteDataTable, so the rewritten SQL
            // must keep the filter parameter names unchanged.
            var sqlParams = parms.ToArray();

            // The statement returned here, not strSql, is what actually runs.
            var editStrSql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, sqlParams, pageInfo);

			DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(editStrSql, sqlParams, CommandType.Text);
            // T must derive from the model type and have a parameterless constructor, which
            // matches what DataTableToList builds.
            return TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroup.DataTableToList<T>(dt);
        }
    }
}
