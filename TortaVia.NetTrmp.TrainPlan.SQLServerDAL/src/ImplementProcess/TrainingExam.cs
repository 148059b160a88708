/*
 * Stores, removes, checks and queries rows of the tdTraMS_TrainingExam table for the TrainingExam
 * model. Every statement is parameterized and runs on the helper that DBConnection.GetSqlHelper
 * returns for the given customer token. Add and Update share the parameter set from GetModelPara,
 * whose names have to match the placeholders of insertsql and updatesql. Delete and Exists use
 * TrainingExamId as the only key. Search builds a filtered select from the non-null arguments, has
 * SqlHelper_Extend.DoPageInfo rewrite it using the page information, executes the rewritten text
 * and maps the resulting table to typed models.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{
	/// <summary>
	/// 数据访问类:TrainingExam
	/// </summary>
	public class TrainingExam : ITrainingExam
    {
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam model)
        {
            // True when the insert reports one or more affected rows and false for zero, so
            // callers see only a boolean, not the count.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text)>0;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam model)
        {
            // All twelve non-key columns are written from the model, so fields left unset on it
            // overwrite stored values, including Creator and AddTime. A missing TrainingExamId
            // matches nothing and yields false; no row is created.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text)>0;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, System.Guid TrainingExamId)
        {
            // Deletes the row physically; DelSign is left out of this statement, so this is not a
            // soft delete.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_TrainingExam] ");
            strSql.Append(" where  [TrainingExamId]=@TrainingExamId ");
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@TrainingExamId", SqlDbType.UniqueIdentifier, 16) { Value = TrainingExamId });
            // False means no row matched the id, as happens when it was deleted earlier or never
            // existed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), CommandType.Text)>0;
        }

        #endregion  BasicMethod

        #region  ExtensionMethod
        /// <summary>
        /// 判断是否存在记录
        /// </summary>
        public bool Exists(string customerToken, Guid TrainingExamId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_TrainingExam]");
            strSql.Append(" where  [TrainingExamId]=@TrainingExamId ");
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@TrainingExamId", SqlDbType.UniqueIdentifier, 16) { Value = TrainingExamId });
            // The query counts rows with the given id; SqlHelper_Extend.Exists receives that text,
            // the parameter and this customer's helper, and produces the boolean.
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), parameters.ToArray());
        }

        /// <summary>
        /// 
        /// 查询
        /// 
        /// </summary>
        /// <param name="customerToken">客户标识</param>
        /// <param name="pageInfo">分页排序信息</param>
        public List<T> Search<T>(string customerToken,Guid? TrainingExamId,Guid? TrainingProgramId,Guid? ExamId,string ExamName,string ExamType,DateTime? BeginTime,DateTime? EndTime,string Remark,string Creator,DateTime? AddTime,string UpdatePerson,DateTime? UpdateTime,int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam,new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Starting from "where 1=1" means each optional clause can begin with " AND "
            // regardless of which filters precede it. When all filters are null, every row is
            // returned, soft-deleted ones included.
            strSql.Append("select * FROM tdTraMS_TrainingExam where 1=1 ");
                    // Each filter is applied only when its argument is non-null; the three id
                    // filters use plain equality.
                    if (TrainingExamId != null)
                    {
                        strSql.Append(" AND [TrainingExamId] = @TrainingExamId ");
                        SqlParameter parameter = new SqlParameter("@TrainingExamId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainingExamId };
                        parameters.Add(parameter);
                    }
                    if (TrainingProgramId != null)
                    {
                        strSql.Append(" AND [TrainingProgramId] = @TrainingProgramId ");
                        SqlParameter parameter = new SqlParameter("@TrainingProgramId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainingProgramId };
                        parameters.Add(parameter);
                    }
                    // ExamId is filtered by equality here and may be null on the model, which
                    // GetModelPara stores as DBNull.Value.
                    if (ExamId != null)
                    {
                        strSql.Append(" AND [ExamId] = @ExamId ");
                        SqlParameter parameter = new SqlParameter("@ExamId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ExamId };
                        parameters.Add(parameter);
                    }
                    // ExamName and ExamType use LIKE, so the argument is a pattern. Passing
                    // "%math%" finds names containing math, while "math" needs the whole value to
                    // match.
                    if (ExamName != null)
                    {
                        strSql.Append(" AND [ExamName] like @ExamName ");
                        SqlParameter parameter = new SqlParameter("@ExamName", SqlDbType.NVarChar, 32) { SqlValue = ExamName };
                        parameters.Add(parameter);
                    }
                    if (ExamType != null)
                    {
                        strSql.Append(" AND [ExamType] like @ExamType ");
                        SqlParameter parameter = new SqlParameter("@ExamType", SqlDbType.NVarChar, 32) { SqlValue = ExamType };
                        parameters.Add(parameter);
                    }
                    // BeginTime and EndTime are compared with =, not as a period. A search for
                    // exams between two times cannot be expressed with these filters; each one
                    // matches a single exact stored instant.
                    if (BeginTime != null)
                    {
                        strSql.Append(" AND [BeginTime] = @BeginTime ");
                        SqlParameter parameter = new SqlParameter("@BeginTime", SqlDbType.DateTime) { SqlValue = BeginTime };
                        parameters.Add(parameter);
                    }
                    if (EndTime != null)
                    {
                        strSql.Append(" AND [EndTime] = @EndTime ");
                        SqlParameter parameter = new SqlParameter("@EndTime", SqlDbType.DateTime) { SqlValue = EndTime };
                        parameters.Add(parameter);
                    }
                    if (Remark != null)
                    {
                        strSql.Append(" AND [Remark] like @Remark ");
                        SqlParameter parameter = new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = Remark };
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
                        SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime };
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
                        SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime };
                        parameters.Add(parameter);
                    }
                    // Leaving DelSign null includes rows with any flag value; passing a value
                    // restricts the result to rows with exactly that value.
                    if (DelSign != null)
                    {
                        strSql.Append(" AND [DelSign] = @DelSign ");
                        SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign };
                        parameters.Add(parameter);
                    }
            // This one array goes to both DoPageInfo and ExecuteDataTable, so the rewritten SQL
            // may reference only the parameters added above.
            SqlParameter[] cmd_parameters = parameters.ToArray();
            // DoPageInfo receives the builder, the parameters and pageInfo, and returns the text
            // that is actually executed.
            string newsql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, cmd_parameters, pageInfo);
            DataTable dataTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, cmd_parameters, CommandType.Text);
            // The model's static DataTableToList maps each row to T, which the constraint requires
            // to derive from TrainingExam and to have a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam.DataTableToList<T>(dataTable);
        }
        #endregion  ExtensionMethod

        #region  common
        /// <summary>
        /// Produces the thirteen named parameters used by both insertsql and updatesql; binding is
        /// by name, so their order here is free. Only ExamId, Remark, UpdatePerson and UpdateTime
        /// have null mapped to DBNull.Value. The ids, ExamName, ExamType, both exam times, Creator,
        /// AddTime and DelSign are assigned as they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam model)
        {
            SqlParameter[] parameters =
            {
                new SqlParameter("@TrainingExamId", SqlDbType.UniqueIdentifier, 16) { SqlValue = model.TrainingExamId },
				new SqlParameter("@TrainingProgramId", SqlDbType.UniqueIdentifier, 16) { SqlValue = model.TrainingProgramId },
				new SqlParameter("@ExamId", SqlDbType.UniqueIdentifier, 16) { SqlValue = (object)model.ExamId??DBNull.Value },
				new SqlParameter("@ExamName", SqlDbType.NVarChar, 32) { SqlValue = model.ExamName },
				new SqlParameter("@ExamType", SqlDbType.NVarChar, 32) { SqlValue = model.ExamType },
				new SqlParameter("@BeginTime", SqlDbType.DateTime) { SqlValue = model.BeginTime },
				new SqlParameter("@EndTime", SqlDbType.DateTime) { SqlValue = model.EndTime },
				new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = (object)model.Remark??DBNull.Value },
				new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = model.Creator },
				new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = model.AddTime },
				new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = (object)model.UpdatePerson??DBNull.Value },
				new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = (object)model.UpdateTime??DBNull.Value },
				new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = model.DelSign }
            };
            return parameters;
        }
        #endregion

        #region  insertsql
        /// <summary>
        /// Inserts all thirteen columns, key included, so the model must carry its TrainingExamId
        /// before Add. Each placeholder is filled from GetModelPara.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainingExam]([TrainingExamId],[TrainingProgramId],[ExamId],[ExamName],[ExamType],[BeginTime],[EndTime],[Remark],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@TrainingExamId,@TrainingProgramId,@ExamId,@ExamName,@ExamType,@BeginTime,@EndTime,@Remark,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";
		
        #endregion  insertsql

        #region  updatesql
        /// <summary>
        /// TrainingExamId is used only in the WHERE clause and never in SET, so Update locates the
        /// row by it and cannot change it.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainingExam] set [TrainingProgramId]=@TrainingProgramId,[ExamId]=@ExamId,[ExamName]=@ExamName,[ExamType]=@ExamType,[BeginTime]=@BeginTime,[EndTime]=@EndTime,[Remark]=@Remark,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign where [TrainingExamId]=@TrainingExamId";
		
        #endregion  updatesql
    }
}
