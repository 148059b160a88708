 /*
  * Reads and writes rows of the [tdTraMS_PlanCost_RestsCost] table as RestsCost model objects
  * through parameterized SQL text, resolving a database helper from the customer token on every
  * call. Add, Update and AddList share the insertsql and updatesql statements and fill them
  * through GetModelPara, so the column list, the placeholder names and that method's parameter
  * names must be changed together. Search builds its WHERE clause only from the filters that are
  * not null, then hands the statement to a paging helper before running it and mapping the rows
  * back to models.
  */
 using System;
 using System.Collections.Generic;
 using System.Data;
 using System.Data.SqlClient;
 using System.Linq;
 using System.Text;
 using TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost;
 using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
 using TortaVia.NetTrmp.Common.Model;
 namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanCost
 {
   public  class RestsCost : IRestsCost
    {
     #region  SQL 语句

         public static readonly string insertsql = "insert into [tdTraMS_PlanCost_RestsCost]([Id],[Year],[ProjType],[ProjId],[CostTypeId],[OneCost],[Number],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@Id,@Year,@ProjType,@ProjId,@CostTypeId,@OneCost,@Number,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";
         /// <summary>
         /// Overwrites every column except Id, Creator and CreateTime included, so the model passed
         /// in must carry the full current row or those fields are replaced with whatever it holds.
         /// </summary>
         public static readonly string updatesql = "update [tdTraMS_PlanCost_RestsCost] set [Year]=@Year,[ProjType]=@ProjType,[ProjId]=@ProjId,[CostTypeId]=@CostTypeId,[OneCost]=@OneCost,[Number]=@Number,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime WHERE [Id]=@Id";
         /// <summary>
         /// Builds the parameters for both insertsql and updatesql. Remark, UpdateUser and
         /// UpdateTime are sent as DBNull when null; every other field is passed as it stands.
         /// </summary>
         public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost model)
         {
             // A new array is created on each call because an ADO.NET SqlParameter can belong to
             // only one command's parameter collection at a time, which is why AddList calls this
             // once per model.
             SqlParameter[] parameters = {
					new SqlParameter("@Id", SqlDbType.UniqueIdentifier){SqlValue=model.Id },
					new SqlParameter("@Year", SqlDbType.Int){SqlValue=model.Year },
					new SqlParameter("@ProjType", SqlDbType.Int){SqlValue=model.ProjType },
					new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier){SqlValue=model.ProjId },
					new SqlParameter("@CostTypeId", SqlDbType.UniqueIdentifier){SqlValue=model.CostTypeId },
					new SqlParameter("@OneCost", SqlDbType.Decimal){SqlValue=model.OneCost },
					new SqlParameter("@Number", SqlDbType.Int){SqlValue=model.Number },
					new SqlParameter("@Remark", SqlDbType.NVarChar){SqlValue=(object)model.Remark??DBNull.Value },
					new SqlParameter("@DeleteSign", SqlDbType.Int){SqlValue=model.DeleteSign },
					new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue=model.Creator },
					new SqlParameter("@CreateTime", SqlDbType.DateTime){SqlValue=model.CreateTime },
					new SqlParameter("@UpdateUser", SqlDbType.VarChar){SqlValue=(object)model.UpdateUser??DBNull.Value },
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=(object)model.UpdateTime??DBNull.Value }};
             return parameters;
         }
         #endregion



      #region  Add

      public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost model)
      {
                        // Returns true when the insert reports at least one affected row.
                        return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
      }
        #endregion


        #region  Update

       public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost model)
        {
              // Returns false rather than throwing when no row has the model's Id, since then zero
              // rows are affected.
              return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
           }
              #endregion

              #region  Delete

        public bool Delete(string customerToken,Guid Id)
        {
             var sql = new StringBuilder("DELETE FROM [tdTraMS_PlanCost_RestsCost] WHERE " + " [Id]=@Id ");
             SqlParameter[] parameter = new SqlParameter[]{
					new SqlParameter("@Id", SqlDbType.UniqueIdentifier){SqlValue=Id }};
                     // True only if a row with this Id existed and was removed; an unknown Id
                     // gives false.
                     return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql.ToString(), parameter, CommandType.Text) > 0;
        }	 
      #endregion

      #region  GetList

       public List<T> Search<T>(string customerToken, Guid? Id, int? Year, int? ProjType, Guid? ProjId, Guid? CostTypeId , decimal? OneCost, int? Number, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime , PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost, new()
        {
                // The constant "1=1" lets every filter below append " AND ..." without checking
                // whether it is the first condition.
                var sql = new StringBuilder("SELECT * FROM [tdTraMS_PlanCost_RestsCost] WHERE 1=1 ");
                var pList = new List<SqlParameter>();
            if (Id != null)
            {
                 sql.Append(" AND " + "[Id] = @Id ");
                 var sqlPara = new SqlParameter("@Id", SqlDbType.UniqueIdentifier, 16){SqlValue = Id.Value};
                 pList.Add(sqlPara);
            }
            if (Year != null)
            {
                 sql.Append(" AND " + "[Year] = @Year ");
                 var sqlPara = new SqlParameter("@Year", SqlDbType.Int, 4){SqlValue = Year.Value};
                 pList.Add(sqlPara);
            }
            if (ProjType != null)
            {
                 sql.Append(" AND " + "[ProjType] = @ProjType ");
                 var sqlPara = new SqlParameter("@ProjType", SqlDbType.Int, 4){SqlValue = ProjType.Value};
                 pList.Add(sqlPara);
            }
            if (ProjId != null)
            {
                 sql.Append(" AND " + "[ProjId] = @ProjId ");
                 var sqlPara = new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier, 16){SqlValue = ProjId.Value};
                 pList.Add(sqlPara);
            }
            if (CostTypeId != null)
            {
                 sql.Append(" AND " + "[CostTypeId] = @CostTypeId ");
                 var sqlPara = new SqlParameter("@CostTypeId", SqlDbType.UniqueIdentifier, 16){SqlValue = CostTypeId.Value};
                 pList.Add(sqlPara);
            }
            if (OneCost != null)
            {
                 sql.Append(" AND " + "[OneCost] = @OneCost ");
                 var sqlPara = new SqlParameter("@OneCost", SqlDbType.Decimal, 5){SqlValue = OneCost.Value};
                 pList.Add(sqlPara);
            }
            if (Number != null)
            {
                 sql.Append(" AND " + "[Number] = @Number ");
                 var sqlPara = new SqlParameter("@Number", SqlDbType.Int, 4){SqlValue = Number.Value};
                 pList.Add(sqlPara);
            }
            if (Remark != null)
            {
                 // Remark, Creator and UpdateUser are compared with LIKE, so any % or _ wildcards
                 // must already be in the argument; a value without them matches like an equality
                 // test.
                 sql.Append(" AND " + "[Remark] like @Remark ");
                 var sqlPara = new SqlParameter("@Remark", SqlDbType.NVarChar, 500){SqlValue = Remark};
                 pList.Add(sqlPara);
            }
            if (DeleteSign != null)
            {
                 sql.Append(" AND " + "[DeleteSign] = @DeleteSign ");
                 var sqlPara = new SqlParameter("@DeleteSign", SqlDbType.Int, 4){SqlValue = DeleteSign.Value};
                 pList.Add(sqlPara);
            }
            if (Creator != null)
            {
                 sql.Append(" AND " + "[Creator] like @Creator ");
                 var sqlPara = new SqlParameter("@Creator", SqlDbType.VarChar, 32){SqlValue = Creator};
                 pList.Add(sqlPara);
            }
            if (CreateTime != null)
            {
                 sql.Append(" AND " + "[CreateTime] = @CreateTime ");
                 var sqlPara = new SqlParameter("@CreateTime", SqlDbType.DateTime){SqlValue = CreateTime.Value};
                 pList.Add(sqlPara);
            }
            if (UpdateUser != null)
            {
                 sql.Append(" AND " + "[UpdateUser] like @UpdateUser ");
                 var sqlPara = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32){SqlValue = UpdateUser};
                 pList.Add(sqlPara);
            }
            if (UpdateTime != null)
            {
                 sql.Append(" AND " + "[UpdateTime] = @UpdateTime ");
                 var sqlPara = new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = UpdateTime.Value};
                 pList.Add(sqlPara);
            }
             // The same parameter array goes to DoPageInfo and to the query that runs, so the SQL
             // text it returns is executed with exactly these filter parameters.
             var parameterList = pList.ToArray();
             var pageSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken),sql,parameterList,pageInfo);
                    System.Data.DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pageSql, parameterList, CommandType.Text);

                   // T must derive from RestsCost and have a parameterless constructor, which lets
                   // the shared DataTableToList build callers' subtypes from the result table.
                   return TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost.DataTableToList<T>(dt);
        }

      #endregion


       #region  AddList

      /// <summary>
      /// Sends one insert statement per model to the multi-statement helper and returns its result;
      /// an empty list passes two empty lists.
      /// </summary>
      public bool AddList(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost> restsCosts)
        {
            
            var mysqls = new List<string>();
            var pps = new List<SqlParameter[]>();
            foreach (var model in restsCosts)
            {
                // The statement list and the parameter list grow in step, so index i of each
                // describes the same model; the helper depends on that pairing.
                mysqls.Add(insertsql);
                pps.Add(GetModelPara(model));
            }
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), mysqls, pps, false, null);
        }
       #endregion
     }
}
