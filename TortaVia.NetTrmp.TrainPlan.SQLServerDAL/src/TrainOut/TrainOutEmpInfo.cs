/*
 * Reads and writes rows of the tdTraMS_TrainOutEmpInfo table, which links a user and a company to
 * a train-out record, for callers of ITrainOutEmpInfo. Every method gets a SqlHelper from the
 * customer token through DBConnection.GetSqlHelper and runs parameterised text SQL. The writes
 * share the insertsql and updatesql templates, and GetModelPara fills their @-named placeholders,
 * so all three must list the same columns. The queries build a WHERE clause that starts from 1=1
 * and add an AND fragment and a matching SqlParameter for each filter supplied. They then pass the
 * builder and the parameters to SqlHelper_Extend.DoPageInfo and run the SQL it returns with the
 * same parameter array.
 */
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOut
{
    using TortaVia.NetTrmp.CustomerForm.Model;
    using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using TortaVia.NetTrmp.Common.Model;
    using Model.TrainOut;
    using Utility.DataBase;

    /// <summary>
    /// TrainOutEmpInfo数据访问类:TrainOutEmpInfo
    /// </summary>
    public class TrainOutEmpInfo : ITrainOutEmpInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TrainOutEmpInfo()
        { }

        #region 方法
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainOutEmpInfo]([TrainOutEmpInfoId],[TrainOutId],[Username],[CompanyId],[JobTitle],[Phone],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[PersonnelStatus],[ViewFormId],[EditFormId],[ExtendData]) values (@TrainOutEmpInfoId,@TrainOutId,@Username,@CompanyId,@JobTitle,@Phone,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@PersonnelStatus,@ViewFormId,@EditFormId,@ExtendData)";
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainOutEmpInfo] set [TrainOutId]=@TrainOutId,[Username]=@Username,[CompanyId]=@CompanyId,[JobTitle]=@JobTitle,[Phone]=@Phone,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[PersonnelStatus]=@PersonnelStatus,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData where [TrainOutEmpInfoId]=@TrainOutEmpInfoId";
        /// <summary>
        /// 参数列表
        /// </summary>
        /// <param name="model">实体对象</param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(Model.TrainOut.TrainOutEmpInfo model)
        {
            // Builds one parameter for each placeholder used by insertsql and updatesql. Both
            // statements bind by name, so the array order does not have to follow the column
            // order. Optional values (JobTitle, Phone, UpdatePerson, UpdateTime, PersonnelStatus,
            // ExtendData) become DBNull.Value when null, and the other values are passed as the
            // model holds them.
            SqlParameter[] para = new SqlParameter[15];
            para[0] = new SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier, 16) { SqlValue = model.TrainOutEmpInfoId };
            para[1] = new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier, 16) { SqlValue = model.TrainOutId };
            para[2] = new SqlParameter("@Username", SqlDbType.VarChar, 32) { SqlValue = model.Username };
            para[3] = new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { SqlValue = model.CompanyId };
            para[4] = new SqlParameter("@JobTitle", SqlDbType.VarChar, 32) { SqlValue = model.JobTitle ?? (object)System.DBNull.Value };
            para[5] = new SqlParameter("@Phone", SqlDbType.VarChar, 32) { SqlValue = model.Phone ?? (object)System.DBNull.Value };
            para[6] = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = model.Creator };
            para[7] = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = model.AddTime };
            para[8] = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = model.UpdatePerson ?? (object)System.DBNull.Value };
            para[9] = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = model.UpdateTime ?? (object)System.DBNull.Value };
            para[10] = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = model.DelSign };
            para[11] = new SqlParameter("@PersonnelStatus", SqlDbType.Int, 4) { SqlValue = model.PersonnelStatus ?? (object)System.DBNull.Value };
            para[12] = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = model.ViewFormId };
            para[13] = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = model.EditFormId };
            // A size of -1 leaves the XML parameter without a length limit.
            para[14] = new SqlParameter("@ExtendData", SqlDbType.Xml, -1) { SqlValue = model.ExtendData ?? (object)System.DBNull.Value };
            return para;
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, System.Guid TrainOutEmpInfoId, string CompanyId)
        {
            // Counts the rows that have the given key, and SqlHelper_Extend.Exists turns that
            // count into the bool result. A blank CompanyId skips the company condition, so the
            // key alone decides.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_TrainOutEmpInfo]");
            strSql.Append(" where  [TrainOutEmpInfoId]=@TrainOutEmpInfoId ");
            List<SqlParameter> lstpara = new List<SqlParameter>();
            lstpara.Add(new SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier, 16) { Value = TrainOutEmpInfoId });
            if (!string.IsNullOrWhiteSpace(CompanyId))
            {
                strSql.Append(" AND [CompanyId] = @CompanyId ");
                lstpara.Add(new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { Value = CompanyId });
            }
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), lstpara.ToArray());
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, Model.TrainOut.TrainOutEmpInfo model)
        {
            // Writes every column from the model, TrainOutEmpInfoId included, so the caller must
            // set the key before calling. The result is true when the statement reports at least
            // one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, Model.TrainOut.TrainOutEmpInfo model)
        {
            // Matches on TrainOutEmpInfoId and overwrites every other column, Creator and AddTime
            // included, so the model must carry the full current row. The result is false when no
            // row has that key.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, System.Guid? TrainOutEmpInfoId, string CompanyId, System.Guid? TrainOutId)
        {
            // With no filter at all, the method returns false before any SQL is built, so the
            // delete below never runs without a condition.
            if (TrainOutEmpInfoId == null && string.IsNullOrWhiteSpace(CompanyId) && TrainOutId == null)
            {
                return false;
            }
            StringBuilder strSql = new StringBuilder();
            // 1=1 lets each optional condition below begin with AND. Conditions combine: a
            // TrainOutId alone deletes all employee rows of that train out, and adding a CompanyId
            // limits the delete to that company's rows.
            strSql.Append("delete from [tdTraMS_TrainOutEmpInfo] where 1=1");
            List<SqlParameter> lstpara = new List<SqlParameter>();
            if (TrainOutEmpInfoId != null)
            {
                strSql.Append(" AND  [TrainOutEmpInfoId]=@TrainOutEmpInfoId ");
                lstpara.Add(new SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier, 16) { Value = TrainOutEmpInfoId });
            }
            if (!string.IsNullOrWhiteSpace(CompanyId))
            {
                strSql.Append(" AND [CompanyId] = @CompanyId ");
                lstpara.Add(new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { Value = CompanyId });
            }
            if (TrainOutId != null)
            {
                strSql.Append(" AND [TrainOutId]=@TrainOutId ");
                lstpara.Add(new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier, 16) { Value = TrainOutId });
            }
            // The result is true when at least one row was removed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), lstpara.ToArray(), CommandType.Text) > 0;
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public List<T> Search<T>(string customerToken, System.Guid? TrainOutEmpInfoId, System.Guid? TrainOutId, string Username, string CompanyId, string JobTitle, string Phone, string Creator, System.DateTime? AddTime, string UpdatePerson, System.DateTime? UpdateTime, int? DelSign, System.Guid? ViewFormId, System.Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : Model.TrainOut.TrainOutEmpInfo,new()
        {
            // Each non-null filter narrows the result with AND, and with every filter null the
            // whole table is returned, paged by pageInfo. PersonnelStatus cannot be used as a
            // filter here.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> lstpara = new List<SqlParameter>();
            strSql.Append("select * FROM tdTraMS_TrainOutEmpInfo where 1=1 ");
            if (TrainOutEmpInfoId != null)
            {
                strSql.Append(" AND [TrainOutEmpInfoId] = @TrainOutEmpInfoId ");
                SqlParameter para = new SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutEmpInfoId.Value };
                lstpara.Add(para);
            }
            if (TrainOutId != null)
            {
                strSql.Append(" AND [TrainOutId] = @TrainOutId ");
                SqlParameter para = new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutId.Value };
                lstpara.Add(para);
            }
            if (!string.IsNullOrWhiteSpace(Username))
            {
                // Username is skipped when blank, but the text filters below apply whenever they
                // are non-null, so an empty string matches only empty values. No % is added, so
                // LIKE matches the text as the caller gives it, and wildcards work only if the
                // caller includes them.
                strSql.Append(" AND [Username] like @Username ");
                SqlParameter para = new SqlParameter("@Username", SqlDbType.VarChar, 32) { SqlValue = Username };
                lstpara.Add(para);
            }
            if (CompanyId != null)
            {
                strSql.Append(" AND [CompanyId] like @CompanyId ");
                SqlParameter para = new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { SqlValue = CompanyId };
                lstpara.Add(para);
            }
            if (JobTitle != null)
            {
                strSql.Append(" AND [JobTitle] like @JobTitle ");
                SqlParameter para = new SqlParameter("@JobTitle", SqlDbType.VarChar, 32) { SqlValue = JobTitle };
                lstpara.Add(para);
            }
            if (Phone != null)
            {
                strSql.Append(" AND [Phone] like @Phone ");
                SqlParameter para = new SqlParameter("@Phone", SqlDbType.VarChar, 32) { SqlValue = Phone };
                lstpara.Add(para);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter para = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                lstpara.Add(para);
            }
            if (AddTime != null)
            {
                // Dates are compared with =, so only an exact DateTime value matches.
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter para = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                lstpara.Add(para);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter para = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                lstpara.Add(para);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter para = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                lstpara.Add(para);
            }
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter para = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                lstpara.Add(para);
            }
            if (ViewFormId != null)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter para = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ViewFormId.Value };
                lstpara.Add(para);
            }
            if (EditFormId != null)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter para = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = EditFormId.Value };
                lstpara.Add(para);
            }
            // XML is compared as nvarchar(max) with =, and a blank value skips this filter.
            if (!string.IsNullOrWhiteSpace(ExtendData))
            {
                strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                SqlParameter para = new SqlParameter("@ExtendData", SqlDbType.Xml, -1) { SqlValue = ExtendData };
                lstpara.Add(para);
            }
            SqlParameter[] plist = lstpara.ToArray();
            // DoPageInfo takes the builder, the parameters and pageInfo and returns the SQL that
            // is actually executed. The same plist is bound to that SQL on the next line.
            string strSqlList = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, plist, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlList, plist, CommandType.Text);
            // Model.TrainOut.TrainOutEmpInfo.DataTableToList turns the rows into a list of T.
            return Model.TrainOut.TrainOutEmpInfo.DataTableToList<T>(dt);
        }

        /// <summary>
        /// 获取我参加的培训(分页)
        /// </summary>
        /// <param name="userName">登录名</param>
        /// <param name="yearInfo">课程期数</param>
        /// <param name="resultAudit">是否上传报告(null:全部)</param>
        /// <param name="srchText">查询内容</param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public DataTable GetMyJoinedTrainoutInfo(string customerToken, string userName, string srchText, int? yearInfo, bool? resultAudit, System.Guid? trainOutId, PageInfo pageInfo)
        {
            // Lists the approved train outs joined to a user's employee rows, together with any
            // report result and conversion for each row. Only employee rows with DelSign=0 are
            // included.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> lstpara = new List<SqlParameter>();
            // The conversion join uses result.TrainOutEmpInfoId, so a conversion appears only when
            // a result row exists. When a result or conversion row is missing, isnull returns an
            // empty GUID and 0 in its place. HostUnit is read from the first /root/HostUnit node
            // of the train out's ExtendData XML.
            strSql.Append(@"select emp.Username,emp.PersonnelStatus,info.TrainOutId,emp.TrainOutEmpInfoId,info.ProjName,info.ExtendData.value('(/root/HostUnit)[1]', 'nvarchar(max)')
HostUnit,info.BeginTime,info.EndTime,info.TrainingLocation,info.ProjContent,
isnull(result.TrainOutResultId,'00000000-0000-0000-0000-000000000000') TrainOutResultId,isnull(result.AuditState,0) AuditState,isnull(result.IsConfirmed,0) IsConfirmed,info.AuditState as TrainOutAuditState,info.AddTime 
, isnull(con.ConversionId,'00000000-0000-0000-0000-000000000000') ConversionId,
isnull(con.AuditState,0) TAuditState
from tdTraMS_TrainOutEmpInfo emp inner join tdTraMS_TrainOut info on
emp.TrainOutId=info.TrainOutId left join tdTraMS_TrainOutResult result
on result.TrainOutEmpInfoId=emp.TrainOutEmpInfoId left join 
tdTraMS_TrainOutConversion con 
on con.TrainOutEmpInfoId=result.TrainOutEmpInfoId
where emp.DelSign=0  ");
            if (!string.IsNullOrWhiteSpace(userName))
            {
                // For the customer token nettrmp.app.customer.sample, the user name is matched
                // against the train out's Creator instead of the employee's Username, so that
                // token lists the train outs the user created.
                if (customerToken == "nettrmp.app.customer.sample")
                {
                    strSql.Append(" AND info.Creator=@Username ");
                }
                else
                {
                    strSql.Append(" AND emp.Username=@Username ");
                }
                SqlParameter para = new SqlParameter("@Username", SqlDbType.VarChar, 32) { SqlValue = userName };
                lstpara.Add(para);
            }
            if (!string.IsNullOrWhiteSpace(srchText))
            {
                // The search text is wrapped in % for a contains match, so 'safety' becomes
                // '%safety%'. For the same customer token, the match also covers the employee's
                // Username.
                srchText = "%" + srchText + "%";
                if (customerToken == "nettrmp.app.customer.sample")
                {
                    strSql.Append(" AND( info.ProjName like @srchText or emp.Username like @srchText) ");
                }
                else
                {
                    strSql.Append(" AND( info.ProjName like @srchText) ");
                }
                SqlParameter para = new SqlParameter("@srchText", SqlDbType.VarChar, 32) { SqlValue = srchText };
                lstpara.Add(para);
            }
            // This condition is always added, so only train outs whose AuditState equals
            // ProjInfoAusitState.审核通过 are listed.
            if (true)
            {
                strSql.Append(" AND( info.AuditState=@AuditState) ");
                SqlParameter para = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = (int)ProjInfoAusitState.审核通过 };
                lstpara.Add(para);
            }
            // Both null and 0 leave the year unfiltered.
            if (yearInfo != null)
            {
                if (yearInfo != 0)
                {
                    strSql.Append(" AND info.YearInfo = @YearInfo ");
                    SqlParameter para = new SqlParameter("@YearInfo", SqlDbType.Int, 4) { SqlValue = yearInfo };
                    lstpara.Add(para);
                }
            }
            // Only true adds a filter, which keeps rows whose result has state 审核通过; false acts
            // like null. The filter tests a left-joined column, so rows without a result drop out
            // when it applies.
            if (resultAudit != null)
            {
                if (resultAudit.Value)
                {
                    strSql.Append(" AND(result.AuditState=@resultAudit) ");
                    SqlParameter para = new SqlParameter("@resultAudit", SqlDbType.Int, 4) { SqlValue = (int)ProjInfoAusitState.审核通过 };
                    lstpara.Add(para);
                }
            }
            if (trainOutId != null)
            {
                strSql.Append(" AND info.TrainOutId = @trainOutId ");
                SqlParameter para = new SqlParameter("@trainOutId", SqlDbType.UniqueIdentifier, 16) { SqlValue = trainOutId.Value };
                lstpara.Add(para);
            }
            SqlParameter[] plist = lstpara.ToArray();
            // Paging works as in Search: the SQL returned by DoPageInfo runs with the same
            // parameter array.
            var strSqlList = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, plist, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlList, plist, CommandType.Text);
        }

        public bool InsertDataTran(string customerToken, List<Model.TrainOut.TrainOutEmpInfo> empInfoList, bool IfDelete = true)
        {
            // Builds two parallel lists in which item i of the statements belongs with item i of
            // the parameter arrays, and hands both to the helper in one call.
            List<string> strSqlList = new List<string>();
            List<SqlParameter[]> lstpara = new List<SqlParameter[]>();
            // An empty list returns false without touching the database.
            if (empInfoList.Count > 0)
            {
                if (IfDelete)
                {
                    // With IfDelete, the TrainOutId of the first item is used to remove every
                    // existing employee row of that train out, so the new list replaces the old
                    // one. This assumes all items share that TrainOutId.
                    var trainOutId = empInfoList[0].TrainOutId;
                    SqlParameter[] para = new SqlParameter[] { new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier, 16) };
                    para[0].Value = trainOutId;
                    string strSql = "delete from tdTraMS_TrainOutEmpInfo where TrainOutId=@TrainOutId ";
                    // The delete is queued before the inserts so that it cannot remove the rows
                    // added below.
                    strSqlList.Add(strSql);
                    lstpara.Add(para);
                }
            }
            else
            {
                return false;
            }

            foreach (var item in empInfoList)
            {
                // Each item reuses insertsql with its own parameter array from GetModelPara.
                strSqlList.Add(insertsql);
                lstpara.Add(GetModelPara(item));
            }
            // SqlHelper_Extend.ExeMulitSqlWithTrans receives the ordered statements and
            // parameters, and its bool result is returned as it stands.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), strSqlList, lstpara, false, null);
        }

        public DataTable GetResultSituation(string customerToken, System.Guid TrainOutId, int AuditState, PageInfo pageInfo)
        {
            // Lists the employee rows of a train out with the state of their report result. A
            // missing result shows as an empty GUID and state 0.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> lstpara = new List<SqlParameter>();
            strSql.Append(@"select info.TrainOutId,info.TrainOutEmpInfoId,ISNULL(result.TrainOutResultId,'00000000-0000-0000-0000-000000000000') TrainOutResultId,info.Username,info.CompanyId,ISNULL(result.AuditState,0) as AuditState from tdTraMS_TrainOutEmpInfo info left join tdTraMS_TrainOutResult result on info.TrainOutEmpInfoId=result.TrainOutEmpInfoId where 1=1 ");
            // Guid.Empty leaves the train out unfiltered.
            if (TrainOutId != System.Guid.Empty)
            {
                strSql.Append(" AND info.TrainOutId=@TrainOutId ");
                SqlParameter para = new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutId };
                lstpara.Add(para);
            }
            // AuditState chooses one result filter, and a value that matches none of the branches
            // adds no state filter. 审核通过 keeps only rows whose result is in that state.
            if (AuditState == (int)ProjInfoAusitState.审核通过)//状态为已提交
            {
                strSql.Append(" AND result.AuditState=@AuditState ");
                SqlParameter para = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState };
                lstpara.Add(para);
            }
            else if (AuditState == -1)//待提交
            {
                // -1 keeps employee rows that have no result in state 审核通过, rows with no result at
                // all included, by excluding the ids the subquery finds. For example, of three
                // employees where one is approved, one is rejected and one has no result, two are
                // returned.
                strSql.Append(" AND info.TrainOutEmpInfoId not in (select info.TrainOutEmpInfoId from tdTraMS_TrainOutEmpInfo info left join tdTraMS_TrainOutResult result on info.TrainOutEmpInfoId=result.TrainOutEmpInfoId where 1=1 and result.AuditState=@AuditState)");
                SqlParameter para = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = (int)ProjInfoAusitState.审核通过 };
                lstpara.Add(para);
            }
            if (AuditState == (int)ProjInfoAusitState.未提交)
            {
                // 未提交 also accepts rows with no result, which the left join returns with a null
                // AuditState.
                strSql.Append(" and (result.AuditState is null or result.AuditState=@AuditState)");
                SqlParameter para = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = (int)ProjInfoAusitState.未提交 };
                lstpara.Add(para);
            }
            if (AuditState == (int)ProjInfoAusitState.审核中 || AuditState == (int)ProjInfoAusitState.待审核)//待审核
            { 
                // 审核中 and 待审核 are handled the same way: either value selects results in either
                // state.
                strSql.Append(" and (result.AuditState=@AuditStateToAudit or result.AuditState=@AuditStateAuditing)");
                SqlParameter para = new SqlParameter("@AuditStateToAudit", SqlDbType.Int, 4) { SqlValue = (int)ProjInfoAusitState.待审核 };
                lstpara.Add(para);
                para = new SqlParameter("@AuditStateAuditing", SqlDbType.Int, 4) { SqlValue = (int)ProjInfoAusitState.审核中 };
                lstpara.Add(para);
            }
            if (AuditState == (int)ProjInfoAusitState.审核不通过)//驳回
            {
                // 审核不通过 keeps only results in that state.
                strSql.Append(" and result.AuditState=@AuditState");
                SqlParameter para = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = (int)ProjInfoAusitState.审核不通过 };
                lstpara.Add(para);
            }
            SqlParameter[] plist = lstpara.ToArray();
            var strSqlList = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, plist, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlList, plist, CommandType.Text);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetOutTrainNum(string customerToken, string Username, List<string> ids)
        {
            // Returns the user's rows whose TrainOutId is in ids and whose DelSign is 0. A null
            // Username or a null id is sent as an empty string.
            string sql = "";
            List<SqlParameter> lstpara = new List<SqlParameter>();
            lstpara.Add(new SqlParameter("@Username", SqlDbType.VarChar) { Value = Username ?? string.Empty });
            if (ids.Count > 0)
            {
                List<string> idNames = new List<string>();
                for (int i = 0; i < ids.Count; i++)
                {
                    // Each id gets its own numbered parameter, so two ids produce 'TrainOutId in
                    // (@Id0,@Id1)' and the values never enter the SQL text.
                    idNames.Add("@Id" + i);
                    lstpara.Add(new SqlParameter("@Id" + i, SqlDbType.VarChar) { Value = ids[i] ?? string.Empty });
                }
                sql += " select * from tdTraMS_TrainOutEmpInfo where DelSign=0  and TrainOutId in (" + string.Join(",", idNames) + ") and  Username = @Username";
            }
            else
            {
                // With an empty ids list, the query filters on DelSign=-3 instead of an id list,
                // so an empty IN () clause is never built.
                sql += " select * from tdTraMS_TrainOutEmpInfo where DelSign=-3  and  Username = @Username";
            }
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, lstpara.ToArray(), CommandType.Text);
        }
        #endregion
    }
}
