/*
 * Reads and writes rows of the tdTraMS_Teacher_LevelType table with parameterized SQL. Every
 * method first gets a SQL helper from DBConnection for the given customerToken, and the token
 * plays no other part in the queries. Add and Update share GetModelPara, so the parameter names in
 * the insert and update texts must match the names it produces. Exists and Delete find a row by
 * LevelTypeId alone. Search builds a WHERE clause from whichever filters are supplied, passes it
 * to SqlHelper_Extend.DoPageInfo for paging, and maps the resulting DataTable back to model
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
    /// 数据访问类:LevelType
    /// </summary>
    public class LevelType : TortaVia.NetTrmp.TrainPlan.IDAL.Teacher.ILevelType
    {
        public LevelType()
        { }

        #region  BasicMethod



        /// <summary>
        /// Builds one named parameter per column from the model, creating a new array on each call.
        /// UpdatePerson, UpdateTime and OutClassCostStandard fall back to DBNull.Value when they
        /// are null, so those columns are written as SQL NULL; every other field is passed as it
        /// is.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Teacher.LevelType model)
        {
            SqlParameter[] parameters = {
					    new SqlParameter("@LevelTypeId", SqlDbType.UniqueIdentifier,16){SqlValue=model.LevelTypeId},
					    new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier,16){SqlValue=model.TypeId},
					    new SqlParameter("@TeacherTypeName", SqlDbType.VarChar,32){SqlValue=model.TeacherTypeName},
					    new SqlParameter("@LevelTypeName", SqlDbType.VarChar,128){SqlValue=model.LevelTypeName},
					    new SqlParameter("@OrderNum", SqlDbType.Int,4){SqlValue=model.OrderNum},
					    new SqlParameter("@ClassHourStandard", SqlDbType.Float,8){SqlValue=model.ClassHourStandard},
					    new SqlParameter("@ClassCostStandard", SqlDbType.Float,8){SqlValue=model.ClassCostStandard},
					    new SqlParameter("@Creator", SqlDbType.NVarChar,64){SqlValue=model.Creator},
					    new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=model.AddTime},
					    new SqlParameter("@UpdatePerson", SqlDbType.NVarChar,64){SqlValue=(object)model.UpdatePerson ?? DBNull.Value},
					    new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=(object)model.UpdateTime ?? DBNull.Value},
					    new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue=model.DelSign},
					    new SqlParameter("@OutClassCostStandard", SqlDbType.Float,8){SqlValue=(object)model.OutClassCostStandard ?? DBNull.Value},


            };

            return parameters;

        }

        /// <summary>
        /// 是否存在该记录  
        /// </summary>
        /// <returns></returns>
        public bool Exists(string customerToken, Guid LevelTypeId)
        {
            StringBuilder strSql = new StringBuilder();
            // count(1) yields a single number of matching rows for the key, and the result goes to
            // SqlHelper_Extend.Exists.
            strSql.Append("select count(1) from [tdTraMS_Teacher_LevelType]");
            strSql.Append(" where  [LevelTypeId]=@LevelTypeId ");
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(new SqlParameter("@LevelTypeId", SqlDbType.UniqueIdentifier, 16) { Value = LevelTypeId });

            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), parameters.ToArray());
        }


        /// <summary>
        /// Names all thirteen columns, each bound to the parameter of the same name from
        /// GetModelPara. The column order here differs from the array order, which does not matter
        /// because SqlClient matches parameters by name.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_Teacher_LevelType]([LevelTypeId],[TypeId],[TeacherTypeName],[LevelTypeName],[OrderNum],[ClassHourStandard],[ClassCostStandard],[OutClassCostStandard],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@LevelTypeId,@TypeId,@TeacherTypeName,@LevelTypeName,@OrderNum,@ClassHourStandard,@ClassCostStandard,@OutClassCostStandard,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Teacher.LevelType model)
        {

            // Returns true when the statement reports one or more affected rows.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }



        /// <summary>
        /// Overwrites every column except the key, Creator and AddTime included, so the model given
        /// to Update must still carry the original creation values or they are replaced. The row is
        /// matched on LevelTypeId.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Teacher_LevelType] set [TypeId]=@TypeId,[TeacherTypeName]=@TeacherTypeName,[LevelTypeName]=@LevelTypeName,[OrderNum]=@OrderNum,[ClassHourStandard]=@ClassHourStandard,[ClassCostStandard]=@ClassCostStandard,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,OutClassCostStandard=@OutClassCostStandard where [LevelTypeId]=@LevelTypeId";
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Teacher.LevelType model)
        {
            // Returns false when no row has the model's LevelTypeId, because the update then
            // affects zero rows.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }



        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid LevelTypeId)
        {

            StringBuilder strSql = new StringBuilder();
            // Removes the row outright instead of setting DelSign; the result is false when the id
            // is not found.
            strSql.Append("delete from [tdTraMS_Teacher_LevelType] ");
            strSql.Append(" where  [LevelTypeId]=@LevelTypeId ");
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(new SqlParameter("@LevelTypeId", SqlDbType.UniqueIdentifier, 16) { Value = LevelTypeId });

            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters, CommandType.Text) > 0;
        }



        /// <summary>
        /// 搜索
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? LevelTypeId, Guid? TypeId, string TeacherTypeName, string LevelTypeName, int? OrderNum, decimal? ClassHourStandard, decimal? ClassCostStandard, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Teacher.LevelType, new()
        {

            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // The "1=1" condition lets each optional filter below begin with AND, whichever
            // filters are present. With no filters the query selects every row, subject only to
            // paging.
            strSql.Append("select * FROM tdTraMS_Teacher_LevelType where 1=1 ");
            // Each filter is added only when its argument has a value, and it appends both its SQL
            // fragment and a parameter of the same name, which keeps the text and the list in
            // step. For example, a TypeId plus DelSign = 0 gives "... where 1=1 AND [TypeId] =
            // @TypeId AND [DelSign] = @DelSign" with two parameters.
            if (LevelTypeId.HasValue)
            {
                strSql.Append(" AND [LevelTypeId] = @LevelTypeId ");
                SqlParameter parameter = new SqlParameter("@LevelTypeId", SqlDbType.UniqueIdentifier, 16)
                {
                    SqlValue = LevelTypeId.Value
                };
                parameters.Add(parameter);
            }
            if (TypeId.HasValue)
            {
                strSql.Append(" AND [TypeId] = @TypeId ");
                SqlParameter parameter = new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier, 16)
                {
                    SqlValue = TypeId.Value
                };
                parameters.Add(parameter);
            }

            // String filters use like with the value exactly as given, and a null string means no
            // filter. No wildcards are added here, so a value without % or _ matches only the same
            // text.
            if (TeacherTypeName != null)
            {
                strSql.Append(" AND [TeacherTypeName] like @TeacherTypeName ");
                SqlParameter parameter = new SqlParameter("@TeacherTypeName", SqlDbType.VarChar, 32)
                {
                    SqlValue = TeacherTypeName
                };
                parameters.Add(parameter);
            }


            if (LevelTypeName != null)
            {
                strSql.Append(" AND [LevelTypeName] like @LevelTypeName ");
                SqlParameter parameter = new SqlParameter("@LevelTypeName", SqlDbType.VarChar, 32)
                {
                    SqlValue = LevelTypeName
                };
                parameters.Add(parameter);
            }



            if (OrderNum.HasValue)
            {
                strSql.Append(" AND [OrderNum] = @OrderNum ");
                SqlParameter parameter = new SqlParameter("@OrderNum", SqlDbType.Int, 4)
                {
                    SqlValue = OrderNum.Value
                };
                parameters.Add(parameter);
            }
            // The decimal filters are sent as Float parameters and compared with =, so a row
            // matches only when its stored number equals the value exactly.
            if (ClassHourStandard.HasValue)
            {
                strSql.Append(" AND [ClassHourStandard] = @ClassHourStandard ");
                SqlParameter parameter = new SqlParameter("@ClassHourStandard", SqlDbType.Float, 8)
                {
                    SqlValue = ClassHourStandard.Value
                };
                parameters.Add(parameter);
            }
            if (ClassCostStandard.HasValue)
            {
                strSql.Append(" AND [ClassCostStandard] = @ClassCostStandard ");
                SqlParameter parameter = new SqlParameter("@ClassCostStandard", SqlDbType.Float, 8)
                {
                    SqlValue = ClassCostStandard.Value
                };
                parameters.Add(parameter);
            }

            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.NVarChar, 64)
                {
                    SqlValue = Creator
                };
                parameters.Add(parameter);
            }
            // Date filters compare a full DateTime with =, not a calendar day.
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


            // DoPageInfo receives the built query, the parameters and pageInfo, and it returns the
            // SQL text that runs on the next line with the same parameter list.
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters.ToArray(), pageInfo);
            DataTable ds = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
            // DataTableToList turns the rows into T, which is why T must derive from the LevelType
            // model and have a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.Teacher.LevelType.DataTableToList<T>(ds);

        }
        #endregion  BasicMethod
        #region  ExtensionMethod

        #endregion  ExtensionMethod
    }
}
