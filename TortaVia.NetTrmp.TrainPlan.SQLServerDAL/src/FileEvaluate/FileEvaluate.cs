/*
 * Stores, changes, deletes and searches rows of the tdTraMS_FileEvaluate table for the database
 * chosen by a customer token. The insert and update statements share one parameter builder,
 * GetModelPara, whose @names must stay in step with both SQL strings. Add, Update and Delete
 * return whether any row was affected. Search appends an AND clause and a parameter for each
 * supplied filter, passes the text to SqlHelper_Extend.DoPageInfo for paging, and maps the rows to
 * typed models.
 */
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.FileEvaluate
{
    using TortaVia.NetTrmp.Common.Model;
    using TortaVia.NetTrmp.TrainPlan.IDAL.FileEvaluate;
    using TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using FileEvaluateModel = TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate.FileEvaluate;
    
    public class FileEvaluate : IFileEvaluate
    {

        #region sql语句

        /// <summary>
        /// The Year column is written without brackets, unlike the others. Thirteen columns are
        /// bound here, all from GetModelPara.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_FileEvaluate]([Id],[Name],[FileType],[Evaluator],[Payee],[Cost],[Evaluate],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],Year) values (@Id,@Name,@FileType,@Evaluator,@Payee,@Cost,@Evaluate,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@Year)";

        /// <summary>
        /// Rewrites every non-key column, including Creator and AddTime. The model passed to Update
        /// must hold the stored creation values, or they are overwritten.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_FileEvaluate] set [Name]=@Name,[FileType]=@FileType,[Evaluator]=@Evaluator,[Payee]=@Payee,[Cost]=@Cost,[Evaluate]=@Evaluate,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,Year=@Year WHERE [Id]=@Id";

        #endregion

        #region 公共方法

        /// <summary>
        /// Only Evaluate, UpdatePerson and UpdateTime are converted to DBNull.Value when absent.
        /// The other values are passed exactly as the model holds them.
        /// </summary>
        public static SqlParameter[] GetModelPara(FileEvaluateModel model)
        {
            return new SqlParameter[]{
					new SqlParameter("@Id",SqlDbType.UniqueIdentifier){SqlValue = model.Id},
					new SqlParameter("@Name",SqlDbType.NVarChar){SqlValue =model.Name},
					new SqlParameter("@FileType",SqlDbType.Int){SqlValue =model.FileType},
					new SqlParameter("@Evaluator",SqlDbType.VarChar){SqlValue =model.Evaluator},
					new SqlParameter("@Payee",SqlDbType.VarChar){SqlValue =model.Payee},
					new SqlParameter("@Cost",SqlDbType.Decimal){SqlValue =model.Cost},
					new SqlParameter("@Evaluate",SqlDbType.NVarChar){SqlValue =(object)model.Evaluate??DBNull.Value},
					new SqlParameter("@Creator",SqlDbType.VarChar){SqlValue =model.Creator},
					new SqlParameter("@AddTime",SqlDbType.DateTime){SqlValue =model.AddTime},
					new SqlParameter("@UpdatePerson",SqlDbType.VarChar){SqlValue =(object)model.UpdatePerson??DBNull.Value},
					new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue =model.UpdateTime??(object)DBNull.Value},
					new SqlParameter("@DelSign",SqlDbType.Int){SqlValue =model.DelSign},
					new SqlParameter("@Year",SqlDbType.Int){SqlValue =model.Year},
					 };
        }

        /// <summary>
        /// Returns true when the insert affected at least one row.
        /// </summary>
        public bool Add(string customerToken, FileEvaluateModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Finds the row by model.Id. It returns false when no row matched, because ExecuteNonQuery
        /// then reports zero.
        /// </summary>
        public bool Update(string customerToken, FileEvaluateModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }
        
        /// <summary>
        /// Removes the row outright instead of setting DelSign, and returns false when the Id is
        /// not present.
        /// </summary>
        public bool Delete(string customerToken, Guid Id)
        {
            var deletesql = "DELETE FROM [tdTraMS_FileEvaluate] WHERE  [Id]=@Id ";
            var paras = new List<SqlParameter>{
               new SqlParameter("@Id", SqlDbType.UniqueIdentifier){SqlValue = Id},
            }.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(deletesql, paras, CommandType.Text) > 0;
        }
        public List<T> Search<T>(string customerToken
          , Guid? Id
,string Name
,int? FileType
,string Evaluator
,string Payee
,decimal? Cost
,string Evaluate
,string Creator
,DateTime? AddTime
,string UpdatePerson
,DateTime? UpdateTime
,int? DelSign
,int? Year
, PageInfo pageInfo) where T : FileEvaluateModel, new()
        {
            StringBuilder builder = new StringBuilder();
            var paramlist = new List<SqlParameter>();
            // Starting with 1=1 lets every optional condition be appended as " AND ...", whichever
            // ones are present.
            builder.Append("SELECT * FROM [tdTraMS_FileEvaluate] WHERE 1=1 ");
          
            #region 条件查询
            if (Id != null)
            {
                 builder.Append(" AND [Id] = @Id ");
                 var para = new SqlParameter("@Id", SqlDbType.UniqueIdentifier, 16) { SqlValue = Id.Value };
                 paramlist.Add(para);
            }
            // Name is the only string filter that also skips the empty string. The other string
            // filters skip only null, so "" still adds a LIKE condition.
            if (!string.IsNullOrEmpty(Name))
            {
                 builder.Append(" AND [Name] like @Name ");
                 var para = new SqlParameter("@Name", SqlDbType.NVarChar, 32) { SqlValue = Name };
                 paramlist.Add(para);
            }
            if (FileType != null)
            {
                 builder.Append(" AND [FileType] = @FileType ");
                 var para = new SqlParameter("@FileType", SqlDbType.Int, 4) { SqlValue = FileType.Value };
                 paramlist.Add(para);
            }
            if (Evaluator != null)
            {
                 // String filters use LIKE with the caller's value unchanged. Matching is exact
                 // unless the caller puts % or _ wildcards in the value.
                 builder.Append(" AND [Evaluator] like @Evaluator ");
                 var para = new SqlParameter("@Evaluator", SqlDbType.VarChar, 32) { SqlValue = Evaluator };
                 paramlist.Add(para);
            }
            if (Payee != null)
            {
                 builder.Append(" AND [Payee] like @Payee ");
                 var para = new SqlParameter("@Payee", SqlDbType.VarChar, 32) { SqlValue = Payee };
                 paramlist.Add(para);
            }
            if (Cost != null)
            {
                 // Cost is matched by exact equality on the decimal value.
                 builder.Append(" AND [Cost] = @Cost ");
                 var para = new SqlParameter("@Cost", SqlDbType.Decimal, 9) { SqlValue = Cost.Value };
                 paramlist.Add(para);
            }
            if (Evaluate != null)
            {
                 builder.Append(" AND [Evaluate] like @Evaluate ");
                 var para = new SqlParameter("@Evaluate", SqlDbType.NVarChar, 256) { SqlValue = Evaluate };
                 paramlist.Add(para);
            }
            if (Creator != null)
            {
                 builder.Append(" AND [Creator] like @Creator ");
                 var para = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                 paramlist.Add(para);
            }
            if (AddTime != null)
            {
                 builder.Append(" AND [AddTime] = @AddTime ");
                 var para = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                 paramlist.Add(para);
            }
            if (UpdatePerson != null)
            {
                 builder.Append(" AND [UpdatePerson] like @UpdatePerson ");
                 var para = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                 paramlist.Add(para);
            }
            if (UpdateTime != null)
            {
                 builder.Append(" AND [UpdateTime] = @UpdateTime ");
                 var para = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                 paramlist.Add(para);
            }
            if (DelSign != null)
            {
                 builder.Append(" AND [DelSign] = @DelSign ");
                 var para = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                 paramlist.Add(para);
            }
            if (Year != null)
            {
                 builder.Append(" AND [Year] = @Year ");
                 var para = new SqlParameter("@Year", SqlDbType.Int, 4) { SqlValue = Year.Value };
                 paramlist.Add(para);
            }
            #endregion

            var paras = paramlist.ToArray();
            // The paging helper receives the builder, the parameters and pageInfo, and returns the
            // SQL that is run next with the same parameter array.
            string pageSQL = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), builder, paras, pageInfo);
            var data = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pageSQL, paras, CommandType.Text);
            // Turns each returned row into a new T, which the where T : new() constraint permits.
            return FileEvaluateModel.DataTableToList<T>(data);
        }

        #endregion

    }


}
