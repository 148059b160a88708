/*
 * Business-layer access to monthly plan detail records, reached through static methods. Basic
 * reads and writes go through one shared data-access object. Higher-level methods combine Search
 * with other modules (change records, implementation, publishing, costs and summary nodes) to
 * check a plan before audit, copy it, trace its progress and compute statistics. Copies are linked
 * to their source through SrcID, which CopyDetail sets and which GetModelBySrcID and GetTrackInfo
 * follow. GetModelByCache and DeleteCache build the same in-process cache key, so a cached record
 * stays in use until that key is removed.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
    /// <summary>
    /// 月度计划信息表
    /// </summary>
    public class Detail : TortaVia.NetTrmp.Audit.IDAL.Auditable
    {

        /// <summary>
        /// Created once through the factory when the class is first used, and shared by every
        /// static method here that needs the database.
        /// </summary>
        private static readonly TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth.IDetail dal = DALFactory.DataAccess.CreatDalInstace<TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth.IDetail>();


        #region 说明

        /* 
            主键表名：月度计划信息表
            主键说明：PlanMonthDetailId
         *  有无ID：PlanMonthDetailId
         * ClassName :Detail
         */
        #endregion
       
        /// <summary>
        /// 获取指定月度计划下的计划总数
        /// </summary>
        /// <param name="gPlanMonthID">月度计划ID</param>
        /// <returns>计划总数</returns>
        public static int GetPlanmonthSumNum(string customerToken, Guid gPlanMonthID)
        {
            // Counts on the data-access side. GetPlanmonthDetailSumNum below counts instead by
            // loading the rows with DelSign 0, so the two results can differ.
            return dal.GetPlanmonthDetailSumNum(customerToken, gPlanMonthID);
        }

        #region 基础操作
        /// <summary>
        /// 检查 月度计划信息表 表中以下ID是否已经存在对应记录
        /// </summary>
        /// <returns>true表存在，不存在false</returns>
        public static bool Exists(string customerToken,
        Guid PlanMonthDetailId,
        Guid? PlanMonthId = null,
        int? YearInfo = null,
        int? MonthInfo = null,
        int? AuditState = null,
        string PlanChargerID = null,
        string ImpChargerID = null,
        Guid? SrcID = null)
        {
            // Forwards every filter unchanged. Only PlanMonthDetailId is required; each other
            // argument left null is passed on as null.
            return dal.Exists(customerToken, PlanMonthDetailId, PlanMonthId, YearInfo, MonthInfo, AuditState, PlanChargerID, ImpChargerID, SrcID);
        }

        /// <summary>
        /// 表[月度计划信息表]的添加操作
        /// 除了所有的类型为TEXT以及IMAGE的列，因为MSDE明确规定类型为TEXT与IMAGE的列不能在此处赋值。
        /// </summary>
        public static bool Add(string customerToken, Model.PlanMonth.Detail model, OperationRecord operation = null)
        {
            // Returns the data-access result directly. The optional operation record is passed
            // through with the model.
            return dal.Add(customerToken, model, operation);
        }

        /// <summary>
        /// 表[月度计划信息表]的修改操作
        /// 除了所有的类型为TEXT以及IMAGE的列，因为MSDE明确规定类型为TEXT与IMAGE的列不能在此处赋值。
        /// </summary>
        public static bool Update(string customerToken, Model.PlanMonth.Detail model, OperationRecord operation = null)
        {
            // Nothing here removes the GetModelByCache entry for this record. Only
            // UpdatePlanMonthDetailPlanLife below clears that cache before writing.
            return dal.Update(customerToken, model, operation);
        }
        /// <summary>
        /// 表[月度计划信息表]的删除操作 - 包含主键，供特殊的业务需求使用，请用软删除DeleteState属性
        /// </summary>
        public static bool Delete(string customerToken,
        Guid PlanMonthDetailId,
        Guid? PlanMonthId = null,
        int? YearInfo = null,
        int? MonthInfo = null,
        int? AuditState = null,
        string PlanChargerID = null,
        string ImpChargerID = null,
        Guid? SrcID = null)
        {
            // A hard delete by key plus optional filters, forwarded as is.
            return dal.Delete(customerToken, PlanMonthDetailId, PlanMonthId, YearInfo, MonthInfo, AuditState, PlanChargerID, ImpChargerID, SrcID);
        }

        /// <summary>
        /// 获取一个[月度计划信息表]实体Model(按主键查询)
        /// </summary>
        public static Model.PlanMonth.Detail GetModel(string customerToken,
        Guid PlanMonthDetailId,
        Guid? PlanMonthId = null,
        int? YearInfo = null,
        int? MonthInfo = null,
        int? AuditState = null,
        string PlanChargerID = null,
        string ImpChargerID = null,
        Guid? SrcID = null)
        {
            Model.PlanMonth.Detail[] items;
            // Reuses the generic Search with the base model type. Filters not named here stay at
            // their defaults, and DelSign is not set, so rows marked deleted can also be returned.
            items = Search<Model.PlanMonth.Detail>(customerToken, PlanMonthDetailId: PlanMonthDetailId, PlanMonthId: PlanMonthId, YearInfo: YearInfo, MonthInfo: MonthInfo, AuditState: AuditState, PlanChargerID: PlanChargerID, ImpChargerID: ImpChargerID, SrcID: SrcID);
            // An empty result yields null. If several rows match, the first one returned by Search
            // is used.
            if (items.Length == 0)
                return null;
            else
                return items[0];
        }

        /// <summary>
        /// 获取一个[月度计划信息表]实体Model(按主键查询),来源于缓存
        /// </summary>
        public static Model.PlanMonth.Detail GetModelByCache(string customerToken,
        Guid PlanMonthDetailId,
        Guid? PlanMonthId = null,
        int? YearInfo = null,
        int? MonthInfo = null,
        int? AuditState = null,
        string PlanChargerID = null,
        string ImpChargerID = null,
        Guid? SrcID = null)
        {
            // The key holds only the token and the detail ID. For example, calls for the same ID
            // with different MonthInfo values share one entry once it is stored, and the other
            // filters take effect only on a cache miss.
            string cacheKey = string.Format("DetailModel-{0}-{1}",customerToken, PlanMonthDetailId);

            //1.查询本地缓存
            Model.PlanMonth.Detail objModel = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as Model.PlanMonth.Detail;
            // A miss, or a cached object of another type, falls back to GetModel. The `as` cast
            // yields null in both cases.
            if (objModel == null)
            {
                //2.查询数据库
                objModel = GetModel(customerToken,
                PlanMonthDetailId,
                PlanMonthId,
                YearInfo,
                MonthInfo,
                AuditState,
                PlanChargerID,
                ImpChargerID,
                SrcID);
                // Only a found record is stored. A missing one is looked up again on every call.
                if (objModel != null)
                {
                    NetTrmpEnvironment.InProcessCache.Insert(
                        cacheKey, 
                        objModel);
                }
            }
            // Returns either the cached instance or the freshly loaded one. Callers changing it
            // may be changing the object held in the cache.
            return objModel;
        }

        /// <summary>
        /// 按照条件筛选符合要求的记录，约定分页、排序、总数
        /// </summary>
        /// <param name="PlanMonthDetailId">主键ID（默认null）</param>
        /// <param name="PlanMonthId">月度计划信息ID（默认null）</param>
        /// <param name="IsSearchPlanYearDetailId">PlanYearDetailId是否参与筛选（默认false）</param>
        /// <param name="PlanYearDetailId">年度计划详情Id null表示为页面临时创建的计划<= Guid.Empty表示未关联(默认null)</param>
        /// <param name="LevelPlanId">层级计划ID（默认null）</param>
        /// <param name="LevelPlan">年度层级计划（默认null）</param>
        /// <param name="CompanyType">所属单位类型（默认null）</param>
        /// <param name="YearInfo">年度（默认null）</param>
        /// <param name="MonthInfo">月度汇总（默认null）</param>
        /// <param name="AuditState">审核状态,新创建计划的审核状态为0，通过审核后变为1（默认null）</param>
        /// <param name="OrderNum">同一年度，同一层级中计划的顺序,创建时需要检查是否创建了相同的编号 一个人只能对应一个编号，已经创建的话，返</param>
        /// <param name="ClassCode">编码 由 年份+单位类型+OrderNum+[cast（PublishStatus as varchar（1）]+（PlanLife ）+ 36版中关联Major表的MajorBigCode字段组成，</param>
        /// <param name="HostUnitID">主办单位id（默认null）</param>
        /// <param name="AssistUnitID">协办单位id（默认null）</param>
        /// <param name="ImpleUnitID">实施单位id（默认null）</param>
        /// <param name="ClassName">计划名称（默认null）</param>
        /// <param name="Content">内容（默认null）</param>
        /// <param name="Trainee">培训对象（默认null）</param>
        /// <param name="Purpose">培训目的（默认null）</param>
        /// <param name="Place">培训地点（默认null）</param>
        /// <param name="CountTerm">期数（默认null）</param>
        /// <param name="CountClassHour">总课时（默认null）</param>
        /// <param name="MinCountTrainee">最低人数（默认null）</param>
        /// <param name="MaxCountTrainee">最高人数（默认null）</param>
        /// <param name="DateBegin">开课时间（默认null）</param>
        /// <param name="DateEnd">结课时间（默认null）</param>
        /// <param name="TrainType">培训类别（默认null）</param>
        /// <param name="TrainForm">培训方式（默认null）</param>
        /// <param name="TeachForm">教学方式（默认null）</param>
        /// <param name="EvaluationMode">考核方式（默认null）</param>
        /// <param name="MajorType">专业类别（默认null）</param>
        /// <param name="Assessment">评价方式（默认null）</param>
        /// <param name="PlanChargerID">计划负责人ID,业务受训负责人（默认null）</param>
        /// <param name="PlanChargerTime">负责时间（默认null）</param>
        /// <param name="PlanChargerPhone">计划负责人联系电话（默认null）</param>
        /// <param name="ImpChargerID">实施负责人ID,院教育处领导（默认null）</param>
        /// <param name="ImpAddDeadline">实施人员填报截止时间（默认null）</param>
        /// <param name="ExpenseTotal">费用总计（默认null）</param>
        /// <param name="Remark">备注（默认null）</param>
        /// <param name="SrcID">来源ID（计划修改，待删除的不能重复通过）（默认null）</param>
        /// <param name="Creator">创建者（默认null）</param>
        /// <param name="DelSign">是否删除 0：正常,1：删除（默认null）</param>
        /// <param name="AddTime">创建时间（默认null）</param>
        /// <param name="IsSearchUpdateTime">UpdateTime是否参与筛选（默认false）</param>
        /// <param name="UpdateTime">更新时间（默认null）</param>
        /// <param name="IsSearchUpdatePerson">UpdatePerson是否参与筛选（默认false）</param>
        /// <param name="UpdatePerson">更新人（默认null）</param>
        /// <param name="ViewFormId">详情表单模板ID（默认null）</param>
        /// <param name="EditFormId">编辑表单模板ID（默认null）</param>
        /// <param name="IsSearchExtendData">ExtendData是否参与筛选（默认false）</param>
        /// <param name="ExtendData">扩展数据,一般是表单数据（默认null）</param>
        /// <param name="SumPublishState">发布状态 ：0未发布，2 计划通过未发布成功，1 发布成功后修改，3汇总后发布成功修改 默认为0（默认null）</param>
        /// <param name="RecitifyState">整改状态 ：0未整改，9整改投票</param>
        /// <param name="PlanLife">计划发布次数 计划发布状态的修改次数，每次修改+1</param>
        /// <param name="PlanMonthDetailOriginId">源计划详情id，辅助标记相同计划相同id累计登记情况0或者null实施后自己的id</param>
        /// <param name="pageInfo">输入、输出参数 str_order_by格式如下：【字段】【asc/desc】，其中asc为升序,desc为降序 分页必填，不分页时为null</param>
        /// <returns>否存在这样的实体Model实例</returns>
        public static T[] Search<T>(string customerToken,
        Guid? PlanMonthDetailId = null,
        Guid? PlanMonthId = null,
        bool IsSearchPlanYearDetailId = false,
        Guid? PlanYearDetailId = null,
        Guid? LevelPlanId = null,
        string LevelPlan = null,
        string CompanyType = null,
        int? YearInfo = null,
        int? MonthInfo = null,
        int? AuditState = null,
        int? OrderNum = null,
        string ClassCode = null,
        string HostUnitID = null,
        string AssistUnitID = null,
        string ImpleUnitID = null,
        string ClassName = null,
        string Content = null,
        string Trainee = null,
        string Purpose = null,
        string Place = null,
        int? CountTerm = null,
        decimal? CountClassHour = null,
        int? MinCountTrainee = null,
        int? MaxCountTrainee = null,
        DateTime? DateBegin = null,
        DateTime? DateEnd = null,
        string TrainType = null,
        string TrainForm = null,
        string TeachForm = null,
        string EvaluationMode = null,
        string MajorType = null,
        int? Assessment = null,
        string PlanChargerID = null,
        DateTime? PlanChargerTime = null,
        string PlanChargerPhone = null,
        string ImpChargerID = null,
        DateTime? ImpAddDeadline = null,
        decimal? ExpenseTotal = null,
        string Remark = null,
        Guid? SrcID = null,
        string Creator = null,
        int? DelSign = null,
        DateTime? AddTime = null,
        bool IsSearchUpdateTime = false,
        DateTime? UpdateTime = null,
        bool IsSearchUpdatePerson = false,
        string UpdatePerson = null,
        Guid? ViewFormId = null,
        Guid? EditFormId = null,
        bool IsSearchExtendData = false,
        string ExtendData = null,
        int? SumPublishState = null,
        int? RecitifyState = null,
        int? PlanLife = null,
        Guid? PlanMonthDetailOriginId = null,
        TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null)
            where T : Model.PlanMonth.Detail, new()
        {
            // A straight pass-through of all filters and the paging object in declared order. The
            // data-access layer decides how each null value or IsSearch flag is applied. T must
            // derive from the base model and have a parameterless constructor so rows can be built
            // as PlanMonthDetailEx or DetailWithPublish.
            return dal.Search<T>(
                customerToken,
                PlanMonthDetailId,
                PlanMonthId,
                IsSearchPlanYearDetailId,
                PlanYearDetailId,
                LevelPlanId,
                LevelPlan,
                CompanyType,
                YearInfo,
                MonthInfo,
                AuditState,
                OrderNum,
                ClassCode,
                HostUnitID,
                AssistUnitID,
                ImpleUnitID,
                ClassName,
                Content,
                Trainee,
                Purpose,
                Place,
                CountTerm,
                CountClassHour,
                MinCountTrainee,
                MaxCountTrainee,
                DateBegin,
                DateEnd,
                TrainType,
                TrainForm,
                TeachForm,
                EvaluationMode,
                MajorType,
                Assessment,
                PlanChargerID,
                PlanChargerTime,
                PlanChargerPhone,
                ImpChargerID,
                ImpAddDeadline,
                ExpenseTotal,
                Remark,
                SrcID,
                Creator,
                DelSign,
                AddTime,
                IsSearchUpdateTime,
                UpdateTime,
                IsSearchUpdatePerson,
                UpdatePerson,
                ViewFormId,
                EditFormId,
                IsSearchExtendData,
                ExtendData,
                SumPublishState,
                RecitifyState,
                PlanLife,
                PlanMonthDetailOriginId,
                pageInfo);

        }

        /// <summary>
        /// 查询后返回
        /// </summary>
        public static DataTable GetList(string customerToken,
        string sSrchText,
        Guid? PlanMonthDetailId = null,
        Guid? PlanMonthId = null,
        bool IsSearchPlanYearDetailId = false,
        Guid? PlanYearDetailId = null,
        Guid? LevelPlanId = null,
        string LevelPlan = null,
        string CompanyType = null,
        int? YearInfo = null,
        int? MonthInfo = null,
        int? AuditState = null,
        int? OrderNum = null,
        string ClassCode = null,
        string HostUnitID = null,
        string AssistUnitID = null,
        string ImpleUnitID = null,
        string ClassName = null,
        string Content = null,
        string Trainee = null,
        string Purpose = null,
        string Place = null,
        int? CountTerm = null,
        decimal? CountClassHour = null,
        int? MinCountTrainee = null,
        int? MaxCountTrainee = null,
        DateTime? DateBegin = null,
        DateTime? DateEnd = null,
        string TrainType = null,
        string TrainForm = null,
        string TeachForm = null,
        string EvaluationMode = null,
        string MajorType = null,
        int? Assessment = null,
        string PlanChargerID = null,
        DateTime? PlanChargerTime = null,
        string PlanChargerPhone = null,
        string ImpChargerID = null,
        DateTime? ImpAddDeadline = null,
        decimal? ExpenseTotal = null,
        string Remark = null,
        Guid? SrcID = null,
        string Creator = null,
        int? DelSign = null,
        DateTime? AddTime = null,
        bool IsSearchUpdateTime = false,
        DateTime? UpdateTime = null,
        bool IsSearchUpdatePerson = false,
        string UpdatePerson = null,
        Guid? ViewFormId = null,
        Guid? EditFormId = null,
        bool IsSearchExtendData = false,
        string ExtendData = null,
        int? SumPublishState = null,
        int? RecitifyState = null,
        int? PlanLife = null,
        Guid? PlanMonthDetailOriginId = null,
        TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null)
        {
            // Same filters as Search plus the free-text sSrchText. The result stays a DataTable
            // rather than typed models.
            return dal.GetList(
                customerToken,
                sSrchText,
                PlanMonthDetailId,
                PlanMonthId,
                IsSearchPlanYearDetailId,
                PlanYearDetailId,
                LevelPlanId,
                LevelPlan,
                CompanyType,
                YearInfo,
                MonthInfo,
                AuditState,
                OrderNum,
                ClassCode,
                HostUnitID,
                AssistUnitID,
                ImpleUnitID,
                ClassName,
                Content,
                Trainee,
                Purpose,
                Place,
                CountTerm,
                CountClassHour,
                MinCountTrainee,
                MaxCountTrainee,
                DateBegin,
                DateEnd,
                TrainType,
                TrainForm,
                TeachForm,
                EvaluationMode,
                MajorType,
                Assessment,
                PlanChargerID,
                PlanChargerTime,
                PlanChargerPhone,
                ImpChargerID,
                ImpAddDeadline,
                ExpenseTotal,
                Remark,
                SrcID,
                Creator,
                DelSign,
                AddTime,
                IsSearchUpdateTime,
                UpdateTime,
                IsSearchUpdatePerson,
                UpdatePerson,
                ViewFormId,
                EditFormId,
                IsSearchExtendData,
                ExtendData,
                SumPublishState,
                RecitifyState,
                PlanLife,
                PlanMonthDetailOriginId,
                pageInfo);
        }
        #endregion

        /// <summary>
        /// 获取计划指定ID的月度计划下的计划数目
        /// </summary>
        /// <param name="gPlanmonthID">通过月度计划的ID来获取该月度计划下总共多少个月度计划安排</param>
        /// <returns></returns>
        public static int GetPlanmonthDetailSumNum(string customerToken, System.Guid gPlanmonthID)
        {
            // Counts undeleted details of one monthly plan by loading them all and taking the
            // array length.
            return Search<Model.PlanMonth.Detail>(customerToken: customerToken, PlanMonthId: gPlanmonthID, DelSign: 0).Length;
        }

        /// <summary>
        /// 按照时间段获取有效的计划
        /// </summary>
        /// <returns></returns>
        public static DataTable GetValidPlanByDate(string customerToken, DateTime Begin, DateTime End)
        {
            // The range test and the meaning of "valid" are left to the data-access layer.
            return dal.GetValidPlanByDate(customerToken, Begin, End);
        }
        
        /// <summary>
        /// 查找另一个月的计划
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="PMDID"></param>
        /// <param name="PMID">can be null</param>
        /// <param name="YearInfo">can be null</param>
        /// <param name="MonthInfo">can be null</param>
        /// <returns></returns>
        public static T GetModelEx<T>(string customerToken,
            Guid PMDID,
            Guid? PMID = null,
            int? YearInfo = null, 
            int? MonthInfo = null) where T : Model.PlanMonth.Detail, new ()
        {
            // Adds DelSign 0, so a detail marked deleted is never found here even when the ID
            // matches.
            var models = Detail.Search<T>(
                customerToken, 
                PlanMonthDetailId: PMDID,
                PlanMonthId: PMID,
                YearInfo: YearInfo,
                MonthInfo: MonthInfo,
            DelSign: 0);

            // default(T) is null for these reference types, so a missing or deleted detail yields
            // null.
            return models.Length > 0 ? models.First() : default(T);
            
        }
        
        /// <summary>
        /// 查找另一个月的计划
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="SrcID"></param>
        /// <param name="PMID">can be null</param>
        /// <returns></returns>
        public static T GetModelBySrcID<T>(string customerToken, 
            Guid SrcID,
            Guid? PMID = null) where T : Model.PlanMonth.Detail, new()
        {
            // Finds an undeleted detail whose SrcID is the given ID, which is how CopyDetail links
            // a copy to its source. PMID narrows the match to one monthly plan when given.
            var models = Detail.Search<T>(
                customerToken,
                PlanMonthId: PMID,
                SrcID: SrcID,
                DelSign: 0);

            // If several copies match, the first one in Search order is taken.
            return models.Length > 0 ? models.First() : default(T);
        }
        
        /// <summary>
        /// 获取发布相关信息
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="PMIDs"></param>
        /// <returns>Item1 PC Item2: Version Item3: IsTakeRestrict</returns>
        public static Tuple<Guid,int,int>[] GetPublishInfo(string customerToken, IEnumerable<Guid> PMIDs, string Company)
        {
            // An empty ID list returns an empty array before the company is checked and without
            // touching the database. A null list makes Any throw ArgumentNullException.
            if (!(PMIDs.Any())) return new Tuple<Guid, int, int>[] { };
            // Only runs for a non-empty list. An invalid company ID then raises an
            // ArgumentException naming the Company parameter.
            if (!NetTrmp.Common.BLL.Company.IsCompanyID(Company)) throw new ArgumentException("单位不合法",nameof(Company));

            // Per the return comment, each tuple holds a Guid and two ints produced by the
            // data-access layer for the given IDs.
            return dal.GetPublishInfo(customerToken, PMIDs,Company);
        }
        
        /// <summary>
        /// Returns undeleted and published-plan rows for the given monthly plans, each enriched
        /// with its implementation audit state and with details of its first add/modify/cancel
        /// change record. Every row triggers one change-record search, and often one extra detail
        /// search, so cost grows with the page size.
        /// </summary>
        public static DetailWithPublish[] GetDetailWithPublishID(string customerToken, string SearchText, IEnumerable<Guid> PMIDs,string Company, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null)
        {
            // An empty ID list short-circuits to an empty array with no queries.
            if (!(PMIDs.Any())) return new DetailWithPublish[] { };

            // The table is kept after conversion because PublishID and PlanMonthDetailId are read
            // from it by row index below.
            var table = dal.GetDetailWithPublishID(customerToken, SearchText, PMIDs, Company, pageInfo);
            // Loads every undeleted implementation record once, before the loop. Each row then
            // filters this list in memory instead of querying again.
            var imps = Implement.Info.Search<Model.Implement.Info>(customerToken, DeleteSign: 0);

            // Element i of the result is paired with row i of the table, so this relies on the
            // conversion keeping row order and count.
            var result = Model.PlanMonth.Detail.DataTableToArray<DetailWithPublish>(table);
            
            for (int i = 0; i < result.Length; i++)
            {
                // PublishID is not filled by the conversion, so it is copied from the PublishID
                // column. A DBNull becomes null.
                result[i].PublishID = table.Rows[i].Field<Guid?>("PublishID");
                
                //获取AMC信息
                var amc = PlanMonth.AMCInfo
                    .Search<Model.PlanMonth.AMCInfo>(
                    customerToken, 
                    PlanMonthDetailId: table.Rows[i].Field<Guid>("PlanMonthDetailId"),
                    DelSign:0)
                    .FirstOrDefault();
                
               
                // When no change record exists, AmcType is set to an empty string and isImp keeps
                // its default of 0.
                if (amc != null)
                {
                    // Takes the AuditState of the first undeleted implementation record whose PMID
                    // equals this detail's ID. With no match the value is 0, so isImp cannot tell
                    // "no implementation" from one whose state is 0.
                    result[i].isImp = imps.Where(a => a.PMID == table.Rows[i].Field<Guid?>("PlanMonthDetailId")
                                                   && a.DeleteSign == 0).FirstOrDefault() == null ? 0 : imps.Where(a => a.PMID == table.Rows[i].Field<Guid?>("PlanMonthDetailId")
                                                   && a.DeleteSign == 0).FirstOrDefault().AuditState;
                    // An approved change (AuditState 1) fills every Amc field. An unapproved
                    // change fills them only when its type is "C", and never fills AmcDetailId.
                    if (amc.AuditState == 1)
                    {
                        // Falls back to an empty name when the creator is not found as a person.
                        string creatermodel = NetTrmp.Common.BLL.People.GetModel(amc.Creator) == null ? "" : NetTrmp.Common.BLL.People.GetModel(amc.Creator).Name;

                        result[i].AmcType = amc.AddModifyCancelType;
                        // The shown name is the updater's when UpdatePerson is set, and otherwise
                        // the creator's.
                        result[i].AmcCreator = amc.UpdatePerson==null? creatermodel : NetTrmp.Common.BLL.People.GetModel(amc.UpdatePerson).Name;
                        // The shown time is the last update time, or the creation time if the
                        // record was never updated.
                        result[i].AmcTime = amc.UpdateTime == null ? amc.AddTime : amc.UpdateTime;

                        result[i].AmcId= amc.AddModifyCancelId;

                        // Looks for a detail stored under the empty monthly plan ID whose SrcID is
                        // the changed detail. Its ID is reported, or Guid.Empty when none exists.
                        result[i].AmcDetailId= Detail.Search<Model.PlanMonth.Detail>(
                            customerToken,
                            PlanMonthId: Guid.Empty,
                            SrcID: amc.PlanMonthDetailId)
                            .FirstOrDefault()
                            ?.PlanMonthDetailId
                            ?? Guid.Empty;
                    }
                    else if (amc.AddModifyCancelType == "C")
                    {
                        // Same name and time rules as for approved changes. This covers a
                        // cancellation change that is still unapproved.
                        string creatermodel = NetTrmp.Common.BLL.People.GetModel(amc.Creator) == null ? "" : NetTrmp.Common.BLL.People.GetModel(amc.Creator).Name;
                        result[i].AmcType = amc.AddModifyCancelType;
                        result[i].AmcCreator = amc.UpdatePerson==null?creatermodel:NetTrmp.Common.BLL.People.GetModel(amc.UpdatePerson).Name;
                        result[i].AmcTime = amc.UpdateTime == null ? amc.AddTime : amc.UpdateTime;
                        result[i].AmcId = amc.AddModifyCancelId;
                    }
                    else
                    {
                        // A change that is neither approved nor a cancellation is reported with an
                        // empty type, as if there were none.
                        result[i].AmcType = "";
                    }
                }
                else
                {
                    // Detail without any undeleted change record.
                    result[i].AmcType = "";
                }
            }

            // Rows come back in the order the data-access layer returned them.
            return result;
        }
        
        /// <summary>
        /// 检查计划是否可以提交审核
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="detail"></param>
        /// <param name="Reason"></param>
        public static bool CheckDetailCanAudit(string customerToken, Model.PlanMonth.Detail detail, out string Reason)
        {
            //1.检查关联的年度计划
            if (detail.PlanYearDetailId != null && detail.PlanYearDetailId != Guid.Empty)
            {
                // Runs only when the detail is linked to a yearly plan, meaning PlanYearDetailId
                // is neither null nor Guid.Empty. Unlinked plans skip straight to the field
                // checks.
                var plandetail = PlanYear.PlanYearDetail.GetModel(
                    customerToken,
                    PlanYearDetailId: detail.PlanYearDetailId);
                
                // A link to a yearly plan that cannot be loaded blocks the audit before any field
                // is checked.
                if (plandetail == null) 
                { 
                    Reason = $"计划【{detail.ClassName}】未发现关联的年度计划"; 
                    return false; 
                }

                var details = DetailAllInfo.Search<Model.PlanMonth.DetailAllInfo>(
                    customerToken,
                    IsSearchPYDID: true,
                    PYDID: detail.PlanYearDetailId);
            }
            
            // The checks run in a fixed order and stop at the first failure, so Reason names only
            // one problem. In the month check, a plan for month 3 of year Y passes only if
            // DateBegin falls on or after day 1 of month 3 and before day 1 of month 4. For month
            // 12, AddMonths rolls over to January of Y+1. A MonthInfo outside 1 to 12 makes the
            // DateTime constructor throw instead of returning false.
            if (string.IsNullOrWhiteSpace(detail.Content)) //培训内容不能为空
            {
                Reason = $"计划【{detail.ClassName}】培训内容不能为空";
                return false;
            }
            else if (detail.CountTerm < 1) //培训期数不能小于1
            {
                // A plan with zero terms is rejected here, before any date is checked.
                Reason = $"计划【{detail.ClassName}】培训期数不能小于1"; return false;
            }
            else if (detail.DateBegin < new DateTime(detail.YearInfo, detail.MonthInfo, 1) ||
                     detail.DateBegin >= new DateTime(detail.YearInfo, detail.MonthInfo, 1).AddMonths(1))
            {
                //开始时间不能在这个月之外
                Reason = $"计划【{detail.ClassName}】开始时间不能在该月之外"; return false;
            }
            else if (detail.DateEnd < detail.DateBegin) //开始时间大于结束时间
            {
                // DateEnd equal to DateBegin is allowed, so a one-day plan passes.
                Reason = $"计划【{detail.ClassName}】开始时间大于结束时间"; return false;
            }
            else if (string.IsNullOrWhiteSpace(detail.EvaluationMode)) //考核方式不能为空
            {
                Reason = $"计划【{detail.ClassName}】考核方式不能为空"; return false;
            }
            else if (detail.ImpAddDeadline < detail.DateEnd) //实施填写结束时间小于计划结束时间
            {
                // The implementation entry deadline may equal DateEnd but not fall before it.
                Reason = $"计划【{detail.ClassName}】实施填写结束时间小于计划结束时间"; return false;
            }
            else if (string.IsNullOrWhiteSpace(detail.MajorType)) //专业类别不能为空
            {
                Reason = $"计划【{detail.ClassName}】专业类别不能为空"; return false;
            }
            else if (detail.MinCountTrainee < 1)
            {
                // Together with the next check, this requires 1 ≤ MinCountTrainee ≤
                // MaxCountTrainee. For example, 5 and 5 passes, while 5 and 3 fails on the
                // maximum.
                Reason = $"计划【{detail.ClassName}】培训人数最小值不能小于1"; return false;
            }
            else if (detail.MaxCountTrainee < detail.MinCountTrainee)
            {
                Reason = $"计划【{detail.ClassName}】培训人数最大值不能小于最小值"; return false;
            }
            else if (string.IsNullOrWhiteSpace(detail.TeachForm)) //教学方式不能为空
            {
                Reason = $"计划【{detail.ClassName}】教学方式不能为空"; return false;
            }
            else if (string.IsNullOrWhiteSpace(detail.Trainee))
            {
                Reason = $"计划【{detail.ClassName}】培训对象不能为空"; return false;
            }
            else if (string.IsNullOrWhiteSpace(detail.TrainForm)) //培训方式不能为空
            {
                Reason = $"计划【{detail.ClassName}】培训方式不能为空"; return false;
            }
            else if (string.IsNullOrWhiteSpace(detail.TrainType)) //培训类别不能为空
            {
                Reason = $"计划【{detail.ClassName}】培训类别不能为空"; return false;
            }
            else
            {
                // Reason is set on every path, as the out parameter requires. Success leaves it
                // empty.
                Reason = string.Empty; return true;
            }
        }

        /// <summary>
        /// 根据月度计划获取编号
        /// </summary>
        /// <param name="customerToken"></param>
        public static bool AutoGenerateCode(string customerToken, int iYearInfo, int MonthInfo, string sLevelPlan, List<Guid> ordered_ids_info)
        {
            // The ordered ID list is passed as given. The data-access layer decides how codes are
            // assigned from that order.
            return dal.AutoGenerateCode(customerToken, iYearInfo, MonthInfo, sLevelPlan, ordered_ids_info);
        }

        public static bool CheckCourseCanAudit(string customerToken
            ,Model.PlanMonth.Detail detail, out string Reason)
        {
            // Set first so that the success path at the end returns an empty Reason.
            Reason = string.Empty;

            // The only null check on the detail. CheckDetailCanAudit, by contrast, reads the
            // detail without checking for null.
            if (detail == null)
            {
                Reason = "计划不存在";
                return false;
            }

            // The purpose check comes before any query, so an incomplete plan costs no database
            // calls.
            if (string.IsNullOrWhiteSpace(detail.Purpose))
            {
                Reason = $"计划【{detail.ClassName}】培训目的尚未填写";
                return false;
            }

            //1.获取外聘教师申请列表
            var 外聘申请列表 = PlanCost.ExTeacherUse.Search<Model.PlanCost.ExTeacherUse>(
                customerToken,
                Year: detail.YearInfo,
                ProjType: (int)Model.Enums.MoudleId.月度计划,
                ProjId: detail.PlanMonthDetailId,
                DeleteSign: 0);
                

            // Any undeleted external-teacher request for this plan that is not approved
            // (AuditState 1) blocks the audit, including requests that were rejected.
            if (外聘申请列表.Any(a => a.AuditState != 1))
            {
                Reason = $"计划【{detail.ClassName}】尚有未通过审核的外聘教师，请等待";
                return false;
            }

            //2.获取教师列表
            var teachers = PlanCost.Teacher.Search<Model.PlanCost.Teacher>(
                        customerToken,
                        ProjType: (int)Model.Enums.MoudleId.月度计划,
                        Year: detail.YearInfo,
                        ProjId: detail.PlanMonthDetailId
                            );

            //3.获取课程列表
            var courses = PlanCost.Course.Search<Model.PlanCost.Course>(
                 customerToken,
                 Year: detail.YearInfo,
                 ProjType: (int)Model.Enums.MoudleId.月度计划,
                 ProjId: detail.PlanMonthDetailId,
                 DeleteSign: 0);

            //3.计算课程
            if (!courses.Any())
            {
                Reason = $"计划【{detail.ClassName}】至少应该有一个课程";
                return false;
            }
            // Every course term must lie in 1..CountTerm. With CountTerm 0, any course fails here,
            // because the check above has already required at least one course.
            if (courses.Any(a => a.Period < 1 || a.Period > detail.CountTerm))
            {
                Reason = $"计划【{detail.ClassName}】中发现有期次不合法的课程，请检查";
                return false;
            }
            // Every term must have at least one course. For example, with CountTerm 3 and courses
            // only in terms 1 and 3, the loop stops at term 2 with that term number in Reason.
            for (int i = 0; i < detail.CountTerm; i++)
            {
                int term = (i + 1);
                // term is copied into a local inside the loop, so each lambda sees the value of
                // its own iteration.
                var  flag = courses.Any(a => a.Period == term);
                if (!flag)
                {
                    Reason = $"计划【{detail.ClassName}】第【{term}】期没有发现对应课程，请检查";
                    return false;
                }
            }

            //4.xx期的课程中是否有未申请的外聘教师
            var TeacherIDs = 外聘申请列表.Select(a => a.TeacherId);
            // Each external teacher (ISExternal 1) in the plan's teacher list must have an ID
            // among the undeleted requests. TeacherId must parse as a GUID, or Guid.Parse throws a
            // FormatException. The teacher search is not limited by DeleteSign.
            if (teachers.Where(a => a.ISExternal == 1 && !TeacherIDs.Contains(Guid.Parse(a.TeacherId))).Any())
            {
                Reason = $"计划【{detail.ClassName}】课程中有尚未申请的外聘教师，请检查";
                return false;
            }

            // Reached only after the purpose, request, course, term and teacher checks all pass,
            // in that order.
            return true;
        }

        /// <summary>
        /// 复制计划
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="OldPMDID"></param>
        /// <param name="NewPMID"></param>
        /// <param name="NewPMDID"></param>
        /// <returns></returns>
        public static bool CopyDetail(string customerToken,Guid OldPMDID,Guid NewPMID,out Guid NewPMDID,int? SumState = null)
        {
            // On failure the out value is the old ID, so callers must check the return value
            // before using it as a new detail.
            NewPMDID = OldPMDID;

            // Loads without a DelSign filter, so the deleted case is rejected explicitly on the
            // next line.
            var pmd = Detail.GetModel(customerToken, PlanMonthDetailId: OldPMDID);

            if (pmd == null || pmd.DelSign == 1) return false;

            if(SumState != null)
            {
                // An optional override of the copy's publish state. Otherwise the source's state
                // is kept.
                pmd.SumPublishState = (int)SumState;
            }

            // Both links point at the source detail, so GetModelBySrcID and the SrcID walk in
            // GetTrackInfo can find this copy from the source's ID.
            pmd.SrcID = pmd.PlanMonthDetailId;
            pmd.PlanMonthDetailOriginId = pmd.PlanMonthDetailId; //源计划详情id 最初id
            // These assignments must follow the two link lines above, since they still read the
            // source's ID. The new GUID becomes both the copy's key and the out value.
            NewPMDID = pmd.PlanMonthDetailId = Guid.NewGuid();

            // The copy moves to the target monthly plan and restarts its publish count and
            // rectification state at 0. All other fields are copied from the source.
            pmd.PlanMonthId = NewPMID;
            pmd.PlanLife = 0;
            pmd.RecitifyState = 0;

            // The copied model keeps the source's year, and the cost copy below uses that year for
            // both source and target.
            Add(customerToken, pmd);
            //复制费用

            PlanCost.Helper.CopyPlanCost(customerToken, pmd.YearInfo, Model.Enums.MoudleId.月度计划
                , OldPMDID, pmd.YearInfo,Model.Enums.MoudleId.月度计划,NewPMDID);

            // Returns true once the insert and cost copy calls have run. Add's own result is not
            // checked here.
            return true;
        }

        

        /// <summary>
        /// 获取月度计划追踪信息，已经计划详情或者发布ID
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="PMDID"></param>
        /// <returns></returns>
        public static List<string> GetTrackInfo(string customerToken, Guid PMDID)
        {
            // Builds a list of progress messages, one per stage reached. Each early return leaves
            // the message explaining where progress stopped as the last entry.
            List<string> info_lists = new List<string>();

            // Only an undeleted detail can be traced.
            var PMD = GetModelEx<PlanMonthDetailEx>(customerToken, PMDID);
            if (PMD == null) { info_lists.Add("未发现对应计划"); return info_lists; }

            // The parent monthly plan supplies the label and audit state of the first stage.
            var PM = Info.GetModel(customerToken, PMD.PlanMonthId);
            if (PM == null) { info_lists.Add("未发现该计划所在的月度计划"); return info_lists; }
            // The label joins the company name, year, month, module type name and level.
            // MoudleCode must parse as an integer, or int.Parse throws.
            string PMTrackName = $"{NetTrmp.Common.BLL.Company.GetCompanyNameByID(PM.CompanyID)}{PM.YearInfo}年{PM.MonthInfo}月{Utility.FormatMoudleType_ToCompanyTypeName((Model.Enums.MoudleId)int.Parse(PM.MoudleCode))}{PM.LevelPlan}级";

            // An unapproved parent plan ends the trace after one message.
            if (PM.AuditState != 1)
            {
                info_lists.Add($"在【{PMTrackName}】计划中添加，尚未通过");
                return info_lists;
            }
            info_lists.Add($"在【{PMTrackName}】计划中添加，审核通过");


            //查找汇总情况
            if (PM.LevelFlowID != Guid.Empty)
            {
                // Walks the summary chain. At each step the detail's successor is the one whose
                // SrcID is the current detail's ID, and the walk ends at the summary node with no
                // next node. For example, two approved summary levels add two "汇总已结束" messages
                // before publishing is checked.
                while (true)
                {
                    //查找下月的计划
                    var models = Detail.Search<PlanMonthDetailEx>(
                            customerToken,
                            SrcID: PMD.PlanMonthDetailId);

                    //node3.计划没有下一个计划了，看看是不是删除了
                    if (models.Length == 0)
                    {
                        // The plan belongs to a summary flow, but no successor detail exists at
                        // this step.
                        info_lists.Add("计划需要汇总，但未发现汇总数据");
                        return info_lists;
                    }

                    // Prefers the undeleted successor. A deleted one is used only so its deletion
                    // can be reported.
                    PMD = models.FirstOrDefault(a => a.DelSign == 0);
                    if (PMD == null)
                    {
                        PMD = models.FirstOrDefault(a => a.DelSign == 1);
                    }

                    // The successor's parent plan gives the summary node, read through the node
                    // cache, whose name and next link drive the messages and the loop exit.
                    PM = Info.GetModel(customerToken, PMD.PlanMonthId);
                    var node = Summary.SummaryNode.GetModelByCache(customerToken, PM.LevelFlowID);

                    //node4.查找到的下一个计划已经删除了
                    if (PMD.DelSign == 1)
                    {
                        // A deleted successor means the plan was dropped during this summary step.
                        info_lists.Add($"【{node.SummaryNodeName}】汇总时计划被删除");
                        return info_lists;
                    }

                    // An unapproved successor plan stops the trace at this summary step.
                    if (PM.AuditState != 1)
                    {
                        info_lists.Add($"在【{node.SummaryNodeName}】汇总中,尚未通过");
                        return info_lists;
                    }
                    // Only a step that is approved at this node reaches the exit check below.
                    info_lists.Add($"在【{node.SummaryNodeName}】汇总已结束,审核通过");
                    
                    //如果当前计划已经知道汇总完成了则返回
                    if (node.NextSummaryNodeId == null || node.NextSummaryNodeId == Guid.Empty) { break; }
                }
            }

            //计划发布情况
            PMD = GetModelBySrcID<PlanMonthDetailEx>(customerToken, PMD.PlanMonthDetailId);
            // After the chain, or directly for plans with no summary flow, the publishable copy is
            // the undeleted detail whose SrcID is the last detail reached.
            if (PMD == null) { info_lists.Add("未发现可供发布的计划，请联系管理员"); return info_lists; }

            // Publishing is looked up by the copy's ID, not the original detail's.
            var Publish = PlanMonth.Publish.GetModelByPMDID(customerToken, PMD.PlanMonthDetailId);
            if (Publish == null) { info_lists.Add("计划尚未发布，请等待"); return info_lists; }

            info_lists.Add($"计划已经发布");
            // The copy's own AuditState stands for the approval of courses and cost budget.
            if (PMD.AuditState != 1) { info_lists.Add($"计划课程及费用预算尚未通过"); return info_lists; }
            info_lists.Add($"计划课程及费用预算已经通过");

            // The implementation record is also found by the copy's ID. It must exist and be
            // approved (AuditState 1) for the final message.
            var Imp = Implement.Info.GetModelByPID(customerToken, PMD.PlanMonthDetailId);
            if (Imp == null) { info_lists.Add($"计划尚未填写实施登记表"); return info_lists; }
            if (Imp.AuditState != 1) { info_lists.Add("计划实施填写中，尚未通过"); return info_lists; }

            // Eight or more messages reach this point, depending on how many summary steps were
            // walked.
            info_lists.Add("计划实施审核通过，计划已全部完成");

            return info_lists;
        }


        /// <summary>
        /// 插入月度计划中的数据
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public static bool InsertDataTran(string customerToken, IEnumerable<Model.PlanMonth.Detail> detailList =null)
        {
            // Adds the whole list in one data-access call. A null list, which is the default, is
            // passed on unchanged.
            return dal.InsertDataTran(customerToken, detailList);
        }

              

        /// <summary>
        /// Inserts one list and updates the other in a single data-access call, without operation
        /// records.
        /// </summary>
        public static bool ImportMuliDataTran(string customerToken, List< Model.PlanMonth.Detail> add_pmdetail_list, List<Model.PlanMonth.Detail> update_pmdetail_list)
        {
            return dal.ImportMuliDataTran(customerToken, add_pmdetail_list, update_pmdetail_list);
        }

        /// <summary>
        /// 统一除缓存
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="PlanMonthDetailId"></param>
        public static void DeleteCache(string customerToken, Guid PlanMonthDetailId)
        {
            // Must match the key format used in GetModelByCache, or the cached entry would
            // survive.
            string cacheKey = string.Format("DetailModel-{0}-{1}",customerToken, PlanMonthDetailId);
            //1.清空数据
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        /// <summary>
        /// 更新月度计划OP
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="planMonthDetailId"></param>
        /// <param name="operation"></param>
        /// <returns></returns>
        public static bool UpdatePlanMonthDetailPlanLife(string customerToken, Guid planMonthDetailId, OperationRecord operation)
        {
            // The cache entry is removed before the database update. A GetModelByCache call made
            // between the two steps can still cache the old values.
            DeleteCache(customerToken, planMonthDetailId);
            return dal.UpdatePlanMonthDetailPlanLife(customerToken, planMonthDetailId, operation);
        }

        /// <summary>
        /// 批量模式
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="add_pmdetail_list"></param>
        /// <param name="update_pmdetail_list"></param>
        /// <param name="operationRecords"></param>
        /// <returns></returns>
        public static bool ImportMuliDataTran(string customerToken, List<Model.PlanMonth.Detail> add_pmdetail_list, List<Model.PlanMonth.Detail> update_pmdetail_list,List<OperationRecord> operationRecords)
        {
            // Overload that also passes operation records for the batch.
            return dal.ImportMuliDataTran(customerToken, add_pmdetail_list, update_pmdetail_list,operationRecords);
        }

        /// <summary>
        /// Returns monthly plan details linked to the given yearly plan details, converted from the
        /// table rows into a list.
        /// </summary>
        public static List<Model.PlanMonth.Detail> GetYearReleateMonthPlan(string customerToken, List<Guid> planYearDetailIds)
        {
            var table = dal.GetYearReleateMonthPlan(customerToken, planYearDetailIds);
            var list = Model.PlanMonth.Detail.DataTableToArray<Model.PlanMonth.Detail>(table);
            return list.ToList();
        }

        /// <summary>
        /// 获取指定月度计划下的计划数目
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="gPlanmonthID">月度计划ID</param>
        /// <returns></returns>
        public static int GetPlanmonthDetailSumNumsub(string customerToken, Guid gPlanmonthID)
        {
            // Same data-access count as GetPlanmonthSumNum.
            return dal.GetPlanmonthDetailSumNum(customerToken, gPlanmonthID);
        }

        /// <summary>
        /// Adds display names on top of the stored IDs. Each getter looks up the value on every
        /// read and stores nothing.
        /// </summary>
        public class PlanMonthDetailEx : Model.PlanMonth.Detail
        {
            /// <summary>
            /// 单位类型字符串
            /// </summary>
            public string CompanyTypeString
            {
                get
                {
                    // Converts the stored company type code to its type name on each read.
                    return Utility.FormatCompanyCode_ToCompanyTypeName(base.CompanyType);
                }
            }

            /// <summary>
            /// 主办单位名称，从C_Company表读取
            /// </summary>
            public string HostUnitName
            {
                get
                {
                    // Resolves the name from the stored unit ID on each read. This and the two
                    // unit names below follow the same pattern.
                    return NetTrmp.Common.BLL.Company.GetCompanyNameByID(base.HostUnitID);
                }
            }

            /// <summary>
            /// 实施单位名称，从C_Company表读取
            /// </summary>
            public string ImpleUnitName
            {
                get
                {
                    return NetTrmp.Common.BLL.Company.GetCompanyNameByID(base.ImpleUnitID);
                }
            }

            /// <summary>
            /// 协办单位名称，从C_Company表读取
            /// </summary>
            public string AssistUnitName
            {
                get
                {
                    return NetTrmp.Common.BLL.Company.GetCompanyNameByID(base.AssistUnitID);
                }
            }

            /// <summary>
            /// Resolves the person's name from the stored username on each read.
            /// </summary>
            public string PlanChargerName
            {
                get
                {
                    // PlanChargerID is used as a username for the lookup.
                    return NetTrmp.Common.BLL.People.GetPeopleNameByUsername(this.PlanChargerID);
                }
            }


            public string ImpChargerName
            {
                get
                {
                    return NetTrmp.Common.BLL.People.GetPeopleNameByUsername(this.ImpChargerID);
                }
            }
        }

        /// <summary>
        /// A row shape for GetDetailWithPublishID. The fields below are set only by that method
        /// after conversion, not read from the table by the conversion.
        /// </summary>
        public class DetailWithPublish : PlanMonthDetailEx
        {
            /// <summary>
            /// PublishID 第二级以后可用
            /// </summary>
            public Guid? PublishID { get; set; }
            /// <summary>
            /// Left empty when the detail has no reported change record. Otherwise it holds the
            /// change type, such as "C".
            /// </summary>
            public string AmcType { get; set; }
            public string AmcCreator { get; set; }
            public DateTime? AmcTime { get; set; }
            public Guid? AmcId { get; set; }
            public Guid? AmcDetailId { get; set; }

            /// <summary>
            /// The AuditState of the first undeleted implementation record, or 0 when there is
            /// none.
            /// </summary>
            public int isImp { get; set; }
        }

        /// <summary>
        /// 计算月度计划实施情况信息
        /// </summary>
        /// <param name="allPlanMonthDetails"></param>
        /// <returns></returns>
        public static PlanMonthImpInfo GetPlanMonthDetailImpInfo(string customerToken, 
            List<Model.PlanMonth.Detail> allPlanMonthDetails)
        {
            // All counters start at 0, so a null or empty list returns a result with every field 0
            // and runs no queries.
            int totalPlan = 0;
            int trainPersonNums = 0;
            Decimal totalClassHours = 0;
            int total = 0;
            int canceled = 0;
            int modify = 0;
            int published = 0;
            decimal finishedClassHour = 0;
            int finishedPerson = 0;

            if (allPlanMonthDetails != null && allPlanMonthDetails.Count > 0)
            {
                totalPlan = allPlanMonthDetails.Count;
                // The planned number of people sums MaxCountTrainee, so plans of 30 and 20 give
                // totalPerson 50. The planned class hours sum CountClassHour in the same way.
                trainPersonNums = allPlanMonthDetails.Sum(m => m.MaxCountTrainee);
                totalClassHours = allPlanMonthDetails.Sum(m => m.CountClassHour);

                // The same ID list feeds the change, publish and implementation lookups, so all
                // counts refer to the same plans.
                var detailIds = allPlanMonthDetails.Select(m => m.PlanMonthDetailId).ToList();
                
                //3.变更相关
                var result = AMCInfo.GetAMCPlanIds(customerToken, detailIds, out var modifyIds, out var canceledIds);
                // totalAmc counts every plan returned by the change lookup. canceled and modify
                // come from the two out lists filled by the same call.
                total = result.Count;
                canceled = canceledIds.Count;
                modify = modifyIds.Count;

                //2.计划已发布和实施相关
                var publisheds = Publish.GetPublishedIds(customerToken, detailIds);
                // The number of given plans that are published.
                published = publisheds.Count;

                // Finished hours and people are totalled only over plans with an approved
                // implementation. With none, both stay 0.
                var imps = Implement.Info.GetAgreeImpIds(customerToken, detailIds);
                if (imps.Count > 0)
                {
                    //获取单个实施填写数据
                    finishedClassHour = Implement.Period.GetTotalClassHour(customerToken, imps);
                    // For example, if 3 of 10 plans have approved implementations, finishedPerson
                    // covers only the students of those 3 plans, while totalPerson covers all 10.
                    finishedPerson = Implement.Student.GetTotalUserCount(customerToken, imps);
                }
            }
            // Maps the local totals into the result. The local total becomes totalAmc, and
            // trainPersonNums becomes totalPerson.
            return new PlanMonthImpInfo()
            {
                totalPlan = totalPlan,
                published = published,
                totalAmc = total,
                canceled = canceled,
                modify = modify,
                totalPerson = trainPersonNums,
                finishedPerson = finishedPerson,
                totalClassHour = totalClassHours,
                finishedClassHour = finishedClassHour
            };
        }

        /// <summary>
        /// 月度计划实施统计信息
        /// </summary>
        public class PlanMonthImpInfo
        {
            ///<summary>
            ///已经创建的计划数目
            ///</summary>
            public int totalPlan;
            ///<summary>
            ///已经发布的计划数目
            ///</summary>
            public int published;
            ///<summary>
            ///变更相关计划数量
            ///</summary>
            public int totalAmc;
            ///<summary>
            ///已取消的计划数目
            ///</summary>
            public int canceled;
            ///<summary>
            ///修改的变更计划数量
            ///</summary>
            public int modify;

            ///<summary>
            ///总共培养的人数
            ///</summary>
            public int totalPerson;
            ///<summary>
            ///已经培养了的人数
            ///</summary>
            public int finishedPerson;
            ///<summary>
            ///总课时
            ///</summary>
            public decimal totalClassHour;

            ///<summary>
            ///已完成课时  
            ///</summary>
            public decimal finishedClassHour;
        }

        /// <inheritdoc/>
        public void OnAuditCompleted(Guid proj_id, Guid type_id)
        {
            throw new Exception("审核未修改！！！ wxy :2020年11月12日10:27:31");
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="FID"></param>
        /// <returns></returns>
        public static bool AuditDO(string customerToken, Guid FID)
        {
            // Loads by key with no other filters, so a detail marked deleted can also be approved.
            Model.PlanMonth.Detail model = GetModel(customerToken, FID);
            if (model != null)
            {
                // Marks the detail approved and stamps the local server time before saving.
                model.AuditState = 1;
                model.UpdateTime = DateTime.Now;
                // The result reflects only whether Update succeeded.
                if (Update(customerToken, model))
                {
                    return true;
                }
                else
                    return false;
            }
            else
            {
                // A missing detail returns false without writing anything.
                return false;
            }
        }

        /// <inheritdoc />
        public TortaVia.NetTrmp.Audit.Model.AuditBase_Old GetAuditModel(Guid proj_id)
        {
            throw new NotSupportedException();
        }
    }
}
