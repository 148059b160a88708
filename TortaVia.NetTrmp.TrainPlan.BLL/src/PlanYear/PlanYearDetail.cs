/*
 * Business layer for plan-year detail records, most of whose methods pass their arguments straight
 * to a data-access object made once by the factory, some of them reordered. Single-record reads go
 * through the long Search, GetModel takes its first result, and GetModelByCache keeps that result
 * in the in-process cache under customer token and detail id. Update, Delete and
 * UpdatePlanYearDetailPlanLife remove that entry before writing. GetPublishState combines a detail
 * search with PlanYearPublish records to tell whether any live version of a detail with publish
 * state 2 or higher has publish rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.Model.Common;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    /// <summary>
    /// 业务类(PlanYearDetail)
    /// </summary>
    public static class PlanYearDetail
    {
        /// <summary>
        /// Shared by all static methods for the life of the process.
        /// </summary>
        private static readonly IPlanYearDetail dal = TrainPlan.DALFactory.DataAccess.CreatDalInstace<IPlanYearDetail>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail model)
        {
            // Clearing first makes the next cached read fetch the stored row instead of the old
            // copy.
            DeleteCache(customerToken, model.PlanYearDetailId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid PlanYearDetailId, string curUsername)
        {
            // Removed before the delete so that a later cached read does not hand back the deleted
            // record.
            DeleteCache(customerToken, PlanYearDetailId);
            return dal.Delete(customerToken, PlanYearDetailId, curUsername);
        }

        /// <summary>
        /// 查询一个实体，根据条件
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail GetModel(string customerToken, Guid? PlanYearDetailId = null, Guid? PlanYearId = null, string ClassName = null, Guid? SrcId = null)
        {
            //根据条件查询实体并返回
            return Search<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail>(customerToken, PlanYearDetailId, null, PlanYearId, null, null, null, null, null, null, null, ClassName, SrcId)?.FirstOrDefault();
        }
        /// <summary>
        /// 清除缓存
        /// </summary>
        public static void DeleteCache(string customerToken, Guid PlanYearDetailId)
        {
            // Same key shape as in GetModelByCache; the two must stay in step for removal to work.
            var cachekey = $"PlanYearDetailModel-{customerToken}-{PlanYearDetailId}";
            NetTrmpEnvironment.InProcessCache.Remove(cachekey);
        }

        /// <summary>
        /// 查询一个实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail GetModelByCache(string customerToken, Guid PlanYearDetailId, Guid? PlanYearId = null, string ClassName = null)
        {
            //缓存的key
            var cachekey = $"PlanYearDetailModel-{customerToken}-{PlanYearDetailId}";
            // Only the detail id is in the key, so PlanYearId and ClassName filter just the first
            // load, and later calls with other values get the cached record; GetModel is called
            // here without SrcId.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cachekey, key =>
            {
                //根据条件查询实体并返回
                return GetModel(customerToken, PlanYearDetailId, PlanYearId, ClassName);
            });
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? PlanYearDetailId = null, Guid? PlanYearDetailOriginId = null, Guid? PlanYearId = null, int? YearInfo = null, Guid? LevelPlanId = null, string LevelPlan = null, Guid? SurveyId = null, string CompanyType = null, int? OrderNum = null, string ClassCode = null, string ClassName = null, Guid? SrcId = null, string Content = null, string Place = null, string Trainee = null, int? MinCountTrainee = null, int? MaxCountTrainee = null, string PlanTime = null, int? CountTerm = null, decimal? CountClassHour = null, string HostUnitId = null, string ChargerId = null, int? SumPublishState = null, int? RecitifyState = null, int? PlanLife = null, string Remark = null, string Creator = null, DateTime? AddTime = null, DateTime? UpdateTime = null, string UpdatePerson = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, string sSrchText = null, PageInfo pageInfo = null, string CompanyId = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new()
        {
            //根据条件查询分页数据并返回
            return dal.Search<T>(customerToken, PlanYearDetailId, PlanYearDetailOriginId, PlanYearId, YearInfo, LevelPlanId, LevelPlan, SurveyId, CompanyType, OrderNum, ClassCode, ClassName, SrcId, Content, Place, Trainee, MinCountTrainee, MaxCountTrainee, PlanTime, CountTerm, CountClassHour, HostUnitId, ChargerId, SumPublishState, RecitifyState, PlanLife, Remark, Creator, AddTime, UpdateTime, UpdatePerson, DelSign, ViewFormId, EditFormId, ExtendData, sSrchText, pageInfo, CompanyId);
        }
        /// <summary>
        /// 获取单条计划年信息数据发布状态
        /// </summary>
        public static int GetPublishState(string customerToken, Guid planYearDetailOriginId)
        {
            //判断是否符合变更要求
            var planYearDetais = Search<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail>(customerToken, PlanYearDetailOriginId: planYearDetailOriginId, DelSign: 0).Where(m => m.SumPublishState >= 2);
            // Candidates are the details with DelSign 0 that share the origin id and have
            // SumPublishState of 2 or more; with two versions in states 1 and 3, only the second
            // is checked, and one publish row for it makes the result 1.
            foreach (var planyearDetail in planYearDetais)
            {
                //判断是否符合变更要求
                if (PlanYearPublish.Search<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearPublish>(customerToken, null, planyearDetail.PlanYearDetailId, null, 0).Count > 0)
                    return 1;
            }
            // Reached when there are no candidates or none of them has publish rows.
            return 0;
        }
        /// <summary>
        /// 根据计划年主键和年结构ID分页查询计划年信息数据
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid monthPMID, IEnumerable<Guid> yearIDList) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new()
        {
            // An empty id list returns an empty list without calling the data layer; a null list
            // throws here because Any is called on it.
            if (yearIDList.Any())
            {
                // monthPMID and the id list go to the data layer unchanged.
                return dal.Search<T>(customerToken, monthPMID, yearIDList);
            }
            // A new empty list, so this branch never returns null.
            return new List<T>();
        }

        /// <summary>
        /// 根据计划年主键和年结构ID分页查询计划年信息数据
        /// </summary>
        public static List<T> GetPlanYearDetailList<T>(string customerToken, IEnumerable<Guid> yearIDList) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new()
        {
            // Unlike the overload above, this passes the id list to the data layer without
            // checking for null or empty.
            return dal.GetPlanYearDetailList<T>(customerToken, yearIDList);
        }

        /// <summary>
        /// 根据年计划ID获取该年计划所包含的年计划明细所生成的月计划数量
        /// </summary>
        public static int GetPlanyearDetailSumNum(string customerToken, Guid gPlanyearID)
        {
            return dal.GetPlanyearDetailSumNum(customerToken, gPlanyearID);
        }

        /// <summary>
        /// 计算月计划发送数 / 计算月计划合计数
        /// </summary>
        public static int GetMonthDetailSumNum(string customerToken, Guid gPlanyearID)
        {
            // Returned straight from the data layer for the one plan-year id given.
            return dal.GetMonthDetailSumNum(customerToken, gPlanyearID);
        }

        /// <summary>
        /// Every filter is optional and is passed on in the same order; the result is a raw
        /// DataTable, not model objects.
        /// </summary>
        public static DataTable GetPublishList(string customerToken, Guid? ID = null, IList<Guid> PlanYear_ID_List = null, Guid? LevelPlan_ID = null, string LevelPlan = null, string CompanyType = null, int? OrderNum = null, string ClassCode = null, string ClassName = null, string Content = null, string Trainee = null, int? MinCountTrainee = null,
            int? MaxCountTrainee = null, string PlanTime = null, int? CountTerm = null, decimal? CountClassHour = null, string Place = null, string Remark = null, int? YearInfo = null, int? planLife = null, string HostUnitID = null, string ChargerID = null, string ChargerPhone = null, Guid? SrcID = null, string creator = null, int? del_sign = null, DateTime? add_time = null, DateTime? update_time = null, string update_person = null, string sSrchText = null, int? sumPublishState = null, PageInfo pageInfo = null)
        {
            return dal.GetPublishList(customerToken, ID, PlanYear_ID_List, LevelPlan_ID, LevelPlan, CompanyType, OrderNum, ClassCode, ClassName, Content, Trainee, MinCountTrainee, MaxCountTrainee,
                PlanTime, CountTerm, CountClassHour, Place, Remark, YearInfo, planLife, HostUnitID, ChargerID, ChargerPhone, SrcID, creator, del_sign, add_time, update_time, update_person, sSrchText, sumPublishState, pageInfo);
        }
        /// <summary>
        /// 自动生成编码
        /// </summary>
        public static bool AutoGenerateCode(string customerToken, int iYearInfo, string sLevelPlan, List<Guid> ordered_ids_info)
        {
            return dal.AutoGenerateCode(customerToken, iYearInfo, sLevelPlan, ordered_ids_info);
        }

        /// <summary>
        /// 查询已发布的培训计划年度明细info
        /// </summary>
        public static List<T> GetPublistDetailInfoByMonth<T>(string customerToken, string sSrchText, string CompanyID, int yearinfo, int monthinfo, int PlanYearType, PageInfo pageinfo, Guid? LevelPlan_ID = null, string CompanyType = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new()
        {
            // The data-access method takes LevelPlan_ID and CompanyType before CompanyID, unlike
            // this signature, so arguments are matched by position when either side changes.
            return dal.GetPublistDetailInfoByMonth<T>(customerToken, sSrchText, LevelPlan_ID, CompanyType, CompanyID, yearinfo, monthinfo, PlanYearType, pageinfo);
        }
        /// <summary>
        /// 年度计划批量数据导入
        /// </summary>
        public static bool ImportMuliDataTran(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail> add_pydetail_list, List<TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail> update_pydetail_list)
        {
            // Both lists go in one call, and no cache entries are removed here for the details in
            // the update list.
            return dal.ImportMuliDataTran(customerToken, add_pydetail_list, update_pydetail_list);
        }

        /// <summary>
        /// 取消年度计划单
        /// </summary>
        public static DataTable GetClearList(string customerToken, string HostUnitID, int searchField = 0, PageInfo pageInfo = null, string sSrchText = null, Guid? LevelPlan_ID = null, int? YearInfo = null)
        {
            // Arguments are reordered for the data layer: LevelPlan_ID and YearInfo come first,
            // and searchField, which defaults to 0, follows the search text.
            return dal.GetClearList(customerToken, LevelPlan_ID, YearInfo, HostUnitID, sSrchText, searchField, pageInfo);
        }

        /// <summary>
        /// 根据主键id批量彻底删除年计划明细
        /// </summary>
        public static bool DeletePlanAllById(string customerToken, string PlanYearDetailIdList)
        {
            // The ids arrive as a single string and are passed on unchanged.
            return dal.DeletePlanAllById(customerToken, PlanYearDetailIdList);
        }

        /// <summary>
        /// 更新年度明细计划规范状态（生效）
        /// </summary>
        /// <param name="operation">操作人，操作时间</param>
        public static bool UpdatePlanYearDetailPlanLife(string customerToken, Guid planYearOriginDetailId, OperationRecord operation)
        {
            // The cache is keyed by detail id, so this removes the entry whose detail id equals
            // the origin id passed in.
            DeleteCache(customerToken, planYearOriginDetailId);
            return dal.UpdatePlanYearDetailPlanLife(customerToken, planYearOriginDetailId, operation);
        }

        /// <summary>
        /// 获取单位下未有已发布计划单的年份数据
        /// </summary>
        public static DataTable GetNoPublishYearList(string customerToken, int? YearInfo, string HostUnitID)
        {
            // Both filters go through as given, including a null YearInfo.
            return dal.GetNoPublishYearList(customerToken, YearInfo, HostUnitID);
        }

        /// <summary>
        /// 分页查询变更清单
        /// </summary>
        public static List<T> GetChangeList<T>(string customerToken, string sSrchText, string CompanyID, int yearinfo, int monthinfo, int PlanYearType, PageInfo pageinfo, Guid? LevelPlan_ID = null, string CompanyType = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail, new()
        {
            // Same reordering as GetPublistDetailInfoByMonth: LevelPlan_ID and CompanyType come
            // before CompanyID in the data-access call.
            return dal.GetChangeList<T>(customerToken, sSrchText, LevelPlan_ID, CompanyType, CompanyID, yearinfo, monthinfo, PlanYearType, pageinfo);
        }
    }
}
