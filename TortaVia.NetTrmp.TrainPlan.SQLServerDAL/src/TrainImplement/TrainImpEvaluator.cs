/*
 * Reads and writes rows of the tdTraMS_TrainImpEvaluator table in the database picked by
 * customerToken. Each method asks DBConnection.GetSqlHelper for that token's helper and runs plain
 * text SQL through it. Add and Update share GetModelPara, whose named parameters fill both the
 * fixed insertsql and updatesql, the latter keyed on TrainEvaluatorId. Exists and Delete match one
 * TrainEvaluatorId and narrow by TrainImpId only when one is given, while DeleteAll clears every
 * row of one TrainImpId. Search assembles a filtered query from whichever arguments are non-null,
 * lets SqlHelper_Extend.DoPageInfo apply pageInfo, and maps the returned table to model objects.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using System.Linq;
using TrainImpEvaluatorModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpEvaluator;


namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainImplement
{
    /// <summary>
    /// 数据访问类:TrainImpEvaluator
    /// </summary>
    public class TrainImpEvaluator : ITrainImpEvaluator
    {
        #region 默认构造方法
        public TrainImpEvaluator()
        { }
        #endregion  BasicMethod

        #region 构造SQL语句与参数
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainImpEvaluator]([TrainEvaluatorId],[TrainImpId],[StudentId],[StudentName],[CompanyId],[CompanyName],[RealIDCard],[Sex],[Job],[WorkType],[Source],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@TrainEvaluatorId,@TrainImpId,@StudentId,@StudentName,@CompanyId,@CompanyName,@RealIDCard,@Sex,@Job,@WorkType,@Source,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainImpEvaluator] set [TrainImpId]=@TrainImpId,[StudentId]=@StudentId,[StudentName]=@StudentName,[CompanyId]=@CompanyId,[CompanyName]=@CompanyName,[RealIDCard]=@RealIDCard,[Sex]=@Sex,[Job]=@Job,[WorkType]=@WorkType,[Source]=@Source,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign where [TrainEvaluatorId]=@TrainEvaluatorId";

        /// <summary>
        /// 获得对应数据库参数
        /// </summary>
        public static SqlParameter[] GetModelPara(TrainImpEvaluatorModel model)
        {
            // These parameters bind to insertsql and updatesql by name, not by array position, so
            // this order only has to agree with the indexed assignments below. The sizes cap what
            // SqlClient sends, so a StudentName longer than 32 characters is cut to 32.
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@TrainEvaluatorId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@TrainImpId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@StudentId", SqlDbType.VarChar,32),
					new SqlParameter("@StudentName", SqlDbType.NVarChar,32),
					new SqlParameter("@CompanyId", SqlDbType.VarChar,32),
					new SqlParameter("@CompanyName", SqlDbType.NVarChar,32),
					new SqlParameter("@RealIDCard", SqlDbType.NVarChar,64),
					new SqlParameter("@Sex", SqlDbType.NVarChar,64),
					new SqlParameter("@Job", SqlDbType.NVarChar,64),
					new SqlParameter("@WorkType", SqlDbType.NVarChar,64),
					new SqlParameter("@Source", SqlDbType.Int,4),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@AddTime", SqlDbType.DateTime),
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					new SqlParameter("@DelSign", SqlDbType.Int,4)};
            // Index 0 is @TrainEvaluatorId, which is the new row's key for insertsql and the WHERE
            // key for updatesql, so an update changes nothing unless it matches an existing row.
            parameters[0].SqlValue = model.TrainEvaluatorId;
            parameters[1].SqlValue = model.TrainImpId;
            parameters[2].SqlValue = model.StudentId; ;
            parameters[3].SqlValue = model.StudentName; ;
            parameters[4].SqlValue = model.CompanyId; ;
            parameters[5].SqlValue = model.CompanyName; ;
            // Optional text columns turn a C# null into DBNull.Value so the column is stored as
            // SQL NULL; the id and name values above are passed as they are.
            parameters[6].SqlValue = model.RealIDCard == null ? DBNull.Value : (object)model.RealIDCard;
            parameters[7].SqlValue = model.Sex == null ? DBNull.Value : (object)model.Sex;
            parameters[8].SqlValue = model.Job == null ? DBNull.Value : (object)model.Job;
            parameters[9].SqlValue = model.WorkType == null ? DBNull.Value : (object)model.WorkType;
            parameters[10].SqlValue = model.Source;
            parameters[11].SqlValue = model.Creator; ;
            parameters[12].SqlValue = model.AddTime;
            parameters[13].SqlValue = model.UpdatePerson == null ? DBNull.Value : (object)model.UpdatePerson;
            // A model with no UpdateTime writes SQL NULL into that column, both on insert and on
            // update.
            parameters[14].SqlValue = model.UpdateTime == null ? DBNull.Value : (object)model.UpdateTime;
            parameters[15].SqlValue = model.DelSign;
            return parameters;
        }
        #endregion

        #region 方法实现
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid TrainEvaluatorId, Guid? TrainImpId)
        {
            StringBuilder strSql = new StringBuilder();
            // count(1) counts the matching rows; the count query and its parameters go to
            // SqlHelper_Extend.Exists, which produces the bool.
            strSql.Append("select count(1) from [tdTraMS_TrainImpEvaluator]");
            strSql.Append(" where  [TrainEvaluatorId]=@TrainEvaluatorId ");
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@TrainEvaluatorId", SqlDbType.UniqueIdentifier, 16) { Value = TrainEvaluatorId });
            // With no TrainImpId the check matches on TrainEvaluatorId alone; with one, a row
            // filed under a different TrainImpId is not found.
            if (TrainImpId != null)
            {
                strSql.Append(" AND [TrainImpId] = @TrainImpId ");
                param.Add(new SqlParameter("@TrainImpId", SqlDbType.UniqueIdentifier, 16) { Value = TrainImpId });
            }
            // The same parameter list is turned into an array here, so it holds one or two entries
            // depending on whether TrainImpId was given.
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), param.ToArray());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TrainImpEvaluatorModel model)
        {			 
            // True when ExecuteNonQuery reports more than zero rows inserted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model),  CommandType.Text) > 0;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TrainImpEvaluatorModel model)
        {
            // Every column except the key is overwritten from the model, so whatever the model
            // holds for each field is written. The result is false when no row has that
            // TrainEvaluatorId.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条记录
        /// </summary>
        public bool Delete(string customerToken, Guid TrainEvaluatorId, Guid? TrainImpId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_TrainImpEvaluator] ");
            strSql.Append(" where  [TrainEvaluatorId]=@TrainEvaluatorId ");
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@TrainEvaluatorId", SqlDbType.UniqueIdentifier, 16) { Value = TrainEvaluatorId });
            // Given a TrainImpId, a row whose TrainEvaluatorId matches but whose TrainImpId
            // differs is kept, and the method returns false.
            if (TrainImpId != null)
            {
                strSql.Append(" AND [TrainImpId] = @TrainImpId ");
                param.Add(new SqlParameter("@TrainImpId", SqlDbType.UniqueIdentifier, 16) { Value = TrainImpId });
            }
            // ExecuteNonQuery returns the number of rows removed, so false means nothing matched,
            // not that the command failed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), param.ToArray(), CommandType.Text) > 0;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? TrainEvaluatorId, Guid? TrainImpId, string StudentId, string StudentName, string CompanyId, string CompanyName, string RealIDCard, string Sex, string Job, string WorkType, int? Source, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainImpEvaluatorModel, new()
        {

            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> SqlParams = new List<SqlParameter>();
            // where 1=1 lets every filter below start with AND without tracking whether it is the
            // first condition.
            strSql.Append("select * FROM tdTraMS_TrainImpEvaluator where 1=1 ");
            // Each filter is appended only when its argument is non-null, and a null argument
            // leaves that column unconstrained. If all arguments are null, the whole table is
            // returned, subject to paging.
            if (TrainEvaluatorId != null)
            {
                strSql.Append(" AND [TrainEvaluatorId] = @TrainEvaluatorId ");
                SqlParameter paraTrainEvaluatorId = new SqlParameter("@TrainEvaluatorId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainEvaluatorId };
                SqlParams.Add(paraTrainEvaluatorId);
            }
            if (TrainImpId != null)
            {
                strSql.Append(" AND [TrainImpId] = @TrainImpId ");
                SqlParameter paraTrainImpId = new SqlParameter("@TrainImpId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainImpId };
                SqlParams.Add(paraTrainImpId);
            }
            // String filters use LIKE with the value as given and no wildcards added, so the
            // caller supplies any %. StudentId "%abc%" matches any id containing abc, while "abc"
            // must match the whole value. An empty string still adds the condition, because only
            // null skips it.
            if (StudentId != null)
            {
                strSql.Append(" AND [StudentId] like @StudentId ");
                SqlParameter paraStudentId = new SqlParameter("@StudentId", SqlDbType.VarChar, 32) { SqlValue = StudentId };
                SqlParams.Add(paraStudentId);
            }
            if (StudentName != null)
            {
                strSql.Append(" AND [StudentName] like @StudentName ");
                SqlParameter paraStudentName = new SqlParameter("@StudentName", SqlDbType.NVarChar, 32) { SqlValue = StudentName };
                SqlParams.Add(paraStudentName);
            }
            if (CompanyId != null)
            {
                strSql.Append(" AND [CompanyId] like @CompanyId ");
                SqlParameter paraCompanyId = new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { SqlValue = CompanyId };
                SqlParams.Add(paraCompanyId);
            }
            if (CompanyName != null)
            {
                strSql.Append(" AND [CompanyName] like @CompanyName ");
                SqlParameter paraCompanyName = new SqlParameter("@CompanyName", SqlDbType.NVarChar, 32) { SqlValue = CompanyName };
                SqlParams.Add(paraCompanyName);
            }
            if (RealIDCard != null)
            {
                strSql.Append(" AND [RealIDCard] like @RealIDCard ");
                SqlParameter paraRealIDCard = new SqlParameter("@RealIDCard", SqlDbType.NVarChar, 64) { SqlValue = RealIDCard };
                SqlParams.Add(paraRealIDCard);
            }
            if (Sex != null)
            {
                strSql.Append(" AND [Sex] like @Sex ");
                SqlParameter paraSex = new SqlParameter("@Sex", SqlDbType.NVarChar, 64) { SqlValue = Sex };
                SqlParams.Add(paraSex);
            }
            if (Job != null)
            {
                strSql.Append(" AND [Job] like @Job ");
                SqlParameter paraJob = new SqlParameter("@Job", SqlDbType.NVarChar, 64) { SqlValue = Job };
                SqlParams.Add(paraJob);
            }
            if (WorkType != null)
            {
                strSql.Append(" AND [WorkType] like @WorkType ");
                SqlParameter paraWorkType = new SqlParameter("@WorkType", SqlDbType.NVarChar, 64) { SqlValue = WorkType };
                SqlParams.Add(paraWorkType);
            }
            // Source and DelSign are integers, so they use = rather than LIKE.
            if (Source != null)
            {
                strSql.Append(" AND [Source] = @Source ");
                SqlParameter paraSource = new SqlParameter("@Source", SqlDbType.Int, 4) { SqlValue = Source };
                SqlParams.Add(paraSource);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter paraCreator = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                SqlParams.Add(paraCreator);
            }
            // Dates are compared with =, so AddTime only matches a row stored with exactly that
            // value, not a whole day or a range.
            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter paraAddTime = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime };
                SqlParams.Add(paraAddTime);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter paraUpdatePerson = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                SqlParams.Add(paraUpdatePerson);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter paraUpdateTime = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime };
                SqlParams.Add(paraUpdateTime);
            }
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter paraDelSign = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign };
                SqlParams.Add(paraDelSign);
            }
            // Example: StudentName "%abc%" and DelSign 0, with everything else null, give where
            // 1=1 AND [StudentName] like @StudentName AND [DelSign] = @DelSign and a two-element
            // array.
            var searchParams = SqlParams.ToArray();
            // DoPageInfo receives the built SQL, this parameter array and pageInfo, and returns
            // the command text that is then executed with the same array.
            var commandText = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, searchParams, pageInfo);

            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(commandText, searchParams,  CommandType.Text);
            // DataTableToList<T> turns each row of the result table into a T, which the new()
            // constraint lets it create.
            return TrainImpEvaluatorModel.DataTableToList<T>(dt);

        }

        /// <summary>
        /// 删除该实施下的全部记录
        /// </summary>
        public bool DeleteAll(string customerToken, Guid impId)
        {
            // Removes every evaluator row of implementation impId, whatever its TrainEvaluatorId.
            string sql = "DELETE FROM [tdTraMS_TrainImpEvaluator] WHERE  [TrainImpId]=@TrainImpId ";
            SqlParameter[] param = new SqlParameter[]
            {
                new SqlParameter("@TrainImpId", SqlDbType.UniqueIdentifier, 16) { SqlValue = impId }
            };
            // The result is false when the implementation had no evaluator rows, so false here
            // does not signal an error.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, param, CommandType.Text) > 0;

        }

        #endregion  成员方法
    }
}
