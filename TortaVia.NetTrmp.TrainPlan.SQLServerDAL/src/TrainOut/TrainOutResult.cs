/*
 * Reads and writes rows of the tdTraMS_TrainOutResult table in SQL Server, opening every database
 * call through DBConnection.GetSqlHelper(customerToken). The two static SQL strings and
 * GetModelPara share one set of @names, so Add, Update and InsertDataMuliTran all send the same
 * column-to-parameter mapping. Search and GetResultCost build a WHERE clause, add a parameter for
 * each filter that is used, and run the SQL that SqlHelper_Extend.DoPageInfo returns for the page.
 * InsertDataMuliTran queues the result row, its certificate rows and its cost rows as parallel
 * lists of SQL and parameters, then runs them in one call to ExeMulitSqlWithTrans.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using TrainOutResultModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutResult;
using TrainOutCertificateModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCertificate;
using TrainOutCostModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCost;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOut{
	///<summary>
	///TrainOutResult数据访问层
	///</summary>
	public class TrainOutResult :ITrainOutResult{

        public static readonly string insertsql = "insert into [tdTraMS_TrainOutResult]([TrainOutResultId],[TrainOutEmpInfoId],[HasGetCertificate],[ResultNote],[TravelType],[AuditState],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[BeginTime],[EndTime],[CompanyTypeCode],[IsConfirmed],[ViewFormId],[EditFormId],[ExtendData],[Remarks]) values (@TrainOutResultId,@TrainOutEmpInfoId,@HasGetCertificate,@ResultNote,@TravelType,@AuditState,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@BeginTime,@EndTime,@CompanyTypeCode,@IsConfirmed,@ViewFormId,@EditFormId,@ExtendData,@Remarks)";
        /// <summary>
        /// Sets every column except the key and matches the row by TrainOutResultId. Columns such
        /// as Creator and AddTime are overwritten with whatever the model holds, so callers must
        /// send the stored values back.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainOutResult] set [TrainOutEmpInfoId]=@TrainOutEmpInfoId,[HasGetCertificate]=@HasGetCertificate,[ResultNote]=@ResultNote,[TravelType]=@TravelType,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[BeginTime]=@BeginTime,[EndTime]=@EndTime,[CompanyTypeCode]=@CompanyTypeCode,[IsConfirmed]=@IsConfirmed,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[Remarks]=@Remarks where [TrainOutResultId]=@TrainOutResultId";
        #region 基本方法


        /// <summary>
        /// Holds no state; each method takes the customerToken that selects the connection.
        /// </summary>
        public TrainOutResult()
        {
        }

        /// <summary>
        /// 通过 TrainOutResult实体对象 生成 数据库参数
        /// </summary>
        /// <param name="model">数据实体对象</param>
        /// <returns>数据库参数组</returns>
        public static SqlParameter[] GetModelPara(TrainOutResultModel model)
        {
            // Nullable members are cast to object and coalesced to DBNull.Value, so a null is sent
            // as SQL NULL. The cast is needed because ?? requires both sides to share a type. The
            // other members are assigned directly. Size -1 on the Xml parameter means no length
            // limit.
            SqlParameter[] spList = new SqlParameter[]{
 				new SqlParameter("@TrainOutResultId", SqlDbType.UniqueIdentifier, 16) {SqlValue = model.TrainOutResultId},
				new SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier, 16) {SqlValue = model.TrainOutEmpInfoId},
				new SqlParameter("@HasGetCertificate", SqlDbType.Int, 4) {SqlValue = model.HasGetCertificate},
				new SqlParameter("@ResultNote", SqlDbType.NVarChar, 1024) {SqlValue = (object)model.ResultNote??DBNull.Value},
				new SqlParameter("@TravelType", SqlDbType.NVarChar, 32) {SqlValue = model.TravelType},
				new SqlParameter("@AuditState", SqlDbType.Int, 4) {SqlValue = model.AuditState},
				new SqlParameter("@Creator", SqlDbType.VarChar, 32) {SqlValue = model.Creator},
				new SqlParameter("@AddTime", SqlDbType.DateTime) {SqlValue = model.AddTime},
				new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) {SqlValue = (object)model.UpdatePerson??DBNull.Value},
				new SqlParameter("@UpdateTime", SqlDbType.DateTime) {SqlValue = (object)model.UpdateTime??DBNull.Value},
				new SqlParameter("@DelSign", SqlDbType.Int, 4) {SqlValue = model.DelSign},
				new SqlParameter("@BeginTime", SqlDbType.DateTime) {SqlValue = (object)model.BeginTime??DBNull.Value},
				new SqlParameter("@EndTime", SqlDbType.DateTime) {SqlValue = (object)model.EndTime??DBNull.Value},
				new SqlParameter("@CompanyTypeCode", SqlDbType.VarChar, 32) {SqlValue = (object)model.CompanyTypeCode??DBNull.Value},
				new SqlParameter("@IsConfirmed", SqlDbType.Int, 4) {SqlValue = (object)model.IsConfirmed??DBNull.Value},
				new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) {SqlValue = model.ViewFormId},
				new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) {SqlValue = model.EditFormId},
				new SqlParameter("@ExtendData", SqlDbType.Xml, -1) {SqlValue = (object)model.ExtendData??DBNull.Value},
				new SqlParameter("@Remarks", SqlDbType.NVarChar, 512) {SqlValue = model.Remarks}};
            // Each call builds new SqlParameter objects. This matters because ADO.NET does not let
            // one SqlParameter belong to two command parameter collections, so every queued
            // statement needs its own array.
            return spList;
        }

        #endregion
		
		#region  成员方法

        /// <summary>
        /// 判断是否存在
        /// </summary>
        public bool Exists(string customerToken, Guid TrainOutResultId)
        {
            // Builds a count query for one key. SqlHelper_Extend.Exists turns the count into the
            // bool.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_TrainOutResult]");
            strSql.Append(" where  [TrainOutResultId]=@TrainOutResultId ");
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@TrainOutResultId", SqlDbType.UniqueIdentifier, 16) { Value = TrainOutResultId });

            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), paras.ToArray());
        }

        /// <summary>
        /// 新增记录
        /// </summary>
        public bool Add(string customerToken, TrainOutResultModel model)
        {
            // r is the affected-row count from ExecuteNonQuery, so true means the insert wrote at
            // least one row.
            int r = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text);

            return r > 0;
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        public bool Update(string customerToken, TrainOutResultModel model)
        {
            // A TrainOutResultId with no matching row affects 0 rows, so the method returns false
            // rather than throwing.
            int r = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text);

            return r > 0;
        }

        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        public bool Delete(string customerToken, Guid TrainOutResultId)
        {
           // Removes the row outright instead of setting DelSign. It returns false when no row has
           // this id.
           StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_TrainOutResult] ");
			strSql.Append(" where  [TrainOutResultId]=@TrainOutResultId ");
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@TrainOutResultId", SqlDbType.UniqueIdentifier, 16) { Value = TrainOutResultId });

            int r = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), paras.ToArray(), CommandType.Text);

            return r > 0;
        }

        /// <summary>
        /// Each non-null argument adds one AND clause and a parameter with the same name, and a
        /// null argument applies no filter. Empty strings still count as filters: ResultNote = ""
        /// adds like '' and matches only empty notes. Date filters use exact equality, so AddTime
        /// must match the stored value to the tick the column keeps.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? TrainOutResultId, Guid? TrainOutEmpInfoId, int? HasGetCertificate, string ResultNote, string TravelType, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TrainOutResultModel, new()
        {
            StringBuilder stbWhere = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();

            // The 1=1 lets every optional clause below start with AND, whichever filters are
            // present.
            stbWhere.Append("select * FROM tdTraMS_TrainOutResult where 1=1 ");

            if (TrainOutResultId != null)
            {
                stbWhere.Append(" AND [TrainOutResultId] = @TrainOutResultId ");
                SqlParameter spTrainOutResultId = new SqlParameter("@TrainOutResultId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutResultId.Value };
                paraList.Add(spTrainOutResultId);
            }
            if (TrainOutEmpInfoId != null)
            {
                stbWhere.Append(" AND [TrainOutEmpInfoId] = @TrainOutEmpInfoId ");
                SqlParameter spTrainOutEmpInfoId = new SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutEmpInfoId.Value };
                paraList.Add(spTrainOutEmpInfoId);
            }
            if (HasGetCertificate != null)
            {
                stbWhere.Append(" AND [HasGetCertificate] = @HasGetCertificate ");
                SqlParameter spHasGetCertificate = new SqlParameter("@HasGetCertificate", SqlDbType.Int, 4) { SqlValue = HasGetCertificate.Value };
                paraList.Add(spHasGetCertificate);
            }
            if (ResultNote != null)
            {
                // The caller's string is used as the LIKE pattern as given, with no % added. For
                // example, "abc" matches only "abc", while "abc%" matches any note starting with
                // "abc".
                stbWhere.Append(" AND [ResultNote] like @ResultNote ");
                SqlParameter spResultNote = new SqlParameter("@ResultNote", SqlDbType.NVarChar, 1024) { SqlValue = ResultNote };
                paraList.Add(spResultNote);
            }
            if (TravelType != null)
            {
                stbWhere.Append(" AND [TravelType] like @TravelType ");
                SqlParameter spTravelType = new SqlParameter("@TravelType", SqlDbType.NVarChar, 32) { SqlValue = TravelType };
                paraList.Add(spTravelType);
            }
            if (AuditState != null)
            {
                stbWhere.Append(" AND [AuditState] = @AuditState ");
                SqlParameter spAuditState = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState.Value };
                paraList.Add(spAuditState);
            }
            if (Creator != null)
            {
                stbWhere.Append(" AND [Creator] like @Creator ");
                SqlParameter spCreator = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                paraList.Add(spCreator);
            }
            if (AddTime != null)
            {
                stbWhere.Append(" AND [AddTime] = @AddTime ");
                SqlParameter spAddTime = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                paraList.Add(spAddTime);
            }
            if (UpdatePerson != null)
            {
                stbWhere.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter spUpdatePerson = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                paraList.Add(spUpdatePerson);
            }
            if (UpdateTime != null)
            {
                stbWhere.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter spUpdateTime = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                paraList.Add(spUpdateTime);
            }
            if (DelSign != null)
            {
                stbWhere.Append(" AND [DelSign] = @DelSign ");
                SqlParameter spDelSign = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                paraList.Add(spDelSign);
            }
            if (ViewFormId != null)
            {
                stbWhere.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter spViewFormId = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ViewFormId.Value };
                paraList.Add(spViewFormId);
            }
            if (EditFormId != null)
            {
                stbWhere.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter spEditFormId = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = EditFormId.Value };
                paraList.Add(spEditFormId);
            }
            // Unlike the other string filters, blank or whitespace-only text is skipped. SQL
            // Server cannot compare xml values with =, so both sides are cast to NVARCHAR(MAX) and
            // compared as text.
            if (!string.IsNullOrWhiteSpace(ExtendData))
            {
                stbWhere.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                SqlParameter spExtendData = new SqlParameter("@ExtendData", SqlDbType.Xml, -1) { SqlValue = ExtendData };
                paraList.Add(spExtendData);
            }

            // The same parameter array goes to DoPageInfo and to the query. DoPageInfo receives
            // the builder and pageInfo and returns the SQL that is actually executed.
            SqlParameter[] paraall = paraList.ToArray();
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken),stbWhere, paraall, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, paraall, CommandType.Text);

            // DataTableToList maps the rows to T. The constraint requires T to derive from the
            // result model and have a parameterless constructor.
            return TrainOutResultModel.DataTableToList<T>(dt);
        }

        /// <summary>
        /// lstSql and lstParams are filled in lockstep: entry i of one list holds the parameters
        /// for entry i of the other. An empty TrainOutResultId takes the insert path and a
        /// non-empty one takes the update path. The caller's model, certificate and cost objects
        /// are modified in place.
        /// </summary>
        public bool InsertDataMuliTran(string customerToken, TrainOutResultModel resultModel, List<TrainOutCertificateModel> certificateModelList, List<TrainOutCostModel> costDetailModelList, string sCurUsername,out TrainOutResultModel resultModelPost)
        {
            List<string> lstSql = new List<string>();
            List<SqlParameter[]> lstParams = new List<SqlParameter[]>();

            // hasThisResult is true only on the update path. The certificate deletes below are
            // queued only on that path.
            bool hasThisResult = false;
            if (resultModel.TrainOutResultId != Guid.Empty)
            {
                lstSql.Add(updatesql);
                lstParams.Add(GetModelPara(resultModel));
                hasThisResult = true;
            }
            else
            {
                // These defaults overwrite anything the caller set. They are assigned before
                // GetModelPara so the insert parameters carry them. AddTime uses local server
                // time.
                resultModel.TrainOutResultId = Guid.NewGuid();
                resultModel.AuditState = 0;
                resultModel.AddTime = DateTime.Now;
                resultModel.Creator = sCurUsername;
                resultModel.DelSign = 0;

                lstSql.Add(insertsql);
                lstParams.Add(GetModelPara(resultModel));
            }

            // When HasGetCertificate is 1, certificateModelList must be non-null, because foreach
            // would throw on null. Certificates are then replaced: existing rows are deleted on
            // the update path, and each list item is inserted. Any other value only clears
            // existing certificates, and only on the update path.
            if (resultModel.HasGetCertificate == 1)//获取证明材料
            {
                if (hasThisResult)
                {
                    lstSql.Add(@"delete from tdTraMS_TrainOutCertificate where ProjId=@ProjId and ProjType=@ProjType;");
                    // Certificates are keyed by ProjId = TrainOutEmpInfoId, not by
                    // TrainOutResultId, together with the TrainOut_Result module value as
                    // ProjType. The (name, value) constructor infers each SQL type from its value.
                    lstParams.Add(new SqlParameter[] { new SqlParameter("@ProjId", resultModel.TrainOutEmpInfoId), new SqlParameter("@ProjType", (int)Model.Enums.MoudleId.TrainOut_Result) });
                }

                foreach (TrainOutCertificateModel cert in certificateModelList)
                {
                    lstSql.Add(TrainOutCertificate.insertsql);

                    cert.Creator = sCurUsername;
                    cert.AddTime = DateTime.Now;
                    cert.DelSign = 0;
                    // Every certificate gets a new id, so ids sent by the caller are discarded and
                    // each save creates new rows.
                    cert.TrainOutCertificateId = Guid.NewGuid();
                    lstParams.Add(TrainOutCertificate.GetModelPara(cert));
                }
            }
            else//不获取证明材料
            {
                if (hasThisResult)
                {
                    lstSql.Add(@"delete from tdTraMS_TrainOutCertificate where ProjId=@ProjId and ProjType=@ProjType;");
                    lstParams.Add(new SqlParameter[] { new SqlParameter("@ProjId", resultModel.TrainOutEmpInfoId), new SqlParameter("@ProjType", (int)Model.Enums.MoudleId.TrainOut_Result) });
                }
            }

            // Costs are always fully replaced, on both paths. The delete removes every cost row
            // for this TrainOutEmpInfoId, and then the list is inserted, so an empty list leaves
            // no costs. costDetailModelList must be non-null.
            lstSql.Add("delete from [tdTraMS_TrainOutCost] where [TrainOutEmpInfoId]=@TrainOutEmpInfoId ");
            lstParams.Add(new SqlParameter[] { new SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier, 16) { Value = resultModel.TrainOutEmpInfoId } });
            foreach (TrainOutCostModel cost in costDetailModelList)
            {
                cost.TrainOutCostId = Guid.NewGuid();
                // Each cost is attached to the result's TrainOutEmpInfoId, whatever value it held
                // before.
                cost.TrainOutEmpInfoId = resultModel.TrainOutEmpInfoId;

                cost.AddTime = DateTime.Now;
                cost.DelSign = 0;
                cost.Creator = sCurUsername;
                lstSql.Add(TrainOutCost.insertsql);
                lstParams.Add(TrainOutCost.GetModelPara(cost));
            }


            // The out value is the same object as resultModel and is assigned before execution.
            // The caller therefore sees the generated id and defaults even when the batch fails.
            resultModelPost = resultModel;
           // All queued statements are passed in order in one call, and its bool result becomes
           // the method's result.
           return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), lstSql, lstParams, false, null);
        }

        /// <summary>
        /// 清空基地教育费用
        /// </summary>
        public bool TrainOutCostDelete(string customerToken, Guid TrainOutEmpInfoId)
        {
            // Deletes every cost row for one TrainOutEmpInfoId. It returns false when there were
            // none.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_TrainOutCost] ");
            strSql.Append(" where  [TrainOutEmpInfoId]=@TrainOutEmpInfoId ");
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier, 16) { Value = TrainOutEmpInfoId });

           int r = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), paras.ToArray(), CommandType.Text);

            return r > 0;
        }

        /// <summary>
        /// 获取基地返回信息
        /// </summary>
        public DataTable GetResultCost(string customerToken, bool AuditState, PageInfo pageInfo)
        {
            // train is the left table, so train.DelSign=0 in the ON clause removes no train rows.
            // Trainings with DelSign not 0 still appear, with null info, result and cost columns.
            // Cost is the SUM over the joined cost rows and is NULL for groups that have no cost
            // rows.
            StringBuilder stbWhere = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();

            stbWhere.Append(@"select train.IsInnerOrOut,train.BeginTime,train.EndTime,result.AuditState,result.TrainOutResultId,train.CompanyId,train.CompanyName,sum(outcost.Cost) as Cost from tdTraMS_TrainOut train left join tdTraMS_TrainOutEmpInfo info
on train.TrainOutId=info.TrainOutId
and train.DelSign=0
left join tdTraMS_TrainOutResult result on info.TrainOutEmpInfoId=result.TrainOutEmpInfoId
left join tdTraMS_TrainOutCost outcost on outcost.TrainOutEmpInfoId=result.TrainOutEmpInfoId

where 1=1 ");

            // true keeps only rows whose AuditState is 1. false applies no audit filter; it does
            // not select AuditState 0.
            if (AuditState )
            {
                stbWhere.Append(" AND result.AuditState=@AuditState ");
                SqlParameter spAuditState = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = 1 };
                paraList.Add(spAuditState);
            }

            // The GROUP BY must list every non-aggregated column in the select, so a new select
            // column must be added here too. It is appended before DoPageInfo, so paging applies
            // to the grouped rows.
            stbWhere.Append("  group by train.IsInnerOrOut,train.BeginTime,train.EndTime,result.AuditState,result.TrainOutResultId,train.CompanyId,train.CompanyName ");
            SqlParameter[] paraall = paraList.ToArray();
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken),stbWhere, paraall, pageInfo);
            // Returns the raw DataTable with the joined columns and the summed Cost, without
            // mapping it to a model.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, paraall, CommandType.Text);
        }
        #endregion	

    }
}
