/*
 * Reads and writes the tdTraMS_ModuleType table for the ModuleType model behind the IModuleType
 * interface. Add and Update share one parameter set from GetModelPara, and Delete removes a row by
 * MoudleId. Search assembles an AND-joined filter from its non-null arguments, then pages and maps
 * the result. The database helper is looked up from customerToken on each call, so the class keeps
 * no per-instance state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using TortaVia.NetTrmp.TrainPlan.IDAL.Summary;
using System.Linq.Expressions; //Lambda表达式
using TortaVia.NetTrmp.Common.Model;
using System.Data.SqlClient;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Summary
{
    /// <summary>
    /// 数据访问类:模块类型[ModuleType]
    /// </summary>
    public class ModuleType : IModuleType
    {
        #region 脚本
        /// <summary>
        /// Inserts all ten columns with MoudleId taken from the model, so the key must be assigned
        /// before Add is called.
        /// </summary>
        public static readonly string insertsql = @"insert into [tdTraMS_ModuleType]([MoudleId],[MoudleCode],[MoudleName],[Remark],[IsNeedCompanyType],[AddTime],[Creator],[UpdateTime],[UpdatePerson],[DelSign]) values (@MoudleId,@MoudleCode,@MoudleName,@Remark,@IsNeedCompanyType,@AddTime,@Creator,@UpdateTime,@UpdatePerson,@DelSign)";
        public static readonly string updatesql = @"update [tdTraMS_ModuleType] set [MoudleCode]=@MoudleCode,[MoudleName]=@MoudleName,[Remark]=@Remark,[IsNeedCompanyType]=@IsNeedCompanyType,[AddTime]=@AddTime,[Creator]=@Creator,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign WHERE [MoudleId]=@MoudleId";
        #endregion

        #region 获取参数
        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Summary.ModuleType model)
        {
            // Shared by insertsql and updatesql, whose @names must all be present here. Remark,
            // UpdateTime and UpdatePerson become DBNull.Value when null so those columns store
            // NULL, while MoudleName and Creator are passed without that mapping.
            SqlParameter[] param = new SqlParameter[] {            
                new SqlParameter("@MoudleId", SqlDbType.UniqueIdentifier){SqlValue = model.MoudleId},
                new SqlParameter("@MoudleCode", SqlDbType.Int){SqlValue = model.MoudleCode},
                new SqlParameter("@MoudleName", SqlDbType.VarChar){SqlValue = model.MoudleName},
                new SqlParameter("@Remark", SqlDbType.VarChar){SqlValue = (object)model.Remark ?? System.DBNull.Value},
                new SqlParameter("@IsNeedCompanyType", SqlDbType.Int){SqlValue = model.IsNeedCompanyType},
                new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue = model.AddTime},
                new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue = model.Creator},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? System.DBNull.Value},
                new SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue = (object)model.UpdatePerson ?? System.DBNull.Value},
                new SqlParameter("@DelSign", SqlDbType.Int){SqlValue = model.DelSign}                   
            };
            return param;
        }
        #endregion

        #region 新增数据
        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <returns></returns>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.ModuleType model)
        {

            // Returns true when the insert reports at least one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), System.Data.CommandType.Text) > 0;

        }
        #endregion

        #region 更新数据
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <returns></returns>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.ModuleType model)
        {

            // Returns false when no row has the model's MoudleId.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), System.Data.CommandType.Text) > 0;

        }
        #endregion

        #region 删除数据
        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <returns></returns>
        public bool Delete(string customerToken, System.Guid MoudleId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("DELETE FROM [tdTraMS_ModuleType] WHERE " +
                          " [MoudleId]=@MoudleId ");
            SqlParameter[] param = new SqlParameter[]{     
                    new SqlParameter("@MoudleId", SqlDbType.UniqueIdentifier){SqlValue = MoudleId}           
            };
            // Returns false when no row with this MoudleId existed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), param, CommandType.Text) > 0;
        }
        #endregion

        #region 查询数据
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <returns>数据集合</returns>
        public List<T> Search<T>(string customerToken, System.Guid? MoudleId, int? MoudleCode, string MoudleName, string Remark, int? IsNeedCompanyType, DateTime? AddTime, string Creator, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo)
            where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.ModuleType, new()
        {

            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> lstParams = new List<SqlParameter>();
            // Starts from WHERE 1=1 so every filter can be appended with AND. With MoudleName =
            // "%abc%" and DelSign = 0, the text becomes "... WHERE 1=1 AND [MoudleName] like
            // @MoudleName AND [DelSign] = @DelSign" and lstParams holds those two parameters in
            // that order.
            strSql.Append("SELECT * FROM [tdTraMS_ModuleType] WHERE 1=1 ");
            if (MoudleId != null)
            {
                strSql.Append(" AND [MoudleId] = @MoudleId ");
                SqlParameter param = new SqlParameter("@MoudleId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = MoudleId.Value };
                lstParams.Add(param);
            }
            if (MoudleCode != null)
            {
                strSql.Append(" AND [MoudleCode] = @MoudleCode ");
                SqlParameter param = new SqlParameter("@MoudleCode", System.Data.SqlDbType.Int, 4) { SqlValue = MoudleCode.Value };
                lstParams.Add(param);
            }
            if (MoudleName != null)
            {
                // LIKE receives the argument unchanged, so wildcards are the caller's job, and
                // without one it matches the whole name. The explicit size means at most 126
                // characters of the argument are sent.
                strSql.Append(" AND [MoudleName] like @MoudleName ");
                SqlParameter param = new SqlParameter("@MoudleName", System.Data.SqlDbType.VarChar, 126) { SqlValue = MoudleName };
                lstParams.Add(param);
            }
            if (Remark != null)
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter param = new SqlParameter("@Remark", System.Data.SqlDbType.VarChar, 256) { SqlValue = Remark };
                lstParams.Add(param);
            }
            // Int filters such as IsNeedCompanyType and DelSign match the exact value; passing
            // null skips the column entirely rather than matching rows where it is NULL.
            if (IsNeedCompanyType != null)
            {
                strSql.Append(" AND [IsNeedCompanyType] = @IsNeedCompanyType ");
                SqlParameter param = new SqlParameter("@IsNeedCompanyType", System.Data.SqlDbType.Int, 4) { SqlValue = IsNeedCompanyType.Value };
                lstParams.Add(param);
            }
            if (AddTime != null)
            {
                // This is exact DateTime equality, so a value that differs from the stored one
                // even in time of day finds nothing.
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter param = new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime) { SqlValue = AddTime.Value };
                lstParams.Add(param);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter param = new SqlParameter("@Creator", System.Data.SqlDbType.VarChar, 64) { SqlValue = Creator };
                lstParams.Add(param);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter param = new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                lstParams.Add(param);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter param = new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar, 64) { SqlValue = UpdatePerson };
                lstParams.Add(param);
            }
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter param = new SqlParameter("@DelSign", System.Data.SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                lstParams.Add(param);
            }
            {
                SqlParameter[] param = lstParams.ToArray();
                // DoPageInfo receives the helper, the built text, the parameters and pageInfo, and
                // its returned SQL is what runs against the same parameters.
                string strSql_ext = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, param, pageInfo);
                System.Data.DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql_ext, param, CommandType.Text);
                // The DataTable is converted into a List<T>, where T is ModuleType or a subclass
                // with a parameterless constructor.
                return TortaVia.NetTrmp.TrainPlan.Model.Summary.ModuleType.DataTableToList<T>(dt);
            }
        }


        #endregion 

    }
}
