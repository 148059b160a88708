/*
 * Reads and writes plan scheme detail rows in the tdTraMS_PlanSchemeDetail table through the SQL
 * helper that DBConnection returns for a customer token. The insert and update statements share
 * one parameter builder, which maps a detail model to one parameter for each column. The search
 * methods build their WHERE clauses step by step, adding a condition and its parameter only when a
 * filter is supplied. They then hand the SQL and the same parameter array to
 * SqlHelper_Extend.DoPageInfo and run the SQL it returns. GetPsStatisticList joins each detail to
 * its parent plan scheme to filter by year, unit, module code and plan level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.Common.Model;
using PlanSchemeDetailModel = TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanSchemeDetail;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear
{
    public class PlanSchemeDetail : IPlanSchemeDetail
    {
        /// <summary>
        /// Lists all twelve columns, including the key, so the caller must set PlanSchemeDetailId
        /// before inserting. The placeholder names must match the names GetModelPara produces.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_PlanSchemeDetail]"
                                            + "([PlanSchemeDetailId],[PlanSchemeId],[Name],[ApplyUnitId],[ImpleUnitId],[FileId],[Remark],[Creator],[AddTime],[DelSign],[UpdateTime],[UpdatePerson])"
                                            + " values (@PlanSchemeDetailId,@PlanSchemeId,@Name,@ApplyUnitId,@ImpleUnitId,@FileId,@Remark,@Creator,@AddTime,@DelSign,@UpdateTime,@UpdatePerson)";

        /// <summary>
        /// Overwrites every non-key column, including Creator and AddTime, so the model passed in
        /// must carry the stored values for fields that should not change.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_PlanSchemeDetail] set [PlanSchemeId]=@PlanSchemeId,[Name]=@Name,[ApplyUnitId]=@ApplyUnitId,[ImpleUnitId]=@ImpleUnitId,[FileId]=@FileId,[Remark]=@Remark,[Creator]=@Creator,[AddTime]=@AddTime,[DelSign]=@DelSign,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson"
                                                + " WHERE [PlanSchemeDetailId]=@PlanSchemeDetailId";

        /// <summary>
        /// Builds the parameters for both insertsql and updatesql. FileId, Remark, UpdateTime and
        /// UpdatePerson fall back to DBNull.Value when null, so those columns can be stored as
        /// NULL. The other values are passed as they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(PlanSchemeDetailModel model)
        {
            SqlParameter[] paras = new SqlParameter[]{
                new SqlParameter("@PlanSchemeDetailId", SqlDbType.UniqueIdentifier){SqlValue = model.PlanSchemeDetailId},
                new SqlParameter("@PlanSchemeId", SqlDbType.UniqueIdentifier){SqlValue = model.PlanSchemeId},
                new SqlParameter("@Name", SqlDbType.NVarChar){SqlValue = model.Name},
                new SqlParameter("@ApplyUnitId", SqlDbType.VarChar){SqlValue = model.ApplyUnitId},
                new SqlParameter("@ImpleUnitId", SqlDbType.VarChar){SqlValue = model.ImpleUnitId},
                new SqlParameter("@FileId", SqlDbType.UniqueIdentifier){SqlValue = model.FileId??(object)DBNull.Value},
                new SqlParameter("@Remark", SqlDbType.NVarChar){SqlValue = model.Remark??(object)DBNull.Value},
                new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue = model.Creator},
                new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue = model.AddTime},
                new SqlParameter("@DelSign", SqlDbType.Int){SqlValue = model.DelSign},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = model.UpdateTime??(object)DBNull.Value},
                new SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue = model.UpdatePerson??(object)DBNull.Value},
                           };
            return paras;
        }

        /// <summary>
        /// 增加方案明细
        /// <param name="model">model</param>
        /// </summary>
		public bool Add(string customerToken, PlanSchemeDetailModel model)
        {
            // Returns true when the insert reports at least one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// 修改方案明细
        /// <param name="model">model</param>
        /// </summary>
        public bool Update(string customerToken, PlanSchemeDetailModel model)
        {
            // Returns false when no row has the given PlanSchemeDetailId, because the update then
            // affects zero rows.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }


        /// <summary>
        /// 删除方案明细
        /// <param name="PlanSchemeDetailId">PlanSchemeDetailId</param>
        /// </summary>
        public bool Delete(string customerToken, Guid PlanSchemeDetailId)
        {
            // Removes the row outright rather than setting DelSign, so the search methods that
            // filter on DelSign never see it again.
            string strsql = @"DELETE FROM [tdTraMS_PlanSchemeDetail] WHERE  [PlanSchemeDetailId]=@PlanSchemeDetailId ";
            SqlParameter[] parameters = {
                      new SqlParameter("@PlanSchemeDetailId",SqlDbType.UniqueIdentifier){SqlValue=PlanSchemeDetailId}
                                  };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strsql, parameters) > 0;
        }



        /// <summary>
        /// 查询方案明细列表
        /// </summary>
        /// <param name="PlanSchemeDetailId">PlanSchemeDetailId</param>
        /// <param name="PlanSchemeId">PlanSchemeId</param>
        /// <param name="Name">Name</param>
        /// <param name="ApplyUnitId">ApplyUnitId</param>
        /// <param name="ImpleUnitId">ImpleUnitId</param>
        /// <param name="FileId">FileId</param>
        /// <param name="Remark">Remark</param>
        /// <param name="Creator">Creator</param>
        /// <param name="AddTime">AddTime</param>
        /// <param name="DelSign">DelSign</param>
        /// <param name="UpdateTime">UpdateTime</param>
        /// <param name="UpdatePerson">UpdatePerson</param>
        /// <param name="sSearchText">搜索内容</param>
        /// <param name="pageInfo">分页信息</param>
        public List<T> Search<T>(string customerToken, Nullable<Guid> PlanSchemeDetailId, Nullable<Guid> PlanSchemeId, string Name, string ApplyUnitId, string ImpleUnitId, Nullable<Guid> FileId, string Remark, string Creator, Nullable<DateTime> AddTime, Nullable<int> DelSign, Nullable<DateTime> UpdateTime, string UpdatePerson, string sSearchText, PageInfo pageInfo) where T : PlanSchemeDetailModel, new()
        {
            StringBuilder strsql = new StringBuilder();
            List<SqlParameter> listsqlparam = new List<SqlParameter>();
            // The constant 1=1 condition lets every later filter begin with AND, whichever filters
            // are present.
            strsql.Append("SELECT * FROM [tdTraMS_PlanSchemeDetail] WHERE 1=1 ");
            if (!string.IsNullOrEmpty(sSearchText))
            {
                // The server wraps the search text in % wildcards, so "abc" matches any Name
                // containing abc. This condition can apply together with the separate Name filter
                // below.
                strsql.Append(" and (Name like '%'+@SrchText+'%') ");
                SqlParameter sp_txt = new SqlParameter("@SrchText", SqlDbType.NVarChar, 128);
                sp_txt.Value = sSearchText;
                listsqlparam.Add(sp_txt);
            }
            if (PlanSchemeDetailId.HasValue)
            {
                strsql.Append(" AND [PlanSchemeDetailId] = @PlanSchemeDetailId ");
                SqlParameter paraPlanSchemeDetailId = new SqlParameter("@PlanSchemeDetailId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanSchemeDetailId.Value };
                listsqlparam.Add(paraPlanSchemeDetailId);
            }
            if (PlanSchemeId.HasValue)
            {
                strsql.Append(" AND [PlanSchemeId] = @PlanSchemeId ");
                SqlParameter paraPlanSchemeId = new SqlParameter("@PlanSchemeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanSchemeId.Value };
                listsqlparam.Add(paraPlanSchemeId);
            }
            // Null skips this filter. Any other value, including an empty string, is used as a
            // LIKE pattern with no wildcards added, so callers must include % themselves for
            // partial matches.
            if (Name != null)
            {
                strsql.Append(" AND [Name] like @Name ");
                SqlParameter paraName = new SqlParameter("@Name", SqlDbType.NVarChar, 128) { SqlValue = Name };
                listsqlparam.Add(paraName);
            }
            if (ApplyUnitId != null)
            {
                strsql.Append(" AND [ApplyUnitId] like @ApplyUnitId ");
                SqlParameter paraApplyUnitId = new SqlParameter("@ApplyUnitId", SqlDbType.VarChar, 32) { SqlValue = ApplyUnitId };
                listsqlparam.Add(paraApplyUnitId);
            }
            if (ImpleUnitId != null)
            {
                strsql.Append(" AND [ImpleUnitId] like @ImpleUnitId ");
                SqlParameter paraImpleUnitId = new SqlParameter("@ImpleUnitId", SqlDbType.VarChar, 32) { SqlValue = ImpleUnitId };
                listsqlparam.Add(paraImpleUnitId);
            }
            if (FileId.HasValue)
            {
                strsql.Append(" AND [FileId] = @FileId ");
                SqlParameter paraFileId = new SqlParameter("@FileId", SqlDbType.UniqueIdentifier, 16) { SqlValue = FileId.Value };
                listsqlparam.Add(paraFileId);
            }
            if (Remark != null)
            {
                strsql.Append(" AND [Remark] like @Remark ");
                SqlParameter paraRemark = new SqlParameter("@Remark", SqlDbType.NVarChar, 1024) { SqlValue = Remark };
                listsqlparam.Add(paraRemark);
            }
            if (Creator != null)
            {
                strsql.Append(" AND [Creator] like @Creator ");
                SqlParameter paraCreator = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                listsqlparam.Add(paraCreator);
            }
            // Date filters use equality, so they match only rows whose stored DateTime equals the
            // given value exactly.
            if (AddTime.HasValue)
            {
                strsql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter paraAddTime = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                listsqlparam.Add(paraAddTime);
            }
            // DelSign is not filtered by default, so deleted-flagged rows are returned unless the
            // caller passes a value such as 0.
            if (DelSign.HasValue)
            {
                strsql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter paraDelSign = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                listsqlparam.Add(paraDelSign);
            }
            if (UpdateTime.HasValue)
            {
                strsql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter paraUpdateTime = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                listsqlparam.Add(paraUpdateTime);
            }
            if (UpdatePerson != null)
            {
                strsql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter paraUpdatePerson = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                listsqlparam.Add(paraUpdatePerson);
            }

            SqlParameter[] parameters = listsqlparam.ToArray();
            // DoPageInfo receives the builder, the parameters and pageInfo, and returns the SQL
            // that is actually executed. The same parameter array is reused below, so its names
            // must match the placeholders in that SQL.
            string rowSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strsql, parameters, pageInfo);

            //查询数据
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(rowSql, parameters);
            // Converts the DataTable rows into a list of T, which must be the detail model or a
            // subclass with a parameterless constructor.
            return PlanSchemeDetailModel.DataTableToList<T>(dt);
        }


       /// <summary>
       /// 获取详细方案总数
       /// </summary>
       /// <param name="customerToken"></param>
       /// <param name="gPlanSchemeID"></param>
       /// <returns></returns>
        public int GetPlanSchemeDetailSumNum(string customerToken, Guid gPlanSchemeID)
        {
            // Counts only details of the given scheme whose DelSign is 0, so rows flagged as
            // deleted are excluded.
            string sql = @"select count(1) from tdTraMS_PlanSchemeDetail where PlanSchemeId=@PlanSchemeID and DelSign=0 ";
            SqlParameter[] sqlParam = new SqlParameter[]
                        {
                             new SqlParameter("@PlanSchemeID",SqlDbType.UniqueIdentifier,36),
                        };
            sqlParam[0].Value = gPlanSchemeID;
            // COUNT returns an int, which makes the direct cast from the scalar result valid.
            return (int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar(sql, sqlParam);
        }


        /// <summary>
        /// 年计划方案统计查询详细方案列表
        /// </summary>
        /// <param name="customerToken">customerToken</param>
        /// <param name="CompanyID">单位ID</param>
        /// <param name="YearInfo">年度</param>
        /// <param name="CompanyType">部门类型</param>
        /// <param name="LevelPlan">计划类别 --维修等级：dict_DictItemID开头的</param>
        /// <param name="sSrchText">方案关键词</param>
        /// <param name="pageInfo">pageInfo</param>
        /// <returns></returns>
        public DataTable GetPsStatisticList(string customerToken, string CompanyID, int YearInfo, string CompanyType, string LevelPlan, string sSrchText, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paramList = new List<SqlParameter>();
            // The WHERE clause requires ps.DelSign = 0, so only details whose parent scheme row
            // exists and is not flagged as deleted are returned, despite the left join.
            // Unqualified columns such as YearInfo, Name, MoudleCode and LevelPlan are resolved by
            // SQL Server to whichever joined table has them.
            strSql.Append(@"select psd.*,ps.LevelPlanId,ps.LevelPlan,ps.MoudleCode,ps.YearInfo,ps.AuditState from tdTraMS_PlanSchemeDetail psd
                            left join tdTraMS_PlanScheme ps
                            on psd.PlanSchemeId = ps.PlanSchemeId
                            where psd.DelSign = 0 and ps.DelSign = 0 and YearInfo=@YearInfo ");
            // The year filter is always applied, so results are limited to schemes of a single
            // YearInfo.
            SqlParameter paraYearInfo = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
            paraYearInfo.Value = YearInfo;
            paramList.Add(paraYearInfo);
            if (!string.IsNullOrEmpty(sSrchText))
            {
                strSql.Append(" and (Name like '%'+@SrchText+'%') ");
                SqlParameter paraSrchText = new SqlParameter("@SrchText", SqlDbType.NVarChar, 128);
                paraSrchText.Value = sSrchText;
                paramList.Add(paraSrchText);
            }
            if (!string.IsNullOrWhiteSpace(CompanyID))
            {
                // Matches a unit by its exact ID or by the ID followed by a colon. For example,
                // CompanyID "A1" matches "A1" and "A1:B2" but not "A10".
                strSql.Append(" AND ([ApplyUnitId] like @CompanyID or [ApplyUnitId] like @CompanyIDExact )");
                SqlParameter paraCompanyID = new SqlParameter("@CompanyID", SqlDbType.VarChar, 128);
                paraCompanyID.Value = CompanyID + ":%";
                paramList.Add(paraCompanyID);
                SqlParameter paraCompanyIDExact = new SqlParameter("@CompanyIDExact", SqlDbType.VarChar, 128);
                paraCompanyIDExact.Value = CompanyID;
                paramList.Add(paraCompanyIDExact);
            }
            // "-1" means no module filter. Any other value is compared with LIKE as given, with no
            // wildcards added.
            if (CompanyType != "-1")
            {
                strSql.Append(" AND [MoudleCode] like @CompanyType ");
                SqlParameter paraCompanyType = new SqlParameter("@CompanyType", SqlDbType.VarChar, 32);
                paraCompanyType.Value = CompanyType;
                paramList.Add(paraCompanyType);
            }
            // Null or whitespace skips the plan level filter. Otherwise the value is used as a
            // LIKE pattern, as is.
            if (!string.IsNullOrWhiteSpace(LevelPlan))
            {
                strSql.Append(" AND [LevelPlan] like @LevelPlan ");
                SqlParameter paraLevelPlan = new SqlParameter("@LevelPlan", SqlDbType.VarChar, 32);
                paraLevelPlan.Value = LevelPlan;
                paramList.Add(paraLevelPlan);
            }


            SqlParameter[] parameters = paramList.ToArray();
            // The raw DataTable is returned so callers can read the joined scheme columns, which
            // are not part of the detail model.
            string rowSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);

            //查询数据
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(rowSql, parameters);

        }
    }
}
