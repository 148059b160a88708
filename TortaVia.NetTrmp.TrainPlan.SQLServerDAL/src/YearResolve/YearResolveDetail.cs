/*
 * Stores and queries rows of the tdTraMS_YearResolveDetail table in SQL Server, plus a few joined
 * reports over the year resolve, plan detail, plan clear and training program tables. Insert and
 * update share one pair of static SQL strings filled by GetModelPara. SaveAutomaticDecom also
 * reuses them to batch parent YearResolve rows and detail rows into one call. Every method takes a
 * customerToken and asks DBConnection.GetSqlHelper for the helper that runs the statement, so no
 * connection state is kept between calls. Deletion only sets DelSign to 1, and the reports count
 * or list rows whose DelSign is 0.
 */
using TortaVia.NetTrmp.TrainPlan.IDAL.YearResolve;
using System;
using System.Collections.Generic;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.YearResolve;
using System.Data.SqlClient;
using System.Data;
using TortaVia.Utility.DataBase;
using System.Runtime.CompilerServices;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.YearResolve
{
    /// <summary>
    /// Holds no instance fields; the methods share only the two static read-only SQL strings and
    /// the static GetModelPara.
    /// </summary>
    public class YearResolveDetail : IYearResolveDetail
    {
        public YearResolveDetail()
        {
        }
        #region 对象实体绑定数据库

        /// <summary>
        /// The column list and the placeholder list must stay in the same order and count (22
        /// each), and every placeholder name must match a parameter built by GetModelPara.
        /// SaveAutomaticDecom uses this same string for every detail row it queues.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_YearResolveDetail](" +
                "[ResolveDetailId],[PlanResolveId],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[AuditState],[TrainObject],[StartDate],[EndDate],[ClassManagerId],[TrainTarger],[HostUnitId],[TrainName],[ApplyId],[AppyTel],[PeriodNum],[ViewFormId],[EditFormId],[ExtendData],PlanNumber)" +
            " values " +
                "(@ResolveDetailId,@PlanResolveId,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@AuditState,@TrainObject,@StartDate,@EndDate,@ClassManagerId,@TrainTarger,@HostUnitId,@TrainName,@ApplyId,@AppyTel,@PeriodNum,@ViewFormId,@EditFormId,@ExtendData,@PlanNumber)";


        public static readonly string updatesql = "update [tdTraMS_YearResolveDetail] set [PlanResolveId]=@PlanResolveId,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[AuditState]=@AuditState,[TrainObject]=@TrainObject,[StartDate]=@StartDate,[EndDate]=@EndDate,[ClassManagerId]=@ClassManagerId,[TrainTarger]=@TrainTarger,[HostUnitId]=@HostUnitId,[TrainName]=@TrainName,[ApplyId]=@ApplyId,[AppyTel]=@AppyTel,[PeriodNum]=@PeriodNum,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,PlanNumber=@PlanNumber where [ResolveDetailId]=@ResolveDetailId";


        /// <summary>
        /// Builds the 22 parameters shared by insertsql and updatesql. UpdateTime, UpdatePerson,
        /// AuditState, StartDate, EndDate, PeriodNum, ExtendData and the string fields map null to DBNull.
        /// AddTime, DelSign, ViewFormId and EditFormId are passed as they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail model)
        {

            // Update reuses this array, so @ResolveDetailId serves both as the inserted key and as
            // the where clause of updatesql. SqlClient binds parameters by name, so the array
            // order need not follow the column order.
            SqlParameter[] _paras = new SqlParameter[]{
					new SqlParameter("@ResolveDetailId",SqlDbType.UniqueIdentifier,16){SqlValue= model.ResolveDetailId } ,           
                    new SqlParameter("@PlanResolveId",SqlDbType.UniqueIdentifier,16){SqlValue= model.PlanResolveId},            
                    new SqlParameter("@Creator",SqlDbType.VarChar,32){SqlValue= model.Creator},            
                    new SqlParameter("@AddTime",SqlDbType.DateTime){SqlValue = model.AddTime },            
                    new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue=model.UpdateTime ?? (object)DBNull.Value},            
                    new SqlParameter("@UpdatePerson",SqlDbType.VarChar,32){SqlValue= model.UpdatePerson?? (object)DBNull.Value},            
                    new SqlParameter("@DelSign",SqlDbType.Int,4){SqlValue = model.DelSign},            
                    new SqlParameter("@AuditState",SqlDbType.Int,4){SqlValue=model.AuditState ?? (object)DBNull.Value},            
                    new SqlParameter("@TrainObject",SqlDbType.NVarChar,128){SqlValue= model.TrainObject?? (object)DBNull.Value},            
                    new SqlParameter("@StartDate",SqlDbType.DateTime){SqlValue=model.StartDate ?? (object)DBNull.Value},            
                    new SqlParameter("@EndDate",SqlDbType.DateTime){SqlValue=model.EndDate ?? (object)DBNull.Value},            
                    new SqlParameter("@ClassManagerId",SqlDbType.VarChar,32){SqlValue= model.ClassManagerId?? (object)DBNull.Value},            
                    new SqlParameter("@TrainTarger",SqlDbType.NVarChar,128){SqlValue= model.TrainTarger?? (object)DBNull.Value},            
                    new SqlParameter("@HostUnitId",SqlDbType.NVarChar,64){SqlValue= model.HostUnitId?? (object)DBNull.Value},            
                    new SqlParameter("@TrainName",SqlDbType.NVarChar,128){SqlValue= model.TrainName?? (object)DBNull.Value},            
                    new SqlParameter("@ApplyId",SqlDbType.VarChar,32){SqlValue= model.ApplyId?? (object)DBNull.Value},            
                    new SqlParameter("@AppyTel",SqlDbType.VarChar,32){SqlValue= model.AppyTel?? (object)DBNull.Value},            
                    new SqlParameter("@PeriodNum",SqlDbType.Int,4){SqlValue=model.PeriodNum ?? (object)DBNull.Value},            
                    new SqlParameter("@ViewFormId",SqlDbType.UniqueIdentifier, 16) { SqlValue = model.ViewFormId},                  
                    new SqlParameter("@EditFormId",SqlDbType.UniqueIdentifier, 16) { SqlValue = model.EditFormId},                  
                    new SqlParameter("@ExtendData",SqlDbType.Xml, -1) { SqlValue = model.ExtendData ?? (object)DBNull.Value}, 
                new SqlParameter("@PlanNumber",SqlDbType.VarChar,32){SqlValue= model.PlanNumber?? (object)DBNull.Value}            
};

            // A fresh array is built on each call, which matters because a SqlParameter already
            // held by one command's parameter collection cannot be added to another.
            return _paras;
        }



        #endregion





        #region  method

        #region  Exists

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="ResolveDetailId"></param>
        /// <returns></returns>
        public bool Exists(string customerToken, Guid ResolveDetailId, Guid? PlanResolveId)
        {
            // Counts rows with the given key, narrowed to the parent PlanResolveId when one is
            // supplied. A row that exists under a different PlanResolveId then counts as absent.
            // DelSign is not checked, so soft-deleted rows still count.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_YearResolveDetail]");
            strSql.Append(" where  [ResolveDetailId]=@ResolveDetailId ");
            List<SqlParameter> listPars = new List<SqlParameter>()
            {
                new SqlParameter("@ResolveDetailId",SqlDbType.UniqueIdentifier,16){Value= ResolveDetailId } ,
            };
            if (PlanResolveId.HasValue)
            {
                strSql.Append(" AND [PlanResolveId] = @PlanResolveId ");
                listPars.Add(new SqlParameter("@PlanResolveId", SqlDbType.UniqueIdentifier, 16) { Value = PlanResolveId.Value });
            }
            // The count query and its parameters go to SqlHelper_Extend.Exists, which produces the
            // bool result.
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), listPars.ToArray());
        }





        #endregion Exists

        #region  Add

        /// <summary>
        /// 增加一条记录
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail model)
        {
            // The affected-row count from ExecuteNonQuery becomes the result: one stored row gives
            // true. A duplicate key or other database error is not caught here and reaches the
            // caller.
            return 0 < DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model));
        }


        #endregion Add

        #region  Update

        /// <summary>
        /// 更新一条记录
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail model)
        {
            // Returns false when no row has model.ResolveDetailId, because zero rows are affected;
            // nothing is inserted in that case.
            return 0 < DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model));
        }


        #endregion Update

        #region  Delete

        /// <summary>
        /// 删除记录（标记删除）
        /// </summary>
        public bool Delete(string customerToken, Guid? ResolveDetailId, Guid? PlanResolveId)
        {
            StringBuilder strSql = new StringBuilder();
            // The leading "1=1" lets each optional filter be appended with AND. With both ids
            // null, no filter is added and every row in the table gets DelSign=1. With only
            // PlanResolveId set, all details of that parent are marked.
            strSql.Append("update  [tdTraMS_YearResolveDetail]  set DelSign=1  where 1=1");

            List<SqlParameter> listPars = new List<SqlParameter>();

            if (ResolveDetailId.HasValue)
            {
                strSql.Append(" and  [ResolveDetailId]=@ResolveDetailId ");
                listPars.Add(new SqlParameter("@ResolveDetailId", SqlDbType.UniqueIdentifier, 16) { Value = ResolveDetailId });
            }

            if (PlanResolveId.HasValue)
            {
                strSql.Append(" AND [PlanResolveId] = @PlanResolveId ");
                listPars.Add(new SqlParameter("@PlanResolveId", SqlDbType.UniqueIdentifier, 16) { Value = PlanResolveId.Value });
            }

            // True when at least one row matched; a row that already has DelSign=1 is updated
            // again and still counts.
            return 0 < DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), listPars.ToArray());
        }





        #endregion Delete

        #region  Search

        /// <summary>
        /// 得到对象实体列表
        /// </summary>
        public List<T> Search<T>(string customerToken,
            Guid? ResolveDetailId,
            Guid? PlanResolveId,
            String Creator,
            DateTime? AddTime,
            DateTime? UpdateTime,
            String UpdatePerson,
            Int32? DelSign,
            String ChanrgerId,
            Int32? AuditState,
            String TrainObject,
            DateTime? StartDate,
            DateTime? EndDate,
            String ClassManagerId,
            String TrainTarger,
            String HostUnitId,
            String TrainName,
            String ApplyId,
            String AppyTel,
            Int32? PeriodNum,
            Guid? ViewFormId,
            Guid? EditFormId,
            String ExtendData,
            PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail, new()
        {

            // Builds the WHERE clause from only the filters that are supplied. Nullable values are
            // skipped when they have no value, and strings are skipped when null.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listPars = new List<SqlParameter>();

            strSql.Append("select * FROM tdTraMS_YearResolveDetail where 1=1 ");

            if (ResolveDetailId.HasValue)
            {
                strSql.Append(" AND [ResolveDetailId] = @ResolveDetailId ");
                SqlParameter par = new SqlParameter("@ResolveDetailId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ResolveDetailId.Value };
                listPars.Add(par);
            }

            if (PlanResolveId.HasValue)
            {
                strSql.Append(" AND [PlanResolveId] = @PlanResolveId ");
                SqlParameter par = new SqlParameter("@PlanResolveId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanResolveId.Value };
                listPars.Add(par);
            }

            // String filters use LIKE with the value exactly as given, so the caller must include
            // % or _ for partial matches. An empty string matches only empty column values.
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter par = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                listPars.Add(par);
            }

            // DateTime filters compare for equality at the stored precision, so a date-only value
            // such as midnight matches only rows stored at exactly midnight.
            if (AddTime.HasValue)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter par = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                listPars.Add(par);
            }

            if (UpdateTime.HasValue)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter par = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                listPars.Add(par);
            }

            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter par = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                listPars.Add(par);
            }

            // DelSign is optional here, so passing null also returns soft-deleted rows; pass 0 to
            // list live rows only.
            if (DelSign.HasValue)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter par = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                listPars.Add(par);
            }

            if (AuditState.HasValue)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter par = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState.Value };
                listPars.Add(par);
            }

            if (TrainObject != null)
            {
                strSql.Append(" AND [TrainObject] like @TrainObject ");
                SqlParameter par = new SqlParameter("@TrainObject", SqlDbType.NVarChar, 128) { SqlValue = TrainObject };
                listPars.Add(par);
            }

            if (StartDate.HasValue)
            {
                strSql.Append(" AND [StartDate] = @StartDate ");
                SqlParameter par = new SqlParameter("@StartDate", SqlDbType.DateTime) { SqlValue = StartDate.Value };
                listPars.Add(par);
            }

            if (EndDate.HasValue)
            {
                strSql.Append(" AND [EndDate] = @EndDate ");
                SqlParameter par = new SqlParameter("@EndDate", SqlDbType.DateTime) { SqlValue = EndDate.Value };
                listPars.Add(par);
            }

            if (ClassManagerId != null)
            {
                strSql.Append(" AND [ClassManagerId] like @ClassManagerId ");
                SqlParameter par = new SqlParameter("@ClassManagerId", SqlDbType.VarChar, 32) { SqlValue = ClassManagerId };
                listPars.Add(par);
            }

            if (TrainTarger != null)
            {
                strSql.Append(" AND [TrainTarger] like @TrainTarger ");
                SqlParameter par = new SqlParameter("@TrainTarger", SqlDbType.NVarChar, 128) { SqlValue = TrainTarger };
                listPars.Add(par);
            }

            if (HostUnitId != null)
            {
                strSql.Append(" AND [HostUnitId] like @HostUnitId ");
                SqlParameter par = new SqlParameter("@HostUnitId", SqlDbType.NVarChar, 64) { SqlValue = HostUnitId };
                listPars.Add(par);
            }

            if (TrainName != null)
            {
                strSql.Append(" AND [TrainName] like @TrainName ");
                SqlParameter par = new SqlParameter("@TrainName", SqlDbType.NVarChar, 128) { SqlValue = TrainName };
                listPars.Add(par);
            }

            if (ApplyId != null)
            {
                strSql.Append(" AND [ApplyId] like @ApplyId ");
                SqlParameter par = new SqlParameter("@ApplyId", SqlDbType.VarChar, 32) { SqlValue = ApplyId };
                listPars.Add(par);
            }

            if (AppyTel != null)
            {
                strSql.Append(" AND [AppyTel] like @AppyTel ");
                SqlParameter par = new SqlParameter("@AppyTel", SqlDbType.VarChar, 32) { SqlValue = AppyTel };
                listPars.Add(par);
            }

            if (PeriodNum.HasValue)
            {
                strSql.Append(" AND [PeriodNum] = @PeriodNum ");
                SqlParameter par = new SqlParameter("@PeriodNum", SqlDbType.Int, 4) { SqlValue = PeriodNum.Value };
                listPars.Add(par);
            }

            if (ViewFormId.HasValue)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter par = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ViewFormId.Value };
                listPars.Add(par);
            }

            if (EditFormId.HasValue)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter par = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = EditFormId.Value };
                listPars.Add(par);
            }

            // Unlike the other strings, a whitespace-only ExtendData is ignored. Both sides are
            // cast to NVARCHAR(MAX) because SQL Server cannot compare xml values with =, so the
            // match is on the serialized text.
            if (!string.IsNullOrWhiteSpace(ExtendData))
            {
                strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                SqlParameter par = new SqlParameter("@ExtendData", SqlDbType.Xml, -1) { SqlValue = ExtendData };
                listPars.Add(par);
            }

            var _listPars = listPars.ToArray();
            // DoPageInfo receives the builder, the parameters and pageInfo. The text it returns,
            // not strSql itself, is what gets executed, and the same parameter array goes with it.
            var _commandText = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, _listPars, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(_commandText, _listPars);
            // Rows are converted to T by the model's DataTableToList; the generic constraint
            // requires T to derive from the model and have a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail.DataTableToList<T>(dt);
        }
        #endregion  Search

        #region 自定义

        /// <summary>
        /// 年计划详情的分解计划数量查询
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="PlanDetailId"></param>
        /// <returns></returns>
        public int GetResolvePlanCount(string customerToken, Guid PlanDetailId)
        {
            // Counts live detail rows whose parent resolve row has the given PlanDetailId.
            // Although the join is LEFT, the filter on resolve.PlanDetailId drops details without
            // a parent, so it acts like an inner join. Parent rows are not checked for DelSign.
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT COUNT(*) FROM tdTraMS_YearResolveDetail " +
                " as detail left join tdTraMS_YearResolve as resolve on detail.PlanResolveId = resolve.PlanResolveId where detail.DelSign = 0");

            strSql.Append(" and  resolve.[PlanDetailId]=@PlanDetailId ");
            SqlParameter[] par = new SqlParameter[] { new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier, 32) };
            par[0].Value = PlanDetailId;
            // COUNT(*) yields an int scalar, so the unboxing cast holds; with no match the result
            // is 0.
            return (int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar(strSql.ToString(), par);
        }


        /// <summary>
        /// 通过年计划详情表关联年计划详情表统计资源计划数量
        /// </summary>
        /// <param name="customerToken"></param>
        /// <returns></returns>
        public DataTable GetGroupResolvePlan(string customerToken)
        {
            StringBuilder strSql = new StringBuilder();
            // Groups live detail rows by the parent's PlanDetailId. Details whose PlanResolveId
            // has no parent row fall into a single group with a null PlanDetailId. Plan details
            // with no resolve rows do not appear at all, rather than showing a count of 0.
            strSql.Append(@"SELECT COUNT(ResolveDetailId) AS ResolveCount,resolve.PlanDetailId FROM tdTraMS_YearResolveDetail 
as detail left join tdTraMS_YearResolve
as resolve on detail.PlanResolveId = resolve.PlanResolveId where detail.DelSign = 0 
group by resolve.PlanDetailId");
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), null);
        }

        /// <summary>
        /// 训练项目、训练资源查询
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="DetailId"></param>
        /// <returns></returns>
        public DataTable GetResolveInfo(string customerToken, Guid? DetailId)
        {

            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listPars = new List<SqlParameter>();
            // Returns the id and PeriodNum of live details, leaving out any whose plan detail
            // appears in tdTraMS_PlanClear with AuditState 1.
            strSql.Append(@"select  detail.ResolveDetailId,detail.PeriodNum   
                 from tdTraMS_YearResolveDetail detail 
                 left join tdTraMS_YearResolve resolve on detail.PlanResolveId=resolve.PlanResolveId where detail.DelSign=0 and resolve.PlanDetailId not in
                (
                    select PlanDetailId from  tdTraMS_PlanClear where AuditState=1
                ) ");

            // With DetailId null, rows for every plan detail not excluded above are returned.
            if (DetailId.HasValue)
            {
                strSql.Append(" AND resolve.PlanDetailId = @DetailId ");
                SqlParameter par = new SqlParameter("@DetailId", SqlDbType.UniqueIdentifier, 16) { SqlValue = DetailId.Value };
                listPars.Add(par);
            }
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), listPars.ToArray());
        }

        /// <summary>
        /// 年计划查询添加安排的专业
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="professionalName"></param>
        /// <returns></returns>
        public DataTable GetListByCardType(string customerToken, string professionalName)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listPars = new List<SqlParameter>();
            // This query reads tdTraMS_PlanDetail rather than the resolve detail table. The xml
            // value() calls take the first and second TeacherSource elements under root in
            // ExtendData as TeacherSourceA and TeacherSourceB, and a missing element gives null.
            // Rows must be live, have PlanLife 0 and a non-null ClassCode.
            strSql.Append(" select *,ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ') as TeacherSourceA,ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ') as TeacherSourceB " +
                " FROM tdTraMS_PlanDetail where DelSign = 0 and PlanLife = 0 and ClassCode is not null ");
            // A null or empty professionalName lists all such rows. Otherwise Remark must contain
            // the text, e.g. "abc" matches "x abc y". The % signs are added in SQL, so the caller
            // passes plain text.
            if (!string.IsNullOrEmpty(professionalName))
            {
                strSql.Append(@" AND [Remark] like '%'+@remark+'%' ");

                SqlParameter par = new SqlParameter("@remark", SqlDbType.NVarChar, 128) { SqlValue = professionalName };
                listPars.Add(par);
            }

            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), listPars.ToArray());
        }
        /// <summary>
        /// 保存自动分解的训练计划/训练项目
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="Listresolves"></param>
        /// <param name="ListresolveDetails"></param>
        /// <returns></returns>
        public bool SaveAutomaticDecom(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve> Listresolves, List<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail> ListresolveDetails)
        {
            // Each SQL string is paired with its parameter array by index, so listsql and listPars
            // must always grow together.
            List<String> listsql = new List<string>() ;
            List<SqlParameter[]> listPars = new List<SqlParameter[]>() ;

            // All YearResolve inserts are queued before any detail insert, so a detail's
            // PlanResolveId can refer to a parent row added earlier in the same batch.
            foreach (var item in Listresolves)
            {
                listsql.Add(TortaVia.NetTrmp.TrainPlan.SQLServerDAL.YearResolve.YearResolve.insertsql);
                listPars.Add(TortaVia.NetTrmp.TrainPlan.SQLServerDAL.YearResolve.YearResolve.GetModelPara(item));
            }

            foreach (var item in ListresolveDetails)
            {
                listsql.Add(insertsql);
                listPars.Add(GetModelPara(item));
            }

            // Both lists go to SqlHelper_Extend.ExeMulitSqlWithTrans in one call, and its bool
            // becomes the result. With two empty input lists it is still called, with no
            // statements.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), listsql, listPars, false);
            
        }

        /// <summary>
        /// 年计划详情已经生成培训计划数量
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="arrId"></param>
        /// <returns></returns>
        public int GetPlanDetailIdCountTerm(string customerToken, Guid[] arrId)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listPars = new List<SqlParameter>();
            // Counts live detail rows whose parent resolve and plan detail rows are also live. The
            // left join to tdTraMS_TrainingProgram can multiply rows. A detail with no program
            // counts once, and one with two live programs counts twice. One whose only program is
            // deleted is not counted, because ISNULL then yields 1.
            strSql.Append(@" select  COUNT(yearResolveDetail.ResolveDetailId)    
                        from tdTraMS_YearResolveDetail as yearResolveDetail 
    left join tdTraMS_YearResolve as yearResolve on yearResolveDetail.PlanResolveId = yearResolve.PlanResolveId
    left join tdTraMS_PlanDetail as planDetail on yearResolve.PlanDetailId = planDetail.PlanDetailId
    left join tdTraMS_Plan as plans on plans.PlanId = planDetail.PlanId
    left join tdTraMS_TrainingProgram as trainingProgram on trainingProgram.ResolveDetailId = yearResolveDetail.ResolveDetailId
  
where yearResolveDetail.DelSign = 0
and ISNULL(trainingProgram.DelSign, 0) = 0  AND yearResolveDetail.DelSign = 0  and yearResolve.DelSign=0 and planDetail.DelSign=0 ");
            if (!string.IsNullOrEmpty(arrId.ToString()))
            {
                // SqlHelper_Extend.GetSqlInValues turns the id array into the IN text, which is
                // pasted into the SQL rather than sent as parameters. That is why listPars stays
                // empty.
                strSql.Append(" AND yearResolve.PlanDetailId in (" + SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), arrId) + " )");
            }
            var par = listPars.ToArray();
            var resultSalary = DBConnection.GetSqlHelper(customerToken).ExecuteScalar(strSql.ToString(), par);
            // The scalar is turned into a string. An empty string gives 0; otherwise the boxed
            // value is unboxed as int.
            if (string.IsNullOrEmpty(resultSalary.ToString()))
                return 0;
            return (int)resultSalary;
        }

        #endregion

        #endregion
    }
}
