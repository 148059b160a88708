/*
 * Reads and writes certificate application rows in the tdTraMS_YZCertificateApply table for a data
 * layer that is reached through a per-customer token. Add and Update run the two static statements
 * with one shared parameter set from GetModelPara, so the column lists and parameter names must
 * stay in step. Delete removes one row by ApplyID. Search builds a filtered SELECT from its
 * optional arguments and hands it to the helper's DoPageInfo for paging. It runs the returned SQL
 * with the same parameters and maps the rows to model objects. Each call gets its own SQL helper
 * from DBConnection.GetSqlHelper(customerToken), and the class keeps no state besides the two SQL
 * strings.
 */
using TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.YZCertificate;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using TortaVia.Utility.Data;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.Model;
using YZCertificateApplyModel = TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateApply;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.YZCertificate
{
    /// <summary>
    /// 证书申请
    /// </summary>
    public class YZCertificateApply : IYZCertificateApply
    {
        #region sql语句
        public static readonly string insertsql = "insert into [tdTraMS_YZCertificateApply]([ApplyID],Year,[CompanyId],[ClassName],[UsageForm],[Username],[JobId],[ExamResult],[CertificateID],[SendDate],[ResitDate],[InitialDate],[DueDate],[RecheckDate],[ButlerCompanyId],[CognizanceType],[Remark],[ViewFormId],[EditFormId],[ExtendData],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],Category,ApplyType) values (@ApplyID,@Year,@CompanyId,@ClassName,@UsageForm,@Username,@JobId,@ExamResult,@CertificateID,@SendDate,@ResitDate,@InitialDate,@DueDate,@RecheckDate,@ButlerCompanyId,@CognizanceType,@Remark,@ViewFormId,@EditFormId,@ExtendData,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@Category,@ApplyType)";
        /// <summary>
        /// Every column except the ApplyID key is overwritten, including Creator and CreateTime. A
        /// caller must pass a fully loaded model, or the fields it left null are written as NULL.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_YZCertificateApply] set Year=@Year, [CompanyId]=@CompanyId,[ClassName]=@ClassName,[UsageForm]=@UsageForm,[Username]=@Username,[JobId]=@JobId,[ExamResult]=@ExamResult,[CertificateID]=@CertificateID,[SendDate]=@SendDate,[ResitDate]=@ResitDate,[InitialDate]=@InitialDate,[DueDate]=@DueDate,[RecheckDate]=@RecheckDate,[ButlerCompanyId]=@ButlerCompanyId,[CognizanceType]=@CognizanceType,[Remark]=@Remark,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,Category=@Category,ApplyType=@ApplyType WHERE [ApplyID]=@ApplyID";
        #endregion
         
		#region 公共方法
        /// <summary>
        /// Builds the parameter set shared by insert and update, so both statements must use
        /// exactly these names. Nullable fields and ExtendData are sent as DBNull when null. ViewFormId,
        /// EditFormId, DeleteSign and CreateTime are passed as they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(YZCertificateApplyModel model)
        {
            // SqlClient binds text-command parameters by name, so the order of this array does not
            // have to match either statement. The Xml size of -1 means no length limit.
            SqlParameter[] parameters = {
					new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier){ SqlValue=model.ApplyID},
                    new SqlParameter("@Year", SqlDbType.Int){ SqlValue=model.Year},
					new SqlParameter("@CompanyId", SqlDbType.VarChar){ SqlValue=model.CompanyId==null?DBNull.Value:(object)model.CompanyId},
					new SqlParameter("@ClassName", SqlDbType.VarChar){ SqlValue=model.ClassName==null?DBNull.Value:(object)model.ClassName},
					new SqlParameter("@UsageForm", SqlDbType.VarChar){ SqlValue=model.UsageForm==null?DBNull.Value:(object)model.UsageForm},
					new SqlParameter("@Username", SqlDbType.VarChar){ SqlValue=model.Username==null?DBNull.Value:(object)model.Username},
					new SqlParameter("@JobId", SqlDbType.UniqueIdentifier){ SqlValue=model.JobId==null?DBNull.Value:(object)model.JobId},
					new SqlParameter("@ExamResult", SqlDbType.Int){ SqlValue=model.ExamResult==null?DBNull.Value:(object)model.ExamResult},
					new SqlParameter("@CertificateID", SqlDbType.VarChar){ SqlValue=model.CertificateID==null?DBNull.Value:(object)model.CertificateID},
					new SqlParameter("@SendDate", SqlDbType.DateTime){ SqlValue=model.SendDate==null?DBNull.Value:(object)model.SendDate},
					new SqlParameter("@ResitDate", SqlDbType.DateTime){ SqlValue=model.ResitDate==null?DBNull.Value:(object)model.ResitDate},
					new SqlParameter("@InitialDate", SqlDbType.DateTime){ SqlValue=model.InitialDate==null?DBNull.Value:(object)model.InitialDate},
					new SqlParameter("@DueDate", SqlDbType.DateTime){ SqlValue=model.DueDate==null?DBNull.Value:(object)model.DueDate},
					new SqlParameter("@RecheckDate", SqlDbType.DateTime){ SqlValue=model.RecheckDate==null?DBNull.Value:(object)model.RecheckDate},
					new SqlParameter("@ButlerCompanyId", SqlDbType.VarChar){ SqlValue=model.ButlerCompanyId==null?DBNull.Value:(object)model.ButlerCompanyId},
					new SqlParameter("@CognizanceType", SqlDbType.VarChar){ SqlValue=model.CognizanceType==null?DBNull.Value:(object)model.CognizanceType},
					new SqlParameter("@Remark", SqlDbType.NVarChar){ SqlValue=model.Remark==null?DBNull.Value:(object)model.Remark},
					new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier){ SqlValue=model.ViewFormId},
					new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier){ SqlValue=model.EditFormId},
					new SqlParameter("@ExtendData", SqlDbType.Xml,-1){ SqlValue=model.ExtendData==null?DBNull.Value:(object)model.ExtendData},
				    new SqlParameter("@DeleteSign", SqlDbType.Int){ SqlValue=model.DeleteSign},
					new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue=model.Creator==null?DBNull.Value:(object)model.Creator},
					new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
					new SqlParameter("@UpdateUser", SqlDbType.VarChar){ SqlValue=model.UpdateUser==null?DBNull.Value:(object)model.UpdateUser},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=model.UpdateTime==null?DBNull.Value:(object)model.UpdateTime},
					new SqlParameter("@Category", SqlDbType.VarChar){ SqlValue=model.Category==null?DBNull.Value:(object)model.Category},
					new SqlParameter("@ApplyType", SqlDbType.VarChar){ SqlValue=model.ApplyType==null?DBNull.Value:(object)model.ApplyType}

			};
            return parameters;
        }
        #endregion

        #region IYZCertificateApply 成员

        /// <summary>
        /// Inserts one row from the model and returns true when the insert reports at least one
        /// affected row.
        /// </summary>
        public bool Add(string customerToken, YZCertificateApplyModel model)
        {
            // Database errors such as a rejected insert are not caught here, so they reach the
            // caller as exceptions.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
         
        /// <summary>
        /// Updates the row whose ApplyID equals model.ApplyID and returns false when no row has
        /// that key.
        /// </summary>
        public bool Update(string customerToken, YZCertificateApplyModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Removes the row physically, whatever its DeleteSign value is, and returns false when no
        /// row has that ApplyID.
        /// </summary>
        public bool Delete(string customerToken, Guid ApplyID)
        {
            string strSql = "DELETE FROM [tdTraMS_YZCertificateApply] WHERE  [ApplyID]=@ApplyID ";
            SqlParameter[] parameters ={
					   new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier){ SqlValue=ApplyID}
			};

            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql, parameters, CommandType.Text) > 0;
        }

        /// <summary>
        /// Each filter argument adds one AND condition only when it is set. Some string filters are
        /// skipped only on null, and others also on empty or on placeholder values. The LIKE
        /// conditions add no wildcards, so a value matches by pattern only when the caller includes
        /// % or _. InitialDate and DueDate are not equality filters: together with isOverdue and
        /// isWhole, they bound the DueDate column.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ApplyID, int? Year, string CompanyId, string ClassName, string UsageForm, string Username, Guid? JobId, int? ExamResult, string CertificateID, DateTime? SendDate, DateTime? ResitDate, DateTime? InitialDate, DateTime? DueDate, DateTime? RecheckDate, string ButlerCompanyId, string CognizanceType, string Remark, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, string ApplyType, int? isOverdue, string Category,bool isWhole, PageInfo pageInfo) where T:YZCertificateApplyModel,new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameterList = new List<SqlParameter>();

            // With WHERE 1=1 in place, every filter can append " AND ..." without tracking whether
            // it is the first condition.
            strSql.Append("SELECT * FROM [tdTraMS_YZCertificateApply] WHERE 1=1 ");
            // An empty Category or the value "全部" means no Category filter.
            if (!string.IsNullOrEmpty(Category) && Category != "全部")
            {
                strSql.Append(" AND [Category] = @Category ");
                SqlParameter sp = new SqlParameter("@Category", SqlDbType.VarChar, 32);
                sp.SqlValue = Category;
                parameterList.Add(sp);
            }
            // ApplyType is skipped when it is empty, "请选择" or "全部", so those selector placeholders
            // never reach the query.
            if (!string.IsNullOrEmpty(ApplyType) && ApplyType != "请选择" && ApplyType != "全部")
            {
                strSql.Append(" AND [ApplyType] like @ApplyType ");
                SqlParameter sp = new SqlParameter("@ApplyType", SqlDbType.VarChar, 32);
                sp.SqlValue = ApplyType;
                parameterList.Add(sp);
            }
            // For a Guid? value, the null test and HasValue are the same check.
            if (ApplyID != null && ApplyID.HasValue)
            {
                strSql.Append(" AND [ApplyID] = @ApplyID ");
                SqlParameter sp = new SqlParameter("@ApplyID", SqlDbType.UniqueIdentifier, 16);
                sp.SqlValue = ApplyID.Value;
                parameterList.Add(sp);
            }
            if (Year != null && Year.HasValue)
            {
                strSql.Append(" AND [Year] = @Year ");
                // For a fixed-size Int parameter the size argument has no effect.
                SqlParameter sp = new SqlParameter("@Year", SqlDbType.Int, 32);
                sp.SqlValue = Year.Value;
                parameterList.Add(sp);
            }
            // Matches a CompanyID equal to the value or starting with the value plus ':'. For
            // example, "A01" matches both "A01" and "A01:B". Only null skips this filter, so an
            // empty string still adds the condition.
            if (CompanyId != null )
            {
                strSql.Append(" AND  (CompanyID=@companyID or CompanyID like @companyID+':%')  ");
                SqlParameter sp = new SqlParameter("@CompanyId", SqlDbType.VarChar, 32);
                sp.SqlValue = CompanyId;
                parameterList.Add(sp);
            }
            
            // Because only null is tested, "" adds LIKE '' and keeps only rows whose ClassName is
            // empty. The same holds for UsageForm, CertificateID, ButlerCompanyId, CognizanceType,
            // Remark, Creator and UpdateUser.
            if (ClassName != null )
            {
                strSql.Append(" AND [ClassName] like @ClassName ");
                SqlParameter sp = new SqlParameter("@ClassName", SqlDbType.VarChar,64);
                sp.SqlValue = ClassName;
                parameterList.Add(sp);
            }
            if (UsageForm != null )
            {
                strSql.Append(" AND [UsageForm] like @UsageForm ");
                SqlParameter sp = new SqlParameter("@UsageForm", SqlDbType.VarChar, 64);
                sp.SqlValue = UsageForm;
                parameterList.Add(sp);
            }
            // Username differs from the other string filters because an empty string skips the
            // filter.
            if (!string.IsNullOrEmpty(Username))
            {
                strSql.Append(" AND [Username] like @Username ");
                // When a string parameter has a Size, ADO.NET truncates longer input to that size,
                // so a pattern longer than 32 characters is cut before matching.
                SqlParameter sp = new SqlParameter("@Username", SqlDbType.VarChar, 32);
                sp.SqlValue = Username;
                parameterList.Add(sp);
            }
            if (JobId != null && JobId.HasValue)
            {
                strSql.Append(" AND [JobId] = @JobId ");
                SqlParameter sp = new SqlParameter("@JobId", SqlDbType.UniqueIdentifier, 16);
                sp.SqlValue = JobId.Value;
                parameterList.Add(sp);
            }
            // An ExamResult of -1 means any result, so no condition is added.
            if (ExamResult != null && ExamResult.HasValue && ExamResult.Value != -1)
            {
                strSql.Append(" AND [ExamResult] = @ExamResult ");
                SqlParameter sp = new SqlParameter("@ExamResult", SqlDbType.Int, 4);
                sp.SqlValue = ExamResult.Value;
                parameterList.Add(sp);
            }
            if (CertificateID != null )
            {
                strSql.Append(" AND [CertificateID] like @CertificateID ");
                SqlParameter sp = new SqlParameter("@CertificateID", SqlDbType.VarChar, 64);
                sp.SqlValue = CertificateID;
                parameterList.Add(sp);
            }
            // This test is exact equality on a datetime, so the value must match including its
            // time part. The same applies to ResitDate, RecheckDate, CreateTime and UpdateTime.
            if (SendDate != null && SendDate.HasValue)
            {
                strSql.Append(" AND [SendDate] = @SendDate ");
                SqlParameter sp = new SqlParameter("@SendDate", SqlDbType.DateTime);
                sp.SqlValue = SendDate.Value;
                parameterList.Add(sp);
            }
            if (ResitDate != null && ResitDate.HasValue)
            {
                strSql.Append(" AND [ResitDate] = @ResitDate ");
                SqlParameter sp = new SqlParameter("@ResitDate", SqlDbType.DateTime);
                sp.SqlValue = ResitDate.Value;
                parameterList.Add(sp);
            }
           
            if (RecheckDate != null && RecheckDate.HasValue)
            {
                strSql.Append(" AND [RecheckDate] = @RecheckDate ");
                SqlParameter sp = new SqlParameter("@RecheckDate", SqlDbType.DateTime);
                sp.SqlValue = RecheckDate.Value;
                parameterList.Add(sp);
            }
            if (ButlerCompanyId != null )
            {
                strSql.Append(" AND [ButlerCompanyId] like @ButlerCompanyId ");
                SqlParameter sp = new SqlParameter("@ButlerCompanyId", SqlDbType.VarChar, 32);
                sp.SqlValue = ButlerCompanyId;
                parameterList.Add(sp);
            }
            if (CognizanceType != null)
            {
                strSql.Append(" AND [CognizanceType] like @CognizanceType ");
                SqlParameter sp = new SqlParameter("@CognizanceType", SqlDbType.VarChar,64);
                sp.SqlValue = CognizanceType;
                parameterList.Add(sp);
            }
            if (Remark != null )
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter sp = new SqlParameter("@Remark", SqlDbType.NVarChar, 256);
                sp.SqlValue = Remark;
                parameterList.Add(sp);
            }
            if (ViewFormId != null && ViewFormId.HasValue)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter sp = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16);
                sp.SqlValue = ViewFormId.Value;
                parameterList.Add(sp);
            }
            if (EditFormId != null && EditFormId.HasValue)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter sp = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16);
                sp.SqlValue = EditFormId.Value;
                parameterList.Add(sp);
            }
            if (DeleteSign != null && DeleteSign.HasValue)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter sp = new SqlParameter("@DeleteSign", SqlDbType.Int, 4);
                sp.SqlValue = DeleteSign.Value;
                parameterList.Add(sp);
            }
            if (Creator != null )
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter sp = new SqlParameter("@Creator", SqlDbType.VarChar, 32);
                sp.SqlValue = Creator;
                parameterList.Add(sp);
            }
            if (CreateTime != null && CreateTime.HasValue)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter sp = new SqlParameter("@CreateTime", SqlDbType.DateTime);
                sp.SqlValue = CreateTime.Value;
                parameterList.Add(sp);
            }
            if (UpdateUser != null )
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter sp = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32);
                sp.SqlValue = UpdateUser;
                parameterList.Add(sp);
            }
            if (UpdateTime != null && UpdateTime.HasValue)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter sp = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
                sp.SqlValue = UpdateTime.Value;
                parameterList.Add(sp);
            }
            // An isOverdue of 0 keeps only rows whose DueDate day is before today: a DueDate of
            // yesterday gives DATEDIFF -1, and one of today gives 0 and is excluded. Rows with a
            // NULL DueDate give a NULL DATEDIFF and are excluded. In this branch isWhole and the
            // date range are ignored. A null isOverdue does not equal 0, so it falls through to
            // the else branch.
            if (isOverdue == 0)
            {
                strSql.Append(" AND  datediff(d,GETDATE(),DueDate)<0 ");
            }
            else
            {
                // When isWhole is set, only rows due today or later are kept, which is the
                // complement of the overdue branch above.
                if (isWhole)
                {
                    strSql.Append(" AND  datediff(d,GETDATE(),DueDate)>=0 ");
                }
                // Both bounds must be non-null and not DateTime.MinValue. MinValue counts as
                // unset, and the null checks are needed because a null DateTime? also differs from
                // MinValue.
                if (InitialDate != DateTime.MinValue && DueDate != DateTime.MinValue && InitialDate != null && DueDate != null)
                {
                    // Both bounds are inclusive and compared with their time parts. An endTime at
                    // midnight therefore excludes later times on that same day.
                    strSql.Append(" AND ([DueDate] >= @startTime and [DueDate] <= @endTime) ");
                    SqlParameter sp1 = new SqlParameter("@startTime", SqlDbType.DateTime);
                    sp1.Value = InitialDate;
                    parameterList.Add(sp1);

                    SqlParameter sp2 = new SqlParameter("@endTime", SqlDbType.DateTime);
                    sp2.Value = DueDate;
                    parameterList.Add(sp2);
                }
                else
                {
                    // With only one bound set, the range is open on the other side. The same
                    // @startTime and @endTime names are reused, which is safe because only one
                    // branch runs.
                    if (InitialDate != DateTime.MinValue && InitialDate != null)
                    {
                        strSql.Append(" AND [DueDate] >= @startTime ");
                        SqlParameter sp1 = new SqlParameter("@startTime", SqlDbType.DateTime);
                        sp1.Value = InitialDate;
                        parameterList.Add(sp1);
                    }

                    if (DueDate != DateTime.MinValue && DueDate != null)
                    {
                        strSql.Append(" AND  [DueDate] <= @endTime  ");
                        SqlParameter sp2 = new SqlParameter("@endTime", SqlDbType.DateTime);
                        sp2.Value = DueDate;
                        parameterList.Add(sp2);
                    }
                }
            }
            

            // The same array is used both to build the paged SQL and to run it, so it must contain
            // every @name that the WHERE text refers to.
            SqlParameter[] parameters = parameterList.ToArray();

            // DoPageInfo takes the filtered SELECT and pageInfo and returns the SQL text that is
            // actually executed.
            string sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);

            // DataTableToList turns each row into a new T. This is why T must derive from the
            // model and have a parameterless constructor.
            return YZCertificateApplyModel.DataTableToList<T>(dt);
        }
        #endregion
    }
}
