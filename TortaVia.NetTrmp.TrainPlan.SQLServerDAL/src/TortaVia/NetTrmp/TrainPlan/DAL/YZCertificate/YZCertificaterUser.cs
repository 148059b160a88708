using TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.YZCertificate;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.DAL.YZCertificate
{
	public class YZCertificaterUser:IYZCertificaterUser 
    {
        #region SQL语句

        /// <summary>
        /// Supplies all eight columns, so the caller must set ID itself; GetModelPara provides the
        /// values.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_YZCertificaterUser]([ID],[TypeId],[Username],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@ID,@TypeId,@Username,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";

        /// <summary>
        /// Every column except ID is overwritten, including Creator and CreateTime, so the model
        /// passed in must carry the original creation values or they are replaced.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_YZCertificaterUser] set [TypeId]=@TypeId,[Username]=@Username,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime WHERE [ID]=@ID";
        #endregion

        #region 自有函数

        #region 获取命令
        /// <summary>
        /// 根据数据模型获取SqlParameter[]参数
        /// </summary>
        /// <param name="model">数据模型</param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(Model.YZCertificate.YZCertificaterUser model)
        {
            // Nullable or reference fields that are null become DBNull so the column stores NULL;
            // ID, DeleteSign and CreateTime are passed as they are. Both insertsql and updatesql
            // use these same names, so any column added to one statement needs a matching
            // parameter here.
            SqlParameter[] paras = {
                new SqlParameter("@ID",SqlDbType.UniqueIdentifier) { SqlValue = model.ID},
                new SqlParameter("@TypeId",SqlDbType.UniqueIdentifier) { SqlValue = model.TypeId??(object)DBNull.Value},
                new SqlParameter("@Username",SqlDbType.VarChar) { SqlValue = model.Username??(object)DBNull.Value},
                new SqlParameter("@DeleteSign",SqlDbType.Int) { SqlValue = model.DeleteSign},
                new SqlParameter("@Creator",SqlDbType.VarChar) { SqlValue = model.Creator??(object)DBNull.Value},
                new SqlParameter("@CreateTime",SqlDbType.DateTime) { SqlValue = model.CreateTime},
                new SqlParameter("@UpdateUser",SqlDbType.VarChar) { SqlValue = model.UpdateUser??(object)DBNull.Value},
                new SqlParameter("@UpdateTime",SqlDbType.DateTime) { SqlValue = model.UpdateTime??(object)DBNull.Value}               
			};
            return paras;
        }
        #endregion

        #region 添加
        public bool Add(string customerToken, Model.YZCertificate.YZCertificaterUser model)
        {
            string sql = insertsql;
            // True when at least one row was inserted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, GetModelPara(model), CommandType.Text) > 0;
        }
        #endregion

        #region 更新
        public bool Update(string customerToken, Model.YZCertificate.YZCertificaterUser model)
        {
            string sql = updatesql;
            // Returns false when no row has the model's ID, so a missing record shows up as false
            // rather than an exception.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, GetModelPara(model), CommandType.Text) > 0;
        }
        #endregion

        #region 删除
   
        public bool Delete(string customerToken, Guid ID)
        {
            // The guid given as ID is compared with the TypeId column, so every row sharing that
            // TypeId is removed in one statement and true means at least one went.
            string sql = "DELETE FROM [tdTraMS_YZCertificaterUser] WHERE " +
" [TypeId]=@ID ";
            SqlParameter paraID = new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = ID };

            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, new SqlParameter[] { paraID }, CommandType.Text) > 0;
        }
        #endregion

        #region 查询


        public List<T> Search<T>(string customerToken, Guid? ID, Guid? TypeId, string Username, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T : Model.YZCertificate.YZCertificaterUser, new()
        {
            StringBuilder sqlStr = new StringBuilder();
            List<SqlParameter> listSqlPara = new List<SqlParameter>();

            // The constant 1=1 lets each optional filter below start with AND whether or not an
            // earlier one was added.
            sqlStr.Append("SELECT * FROM [tdTraMS_YZCertificaterUser] WHERE 1=1 ");

            if (ID != null)
            {
                sqlStr.Append(" AND [ID] = @ID ");
				SqlParameter para = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16) { SqlValue = ID.Value };
                listSqlPara.Add(para);
            }
            if (TypeId != null)
            {
                sqlStr.Append(" AND [TypeId] = @TypeId ");
				SqlParameter para = new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TypeId.Value };
                listSqlPara.Add(para);
            }
            if (Username != null)
            {
                // LIKE is used without adding wildcards, so the caller must put % into Username
                // for a partial match; a plain value matches the whole column only.
                sqlStr.Append(" AND [Username] like @Username ");
				SqlParameter para = new SqlParameter("@Username", SqlDbType.VarChar, 32) { SqlValue = Username };
                listSqlPara.Add(para);
            }
            if (DeleteSign != null)
            {
                sqlStr.Append(" AND [DeleteSign] = @DeleteSign ");
				SqlParameter para = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                listSqlPara.Add(para);
            }
            if (Creator != null)
            {
                // As with Username, any wildcard must already be in Creator.
                sqlStr.Append(" AND [Creator] like @Creator ");
				SqlParameter para = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                listSqlPara.Add(para);
            }
            if (CreateTime != null)
            {
                // Exact equality on a DateTime, so a row matches only if the stored time equals
                // the argument, not just the same day.
                sqlStr.Append(" AND [CreateTime] = @CreateTime ");
				SqlParameter para = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                listSqlPara.Add(para);
            }
            if (UpdateUser != null)
            {
                // As with Username, any wildcard must already be in UpdateUser.
                sqlStr.Append(" AND [UpdateUser] like @UpdateUser ");
				SqlParameter para = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
                listSqlPara.Add(para);
            }
            if (UpdateTime != null)
            {
                sqlStr.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter para = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                listSqlPara.Add(para);
            }

            // The same array is given to the paging helper and to the query, so the parameter
            // names in sqlStr must stay in step with this list.
            SqlParameter[] paras = listSqlPara.ToArray();
            // DoPageInfo receives the built WHERE clause with its parameters and pageInfo, and
            // returns the SQL text that is actually executed.
            string Str = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sqlStr, paras, pageInfo);

            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(Str, paras, CommandType.Text);
            // Each row of the result table is turned into an instance of T.
            return TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterUser.DataTableToList<T>(dt);
        }
        #endregion



        #endregion

    }
}
