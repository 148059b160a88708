/*
 * Reads and writes rows of the tdTraMS_Computer_Seat table, where each seat points to a room
 * through RoomID and carries row and column numbers. Each call gets a SQL helper from the
 * customerToken and runs a parameterised text command. Add and Update reuse the parameters from
 * GetModelPara. Search builds a query from the optional filters, pages it through the helper and
 * maps the DataTable to typed Seat models.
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
   /// Implements ISeat and holds no state; the connection context comes only from the customerToken
   /// on each call.
   /// </summary>
   public class Seat : ISeat
    {


        public static readonly string insertsql =
            "insert into [tdTraMS_Computer_Seat]([SeatID],[RoomID],[SeatName],[SearColumnNum],[SeatRowNum],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@SeatID,@RoomID,@SeatName,@SearColumnNum,@SeatRowNum,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";

        /// <summary>
        /// Rewrites all nine non-key columns, Creator and CreateTime included, for the row whose
        /// SeatID matches; an unknown SeatID updates nothing.
        /// </summary>
        public static readonly string updatesql =
            "update [tdTraMS_Computer_Seat] set [RoomID]=@RoomID,[SeatName]=@SeatName,[SearColumnNum]=@SearColumnNum,[SeatRowNum]=@SeatRowNum,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime WHERE [SeatID]=@SeatID";
        /// <summary>
        /// These parameters carry no explicit size, so ADO.NET infers it from each value; only
        /// UpdateUser and UpdateTime become DBNull.Value when null.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Seat model)
        {
            SqlParameter[] parameters = {
					new SqlParameter("@SeatID", SqlDbType.UniqueIdentifier) {SqlValue=model.SeatID},
					new SqlParameter("@RoomID", SqlDbType.UniqueIdentifier) {SqlValue=model.RoomID},
					new SqlParameter("@SeatName", SqlDbType.NVarChar) {SqlValue=model.SeatName},
					new SqlParameter("@SearColumnNum", SqlDbType.Int) {SqlValue=model.SearColumnNum},
					new SqlParameter("@SeatRowNum", SqlDbType.Int) {SqlValue=model.SeatRowNum},
					new SqlParameter("@DeleteSign", SqlDbType.Int) {SqlValue=model.DeleteSign},
					new SqlParameter("@Creator", SqlDbType.VarChar) {SqlValue=model.Creator},
					new SqlParameter("@CreateTime", SqlDbType.DateTime) {SqlValue=model.CreateTime},
					new SqlParameter("@UpdateUser", SqlDbType.VarChar) {SqlValue=model.UpdateUser as object??DBNull.Value},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime) {SqlValue=model.UpdateTime as object??DBNull.Value}};

            return parameters;
        }

        #region 新增		
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Seat model)
        {
            // Returns true only when the insert reports one or more affected rows.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        #endregion

        #region  修改	
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Seat model)
        {
            // Returns false when no row has model.SeatID, because zero rows are then affected.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid SeatID)
        {
            // Removes the seat row outright; the DeleteSign column plays no part.
            string sqlStr = "DELETE FROM [tdTraMS_Computer_Seat] WHERE  [SeatID]=@SeatID ";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@SeatID", SqlDbType.UniqueIdentifier) {SqlValue=SeatID},
			};
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sqlStr, parameters, CommandType.Text);
            // An ID with no matching row gives 0 affected rows and returns false.
            return rows > 0;
        }
        #endregion

        #region 获取实体集合
        /// <summary>
        /// 获取实体集合
        /// </summary>
        public List<T> Search<T>( string customerToken,Guid? SeatID,Guid? RoomID,string SeatName,int? SearColumnNum,int? SeatRowNum,int? DeleteSign,string Creator,DateTime? CreateTime,string UpdateUser,DateTime? UpdateTime,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Seat, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> param = new List<SqlParameter>();

            // 1=1 gives the filters a fixed start, so each one can append AND without checking
            // earlier filters.
            strSql.Append("SELECT * FROM [tdTraMS_Computer_Seat] WHERE 1=1 ");

                if (SeatID != null)
                {
                    strSql.Append(" AND [SeatID] = @SeatID ");
                    SqlParameter parameter = new SqlParameter("@SeatID", SqlDbType.UniqueIdentifier, 16) { SqlValue = SeatID.Value };
                    param.Add(parameter);
                }
                // Passing only RoomID lists every seat in that room; adding DeleteSign, for
                // example 0, narrows the result to rows whose flag equals that number.
                if (RoomID != null)
                {
                    strSql.Append(" AND [RoomID] = @RoomID ");
                    SqlParameter parameter = new SqlParameter("@RoomID", SqlDbType.UniqueIdentifier, 16) { SqlValue = RoomID.Value };
                    param.Add(parameter);
                }
                // LIKE receives the text unchanged, so "A%" matches names starting with A while
                // "A1" matches only A1; this parameter is sized to 64 characters.
                if (SeatName != null)
                {
                    strSql.Append(" AND [SeatName] like @SeatName ");
                    SqlParameter parameter = new SqlParameter("@SeatName", SqlDbType.NVarChar, 64) { SqlValue = SeatName };
                    param.Add(parameter);
                }
                if (SearColumnNum != null)
                {
                    strSql.Append(" AND [SearColumnNum] = @SearColumnNum ");
                    SqlParameter parameter = new SqlParameter("@SearColumnNum", SqlDbType.Int, 4) { SqlValue = SearColumnNum.Value };
                    param.Add(parameter);
                }
                if (SeatRowNum != null)
                {
                    strSql.Append(" AND [SeatRowNum] = @SeatRowNum ");
                    SqlParameter parameter = new SqlParameter("@SeatRowNum", SqlDbType.Int, 4) { SqlValue = SeatRowNum.Value };
                    param.Add(parameter);
                }
                if (DeleteSign != null)
                {
                    strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                    SqlParameter parameter = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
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


            // One array serves both the paging call and the query execution, so the filters bind
            // the same way in the paged statement.
            SqlParameter[] parameters = param.ToArray();
            // DoPageInfo turns the filtered statement and pageInfo into the SQL text that runs
            // next; a helper is fetched from the token again for each call.
            string strSqlRowNum = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlRowNum, parameters, CommandType.Text);

            // T must derive from the Seat model and be constructible without arguments; each
            // DataTable row becomes one T.
            return TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Seat.DataTableToList<T>(dt);
        }
        #endregion
    }
}
