/*
 * Reads and writes rows of tdTraMS_RequireCompanyClass through a SQL helper picked by customer
 * token, binding the sixteen columns of the RequireCompanyClass model. GetModelPara feeds both the
 * insert and the update statement. It turns blank optional strings and a null AuditState or
 * UpdateTime into database NULL. Exists and Delete use a lone @ID parameter. Search grows a WHERE
 * clause from its filters, with paired IsSearch flags that let a caller ask for a NULL column,
 * then pages the query and maps the rows to T.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// Has no instance fields, so each method depends only on its arguments.
    /// </summary>
    public class RequireCompanyClass : IRequireCompanyClass
    {
        public RequireCompanyClass()
        {
        }

        /// <summary>
        /// Values bind by parameter name, so this list and GetModelPara's array need the same
        /// sixteen names but not the same order.
        /// </summary>
        public readonly static string insertsql = "insert into [tdTraMS_RequireCompanyClass]([ID],[ProjectName],[YearInfo],[Company],[TrainNum],[TrainObject],[ViewFormId],[EditFormId],[ExtendData],[AuditState],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[TargetCompany]) values (@ID,@ProjectName,@YearInfo,@Company,@TrainNum,@TrainObject,@ViewFormId,@EditFormId,@ExtendData,@AuditState,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@TargetCompany)";
        /// <summary>
        /// Rewrites all fifteen columns other than ID, Creator and AddTime included. The model
        /// passed in must therefore carry the stored values of any column that is meant to stay
        /// unchanged.
        /// </summary>
        public readonly static string updatesql = "update [tdTraMS_RequireCompanyClass] set [ProjectName]=@ProjectName,[YearInfo]=@YearInfo,[Company]=@Company,[TrainNum]=@TrainNum,[TrainObject]=@TrainObject,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[TargetCompany]=@TargetCompany where [ID]=@ID"; 
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireCompanyClass model)
        {
                SqlParameter[] paras = new SqlParameter[]
                {
                            new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16),
                            new SqlParameter("@ProjectName",SqlDbType.NVarChar,64),
                            new SqlParameter("@YearInfo",SqlDbType.Int,4),
                            new SqlParameter("@Company",SqlDbType.VarChar,32),
                            new SqlParameter("@TrainNum",SqlDbType.Int,4),
                            new SqlParameter("@TrainObject",SqlDbType.NVarChar,64),
                            new SqlParameter("@ViewFormId",SqlDbType.UniqueIdentifier,16),
                            new SqlParameter("@EditFormId",SqlDbType.UniqueIdentifier,16),
                            new SqlParameter("@ExtendData",SqlDbType.Text),
                            new SqlParameter("@AuditState",SqlDbType.Int,4),
                            new SqlParameter("@Creator",SqlDbType.NVarChar,32),
                            new SqlParameter("@AddTime",SqlDbType.DateTime),
                            new SqlParameter("@UpdateTime",SqlDbType.DateTime),
                            new SqlParameter("@UpdatePerson",SqlDbType.VarChar,32),
                            new SqlParameter("@DelSign",SqlDbType.Int,4),
                            new SqlParameter("@TargetCompany",SqlDbType.VarChar,32)
                };
                paras[0].Value=model.ID;
                paras[1].Value=model.ProjectName;
                paras[2].Value=model.YearInfo;
                paras[3].Value=model.Company;
                paras[4].Value=model.TrainNum;
                // Blank text is stored as NULL rather than as a string, so a TrainObject of '  '
                // becomes NULL. Such rows are what Search's 'is null' branch finds when
                // IsSearchTrainObject is set with a blank TrainObject.
                if(string.IsNullOrWhiteSpace(model.TrainObject))
                    paras[5].Value = DBNull.Value;
                else
                    paras[5].Value=model.TrainObject;
                paras[6].Value=model.ViewFormId;
                paras[7].Value=model.EditFormId;
                if(string.IsNullOrWhiteSpace(model.ExtendData))
                    paras[8].Value = DBNull.Value;
                else
                    paras[8].Value=model.ExtendData;
                // A null AuditState is stored as NULL, which Search reaches with
                // IsSearchAuditState set and AuditState null.
                if(model.AuditState==null)
                    paras[9].Value = DBNull.Value;
                else
                    paras[9].Value=model.AuditState;
                paras[10].Value=model.Creator;
                paras[11].Value=model.AddTime;
                // A null UpdateTime is stored as NULL, which Search finds with IsSearchUpdateTime
                // set and UpdateTime null.
                if(model.UpdateTime==null)
                    paras[12].Value = DBNull.Value;
                else
                    paras[12].Value=model.UpdateTime;
                // A blank UpdatePerson is stored as NULL, in line with Search's 'is null' branch
                // for a blank UpdatePerson.
                if(string.IsNullOrWhiteSpace(model.UpdatePerson))
                    paras[13].Value = DBNull.Value;
                else
                    paras[13].Value=model.UpdatePerson;
                paras[14].Value=model.DelSign;
                // TargetCompany follows the same blank-to-NULL rule as TrainObject.
                if(string.IsNullOrWhiteSpace(model.TargetCompany))
                    paras[15].Value = DBNull.Value;
                else
                    paras[15].Value=model.TargetCompany;
                return paras;
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        public bool Exists(string customerToken, Guid ID)
        {
                StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_RequireCompanyClass]");
            strSql.Append(" where  [ID]=@ID ");
            List<SqlParameter> listpara = new List<SqlParameter>() ;
            listpara.Add(new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16));
                listpara[listpara.Count - 1].Value = ID;
            // The helper gets a count(1) query, so the result reflects whether a row with this ID
            // is present.
            return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(), listpara.ToArray());
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireCompanyClass model)
        {
            // True when the insert affected at least one row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) >0;
        }
        
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireCompanyClass model)
        {
            // False when no row has model.ID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) >0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_RequireCompanyClass] ");
            strSql.Append(" where  [ID]=@ID ");
			List<SqlParameter> listpara = new List<SqlParameter>();
            	listpara.Add(new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16));
                listpara[listpara.Count - 1].Value = ID;
            // False when nothing matched, for example an ID that was already deleted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), listpara.ToArray(), CommandType.Text) >0;
        }

        /// <summary>
        /// 按条件分页查询数据列表
        /// </summary>
        public T[] Search<T>(string customerToken,Guid? ID,string ProjectName,int? YearInfo,string Company,int? TrainNum,bool IsSearchTrainObject,string TrainObject,Guid? ViewFormId,Guid? EditFormId,bool IsSearchExtendData,string ExtendData,bool IsSearchAuditState,int? AuditState,string Creator,DateTime? AddTime,bool IsSearchUpdateTime,DateTime? UpdateTime,bool IsSearchUpdatePerson,string UpdatePerson,int? DelSign,bool IsSearchTargetCompany,string TargetCompany,PageInfo pageInfo)where T:TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireCompanyClass, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listpara = new List<SqlParameter>();
            strSql.Append("select [ID],[ProjectName],[YearInfo],[Company],[TrainNum],[TrainObject],[ViewFormId],[EditFormId],[ExtendData],[AuditState],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[TargetCompany] FROM tdTraMS_RequireCompanyClass where 1=1 " );
			if(ID.HasValue)
			{
			 // The base text ends in 'where 1=1', so every filter can begin with AND whichever
			 // filters are present. A null ID adds no clause.
			 strSql.Append(" AND [ID] = @ID ");
             SqlParameter Paraeter = new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16);
			 Paraeter.Value = ID;
             listpara.Add(Paraeter);
			 }
			if(!string.IsNullOrWhiteSpace(ProjectName))
			{
			 // LIKE takes ProjectName unchanged, so it is an exact match unless the caller
			 // includes % or _.
			 strSql.Append(" AND [ProjectName] like @ProjectName ");
             SqlParameter Paraeter = new SqlParameter("@ProjectName", SqlDbType.NVarChar,64);
			 Paraeter.Value = ProjectName;
             listpara.Add(Paraeter);
			 }
			if(YearInfo.HasValue)
			{
			 strSql.Append(" AND [YearInfo] = @YearInfo ");
             SqlParameter Paraeter = new SqlParameter("@YearInfo", SqlDbType.Int,4);
			 Paraeter.Value = YearInfo;
             listpara.Add(Paraeter);
			 }
			if(!string.IsNullOrWhiteSpace(Company))
			{
			 // Matches a Company equal to the value or starting with the value followed by ':'.
			 // For 'A01', both 'A01' and 'A01:07' match, but 'A012' does not.
			 strSql.Append(" AND  ([Company] like @Company+':%'  OR [Company]=@Company ) ");
             SqlParameter Paraeter = new SqlParameter("@Company", SqlDbType.VarChar,32);
			 Paraeter.Value = Company;
             listpara.Add(Paraeter);
			 }
			 if(TrainNum.HasValue)
			{
			 strSql.Append(" AND [TrainNum] = @TrainNum ");
             SqlParameter Paraeter = new SqlParameter("@TrainNum", SqlDbType.Int,4);
			 Paraeter.Value = TrainNum;
             listpara.Add(Paraeter);
			 }
			 if(IsSearchTrainObject)
			 {
			 // When IsSearchTrainObject is false, TrainObject is ignored. When it is true, a blank
			 // value asks for rows whose TrainObject is NULL and binds no parameter; any other
			 // value is a LIKE match. So (true, null) narrows the result to NULL rows, while
			 // (false, 'x') applies no filter at all.
			 if(string.IsNullOrWhiteSpace(TrainObject))
			 {
			 strSql.Append(" AND [TrainObject] is null ");
			 }
			 else
			 {
			 strSql.Append(" AND [TrainObject] like @TrainObject ");
             SqlParameter Paraeter = new SqlParameter("@TrainObject", SqlDbType.NVarChar,64);
			 Paraeter.Value = TrainObject;
             listpara.Add(Paraeter);
			 }
			}
			if(ViewFormId.HasValue)
			{
			 strSql.Append(" AND [ViewFormId] = @ViewFormId ");
             SqlParameter Paraeter = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16);
			 Paraeter.Value = ViewFormId;
             listpara.Add(Paraeter);
			 }
			if(EditFormId.HasValue)
			{
			 strSql.Append(" AND [EditFormId] = @EditFormId ");
             SqlParameter Paraeter = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16);
			 Paraeter.Value = EditFormId;
             listpara.Add(Paraeter);
			 }
			 if(IsSearchExtendData)
			 {
			 if(string.IsNullOrWhiteSpace(ExtendData))
			 {
			 strSql.Append(" AND [ExtendData] is null ");
			 }
			 else
			 {
			 strSql.Append(" AND [ExtendData] like @ExtendData ");
             // Bound as SqlDbType.Text with no size, the same type GetModelPara uses for this
             // column.
             SqlParameter Paraeter = new SqlParameter("@ExtendData", SqlDbType.Text);
			 Paraeter.Value = ExtendData;
             listpara.Add(Paraeter);
			 }
			}
			 if(IsSearchAuditState)
			 {
			 // Here a null value, not a blank one, selects 'is null', so an AuditState of 0 is a
			 // real filter for 0.
			 if(AuditState!=null)
			 {
			 strSql.Append(" AND [AuditState] = @AuditState ");
             SqlParameter Paraeter = new SqlParameter("@AuditState", SqlDbType.Int,4);
			 Paraeter.Value = AuditState;
             listpara.Add(Paraeter);
			 }
			 else
			 {
			 strSql.Append(" AND [AuditState] is null ");
			 }
			}
			if(!string.IsNullOrWhiteSpace(Creator))
			{
			 strSql.Append(" AND [Creator] like @Creator ");
             SqlParameter Paraeter = new SqlParameter("@Creator", SqlDbType.NVarChar,32);
			 Paraeter.Value = Creator;
             listpara.Add(Paraeter);
			 }
			if(AddTime.HasValue)
			{
			 // Compared with '=', so only rows holding that exact stored time match, not every row
			 // from the same day.
			 strSql.Append(" AND [AddTime] = @AddTime ");
             SqlParameter Paraeter = new SqlParameter("@AddTime", SqlDbType.DateTime);
			 Paraeter.Value = AddTime;
             listpara.Add(Paraeter);
			 }
			 if(IsSearchUpdateTime)
			 {
			 // Same flag rule as AuditState: with the flag set, a null UpdateTime gives 'is null'
			 // and any value gives an exact match.
			 if(UpdateTime!=null)
			 {
			 strSql.Append(" AND [UpdateTime] = @UpdateTime ");
             SqlParameter Paraeter = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
			 Paraeter.Value = UpdateTime;
             listpara.Add(Paraeter);
			 }
			 else
			 {
			 strSql.Append(" AND [UpdateTime] is null ");
			 }
			}
			 if(IsSearchUpdatePerson)
			 {
			 // With the flag set, a blank UpdatePerson gives 'is null', which matches what
			 // GetModelPara stores for blank values.
			 if(string.IsNullOrWhiteSpace(UpdatePerson))
			 {
			 strSql.Append(" AND [UpdatePerson] is null ");
			 }
			 else
			 {
			 strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
             SqlParameter Paraeter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32);
			 Paraeter.Value = UpdatePerson;
             listpara.Add(Paraeter);
			 }
			}
			 if(DelSign.HasValue)
			{
			 // DelSign is filtered only when given. With no default filter, rows of every DelSign
			 // value come back when it is null.
			 strSql.Append(" AND [DelSign] = @DelSign ");
             SqlParameter Paraeter = new SqlParameter("@DelSign", SqlDbType.Int,4);
			 Paraeter.Value = DelSign;
             listpara.Add(Paraeter);
			 }
			 if(IsSearchTargetCompany)
			 {
			 // Same flag rule for TargetCompany. The LIKE branch binds VarChar 32, as GetModelPara
			 // does.
			 if(string.IsNullOrWhiteSpace(TargetCompany))
			 {
			 strSql.Append(" AND [TargetCompany] is null ");
			 }
			 else
			 {
			 strSql.Append(" AND [TargetCompany] like @TargetCompany ");
             SqlParameter Paraeter = new SqlParameter("@TargetCompany", SqlDbType.VarChar,32);
			 Paraeter.Value = TargetCompany;
             listpara.Add(Paraeter);
			 }
			}
            var paras = listpara.ToArray();
            var pagedSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paras, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pagedSql, paras, CommandType.Text);
            return TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireCompanyClass.DataTableToArray<T>(dt);
        }

    }
}
