/*
 * Persists conversion records in the tdTraMS_TrainOutConversion table of the database chosen by a
 * customer token, with insert, update, delete by id and a filtered paged search. Insert and update
 * bind their values through one shared builder of twelve named parameters, while Delete and Search
 * build their own. Each conversion row links to an employee-info id and a result id and carries
 * audit state, qualitative and evaluation integers plus a free-text sketch. Every method obtains
 * its connection helper through DBConnection.GetSqlHelper on each call.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOut
{
	public class TrainOutConversion: ITrainOutConversion
	{
        /// <summary>
        /// Produces the twelve parameters both insertsql and updatesql need; unlike Search, no
        /// sizes are given, so lengths are left to the provider to infer from the values.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutConversion model)
        {
            // Optional UpdatePerson and UpdateTime become DBNull when null; the other fields are
            // bound as they are on the model.
            SqlParameter[] parameters = {
					new  SqlParameter("@ConversionId", SqlDbType.UniqueIdentifier){SqlValue = model.ConversionId},
					new  SqlParameter("@Sketch", SqlDbType.NVarChar){SqlValue = model.Sketch},
					new  SqlParameter("@AuditState", SqlDbType.Int){SqlValue = model.AuditState},
					new  SqlParameter("@Creator", SqlDbType.VarChar){SqlValue = model.Creator},
					new  SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue = model.AddTime},
					new  SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue = (object)model.UpdatePerson ?? DBNull.Value},
					new  SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? DBNull.Value},
					new  SqlParameter("@DelSign", SqlDbType.Int){SqlValue = model.DelSign},
                    new  SqlParameter("@TrainOutResultId", SqlDbType.UniqueIdentifier){SqlValue = model.TrainOutResultId},
                    new  SqlParameter("@Qualitative", SqlDbType.Int){SqlValue = model.Qualitative},
                    new  SqlParameter("@Evaluation", SqlDbType.Int){SqlValue = model.Evaluation},
                    new  SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier){SqlValue = model.TrainOutEmpInfoId},
            };

            return parameters;
        }
        #region   ExtensionMethod
        #region  BasicMethod

        /// <summary>
        /// Parameters bind by name, so the column order here need not match the order GetModelPara
        /// creates them in.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainOutConversion]([ConversionId],[Sketch],[AuditState],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],TrainOutEmpInfoId,TrainOutResultId,Qualitative,Evaluation) values (@ConversionId,@Sketch,@AuditState,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@TrainOutEmpInfoId,@TrainOutResultId,@Qualitative,@Evaluation)";
        /// <summary>
        /// ConversionId is used only in the WHERE clause, so an update for an unknown id affects
        /// zero rows.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainOutConversion] set [Sketch]=@Sketch,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,TrainOutEmpInfoId=@TrainOutEmpInfoId,TrainOutResultId=@TrainOutResultId,Qualitative=@Qualitative,Evaluation=@Evaluation WHERE [ConversionId]=@ConversionId";


        /// <summary>
        /// Returns true when at least one row was inserted.
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutConversion model)
        {
            var helper = DBConnection.GetSqlHelper(customerToken);
            return helper.ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// Returns false when no row matched ConversionId.
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutConversion model)
        {
            var helper = DBConnection.GetSqlHelper(customerToken);
            return helper.ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }


        /// <summary>
        /// Removes the row outright by its key rather than setting DelSign.
        /// </summary>
        public bool Delete(string customerToken,Guid ConversionId)
		{


            StringBuilder strSql=new StringBuilder();
			strSql.Append("DELETE FROM [tdTraMS_TrainOutConversion] WHERE  [ConversionId]=@ConversionId ");
			SqlParameter[] parameters = {
					new SqlParameter("@ConversionId", SqlDbType.UniqueIdentifier){SqlValue = ConversionId}			};


            var helper = DBConnection.GetSqlHelper(customerToken);
			// True when at least one row was removed; an unknown id yields false.
			int rows=helper.ExecuteNonQuery(strSql.ToString(),parameters);
			if (rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// Filters exist for ConversionId, TrainOutEmpInfoId, Sketch, AuditState, Creator, AddTime,
        /// UpdatePerson, UpdateTime and DelSign; TrainOutResultId, Qualitative and Evaluation
        /// cannot be filtered here. Each non-null argument adds one AND condition with its
        /// parameter.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ConversionId, string Sketch, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? TrainOutEmpInfoId,
            PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutConversion, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // "WHERE 1=1" lets every optional condition start with AND. Example: TrainOutEmpInfoId
            // set and AuditState = 1 yields "WHERE 1=1 AND [TrainOutEmpInfoId] =
            // @TrainOutEmpInfoId AND [AuditState] = @AuditState" with two parameters.
            strSql.Append("SELECT * FROM [tdTraMS_TrainOutConversion] WHERE 1=1 ");

            if (ConversionId != null)
            {
                strSql.Append(" AND [ConversionId] = @ConversionId ");
                SqlParameter parameter = new SqlParameter("@ConversionId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ConversionId.Value };
                parameters.Add(parameter);
            }
            if (TrainOutEmpInfoId != null)
            {
                strSql.Append(" AND [TrainOutEmpInfoId] = @TrainOutEmpInfoId ");
                SqlParameter parameter = new SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutEmpInfoId.Value };
                parameters.Add(parameter);
            }
            if (Sketch != null)
            {
                // LIKE is applied with the value unchanged, so any wildcards must come from the
                // caller; the 1024 size applies to the search parameter only.
                strSql.Append(" AND [Sketch] like @Sketch ");
                SqlParameter parameter = new SqlParameter("@Sketch", SqlDbType.NVarChar, 1024) { SqlValue = Sketch };
                parameters.Add(parameter);
            }
            if (AuditState != null)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState.Value };
                parameters.Add(parameter);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                parameters.Add(parameter);
            }
            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                parameters.Add(parameter);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter parameter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                parameters.Add(parameter);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                parameters.Add(parameter);
            }
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                parameters.Add(parameter);
            }

            var helper = DBConnection.GetSqlHelper(customerToken);
            var parms = parameters.ToArray();
            // DoPageInfo turns the filter, its parameters and pageInfo into the final SQL text,
            // which runs with the same parameter array.
            string sql = SqlHelper_Extend.DoPageInfo(helper, strSql, parms, pageInfo);
            var dt = helper.ExecuteDataTable(sql, parms);
            // Rows are converted into T by the conversion model's DataTableToList, hence the
            // constraint that T derive from that model and be constructible without arguments.
            return TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutConversion.DataTableToList<T>(dt);
        }








        #endregion  BasicMethod
        #endregion   ExtensionMethod

	}
}
