using System;
using System.Linq;
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess
{
    /// <summary>
    /// 归档培训参与制定本方学员需求表 数据访问类
    ///  Creation 2021/5/18 14:25:00 （代码是自动生成的 - 2023/5/9 重新生成并覆盖）
    /// </summary>
    public static class StuApply
    {
        /// <summary>
        /// One data-access instance is created for the type and shared by every tenant; each call
        /// picks the tenant through customerToken.
        /// </summary>
        private static readonly IStuApply dal = DALFactory.DataAccess.CreatDalInstace<IStuApply>();

        #region BaseMethod
        /// <summary>
        ///  判断对象是否存在
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        /// <param name="ID">培训项目ID，确保唯一性 labelInfo: ID 【SearchType:Equal】 sortInfo: Sortety</param>
        public static bool Exists(string customerToken, Guid ID)
        {
            return dal.Exists(customerToken, ID);
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        public static bool Add(string customerToken, Model.ImplementProcess.StuApply model)
        {
            return dal.Add(customerToken, model);
        }


        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        public static bool Update(string customerToken, Model.ImplementProcess.StuApply model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        /// <param name="ID">培训项目ID，确保唯一性 labelInfo: ID 【SearchType:Equal】 sortInfo: Sortety</param>
        public static bool Delete(string customerToken, Guid ID)
        {
            return dal.Delete(customerToken, ID);
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        /// <param name="ID">培训项目ID，确保唯一性 labelInfo: ID 【SearchType:Equal】 sortInfo: Sortety</param>
        public static Model.ImplementProcess.StuApply GetModel(string customerToken, Guid ID)
        {
            // Returns null when no row has this ID and the first row if several do.
            return Search<Model.ImplementProcess.StuApply>(customerToken, ID: ID).FirstOrDefault();
        }

        /// <summary>
        /// Only found models are cached, so an ID with no row goes to the database on every call.
        /// </summary>
        public static Model.ImplementProcess.StuApply GetModelByCache(string customerToken, Guid ID)
        {
            // The type prefix keeps these keys apart from other models' keys in the shared
            // in-process cache.
            var key = "StuApplyModel-" + customerToken + "-" + ID.ToString();
            var model = NetTrmpEnvironment.InProcessCache.Get(key) as Model.ImplementProcess.StuApply;
            if (model == null)
            {
                model = GetModel(customerToken, ID);
                if (model != null)
                {
                    NetTrmpEnvironment.InProcessCache.Insert(key, model);
                }
            }
            return model;
        }


        /// <summary>
        /// 对表 [ImplementProcess.StuApply] 的查询操作
        /// </summary>
        public static T[] Search<T>(
            string customerToken, //租户令牌
            Guid? ID = null, //培训项目ID，确保唯一性 labelInfo: ID 【SearchType:Equal】 sortInfo: Sortety
            Guid? ProjID = null, //培训项目ID labelInfo: ProjID 【SearchType:Equal】 sortInfo: Sortety
            int? ProjType = null, //项目类型：默认1(大市项目)，1(大市项目)，2(技师项目)，3(特种设备)，4(取证)， labelInfo: ProjType 【SearchType:Equal】 sortInfo: Sortety
            bool IsSearchName = false, string Name = null, // labelInfo: Name 【SearchType:BeginWith】 sortInfo: Sortety
            bool IsSearchCourseTime = false, int? CourseTime = null, // labelInfo: CourseTime 【SearchType:Equal】 sortInfo: Sortety
            bool IsSearchTrainObject = false, string TrainObject = null, // labelInfo: TrainObject 【SearchType:BeginWith】 sortInfo: Sortety
            DateTime? EndTime = null, //报名截止时间 labelInfo: EndTime 【SearchType:Equal】 sortInfo: Sortety
            DateTime? StartTme = null, //报名开始时间 labelInfo: StartTme 【SearchType:Equal】 sortInfo: Sortety
            bool IsSearchPlace = false, string Place = null, // labelInfo: Place 【SearchType:BeginWith】 sortInfo: Sortety
            DateTime? TrainSTime = null, //培训开始时间 labelInfo: TrainSTime 【SearchType:Equal】 sortInfo: Sortety
            string ChargerId = null, //培训项目负责人（用操作者Name区分不同的操作者）,多个 labelInfo: ChargerId 【SearchType:BeginWith】 sortInfo: Sortety
            bool IsSearchChargerPhone = false, string ChargerPhone = null, // labelInfo: ChargerPhone 【SearchType:BeginWith】 sortInfo: Sortety
            int? State = null, //状态 0 待完成 1 已完成 labelInfo: State 【SearchType:Equal】 sortInfo: Sortety
            string Creator = null, //创建人 labelInfo: Creator 【SearchType:BeginWith】 sortInfo: Sortety
            DateTime? AddTime = null, //创建时间 labelInfo: AddTime 【SearchType:Equal】 sortInfo: Sortety
            bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, // labelInfo: UpdateTime 【SearchType:Equal】 sortInfo: Sortety
            bool IsSearchUpdatePerson = false, string UpdatePerson = null, // labelInfo: UpdatePerson 【SearchType:BeginWith】 sortInfo: Sortety
            int? DelSign = null, //是否删除 0/1 labelInfo: DelSign 【SearchType:Equal】 sortInfo: Sortety
            bool IsSearchTrainInfo = false, string TrainInfo = null, //培训相关信息 labelInfo: TrainInfo 【SearchType:BeginWith】 sortInfo: Sortety
            int? IsApplyNum = null, int? ApplyNum = null, //报名人数 labelInfo: ApplyNum 【SearchType:Equal】 sortInfo: Sortety
            DateTime? TrainETime = null, string Company = null,
            Guid? LevelPlanId = null, string MoudleCode = null, PageInfo pageInfo = null)
            where T : Model.ImplementProcess.StuApply, new()
        {
            // Arguments reach the data layer by position, so their order must follow the
            // IStuApply.Search signature. Each IsSearch flag travels directly before the value it
            // belongs to.
            return dal.Search<T>(
                customerToken,
                ID,
                ProjID,
                ProjType,
                IsSearchName, Name,
                IsSearchCourseTime, CourseTime,
                IsSearchTrainObject, TrainObject,
                EndTime,
                StartTme,
                IsSearchPlace, Place,
                TrainSTime,
                ChargerId,
                IsSearchChargerPhone, ChargerPhone,
                State,
                Creator,
                AddTime,
                IsSearchUpdateTime, UpdateTime,
                IsSearchUpdatePerson, UpdatePerson,
                DelSign,
                IsSearchTrainInfo, TrainInfo,
                IsApplyNum, ApplyNum,
                TrainETime, Company, LevelPlanId, MoudleCode,
                pageInfo);
        }

        public static T[] SearchManager<T>(
           string customerToken, //租户令牌
           string Username, string Name,
           int? ProjType = null,
           PageInfo pageInfo = null)
           where T : Model.ImplementProcess.StuApply, new()
        {
            return dal.SearchManager<T>(
                customerToken,
                Username, Name,
                ProjType,
                pageInfo);

        }

        /// <summary>
        /// 删除指定项目全部报名信息
        /// </summary>
        /// <param name="ProjID"></param>
        /// <returns></returns>
        public static bool DeleteStuApply(string customerToken, Guid ProjID)
        {
            // Removes every application of the project in one call, not a single row.
            return dal.DeleteStuApply(customerToken, ProjID);
        }

        /// <summary>
        /// 保存多单位配额信息
        /// </summary>
        /// <param name="Company"></param>
        public static void SaveMultipleCompany(string customerToken, Guid TrainingNoticeId, string Creator, string Company)
        {
            // Quotas are rewritten only when both a notice ID and a company list are given. An
            // empty ID or an empty list leaves the notice's existing quotas as they are.
            if (TrainingNoticeId != Guid.Empty && !string.IsNullOrEmpty(Company))
            {
                // Every quota of the notice is removed first, so the list below replaces the whole
                // set rather than adding to it. If an Add fails partway, only the rows added so
                // far remain.
                TrainingNoticeQuota.Delete(customerToken, TrainingNoticeId: TrainingNoticeId);
                // Entries are split on commas with no trimming or de-duplication. For example,
                // "A,B" gives two quota rows, "A,A" gives two identical rows, and "A, B" gives a
                // second company of " B".
                var comlist = Company?.Split(',');
                foreach (var com in comlist)
                {
                    Model.ImplementProcess.TrainingNoticeQuota quota = new Model.ImplementProcess.TrainingNoticeQuota();
                    quota.NoticeQuotaId = Guid.NewGuid();
                    quota.TrainingNoticeId = TrainingNoticeId;
                    quota.Company = com;
                    // The display name is looked up once per entry, so a list of n companies costs
                    // n lookups.
                    quota.CompanyName = NetTrmp.Common.BLL.Company.GetCompanyNameByID(com);
                    quota.Creator = Creator;
                    quota.AddTime = DateTime.Now;
                    quota.DelSign = 0;
                    quota.Source = 1;
                    TrainingNoticeQuota.Add(customerToken, quota);
                }
            }
        }

        #endregion //BaseMethod

    }
}
