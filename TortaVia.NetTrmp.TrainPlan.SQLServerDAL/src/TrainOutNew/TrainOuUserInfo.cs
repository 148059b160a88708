/*
 * Maps the training-outing participant model to rows of tdTraMS_TrainOuUserInfo and back. Add and
 * Update both bind the full column set built by GetModelPara, so the INSERT and UPDATE texts must
 * keep the same parameter names. Delete removes a row by TrainOutEmpInfoId. Search assembles a
 * WHERE clause from whichever filters are non-null, hands it with the page settings to
 * SqlHelper_Extend.DoPageInfo, runs the SQL text that call returns and turns the DataTable into
 * model objects. Every method gets its SqlHelper from DBConnection using the caller's
 * customerToken, and the class keeps no state besides the two SQL strings.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOutNew;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using TortaVia.NetTrmp.Common.Model;
using TrainOuUserInfoModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOuUserInfo;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOutNew
{
 /// <summary>
	/// 类名：TrainOuUserInfo
	/// 属性描述：培训外出人员信息表
	/// </summary>
 public class TrainOuUserInfo : ITrainOuUserInfo
  {
        #region 处理函数

        /// <summary>
        /// Columns and parameters pair up one to one, fourteen each; a column added here needs a
        /// matching SqlParameter in GetModelPara, or SQL Server rejects the command for an
        /// undeclared variable.
        /// </summary>
        public static readonly String insertsql = "insert into [tdTraMS_TrainOuUserInfo]([TrainOutEmpInfoId],[ProgrammeId],[Username],[CompanyId],[JobTitle],[Phone],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[ViewFormId],[EditFormId],[ExtendData]) values (@TrainOutEmpInfoId,@ProgrammeId,@Username,@CompanyId,@JobTitle,@Phone,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@ViewFormId,@EditFormId,@ExtendData)";
        /// <summary>
        /// TrainOutEmpInfoId appears only in WHERE, so Update cannot change the key; every other
        /// column, Creator and AddTime included, is overwritten from the model, so the caller must
        /// carry the original values to keep them.
        /// </summary>
        public static readonly String updatesql = "update [tdTraMS_TrainOuUserInfo] set [ProgrammeId]=@ProgrammeId,[Username]=@Username,[CompanyId]=@CompanyId,[JobTitle]=@JobTitle,[Phone]=@Phone,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData WHERE [TrainOutEmpInfoId]=@TrainOutEmpInfoId";

        /// <summary>
        /// Shared by Add and Update; only JobTitle, Phone, UpdatePerson, UpdateTime and ExtendData are turned
        /// into DBNull when null.
        /// </summary>
        public static SqlParameter[] GetModelPara(TrainOuUserInfoModel model)
        {
            // Parameters bind by name, so their order here does not matter; all fourteen are
            // supplied, which covers both the INSERT and the UPDATE.
            SqlParameter[] sqlParams = new SqlParameter[]
            {
                    new SqlParameter("@TrainOutEmpInfoId",SqlDbType.UniqueIdentifier){SqlValue=model.TrainOutEmpInfoId},
                    new SqlParameter("@ProgrammeId",SqlDbType.UniqueIdentifier){SqlValue=model.ProgrammeId},
                    new SqlParameter("@Username",SqlDbType.VarChar){SqlValue=model.Username},
                    new SqlParameter("@CompanyId",SqlDbType.VarChar){SqlValue=model.CompanyId},
                    new SqlParameter("@JobTitle",SqlDbType.VarChar){SqlValue=model.JobTitle??(Object)DBNull.Value},
                    new SqlParameter("@Phone",SqlDbType.VarChar){SqlValue=model.Phone??(Object)DBNull.Value},
                    new SqlParameter("@Creator",SqlDbType.VarChar){SqlValue=model.Creator},
                    new SqlParameter("@AddTime",SqlDbType.DateTime){SqlValue=model.AddTime},
                    new SqlParameter("@UpdatePerson",SqlDbType.VarChar){SqlValue=model.UpdatePerson??(Object)DBNull.Value},
                    new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue=model.UpdateTime??(Object)DBNull.Value},
                    new SqlParameter("@DelSign",SqlDbType.Int){SqlValue=model.DelSign},
                    new SqlParameter("@ViewFormId",SqlDbType.UniqueIdentifier){SqlValue=model.ViewFormId},
                    new SqlParameter("@EditFormId",SqlDbType.UniqueIdentifier){SqlValue=model.EditFormId},
                    new SqlParameter("@ExtendData",SqlDbType.VarChar){SqlValue=model.ExtendData??(Object)DBNull.Value}
            };

            return sqlParams;
        }


        /// <summary>
        /// 新增一条记录
        /// </summary>
        /// <param name="model">实体对象</param>
		public bool Add(string customerToken,TrainOuUserInfoModel model)
		{
            // Returns true when ExecuteNonQuery reports more than zero affected rows.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }
        /// <summary>
        /// 更新一条记录
        /// </summary>
        /// <param name="model">实体对象</param>
        /// <returns>是否更新成功</returns>
		public bool Update(string customerToken,TrainOuUserInfoModel model)
		{
            // Returns false when no row has the model's TrainOutEmpInfoId, because the UPDATE then
            // affects zero rows.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }
        /// <summary>
        /// 根据信息主键删除一条记录
        /// </summary>
        /// <param name="TrainOutEmpInfoId">对象主键</param>
        /// <returns>是否删除成功</returns>
        public bool Delete(string customerToken,Guid TrainOutEmpInfoId)
        {
            // The row is removed outright, unlike the DelSign flag the model also carries.
            const string deleteSql = @"DELETE FROM [tdTraMS_TrainOuUserInfo] WHERE  [TrainOutEmpInfoId]=@TrainOutEmpInfoId ";
            SqlParameter[] param = new SqlParameter[] 
            { 
              new SqlParameter("@TrainOutEmpInfoId",SqlDbType.UniqueIdentifier){SqlValue=TrainOutEmpInfoId},
            };
            // Returns false when the id matched no row, so a second Delete of the same id yields
            // false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(deleteSql, param, System.Data.CommandType.Text) > 0;
        }

        public List<T> Search<T>(String customerToken,  Guid? TrainOutEmpInfoId, Guid? ProgrammeId, string Username, string CompanyId, string JobTitle, string Phone, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TrainOuUserInfoModel, new()
        {
            StringBuilder sqlText = new StringBuilder();
            List<SqlParameter> parmList = new List<SqlParameter>();
            // WHERE 1=1 lets every filter below begin with AND, whichever of them are present.
            sqlText.Append(@"SELECT * FROM [tdTraMS_TrainOuUserInfo] WHERE 1=1 ");
            // A filter is added only when its argument is non-null; with every argument null the
            // whole table comes back, subject to paging.
            if (TrainOutEmpInfoId != null)
            {
                sqlText.Append(@" AND [TrainOutEmpInfoId] = @TrainOutEmpInfoId ");
                SqlParameter p = new SqlParameter("@TrainOutEmpInfoId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutEmpInfoId.Value };
                parmList.Add(p);
            }
            if (ProgrammeId != null)
            {
                sqlText.Append(@" AND [ProgrammeId] = @ProgrammeId ");
                SqlParameter p = new SqlParameter("@ProgrammeId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = ProgrammeId.Value };
                parmList.Add(p);
            }
            // String filters use LIKE, so the caller supplies any wildcards: Username "Li%"
            // matches "Lin" and "Li Wei", while "Li" alone acts as an equality test. With the
            // declared size of 32, a longer value is truncated before it is sent.
            if (Username != null)
            {
                sqlText.Append(@" AND [Username] like @Username ");
                SqlParameter p = new SqlParameter("@Username", System.Data.SqlDbType.VarChar, 32) { SqlValue = Username };
                parmList.Add(p);
            }
            if (CompanyId != null)
            {
                sqlText.Append(@" AND [CompanyId] like @CompanyId ");
                SqlParameter p = new SqlParameter("@CompanyId", System.Data.SqlDbType.VarChar, 32) { SqlValue = CompanyId };
                parmList.Add(p);
            }
            if (JobTitle != null)
            {
                sqlText.Append(@" AND [JobTitle] like @JobTitle ");
                SqlParameter p = new SqlParameter("@JobTitle", System.Data.SqlDbType.VarChar, 32) { SqlValue = JobTitle };
                parmList.Add(p);
            }
            if (Phone != null)
            {
                sqlText.Append(@" AND [Phone] like @Phone ");
                SqlParameter p = new SqlParameter("@Phone", System.Data.SqlDbType.VarChar, 32) { SqlValue = Phone };
                parmList.Add(p);
            }
            if (Creator != null)
            {
                sqlText.Append(@" AND [Creator] like @Creator ");
                SqlParameter p = new SqlParameter("@Creator", System.Data.SqlDbType.VarChar, 32) { SqlValue = Creator };
                parmList.Add(p);
            }
            // Dates are compared with =, not a range, so a date with no time part finds only rows
            // stored at exactly midnight.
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
            // DelSign is not filtered unless the caller passes it, so rows with any DelSign value
            // are returned by default.
            if (DelSign != null)
            {
                sqlText.Append(@" AND [DelSign] = @DelSign ");
                SqlParameter p = new SqlParameter("@DelSign", System.Data.SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                parmList.Add(p);
            }
            if (ViewFormId != null)
            {
                sqlText.Append(@" AND [ViewFormId] = @ViewFormId ");
                SqlParameter p = new SqlParameter("@ViewFormId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = ViewFormId.Value };
                parmList.Add(p);
            }
            if (EditFormId != null)
            {
                sqlText.Append(@" AND [EditFormId] = @EditFormId ");
                SqlParameter p = new SqlParameter("@EditFormId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = EditFormId.Value };
                parmList.Add(p);
            }
            // The same array goes both to the paging helper and to the final query, so the text
            // DoPageInfo returns is run with exactly these parameters.
            SqlParameter[] sqlParams = parmList.ToArray();

            // DoPageInfo receives the builder, the parameters and pageInfo and returns the SQL
            // text that is executed on the next line.
            string sortStr = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sqlText, sqlParams, pageInfo);

            DataTable data = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sortStr, sqlParams, System.Data.CommandType.Text);

            // Rows become T objects; the constraint admits the model type itself or a subclass
            // with a parameterless constructor.
            return TrainOuUserInfoModel.DataTableToList<T>(data);
        }
        #endregion
   }
}
