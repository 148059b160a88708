/*
 * Stores and queries certificate records in the tdTraMS_Certificate_Info table through a SQL
 * helper that DBConnection looks up by customer token. The fixed insert and update statements
 * share one parameter array built by GetModelPara, so Add, Update and the batch import all bind
 * the same 25 named values. Search and GetListBySearch each start from a base SELECT. For every
 * filter that is set, they append one AND clause and one matching parameter. They then pass the
 * text and parameters to SqlHelper_Extend.DoPageInfo and run the SQL it returns with that same
 * parameter array. Delete removes a single row by its ID.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Certificate;
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using TortaVia.NetTrmp.TrainPlan.IDAL.Certificate;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Certificate
{
    /// <summary>
    /// 数据访问类Info
    /// </summary>
    public class Info : IInfo
    {

        #region SqlStr
        /// <summary>
        /// Lists all 25 columns with a parameter for each. Every name here must exist in the array
        /// from GetModelPara, which is bound unchanged to both this statement and updatesql.
        /// </summary>
        public readonly static string insertsql = "insert into [tdTraMS_Certificate_Info]([ID],[UserName],[RealName],[CompanyID],[CompanyName],[Sources],[CertificateNo],[CertificeteName],[Authority],[ObtainType],[Level],[Category],[Score],[CertificateID],[InitialDate],[DueDate],[ViewFormId],[EditFormId],[ExtendData],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@ID,@UserName,@RealName,@CompanyID,@CompanyName,@Sources,@CertificateNo,@CertificeteName,@Authority,@ObtainType,@Level,@Category,@Score,@CertificateID,@InitialDate,@DueDate,@ViewFormId,@EditFormId,@ExtendData,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";
        /// <summary>
        /// Overwrites every column except ID, including Creator and CreateTime. A caller updating a
        /// row must therefore pass the model with its original creation values, or those values are
        /// replaced. ID is used only to pick the row.
        /// </summary>
        public readonly static string updatesql = "update [tdTraMS_Certificate_Info] set [UserName]=@UserName,[RealName]=@RealName,[CompanyID]=@CompanyID,[CompanyName]=@CompanyName,[Sources]=@Sources,[CertificateNo]=@CertificateNo,[CertificeteName]=@CertificeteName,[Authority]=@Authority,[ObtainType]=@ObtainType,[Level]=@Level,[Category]=@Category,[Score]=@Score,[CertificateID]=@CertificateID,[InitialDate]=@InitialDate,[DueDate]=@DueDate,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime WHERE [ID]=@ID";
        #endregion

        #region Commom Method

        /// <summary>
        /// 返回数据库sql参数
        /// </summary>
        /// <param name="model">已创建的实体</param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(Model.Certificate.Info model)
        {
            // Members followed by ?? (object)DBNull.Value are sent as NULL when they are null;
            // members without it are sent as the model holds them. Score is handled differently: a
            // null score is written as 0, not NULL, so a stored 0 cannot be told apart from a
            // missing score.
            SqlParameter[] parameters = new SqlParameter[] {
                    new SqlParameter("@ID", SqlDbType.UniqueIdentifier){ SqlValue = model.ID } //通用标识
                    ,new SqlParameter("@UserName", SqlDbType.VarChar){ SqlValue = model.UserName }
                    ,new SqlParameter("@RealName", SqlDbType.NVarChar){ SqlValue = model.RealName } //姓名
                    ,new SqlParameter("@CompanyID", SqlDbType.VarChar){ SqlValue = model.CompanyID } //单位id
                    ,new SqlParameter("@CompanyName", SqlDbType.NVarChar){ SqlValue = model.CompanyName ?? (object)DBNull.Value } //单位名称
                    ,new SqlParameter("@Sources", SqlDbType.Int){ SqlValue = model.Sources } //0：本系统 1：联网系统
                    ,new SqlParameter("@CertificateNo", SqlDbType.VarChar){ SqlValue = model.CertificateNo } //证书编号
                    ,new SqlParameter("@CertificeteName", SqlDbType.NVarChar){ SqlValue = model.CertificeteName } //证书名称
                    ,new SqlParameter("@Authority", SqlDbType.NVarChar){ SqlValue = model.Authority ?? (object)DBNull.Value } //认证机关
                    ,new SqlParameter("@ObtainType", SqlDbType.NVarChar){ SqlValue = model.ObtainType ?? (object)DBNull.Value } //模拟取证
		            ,new SqlParameter("@Level", SqlDbType.NVarChar){ SqlValue = model.Level ?? (object)DBNull.Value } //等级
		            ,new SqlParameter("@Category", SqlDbType.NVarChar){ SqlValue = model.Category ?? (object)DBNull.Value } //工种
                    ,new SqlParameter("@Score", SqlDbType.Float){ SqlValue = model.Score ?? 0} //分数
                    ,new SqlParameter("@CertificateID", SqlDbType.VarChar){ SqlValue = model.CertificateID ?? (object)DBNull.Value } //证件类型
                    ,new SqlParameter("@InitialDate", SqlDbType.DateTime){ SqlValue = model.InitialDate ?? (object)DBNull.Value } //开始日期
                    ,new SqlParameter("@DueDate", SqlDbType.DateTime){ SqlValue = model.DueDate ?? (object)DBNull.Value } //结束日期
                    ,new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier){ SqlValue = model.ViewFormId } //查看表单主键
                    ,new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier){ SqlValue = model.EditFormId } //编辑表单主键
                    ,new SqlParameter("@ExtendData", SqlDbType.Text){ SqlValue = model.ExtendData ?? (object)DBNull.Value } //扩展数据
                    ,new SqlParameter("@Remark", SqlDbType.NVarChar){ SqlValue = model.Remark ?? (object)DBNull.Value } //备注
                    ,new SqlParameter("@DeleteSign", SqlDbType.Int){ SqlValue = model.DeleteSign } //0：正常 -1：删除
                    ,new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue = model.Creator ?? (object)DBNull.Value } //创建者
                    ,new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue = model.CreateTime } //创建时间
                    ,new SqlParameter("@UpdateUser", SqlDbType.VarChar){ SqlValue = model.UpdateUser ?? (object)DBNull.Value } //更新者
                    ,new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue = model.UpdateTime ?? (object)DBNull.Value } //更新时间
            };
            // A new array is built on every call, so each statement queued by ImportMuliDataTran
            // carries its own parameter objects.
            return parameters;
        }
        #endregion

        #region Method
        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">操作者</param>
        public bool Add(string customerToken, Model.Certificate.Info model)
        {

                // Returns true only when the helper reports more than zero affected rows; false
                // means nothing was written. Exceptions from the helper are not caught here and
                // reach the caller.
                if (DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0)
                {
                    return true;
                }
                else
                {
                       return false;
                }

        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">操作者</param>
        public bool Update(string customerToken, Model.Certificate.Info model)
        {

                // An ID that matches no row updates nothing, so the count is 0 and the method
                // returns false. It does not fall back to inserting the row.
                if (DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0)
                {
                    return true;
                }
                else
                {
                       return false;
                }

        }

        /// <summary>
        /// Removes the row outright instead of setting DeleteSign to -1, so afterwards the row is
        /// gone from both search methods. Returns false when no row has that ID.
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("DELETE FROM [tdTraMS_Certificate_Info] WHERE  [ID]=@ID ");
            SqlParameter[] parameters = {
				new SqlParameter("@ID",SqlDbType.UniqueIdentifier){ SqlValue =  ID }
			};
            if (DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters, CommandType.Text) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds an AND-only filter: each argument left null adds nothing, and each set argument
        /// adds one condition. A call with every filter null therefore returns all rows, subject to
        /// whatever DoPageInfo applies. The generic T lets callers receive a derived model type.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ID, string UserName, string RealName, string CompanyID, string CompanyName, int? Sources, string CertificateNo, string CertificeteName, string Authority, string Level, string Category, decimal? Score, string CertificateID, DateTime? InitialDate, DateTime? DueDate, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : Model.Certificate.Info, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listPara = new List<SqlParameter>();
            // 1=1 is always true, so every optional clause can begin with AND whichever filter
            // happens to come first.
            strSql.Append("SELECT * FROM [tdTraMS_Certificate_Info] WHERE 1=1 ");
            if (ID != null)
            {
                strSql.Append(" AND [ID] = @ID ");
                SqlParameter parameter = new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = ID.Value };
                listPara.Add(parameter);
            }
            if (UserName != null)
            {
                // String filters use LIKE but add no wildcards, so a value matches exactly unless
                // the caller includes % or _ itself. For example, UserName "ab%" matches "abc",
                // while "ab" matches only "ab".
                strSql.Append(" AND [UserName] like @UserName ");
                // The explicit size of 32 limits the value sent for this variable-length
                // parameter, so longer input is cut to 32 characters before the comparison runs.
                // The other sized string filters below follow the same rule with their own
                // lengths.
                SqlParameter parameter = new SqlParameter("@UserName", System.Data.SqlDbType.VarChar,32) { SqlValue = UserName };
                listPara.Add(parameter);
            }
            if (RealName != null)
            {
                strSql.Append(" AND [RealName] like @RealName ");
                SqlParameter parameter = new SqlParameter("@RealName", System.Data.SqlDbType.NVarChar,16) { SqlValue = RealName };
                listPara.Add(parameter);
            }
            if (CompanyID != null)
            {
                // Matches CompanyID by LIKE with no added pattern. GetListBySearch differs: it
                // also takes IDs that extend the given one with a colon suffix.
                strSql.Append(" AND [CompanyID] like @CompanyID ");
                SqlParameter parameter = new SqlParameter("@CompanyID", System.Data.SqlDbType.VarChar,16) { SqlValue = CompanyID };
                listPara.Add(parameter);
            }
            if (CompanyName != null)
            {
                strSql.Append(" AND [CompanyName] like @CompanyName ");
                SqlParameter parameter = new SqlParameter("@CompanyName", System.Data.SqlDbType.NVarChar,32) { SqlValue = CompanyName };
                listPara.Add(parameter);
            }
            if (Sources != null)
            {
                strSql.Append(" AND [Sources] = @Sources ");
                SqlParameter parameter = new SqlParameter("@Sources", System.Data.SqlDbType.Int, 4) { SqlValue = Sources.Value };
                listPara.Add(parameter);
            }
            if (CertificateNo != null)
            {
                strSql.Append(" AND [CertificateNo] like @CertificateNo ");
                SqlParameter parameter = new SqlParameter("@CertificateNo", System.Data.SqlDbType.VarChar,64) { SqlValue = CertificateNo };
                listPara.Add(parameter);
            }
            if (CertificeteName != null)
            {
                strSql.Append(" AND [CertificeteName] like @CertificeteName ");
                SqlParameter parameter = new SqlParameter("@CertificeteName", System.Data.SqlDbType.NVarChar,64) { SqlValue = CertificeteName };
                listPara.Add(parameter);
            }
            if (Authority != null)
            {
                strSql.Append(" AND [Authority] like @Authority ");
                SqlParameter parameter = new SqlParameter("@Authority", System.Data.SqlDbType.NVarChar,64) { SqlValue = Authority };
                listPara.Add(parameter);
            }
            if (Level != null)
            {
                strSql.Append(" AND [Level] like @Level ");
                SqlParameter parameter = new SqlParameter("@Level", System.Data.SqlDbType.NVarChar,32) { SqlValue = Level };
                listPara.Add(parameter);
            }
            if (Category != null)
            {
                strSql.Append(" AND [Category] like @Category ");
                SqlParameter parameter = new SqlParameter("@Category", System.Data.SqlDbType.NVarChar,64) { SqlValue = Category };
                listPara.Add(parameter);
            }
            if (Score != null)
            {
                // Score arrives as decimal but is bound as Float and compared with =, so only a
                // stored value equal to the converted number is returned.
                strSql.Append(" AND [Score] = @Score ");
                SqlParameter parameter = new SqlParameter("@Score", System.Data.SqlDbType.Float, 8) { SqlValue = Score.Value };
                listPara.Add(parameter);
            }
            if (CertificateID != null)
            {
                strSql.Append(" AND [CertificateID] like @CertificateID ");
                SqlParameter parameter = new SqlParameter("@CertificateID", System.Data.SqlDbType.VarChar,64) { SqlValue = CertificateID };
                listPara.Add(parameter);
            }
            if (InitialDate != null)
            {
                // Date filters compare the full DateTime with =. A date-only value, which is
                // midnight, matches only rows stored at exactly that time.
                strSql.Append(" AND [InitialDate] = @InitialDate ");
                SqlParameter parameter = new SqlParameter("@InitialDate", System.Data.SqlDbType.DateTime) { SqlValue = InitialDate.Value };
                listPara.Add(parameter);
            }
            if (DueDate != null)
            {
                strSql.Append(" AND [DueDate] = @DueDate ");
                SqlParameter parameter = new SqlParameter("@DueDate", System.Data.SqlDbType.DateTime) { SqlValue = DueDate.Value };
                listPara.Add(parameter);
            }
            if (ViewFormId != null)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter parameter = new SqlParameter("@ViewFormId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = ViewFormId.Value };
                listPara.Add(parameter);
            }
            if (EditFormId != null)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter parameter = new SqlParameter("@EditFormId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = EditFormId.Value };
                listPara.Add(parameter);
            }
            // Unlike the other string filters, an empty ExtendData is treated the same as null and
            // adds no condition.
            if (!string.IsNullOrEmpty(ExtendData))
            {
                // Both sides are cast to NVARCHAR(MAX) because SQL Server does not allow = on the
                // text type.
                strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                SqlParameter parameter = new SqlParameter("@ExtendData", System.Data.SqlDbType.Text) { SqlValue = ExtendData };
                listPara.Add(parameter);
            }
            if (Remark != null)
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter parameter = new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar,256) { SqlValue = Remark };
                listPara.Add(parameter);
            }
            // DeleteSign is not filtered by default, so rows marked -1 are returned unless the
            // caller passes 0 here.
            if (DeleteSign != null)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter parameter = new SqlParameter("@DeleteSign", System.Data.SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                listPara.Add(parameter);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", System.Data.SqlDbType.VarChar,32) { SqlValue = Creator };
                listPara.Add(parameter);
            }
            if (CreateTime != null)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter parameter = new SqlParameter("@CreateTime", System.Data.SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                listPara.Add(parameter);
            }
            if (UpdateUser != null)
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter parameter = new SqlParameter("@UpdateUser", System.Data.SqlDbType.VarChar,32) { SqlValue = UpdateUser };
                listPara.Add(parameter);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                listPara.Add(parameter);
            }


            // The same array goes to DoPageInfo and to execution, so the SQL that DoPageInfo
            // returns may refer only to parameter names present in it.
            SqlParameter[] sqlpara = listPara.ToArray();
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, sqlpara, pageInfo);
            // The helper is fetched by token again for execution, separately from the call made
            // for DoPageInfo.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, sqlpara, CommandType.Text);
            // Converts the raw table into the typed list. GetListBySearch, by contrast, returns
            // its DataTable untyped.
            return Model.Certificate.Info.DataTableToList<T>(dt);
        }

        /// <summary>
        /// Serves a filtered, paged listing of rows with DeleteSign 0, always split by whether the
        /// certificate has expired; the due-date range applies only to unexpired rows. Special
        /// inputs switch filters off: a blank CompanyID, cardType "-1", obtainType 全部, and
        /// DateTime.MinValue for either date bound.
        /// </summary>
        public DataTable GetListBySearch(string customerToken, string CompanyID, string searchText, PageInfo pageInfo, DateTime startData, DateTime endDate, int isOverdue, string cardType, string obtainType)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listPara = new List<SqlParameter>();
            strSql.Append("select * FROM tdTraMS_Certificate_Info where DeleteSign=0 ");
            if (!string.IsNullOrWhiteSpace(CompanyID))
            {
                // Matches the company itself or any ID that extends it after a colon. For example,
                // "A1" matches "A1" and "A1:B7" but not "A10", because the second pattern becomes
                // "A1:%".
                strSql.Append(" AND  (CompanyID=@companyID or CompanyID like @companyID+':%')  ");
                SqlParameter parameter = new SqlParameter("@companyID", System.Data.SqlDbType.VarChar, 32);
                parameter.Value = CompanyID;
                listPara.Add(parameter);
            }
            if (!string.IsNullOrWhiteSpace(cardType) && cardType != "-1")
            {
                // cardType filters the Category column by exact equality, not LIKE as Search does.
                strSql.Append(" AND [Category] =@Category ");
                SqlParameter parameter = new SqlParameter("@Category", System.Data.SqlDbType.NVarChar, 64);
                parameter.Value = cardType;
                listPara.Add(parameter);
            }
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // searchText is wrapped in % on both sides, so "li" finds any UserName or RealName
                // containing it. The OR is kept inside brackets so it does not break out of the
                // surrounding AND conditions.
                strSql.Append(" AND ([UserName] like '%'+@searchText+'%' or RealName like '%'+@searchText+'%') ");
                SqlParameter parameter = new SqlParameter("@searchText", System.Data.SqlDbType.VarChar, 32);
                parameter.Value = searchText;
                listPara.Add(parameter);
            }
            if (!string.IsNullOrEmpty(obtainType) && obtainType != "全部")
            {
                strSql.Append(" AND ObtainType=@obtainType ");
                SqlParameter parameter = new SqlParameter("@obtainType", System.Data.SqlDbType.VarChar, 32);
                parameter.Value = obtainType;
                listPara.Add(parameter);
            }
            // isOverdue 0 selects expired rows: datediff in days from today to DueDate is negative
            // when DueDate is before today (due yesterday gives -1). Any other value selects rows
            // due today or later, where the difference is 0 or more. A NULL DueDate makes datediff
            // NULL, so such rows appear in neither branch.
            if (isOverdue == 0)
            {
                strSql.Append(" AND  datediff(d,GETDATE(),DueDate)<0 ");
            }
            else {
                strSql.Append(" AND  datediff(d,GETDATE(),DueDate)>=0 ");
                // With both bounds set, the range is inclusive at both ends. DateTime.MinValue on
                // either side leaves that side open and is handled in the else branch, which adds
                // each bound on its own. For example, a start date with an end of MinValue adds
                // only DueDate >= start. Only one branch runs, so the names @startTime and
                // @endTime are never added twice.
                if (startData != DateTime.MinValue && endDate != DateTime.MinValue)
                {
                    // Both ends compare full DateTime values, so an end date at midnight excludes
                    // rows due later that same day.
                    strSql.Append(" AND ([DueDate] >= @startTime and [DueDate] <= @endTime) ");
                    SqlParameter startTimeParameter = new SqlParameter("@startTime", System.Data.SqlDbType.DateTime);
                    startTimeParameter.Value = startData;
                    listPara.Add(startTimeParameter);
                    SqlParameter endTimeParameter = new SqlParameter("@endTime", System.Data.SqlDbType.DateTime);
                    endTimeParameter.Value = endDate;
                    listPara.Add(endTimeParameter);
                }
                else
                {
                    if (startData != DateTime.MinValue)
                    {
                        strSql.Append(" AND [DueDate] >= @startTime ");
                        SqlParameter parameter = new SqlParameter("@startTime", System.Data.SqlDbType.DateTime);
                        parameter.Value = startData;
                        listPara.Add(parameter);
                    }
                    if (endDate != DateTime.MinValue)
                    {
                        strSql.Append(" AND  [DueDate] <= @endTime  ");
                        SqlParameter parameter = new SqlParameter("@endTime", System.Data.SqlDbType.DateTime);
                        parameter.Value = endDate;
                        listPara.Add(parameter);
                    }
                }
            }  
            SqlParameter[] sqlpara = listPara.ToArray();
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, sqlpara, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, sqlpara, CommandType.Text);
        }
        #endregion
        #region Extend Method

        /// <summary>
        /// 批量导入数据（事务操作）
        /// </summary>
        /// <param name="customerToken">操作者</param>
        public bool ImportMuliDataTran(string customerToken, List<Model.Certificate.Info> addList, List<Model.Certificate.Info> updateList)
        {
            // listStr and para are parallel lists: entry i of the SQL list runs with entry i of
            // the parameter list, so both loops add to them in step.
            List<string> listStr = new List<string>();
            List<SqlParameter[]> para = new List<SqlParameter[]>();
            foreach (Model.Certificate.Info model in addList)
            {
                listStr.Add(insertsql);
                para.Add(GetModelPara(model));
            }
            // All updates are queued after all inserts, so a record present in both lists is first
            // inserted and then updated within the same batch.
            foreach (Model.Certificate.Info model in updateList)
            {
                listStr.Add(updatesql);
                para.Add(GetModelPara(model));
            }
            // The whole batch goes to ExeMulitSqlWithTrans in a single call, and its boolean
            // result is returned as is. Empty add and update lists still make this call, with no
            // statements.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), listStr, para, false, null);
        }
        #endregion  ExtendMethod
    }
}
