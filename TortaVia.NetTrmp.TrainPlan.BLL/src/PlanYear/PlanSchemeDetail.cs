/*
 * Business layer for the detail entries of training schemes. It forwards add, update, delete,
 * search and two statistics queries to a data-access object, and caches single entries in process
 * under a key made of customer token and detail id. Update and Delete remove that entry before
 * writing, so the next cached read goes back to the data layer. PlanSchemeDetailEx adds display
 * values: unit names looked up from company ids, and the add time as a date-only string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using Company = TortaVia.NetTrmp.Common.BLL.Company;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.Cache;
using System.Data;
using TortaVia.NetTrmp.Common.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    public static class PlanSchemeDetail
    {
        private static readonly IPlanSchemeDetail dal = DataAccess.CreatDalInstace<IPlanSchemeDetail>();

        /// <summary>
        /// Display wrapper over the model. Each added property is computed on read, so the unit
        /// names call Company on every access.
        /// </summary>
        public class PlanSchemeDetailEx : Model.PlanYear.PlanSchemeDetail
        {
            public string ApplyUnitName
            {
                get
                {
                    return Company.GetCompanyNameByID(this.ApplyUnitId);
                }
            }

            public string ImpleUnitName
            {
                get
                {
                    return Company.GetCompanyNameByID(this.ImpleUnitId);
                }
            }

            public string ShortAddTime
            {
                get
                {
                    // The yyyy-MM-dd format keeps year, month and day and drops the time of day.
                    return this.AddTime.ToString("yyyy-MM-dd");
                }
            }
        }

        public static bool Add(string customerToken, Model.PlanYear.PlanSchemeDetail model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, Model.PlanYear.PlanSchemeDetail model)
        {
            // Cleared first so that a later GetModelByCache reloads the changed entry instead of
            // returning the old one.
            DeleteCache(customerToken, model.PlanSchemeDetailId);
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid PlanSchemeDetailId)
        {
            DeleteCache(customerToken, PlanSchemeDetailId);
            return dal.Delete(customerToken, PlanSchemeDetailId);
        }

        public static Model.PlanYear.PlanSchemeDetail GetModel(string customerToken, Guid PlanSchemeDetailId, Guid? PlanSchemeId = null)
        {
            // Null when Search returns null or finds no match. PlanSchemeId, when given, is passed
            // on as an extra filter.
            return Search<Model.PlanYear.PlanSchemeDetail>(customerToken, PlanSchemeDetailId: PlanSchemeDetailId, PlanSchemeId: PlanSchemeId)?.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, Guid PlanSchemeDetailId)
        {
            // Same key format as GetModelByCache; the two must stay in step, or cached entries
            // outlive updates and deletes.
            string key = String.Format("PlanSchemeDetailModel-{0}-{1}", customerToken, PlanSchemeDetailId);
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        public static Model.PlanYear.PlanSchemeDetail GetModelByCache(string customerToken, Guid PlanSchemeDetailId, Guid? PlanSchemeId = null)
        {
            // PlanSchemeId is not part of the key, so an entry cached for a detail id is returned
            // to later calls whatever PlanSchemeId they pass.
            string key = String.Format("PlanSchemeDetailModel-{0}-{1}", customerToken, PlanSchemeDetailId);
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (p) =>
            {
                return GetModel(customerToken, PlanSchemeDetailId, PlanSchemeId);
            });
        }

        public static List<T> Search<T>(string customerToken, Guid? PlanSchemeDetailId = null, Guid? PlanSchemeId = null, string Name = null, string ApplyUnitId = null, string ImpleUnitId = null,
                                        Guid? FileId = null, string Remark = null, string Creator = null, DateTime? AddTime = null, int? DelSign = null, DateTime? UpdateTime = null, 
                                        string UpdatePerson = null, string sSrchText = null, 
                                        PageInfo pageInfo = null) where T : Model.PlanYear.PlanSchemeDetail, new()
        {
            // All filters, sSrchText and pageInfo included, go to the data layer as given; how
            // each one matches is decided there.
            return dal.Search<T>(customerToken, PlanSchemeDetailId, PlanSchemeId, Name,
                                 ApplyUnitId, ImpleUnitId, FileId, Remark,
                                 Creator, AddTime, DelSign, UpdateTime,
                                 UpdatePerson, sSrchText, pageInfo);
        }

        /// <summary>
        /// 获取培训方案明细总数
        /// </summary>
        /// <returns>培训方案明细总数</returns>
        public static int GetPlanSchemeDetailSumNum(string customerToken, Guid gPlanSchemeID)
        {
            // The count is computed by the data layer for the one scheme id given.
            return dal.GetPlanSchemeDetailSumNum(customerToken, gPlanSchemeID);
        }

        public static DataTable GetPsStatisticList(string customerToken, string CompanyID, int YearInfo, string CompanyType, string LevelPlan, string sSrchText, PageInfo pageInfo)
        {
            // Returns an untyped DataTable rather than models, so callers read its columns by
            // name. pageInfo is handed over unchanged.
            return dal.GetPsStatisticList(customerToken, CompanyID, YearInfo, CompanyType, LevelPlan, sSrchText, pageInfo);
        }
    }
}
