/*
 * Reads and writes rows of tdTraMS_Teacher_Extend, which hold ExtendId, InTeacherId, TypeId and
 * LevelId plus creator, update and DelSign columns. Each call gets its SQL helper from
 * DBConnection for the customerToken. Add and Update share the parameters built by GetModelPara.
 * Unlike the insert, Update and Delete select rows by InTeacherId, so each of them acts on every
 * row that carries that teacher id. Search appends optional equality or like filters, lets
 * SqlHelper_Extend.DoPageInfo shape the paged SQL, and converts the returned DataTable into model
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Web.Security;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using System.Linq.Expressions;
using Microsoft.SqlServer.Server;
using TortaVia.Utility;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Teacher
{
    /// <summary>
    /// 数据访问类:Teacher_Extend
    /// </summary>
    public class TeacherExtend : TortaVia.NetTrmp.TrainPlan.IDAL.Teacher.ITeacherExtend
    {
        #region  BasicMethod
        /// <summary>
        /// ExtendId, UpdatePerson and UpdateTime become DBNull.Value when they are null. No
        /// parameter sizes are given, so SqlClient infers the lengths from the values supplied.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Teacher.Teacher_Extend model)
        {
            SqlParameter[] parameters = {
					    new SqlParameter("@ExtendId", SqlDbType.UniqueIdentifier){SqlValue=(object)model.ExtendId??DBNull.Value},
					    new SqlParameter("@InTeacherId", SqlDbType.UniqueIdentifier){SqlValue=model.InTeacherId},
					    new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier){SqlValue=model.TypeId},
					    new SqlParameter("@LevelId", SqlDbType.UniqueIdentifier){SqlValue=model.LevelId},

					    new SqlParameter("@Creator", SqlDbType.NVarChar){SqlValue=model.Creator},
					    new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=model.AddTime},
					    new SqlParameter("@UpdatePerson", SqlDbType.NVarChar){SqlValue=(object)model.UpdatePerson ??DBNull.Value},
					    new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=(object)model.UpdateTime??DBNull.Value },
					    new SqlParameter("@DelSign", SqlDbType.Int){SqlValue=model.DelSign},
            };

            return parameters;

        }


        /// <summary>
        /// Uses all nine parameters from GetModelPara, matched by name rather than by position.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_Teacher_Extend]([ExtendId],[InTeacherId],[TypeId],LevelId,[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@ExtendId,@InTeacherId,@TypeId,@LevelId,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Teacher.Teacher_Extend model)
        {

            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }



        /// <summary>
        /// Matches rows by InTeacherId and rewrites every other column, ExtendId, Creator and
        /// AddTime included, so the model must carry the values to keep.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Teacher_Extend] set [ExtendId]=@ExtendId,[TypeId]=@TypeId,LevelId=@LevelId,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign WHERE [InTeacherId]=@InTeacherId";
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Teacher.Teacher_Extend model)
        {

            // Returns false when no row has the model's InTeacherId, because zero rows are
            // affected.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }



        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid InTeacherId)
        {

            // Deletes every row whose InTeacherId matches rather than a single ExtendId, and
            // returns true if at least one row was removed.
            string sql = "DELETE FROM [tdTraMS_Teacher_Extend] WHERE  [InTeacherId]=@InTeacherId ";
            SqlParameter[] parameters = {
					new SqlParameter("@InTeacherId", SqlDbType.UniqueIdentifier){SqlValue=InTeacherId}			};

            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameters, CommandType.Text) > 0;

        }


        /// <summary>
        /// 搜索
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ExtendId, Guid? InTeacherId, Guid? LevelTypeId, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Teacher.Teacher_Extend, new()
        {

            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // The "1=1" condition lets each present filter start with AND; with no filters every
            // row is selected before paging.
            strSql.Append("SELECT * FROM [tdTraMS_Teacher_Extend] WHERE 1=1 ");
            if (ExtendId.HasValue)
            {
                strSql.Append(" AND [ExtendId] = @ExtendId ");
                SqlParameter parameter = new SqlParameter("@ExtendId", SqlDbType.UniqueIdentifier, 16)
                {
                    SqlValue = ExtendId.Value
                };
                parameters.Add(parameter);
            }
            if (InTeacherId.HasValue)
            {
                strSql.Append(" AND [InTeacherId] = @InTeacherId ");
                SqlParameter parameter = new SqlParameter("@InTeacherId", SqlDbType.UniqueIdentifier, 16)
                {
                    SqlValue = InTeacherId.Value
                };
                parameters.Add(parameter);
            }
            if (LevelTypeId.HasValue)
            {
                strSql.Append(" AND [LevelTypeId] = @LevelTypeId ");
                SqlParameter parameter = new SqlParameter("@LevelTypeId", SqlDbType.UniqueIdentifier, 16)
                {
                    SqlValue = LevelTypeId.Value
                };
                parameters.Add(parameter);
            }
            // like is used with the value exactly as given, with no wildcards added, so callers
            // who want partial matches must include % themselves.
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.NVarChar, 64)
                {
                    SqlValue = Creator
                };
                parameters.Add(parameter);
            }
            // Date filters match an exact DateTime, not a whole day.
            if (AddTime.HasValue)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime)
                {
                    SqlValue = AddTime.Value
                };
                parameters.Add(parameter);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter parameter = new SqlParameter("@UpdatePerson", SqlDbType.NVarChar, 64)
                {
                    SqlValue = UpdatePerson
                };
                parameters.Add(parameter);
            }
            if (UpdateTime.HasValue)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime)
                {
                    SqlValue = UpdateTime.Value
                };
                parameters.Add(parameter);
            }
            if (DelSign.HasValue)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4)
                {
                    SqlValue = DelSign.Value
                };
                parameters.Add(parameter);
            }



            // The built query, the parameters and pageInfo go to DoPageInfo, and the SQL it
            // returns runs next with the same parameter list.
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters.ToArray(), pageInfo);
            DataTable ds = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
            // T must derive from Teacher_Extend and have a parameterless constructor so that
            // DataTableToList can create and fill one object per row.
            return TortaVia.NetTrmp.TrainPlan.Model.Teacher.Teacher_Extend.DataTableToList<T>(ds);

        }
        #endregion
    }
}
