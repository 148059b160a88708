using System;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess
{
    /// <summary>
    /// 归档培训参与制定本方学员需求表（徒弟信息） 数据访问类
    ///  Creation 2021/5/18 14:25:00 （代码是自动生成的 - 2023/5/9 重新生成并覆盖）
    /// </summary>
    public static class StuApplyDetail
    {
        /// <summary>
        /// One data-access instance is created for the type and shared by every tenant; each call
        /// picks the tenant through customerToken.
        /// </summary>
        private static readonly IStuApplyDetail dal = DALFactory.DataAccess.CreatDalInstace<IStuApplyDetail>();

        #region BaseMethod
        /// <summary>
        ///  判断对象是否存在
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        /// <param name="ID">ID labelInfo: ID 【SearchType:Equal】 sortInfo: Sortety</param>
        public static bool Exists(string customerToken, Guid ID)
        {
            return dal.Exists(customerToken, ID);
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        public static bool Add(string customerToken, Model.ImplementProcess.StuApplyDetail model)
        {
            return dal.Add(customerToken, model);
        }


        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        public static bool Update(string customerToken, Model.ImplementProcess.StuApplyDetail model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        /// <param name="ID">ID labelInfo: ID 【SearchType:Equal】 sortInfo: Sortety</param>
        public static bool Delete(string customerToken, Guid ID)
        {
            return dal.Delete(customerToken, ID);
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        /// <param name="ID">ID labelInfo: ID 【SearchType:Equal】 sortInfo: Sortety</param>
        public static Model.ImplementProcess.StuApplyDetail GetModel(string customerToken, Guid ID)
        {
            // Returns null when no row has this ID and the first row if several do.
            return Search<Model.ImplementProcess.StuApplyDetail>(customerToken, ID: ID).FirstOrDefault();
        }
        /// <summary>
        /// Only found details are cached, so an ID with no row is queried again on every call.
        /// </summary>
        public static Model.ImplementProcess.StuApplyDetail GetModelByCache(string customerToken, Guid ID)
        {
            // The type prefix keeps these keys apart from StuApply and StuForm keys that may hold
            // the same Guid.
            var key = "StuApplyDetailModel-" + customerToken + "-" + ID.ToString();
            var model = NetTrmpEnvironment.InProcessCache.Get(key) as Model.ImplementProcess.StuApplyDetail;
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
        /// 对表 [ImplementProcess.StuApplyDetail] 的查询操作
        /// </summary>
        public static T[] Search<T>(
            string customerToken, //租户令牌
            Guid? ID = null, //ID labelInfo: ID 【SearchType:Equal】 sortInfo: Sortety
            bool IsSearchCompany = false, string Company = null, //报名单位统一社会信用代码 labelInfo: Company 【SearchType:BeginWith】 sortInfo: Sortety
            bool IsSearchCompanyName = false, string CompanyName = null, //单位名称 labelInfo: CompanyName 【SearchType:BeginWith】 sortInfo: Sortety
            string Username = null, //学员账号 labelInfo: Username 【SearchType:BeginWith】 sortInfo: Sortety
            bool IsSearchIDCard = false, string IDCard = null, //报名人身份证 labelInfo: IDCard 【SearchType:BeginWith】 sortInfo: Sortety
            bool IsSearchName = false, string Name = null, //姓名 labelInfo: Name 【SearchType:BeginWith】 sortInfo: Sortety
            Guid? ApplyID = null, //报名Id labelInfo: ApplyID 【SearchType:Equal】 sortInfo: Sortety
            string Creator = null, //创建人 labelInfo: Creator 【SearchType:BeginWith】 sortInfo: Sortety
            DateTime? AddTime = null, //创建时间 labelInfo: AddTime 【SearchType:Equal】 sortInfo: Sortety
            bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, // labelInfo: UpdateTime 【SearchType:Equal】 sortInfo: Sortety
            bool IsSearchUpdatePerson = false, string UpdatePerson = null, // labelInfo: UpdatePerson 【SearchType:BeginWith】 sortInfo: Sortety
            int? DelSign = null, //是否删除 0/1 labelInfo: DelSign 【SearchType:Equal】 sortInfo: Sortety
            Guid? StuID = null,
            PageInfo pageInfo = null)
            where T : Model.ImplementProcess.StuApplyDetail, new()
        {
            // Arguments reach the data layer by position, so their order must follow the
            // IStuApplyDetail.Search signature, with each IsSearch flag just before its value.
            return dal.Search<T>(
                customerToken,
                ID,
                IsSearchCompany, Company,
                IsSearchCompanyName, CompanyName,
                Username,
                IsSearchIDCard, IDCard,
                IsSearchName, Name,
                ApplyID,
                Creator,
                AddTime,
                IsSearchUpdateTime, UpdateTime,
                IsSearchUpdatePerson, UpdatePerson,
                DelSign,
                StuID,
                pageInfo);
        }
        #endregion //BaseMethod

    }
}
