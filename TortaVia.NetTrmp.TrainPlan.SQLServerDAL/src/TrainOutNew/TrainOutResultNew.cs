/*
 * Persists the self-evaluation results of training outings in tdTraMS_TrainOutResultNew. Add and
 * Update bind one shared parameter set from GetModelPara. Delete and DeleteTrainOut leave rows in
 * place and set DelSign to 1; DeleteTrainOut also flags the parent row in tdTraMS_TrainOutNew and
 * every result with that TrainOutId. Search builds a filter from its non-null arguments, passes it
 * with pageInfo to SqlHelper_Extend.DoPageInfo and maps the returned table to model objects. Each
 * call gets its SqlHelper from DBConnection using customerToken.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainPlanNew;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using TortaVia.NetTrmp.Common.Model;
using TrainOutResultNewModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOutNew
{
 /// <summary>
	/// 类名：TrainOutResultNew
	/// 属性描述：培训外出自评结果
	/// </summary>
 public class TrainOutResultNew : ITrainOutResultNew
  {
        #region 处理函数

        /// <summary>
        /// The last five columns are unbracketed, but the column and parameter lists still pair up
        /// one to one, twenty each. Each name needs a matching parameter from GetModelPara.
        /// </summary>
        public static readonly String insertsql = "insert into [tdTraMS_TrainOutResultNew]([TrainOutResultId],[TrainOutId],[ProjCompany],[Treaty],[TrainDay],[TrainType],[AuditState],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[ViewFormId],[EditFormId],[ExtendData],UserType,BeginTime,EndTime,ActualCost,CountClassHour) values (@TrainOutResultId,@TrainOutId,@ProjCompany,@Treaty,@TrainDay,@TrainType,@AuditState,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@ViewFormId,@EditFormId,@ExtendData,@UserType,@BeginTime,@EndTime,@ActualCost,@CountClassHour)";
        /// <summary>
        /// Keyed on TrainOutResultId. TrainOutId is in the SET list, so an Update can move a result
        /// to another outing. Creator, AddTime and DelSign are also overwritten from the model, so
        /// an Update carrying DelSign 0 clears the flag Delete sets.
        /// </summary>
        public static readonly String updatesql = "update [tdTraMS_TrainOutResultNew] set [TrainOutId]=@TrainOutId,[ProjCompany]=@ProjCompany,[Treaty]=@Treaty,[TrainDay]=@TrainDay,[TrainType]=@TrainType,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,UserType=@UserType,BeginTime=@BeginTime,EndTime=@EndTime,ActualCost=@ActualCost,CountClassHour=@CountClassHour    WHERE [TrainOutResultId]=@TrainOutResultId";

        /// <summary>
        /// ProjCompany, Treaty, TrainDay, TrainType, UpdatePerson, UpdateTime, ExtendData,
        /// UserType, BeginTime and EndTime become DBNull when null. AuditState, DelSign,
        /// ActualCost, CountClassHour and the ids are bound as given. Both SQL statements draw on
        /// this one array of twenty.
        /// </summary>
        public static SqlParameter[] GetModelPara(TrainOutResultNewModel model)
        {
            SqlParameter[] sqlParams = new SqlParameter[]
            {
                    new SqlParameter("@TrainOutResultId",SqlDbType.UniqueIdentifier){SqlValue=model.TrainOutResultId},
                    new SqlParameter("@TrainOutId",SqlDbType.UniqueIdentifier){SqlValue=model.TrainOutId},
                    new SqlParameter("@ProjCompany",SqlDbType.VarChar){SqlValue=model.ProjCompany??(Object)DBNull.Value},
                    new SqlParameter("@Treaty",SqlDbType.Int){SqlValue=model.Treaty??(Object)DBNull.Value},
                    new SqlParameter("@TrainDay",SqlDbType.Int){SqlValue=model.TrainDay??(Object)DBNull.Value},
                    new SqlParameter("@TrainType",SqlDbType.VarChar){SqlValue=model.TrainType??(Object)DBNull.Value},
                    new SqlParameter("@AuditState",SqlDbType.Int){SqlValue=model.AuditState},
                    new SqlParameter("@Creator",SqlDbType.VarChar){SqlValue=model.Creator},
                    new SqlParameter("@AddTime",SqlDbType.DateTime){SqlValue=model.AddTime},
                    new SqlParameter("@UpdatePerson",SqlDbType.VarChar){SqlValue=model.UpdatePerson??(Object)DBNull.Value},
                    new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue=model.UpdateTime??(Object)DBNull.Value},
                    new SqlParameter("@DelSign",SqlDbType.Int){SqlValue=model.DelSign},
                    new SqlParameter("@ViewFormId",SqlDbType.UniqueIdentifier){SqlValue=model.ViewFormId},
                    new SqlParameter("@EditFormId",SqlDbType.UniqueIdentifier){SqlValue=model.EditFormId},
                    new SqlParameter("@ExtendData",SqlDbType.VarChar){SqlValue=model.ExtendData??(Object)DBNull.Value},
                    new SqlParameter("@UserType",SqlDbType.VarChar){SqlValue=model.UserType??(Object)DBNull.Value},
                    new SqlParameter("@BeginTime",SqlDbType.DateTime){SqlValue=model.BeginTime??(Object)DBNull.Value},
                    new SqlParameter("@EndTime",SqlDbType.DateTime){SqlValue=model.EndTime??(Object)DBNull.Value},
                    new SqlParameter("@ActualCost",SqlDbType.Decimal){SqlValue=model.ActualCost},
                    new SqlParameter("@CountClassHour",SqlDbType.Decimal){SqlValue=model.CountClassHour}
            };

            return sqlParams;
        }


        /// <summary>
        /// 新增一条记录
        /// </summary>
        /// <param name="model">实体对象</param>
		public bool Add(string customerToken,TrainOutResultNewModel model)
		{
            // Returns true when the insert affects at least one row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }
        /// <summary>
        /// 更新一条记录
        /// </summary>
        /// <param name="model">实体对象</param>
        /// <returns>是否更新成功</returns>
		public bool Update(string customerToken,TrainOutResultNewModel model)
		{
            // Returns false when no row has this TrainOutResultId, since nothing is then updated.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }
        /// <summary>
        /// 根据信息主键删除一条记录
        /// </summary>
        /// <param name="TrainOutResultId">对象主键</param>
        /// <returns>是否删除成功</returns>
        public bool Delete(string customerToken,Guid TrainOutResultId)
        {
            // The statement only sets DelSign to 1. The row stays, and Search still returns it
            // unless the caller filters on DelSign.
            const string deleteSql = @"update  [tdTraMS_TrainOutResultNew] set DelSign=1 WHERE  [TrainOutResultId]=@TrainOutResultId ";
            SqlParameter[] param = new SqlParameter[] 
            { 
              new SqlParameter("@TrainOutResultId",SqlDbType.UniqueIdentifier){SqlValue=TrainOutResultId},
            };
            // SQL Server counts an already flagged row as affected, so repeating Delete on an
            // existing id returns true again; an unknown id returns false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(deleteSql, param, System.Data.CommandType.Text) > 0;
        }

        public List<T> Search<T>(String customerToken,  Guid? TrainOutResultId, Guid? TrainOutId, string ProjCompany, int? Treaty, int? TrainDay, string TrainType, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, PageInfo pageInfo) where T : TrainOutResultNewModel, new()
        {
            StringBuilder sqlText = new StringBuilder();
            List<SqlParameter> parmList = new List<SqlParameter>();
            // WHERE 1=1 lets each optional filter below begin with AND.
            sqlText.Append(@"SELECT * FROM [tdTraMS_TrainOutResultNew] WHERE 1=1 ");
            // A filter is added only when its argument is non-null, so with all of them null every
            // row is returned, paging aside.
            if (TrainOutResultId != null)
            {
                sqlText.Append(@" AND [TrainOutResultId] = @TrainOutResultId ");
                SqlParameter p = new SqlParameter("@TrainOutResultId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutResultId.Value };
                parmList.Add(p);
            }
            if (TrainOutId != null)
            {
                sqlText.Append(@" AND [TrainOutId] = @TrainOutId ");
                SqlParameter p = new SqlParameter("@TrainOutId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutId.Value };
                parmList.Add(p);
            }
            // LIKE leaves wildcards to the caller: "Train%" matches any ProjCompany starting with
            // Train, and a value without % acts as equality. The size of 32 truncates longer
            // input.
            if (ProjCompany != null)
            {
                sqlText.Append(@" AND [ProjCompany] like @ProjCompany ");
                SqlParameter p = new SqlParameter("@ProjCompany", System.Data.SqlDbType.VarChar, 32) { SqlValue = ProjCompany };
                parmList.Add(p);
            }
            // Integer and Guid filters test plain equality.
            if (Treaty != null)
            {
                sqlText.Append(@" AND [Treaty] = @Treaty ");
                SqlParameter p = new SqlParameter("@Treaty", System.Data.SqlDbType.Int, 4) { SqlValue = Treaty.Value };
                parmList.Add(p);
            }
            if (TrainDay != null)
            {
                sqlText.Append(@" AND [TrainDay] = @TrainDay ");
                SqlParameter p = new SqlParameter("@TrainDay", System.Data.SqlDbType.Int, 4) { SqlValue = TrainDay.Value };
                parmList.Add(p);
            }
            if (TrainType != null)
            {
                sqlText.Append(@" AND [TrainType] like @TrainType ");
                SqlParameter p = new SqlParameter("@TrainType", System.Data.SqlDbType.VarChar, 32) { SqlValue = TrainType };
                parmList.Add(p);
            }
            if (AuditState != null)
            {
                sqlText.Append(@" AND [AuditState] = @AuditState ");
                SqlParameter p = new SqlParameter("@AuditState", System.Data.SqlDbType.Int, 4) { SqlValue = AuditState.Value };
                parmList.Add(p);
            }
            if (Creator != null)
            {
                sqlText.Append(@" AND [Creator] like @Creator ");
                SqlParameter p = new SqlParameter("@Creator", System.Data.SqlDbType.VarChar, 32) { SqlValue = Creator };
                parmList.Add(p);
            }
            // Date filters use =, not a range, so only a row with exactly this stored timestamp
            // matches.
            if (AddTime != null)
            {
                sqlText.Append(@" AND [AddTime] = @AddTime ");
                SqlParameter p = new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime) { SqlValue = AddTime.Value };
                parmList.Add(p);
            }
            if (UpdatePerson != null)
            {
                sqlText.Append(@" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter p = new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                parmList.Add(p);
            }
            if (UpdateTime != null)
            {
                sqlText.Append(@" AND [UpdateTime] = @UpdateTime ");
                SqlParameter p = new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                parmList.Add(p);
            }
            if (DelSign != null)
            {
                sqlText.Append(@" AND [DelSign] = @DelSign ");
                SqlParameter p = new SqlParameter("@DelSign", System.Data.SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                parmList.Add(p);
            }
            // These same parameters go to DoPageInfo and to the query text it returns.
            SqlParameter[] sqlParams = parmList.ToArray();

            string sortStr = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sqlText, sqlParams, pageInfo);

            DataTable data = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sortStr, sqlParams, System.Data.CommandType.Text);

            // Rows map to T, which is the model type or a subclass with a parameterless
            // constructor.
            return TrainOutResultNewModel.DataTableToList<T>(data);
        }

        /// <summary>
		/// 删除培训外出记录及其自评结果记录
		/// </summary>
		/// <param name="TrainOutId">培训外出Id</param>
		public  bool DeleteTrainOut(string customerToken,Guid TrainOutId)
        {
            // Two statements flag the outing first and then all results under it, and both go to
            // ExeMulitSqlWithTrans in a single call.
            List<string>nSQL=new List<string>{ };
            // The Guid is embedded as a quoted literal in its hyphenated 36-character form. The
            // statements therefore carry no parameters, and null is passed for them below.
            nSQL.Add("Update tdTraMS_TrainOutNew set DelSign=1 where TrainOutId='" + TrainOutId.ToString() + "'");
            nSQL.Add("update tdTraMS_TrainOutResultNew set [DelSign]=1 where TrainOutId ='" + TrainOutId.ToString()+ "'");

            // Returns the helper's result for the pair of statements; no row is removed from
            // either table, only DelSign is set to 1.
            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(nSQL, null, false);

        }

        #endregion
   }
}
