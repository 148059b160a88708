/*
 * Maps rows of the tdTraMS_Computer_RoomType table to and from RoomType models on SQL Server.
 * Every method first gets a SQL helper from the customerToken it receives, then runs a
 * parameterised text command through it. Add and Update share one parameter builder, so the insert
 * and update statements must keep using exactly the parameter names it produces. Search builds a
 * WHERE clause from whichever filters are non-null, passes the statement and the same parameter
 * array to the helper's paging step, and turns the resulting DataTable into typed models.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using TortaVia.Utility.DataBase;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;


namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ComputerRoom
{
   /// <summary>
   /// Implements IRoomType and keeps no instance state; the database context comes only from the
   /// customerToken passed to each call.
   /// </summary>
   public class RoomType : IRoomType
   {
       public RoomType()
        {
        }
        #region  tdTraMS_Computer_RoomType 表操作
        public static readonly string insertsql =
           "insert into [tdTraMS_Computer_RoomType]([RoomTypeID],[RoomTypeName],[IsEnable],[OrderNum],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[DeleteSign]) values (@RoomTypeID,@RoomTypeName,@IsEnable,@OrderNum,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@DeleteSign)";

       public static readonly string updatesql =
           "update [tdTraMS_Computer_RoomType] set [RoomTypeName]=@RoomTypeName,[IsEnable]=@IsEnable,[OrderNum]=@OrderNum,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[DeleteSign]=@DeleteSign where [RoomTypeID]=@RoomTypeID";
        /// <summary>
        /// Builds the nine parameters shared by insertsql and updatesql. Only UpdateUser and
        /// UpdateTime become DBNull.Value when null, so a row that was never updated stores SQL
        /// NULL there; the other values pass through unchanged.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.RoomType model)
        {
            SqlParameter[] parameters = {
				new SqlParameter("@RoomTypeID", SqlDbType.UniqueIdentifier,16) {SqlValue=model.RoomTypeID },
				new SqlParameter("@RoomTypeName", SqlDbType.NVarChar,128) {SqlValue=model.RoomTypeName },
				new SqlParameter("@IsEnable", SqlDbType.Int,4) {SqlValue=model.IsEnable },
				new SqlParameter("@OrderNum", SqlDbType.Int,4) {SqlValue=model.OrderNum },
				new SqlParameter("@Creator", SqlDbType.VarChar,32) {SqlValue=model.Creator },
				new SqlParameter("@CreateTime", SqlDbType.DateTime) {SqlValue=model.CreateTime },
				new SqlParameter("@UpdateUser", SqlDbType.VarChar,32) {SqlValue=model.UpdateUser as object??DBNull.Value },
				new SqlParameter("@UpdateTime", SqlDbType.DateTime) {SqlValue=model.UpdateTime as object??DBNull.Value },
				new SqlParameter("@DeleteSign", SqlDbType.Int,4) {SqlValue=model.DeleteSign },};

            return parameters;
        }

        #region 新增		
        /// <summary>
        /// 判断主键模型是存在
        /// </summary>
        public bool Exists(string customerToken, Guid RoomTypeID)
        {
            // Counts the rows that have the given key; the helper's Exists turns that count into
            // the returned bool.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_Computer_RoomType]");
            strSql.Append(" where  [RoomTypeID]=@RoomTypeID ");

            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@RoomTypeID", SqlDbType.UniqueIdentifier, 16) { Value = RoomTypeID });
            return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(), param.ToArray());
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.RoomType model)
        {
            // Returns true only when the insert reports one or more affected rows.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        #endregion

        #region  修改	
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.RoomType model)
        {
            // Returns false when no row has model.RoomTypeID, because zero rows are then affected.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid RoomTypeID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_Computer_RoomType] ");
            strSql.Append(" where  [RoomTypeID]=@RoomTypeID ");

            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@RoomTypeID", SqlDbType.UniqueIdentifier, 16) { Value = RoomTypeID });
            // Removes the row outright rather than setting DeleteSign; rows is 0 and the result is
            // false when the ID does not exist.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), param.ToArray(), CommandType.Text);
            return rows > 0;
        }
        #endregion

        #region 获取实体集合
        /// <summary>
        /// 获取实体集合
        /// </summary>
        public List<T> Search<T>( string customerToken,Guid? RoomTypeID,string RoomTypeName,int? IsEnable,int? OrderNum,string Creator,DateTime? CreateTime,string UpdateUser,DateTime? UpdateTime,int? DeleteSign,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.RoomType, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> param = new List<SqlParameter>();

            // The constant 1=1 lets every optional filter below start with AND, whether or not an
            // earlier filter was added.
            strSql.Append("select * FROM tdTraMS_Computer_RoomType where 1=1 ");

                if (RoomTypeID != null)
                {
                    strSql.Append(" AND [RoomTypeID] = @RoomTypeID ");
                    SqlParameter parameter = new SqlParameter("@RoomTypeID", SqlDbType.UniqueIdentifier, 16) { SqlValue = RoomTypeID.Value };
                    param.Add(parameter);
                }
                // String filters use LIKE with the value unchanged, so a caller must include % to
                // get partial matches; for example "Lab%" finds "Lab A", while "Lab" matches only
                // that exact name.
                if (RoomTypeName != null)
                {
                    strSql.Append(" AND [RoomTypeName] like @RoomTypeName ");
                    SqlParameter parameter = new SqlParameter("@RoomTypeName", SqlDbType.NVarChar, 128) { SqlValue = RoomTypeName };
                    param.Add(parameter);
                }
                // Numeric and date filters compare with =, so a CreateTime filter matches only
                // rows with that exact DateTime, time part included.
                if (IsEnable != null)
                {
                    strSql.Append(" AND [IsEnable] = @IsEnable ");
                    SqlParameter parameter = new SqlParameter("@IsEnable", SqlDbType.Int, 4) { SqlValue = IsEnable.Value };
                    param.Add(parameter);
                }
                if (OrderNum != null)
                {
                    strSql.Append(" AND [OrderNum] = @OrderNum ");
                    SqlParameter parameter = new SqlParameter("@OrderNum", SqlDbType.Int, 4) { SqlValue = OrderNum.Value };
                    param.Add(parameter);
                }
                if (Creator != null)
                {
                    strSql.Append(" AND [Creator] like @Creator ");
                    SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                    param.Add(parameter);
                }
                if (CreateTime != null)
                {
                    strSql.Append(" AND [CreateTime] = @CreateTime ");
                    SqlParameter parameter = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                    param.Add(parameter);
                }
                if (UpdateUser != null)
                {
                    strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                    SqlParameter parameter = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
                    param.Add(parameter);
                }
                if (UpdateTime != null)
                {
                    strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                    param.Add(parameter);
                }
                if (DeleteSign != null)
                {
                    strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                    SqlParameter parameter = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                    param.Add(parameter);
                }


            // The one array goes to both DoPageInfo and ExecuteDataTable, so the statement that
            // runs binds exactly the filter parameters collected above.
            SqlParameter[] parameters = param.ToArray();
            // DoPageInfo takes the filtered statement and pageInfo and returns the SQL text that
            // is actually executed; a helper is fetched from the token again for each of the two
            // calls.
            string strSqlRowNum = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlRowNum, parameters, CommandType.Text);

            // Turns each result row into one T; T must derive from the RoomType model and have a
            // parameterless constructor, as the generic constraint requires.
            return TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.RoomType.DataTableToList<T>(dt);
        }
        #endregion
        #endregion  tdTraMS_Computer_RoomType 表操作
    }
}
