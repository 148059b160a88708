/*
 * Stores, changes, deletes and searches rows of the tdTraMS_CollectionRecord table for the
 * database picked by a customer token. Each operation asks DBConnection.GetSqlHelper for a helper
 * and runs parameterized SQL text through it. Add, Update and the batch import all share
 * GetModelPara, so the insert and update statements bind the same parameter names from one model.
 * Search builds its WHERE clause from whichever filters are non-null and hands the query to
 * SqlHelper_Extend for paging. It then maps the resulting table to typed models.
 */
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Cost
{
    using TortaVia.NetTrmp.Common.Model;
    using TortaVia.NetTrmp.TrainPlan.IDAL.Cost;
    using TortaVia.NetTrmp.TrainPlan.Model.Cost;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using CollectionRecordModel = TortaVia.NetTrmp.TrainPlan.Model.Cost.CollectionRecord;
    
    public class CollectionRecord : ICollectionRecord
    {

        #region sql语句

        public static readonly string insertsql = "insert into [tdTraMS_CollectionRecord]([Id],[PayeeId],[Year],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@Id,@PayeeId,@Year,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";

        /// <summary>
        /// Every column except Id is overwritten, including Creator and CreateTime. A caller
        /// updating a record must therefore carry the stored creation values in the model, or they
        /// are replaced.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_CollectionRecord] set [PayeeId]=@PayeeId,[Year]=@Year,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime WHERE [Id]=@Id";

        #endregion

        #region 公共方法

        /// <summary>
        /// Builds one parameter per column of the insert and update statements. The nullable
        /// PayeeId, UpdateUser and UpdateTime become DBNull.Value when empty, so the column is
        /// stored as SQL NULL.
        /// </summary>
        public static SqlParameter[] GetModelPara(CollectionRecordModel model)
        {
            return new SqlParameter[]{
					new SqlParameter("@Id",SqlDbType.UniqueIdentifier){SqlValue = model.Id},
					new SqlParameter("@PayeeId",SqlDbType.UniqueIdentifier){SqlValue =model.PayeeId??(object)DBNull.Value},
					new SqlParameter("@Year",SqlDbType.Int){SqlValue =model.Year},
					new SqlParameter("@DeleteSign",SqlDbType.Int){SqlValue =model.DeleteSign},
					new SqlParameter("@Creator",SqlDbType.VarChar){SqlValue =model.Creator},
					new SqlParameter("@CreateTime",SqlDbType.DateTime){SqlValue =model.CreateTime},
					new SqlParameter("@UpdateUser",SqlDbType.VarChar){SqlValue =(object)model.UpdateUser??DBNull.Value},
					new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue =model.UpdateTime??(object)DBNull.Value},
					 };
        }

        /// <summary>
        /// Returns true when the insert reports at least one affected row.
        /// </summary>
        public bool Add(string customerToken, CollectionRecordModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Matches the row by model.Id. When no row has that Id, zero rows are affected and the
        /// method returns false rather than throwing.
        /// </summary>
        public bool Update(string customerToken, CollectionRecordModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }
        
        /// <summary>
        /// Deletes the row physically rather than setting DeleteSign. It returns false when no row
        /// had the given Id.
        /// </summary>
        public bool Delete(string customerToken, Guid Id)
        {
            var deletesql = "DELETE FROM [tdTraMS_CollectionRecord] WHERE  [Id]=@Id ";
            var paras = new List<SqlParameter>{
               new SqlParameter("@Id", SqlDbType.UniqueIdentifier){SqlValue = Id},
            }.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(deletesql, paras, CommandType.Text) > 0;
        }
        public List<T> Search<T>(string customerToken
          , Guid? Id
,Guid? PayeeId
,int? Year
,int? DeleteSign
,string Creator
,DateTime? CreateTime
,string UpdateUser
,DateTime? UpdateTime
, PageInfo pageInfo) where T : CollectionRecordModel, new()
        {
            StringBuilder builder = new StringBuilder();
            var paramlist = new List<SqlParameter>();
            // The constant 1=1 lets each optional filter below start with AND, whichever of them
            // are present.
            builder.Append("SELECT * FROM [tdTraMS_CollectionRecord] WHERE 1=1 ");
          
            #region 条件查询
            if (Id != null)
            {
                 builder.Append(" AND [Id] = @Id ");
                 var para = new SqlParameter("@Id", SqlDbType.UniqueIdentifier, 16) { SqlValue = Id.Value };
                 paramlist.Add(para);
            }
            if (PayeeId != null)
            {
                 builder.Append(" AND [PayeeId] = @PayeeId ");
                 var para = new SqlParameter("@PayeeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PayeeId.Value };
                 paramlist.Add(para);
            }
            if (Year != null)
            {
                 builder.Append(" AND [Year] = @Year ");
                 var para = new SqlParameter("@Year", SqlDbType.Int, 4) { SqlValue = Year.Value };
                 paramlist.Add(para);
            }
            if (DeleteSign != null)
            {
                 builder.Append(" AND [DeleteSign] = @DeleteSign ");
                 var para = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                 paramlist.Add(para);
            }
            // Creator and UpdateUser are compared with LIKE, and the code adds no wildcards. Any %
            // or _ the caller includes acts as a pattern, and an empty string still adds a filter
            // because only null is skipped.
            if (Creator != null)
            {
                 builder.Append(" AND [Creator] like @Creator ");
                 var para = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                 paramlist.Add(para);
            }
            if (CreateTime != null)
            {
                 builder.Append(" AND [CreateTime] = @CreateTime ");
                 var para = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                 paramlist.Add(para);
            }
            if (UpdateUser != null)
            {
                 builder.Append(" AND [UpdateUser] like @UpdateUser ");
                 var para = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
                 paramlist.Add(para);
            }
            if (UpdateTime != null)
            {
                 builder.Append(" AND [UpdateTime] = @UpdateTime ");
                 var para = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                 paramlist.Add(para);
            }
            #endregion

            var paras = paramlist.ToArray();
            // The same parameter array is passed to the paging helper and to the query, so the
            // paged SQL must keep the @names added above.
            string pageSQL = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), builder, paras, pageInfo);
            var data = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pageSQL, paras, CommandType.Text);
            // Converts each result row into a new T, which the new() constraint allows.
            return CollectionRecordModel.DataTableToList<T>(data);
        }

        /// <summary>
        /// 事务导入,批量插入
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="collectionRecord"></param>
        /// <returns></returns>
        public bool ImportMuliDataTran(string customerToken, List<CollectionRecordModel> collectionRecord)
        {
            var sqllist = new List<string>();
            var paralist = new List<SqlParameter[]>();

            // Fills two parallel lists so that index i of sqllist pairs with index i of paralist,
            // one insert per record.
            foreach (var record in collectionRecord)
            {
                sqllist.Add(insertsql);
                paralist.Add(GetModelPara(record));
            }

            // Sends all inserts to the helper together in one transaction call, so the batch is
            // handled as a unit.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqllist, paralist, false, null);
        }

        #endregion

    }


}
