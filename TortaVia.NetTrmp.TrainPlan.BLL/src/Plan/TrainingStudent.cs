/*
 * Manages trainee records linked to plan details. Basic add, update, delete and search go through
 * a data-access object, and single records are cached out of process under a key built from the
 * type name and StudentId. Update and Delete evict that key after writing. InitPlanTrainStudent
 * fetches people from the account service for the plan's reporting companies and trainee user
 * type. SaveList then adds those not yet stored, stamping each with the plan's month bitmask from
 * GetMonthsValue.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp40.Api;
using TortaVia.NetTrmp40.Api.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Company = TortaVia.NetTrmp.Common.BLL.Company;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
    public static class TrainingStudent
    {
        /// <summary>
        /// Created once through the DataAccess factory and shared by every method of the class.
        /// </summary>
        private static readonly ITrainingStudent dal = DataAccess.CreatDalInstace<ITrainingStudent>();

        #region 基础方法

        public static bool Add(string customerToken, Model.Plan.TrainingStudent model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, Model.Plan.TrainingStudent model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            var b = dal.Update(customerToken, model);
            // The cached copy is dropped after the write so the next GetModel reloads it; Add does
            // not touch the cache.
            DeleteCache(model.StudentId);
            return b;
        }

        public static bool Delete(string customerToken, Guid StudentId)
        {
            var b = dal.Delete(customerToken, StudentId);
            DeleteCache(StudentId);
            return b;
        }

        public static Model.Plan.TrainingStudent GetModel(string customerToken, Guid StudentId, Guid? PlanId = null)
        {
            // The key leaves out PlanId, so an existing entry is returned whatever PlanId is
            // passed; PlanId only filters the search that fills a missing entry.
            var cacheKey = $"{typeof(Model.Plan.TrainingStudent).FullName}-{StudentId}";
            return NetTrmpEnvironment.OutProcessCache.GetOrAddCache(cacheKey, _ =>
            {
                return Search<Model.Plan.TrainingStudent>(customerToken, StudentId, PlanId)?.FirstOrDefault();
            });
        }

        public static void DeleteCache(Guid StudentId)
        {
            var cacheKey = $"{typeof(Model.Plan.TrainingStudent).FullName}-{StudentId}";
            NetTrmpEnvironment.OutProcessCache.Remove(cacheKey);
        }
        #endregion 基础方法

        public static List<T> Search<T>(string customerToken, Guid? StudentId = null,
            Guid? PlanId = null,
            string Username = null,
            string Name = null,
            int? Source = null,
            int? Year = null,
            int? Months = null,
            string searchText = null,
            PageInfo pageInfo = null) where T : Model.Plan.TrainingStudent, new()
        {
            return dal.Search<T>(customerToken, StudentId, PlanId, Username, Name, Source, Year, Months, searchText, pageInfo);
        }

        /// <summary>
        /// Each '|'-separated month n maps to 2 to the power n (1月 is 2, 12月 is 4096, bit 0 unused)
        /// and the values are summed, so "1月|3月" gives 10. A repeated month is counted twice, so
        /// "1月|1月" gives 4. Any other text, including an empty string, throws.
        /// </summary>
        public static int GetMonthsValue(string months)
        {
            return months.Split('|').Sum(v =>
            {
                switch (v)
                {
                    case "1月":
                        return 2;

                    case "2月":
                        return 4;

                    case "3月":
                        return 8;

                    case "4月":
                        return 16;

                    case "5月":
                        return 32;

                    case "6月":
                        return 64;

                    case "7月":
                        return 128;

                    case "8月":
                        return 256;

                    case "9月":
                        return 512;

                    case "10月":
                        return 1024;

                    case "11月":
                        return 2048;

                    case "12月":
                        return 4096;
                }

                throw new Exception("意外的月份值" + v);
            });
        }

        /// <summary>
        /// 保存UserName、PlanID
        /// </summary>
        /// <param name="customerToken"></param>
        /// <returns></returns>
        public static bool SaveList(string customerToken, Model.Plan.PlanDetail plan, List<(string username, string name)> users, int source, bool isReset = false)
        {
            // plan.PlanTime must use the month format GetMonthsValue accepts, otherwise the save
            // throws before any add or delete.
            var yue = GetMonthsValue(plan.PlanTime);

            var dbUsers = Search<Model.Plan.TrainingStudent>(customerToken, PlanId: plan.PlanDetailId);
            //区分UI上新增的UserName和之前存在的UserName
            var uIJoinDbUsers = users.Select(UI =>
            {
                var dbUserInfo = dbUsers.FirstOrDefault(a => a.Username == UI.username);
                // Users already stored for this plan are matched by username and keep their
                // StudentId; the rest get a fresh Guid and are the only ones added below.
                return new { UI, DB = dbUserInfo, Id = dbUserInfo?.StudentId ?? Guid.NewGuid() };
            }).ToList();
            //只添加UI编辑器的新数据
            var needAdd =
                uIJoinDbUsers
                .Where(a => a.DB == null)
                .Select(a => new Model.Plan.TrainingStudent()
                {
                    StudentId = a.Id,
                    Username = a.UI.username,
                    Name = a.UI.name,
                    Months = yue,
                    PlanId = plan.PlanDetailId,
                    Year = plan.YearInfo,
                    Source = source,
                }).ToArray();

            // Stored students keep their earlier Name and Months. Add's results are ignored, and
            // SaveList returns true regardless of them.
            foreach (var addInfo in needAdd)
                Add(customerToken, addInfo);

            // With isReset, stored students whose username is absent from users have no matching
            // Id and are deleted; without it nothing is removed.
            if (isReset)
            {
                //删除数据库中不存在UI编辑器中的数据
                var needDelete = dbUsers
                    .Where(a => uIJoinDbUsers.FirstOrDefault(b => b.Id == a.StudentId) == null)
                    .Select(a => a.StudentId).ToArray();
                foreach (var deleteInfo in needDelete)
                    Delete(customerToken, deleteInfo);
            }

            return true;
        }

        public static List<int> GetPlanCompanys(Model.Plan.PlanDetail plan)
        {
            // Each '|'-separated part is looked up as a company and its LinkId parsed. Non-numeric
            // LinkIds become -1 and are dropped, so parts with LinkIds "12" and "x" give [12].
            return plan.ReportingUnitId.Split('|').Select(a =>
            {
                var b = Company.GetModel(a);
                return int.TryParse(b.LinkId, out var v) ? v : -1;
            }).Where(a => a >= 0).ToList();
        }

        public static void InitPlanTrainStudent(string customerToken, Guid tokenId, Model.Plan.PlanDetail plan)
        {
            // Returns without calling the account service when the platform's PlanIsStudent
            // setting is off.
            if (!NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.PlanIsStudent)
                return;

            //计划里面没有人，则从AMS系统中同步用户类型为计划里面所填的学员
            var userInfoFromAMS = Account.SearchPeoplesByExAttribute(tokenId, new SearchPeoplesByExAttributeRequest()
            {
                Range = "Unlimit",
                CompanyIds = GetPlanCompanys(plan),
                ExAttribute = new List<SearchPeoplesByExAttributeRequest.ExAttributeItem>
                {
                    new SearchPeoplesByExAttributeRequest.ExAttributeItem()
                    {
                        // People are filtered by the UserType extra attribute equal to the plan's
                        // Trainee value, within the companies from GetPlanCompanys and range
                        // "Unlimit".
                        Key ="UserType",
                        Value=new List<string>{plan.Trainee }
                    }
                }
            });

            var userList = userInfoFromAMS.Select(a => (a.Username, a.Realname)).ToList();
            if (userList.Count > 0)
            {
                // Uses source 0 without reset, so found people are added and the plan's existing
                // trainees stay; an empty result changes nothing.
                SaveList(customerToken, plan, userList, 0);
            }
        }
    }
}
