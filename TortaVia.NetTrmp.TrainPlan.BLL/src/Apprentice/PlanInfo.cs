using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    /// <summary>
    /// 数据传输对象
    /// </summary>
    public static class PlanInfo
    {
        /// <summary>
        /// One data-access instance is created on first use and shared by all static calls.
        /// </summary>
        private static readonly IPlanInfo dal = DataAccess.CreatDalInstace<IPlanInfo>();

      
        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">数据 model</param>
        /// <returns>返回上条数据</returns>
        public static bool Add(string customerToken, Model.Apprentice.PlanInfo model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">数据 模型</param>
        /// <returns>返回本条数据</returns>
        public static bool Update(string customerToken, Model.Apprentice.PlanInfo model)
        {
            // The cache entry for this ID is removed before the write, so readers reload it
            // instead of seeing the old plan.
            DeleteCache(customerToken, model.ID);
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="ID">数据 编号</param>
        /// <returns>返回删除 的数据</returns>
        public static bool Delete(string customerToken, System.Guid ID)
        {
            // The cache is cleared before the delete, whatever the delete returns.
            DeleteCache(customerToken, ID);
            return dal.Delete(customerToken, ID);
        }

        /// <summary>
        /// 获取一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="ID">数据 编号</param>
        /// <returns>返回一条数据 的数据 模型</returns>
        public static Model.Apprentice.PlanInfo GetModel(string customerToken, System.Guid ID, System.Guid? ApplicationID = null, int? Number = null)
        {
            // Returns null when no plan matches the ID and filters, or when Search returns null.
            return Search<Model.Apprentice.PlanInfo>(customerToken, ID, ApplicationID, Number)?.FirstOrDefault();

        }
        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="ID">数据 编号</param>
        public static void DeleteCache(string customerToken, System.Guid ID)
        {
            // The key depends only on ID and must match the one in GetModelByCache. customerToken
            // is not part of it.
            string key = $"PlanInfoModel-{ ID}";
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 获取一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="ID">数据 编号</param>
        /// <returns>返回一条数据 的数据 模型</returns>
        public static Model.Apprentice.PlanInfo GetModelByCache(string customerToken, System.Guid ID, System.Guid? ApplicationID = null, int? Number = null)
        {
            string key = $"PlanInfoModel-{ ID}";
            // The entry is keyed by ID only. ApplicationID and Number take effect only on the
            // first load, and later calls share that cached result.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (_) => GetModel(customerToken, ID, ApplicationID, Number));
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="ID">注重编号</param>
        /// <param name="ApplicationID">注重Token </param>
        /// <param name="TimeStart">开始时间 </param>
        /// <param name="TimeEnd">完成时间 </param>
        /// <param name="Content">培训内容 </param>
        /// <param name="Standard">达标标准 </param>
        /// <param name="Examining">考查方式 </param>
        /// <param name="ExaminingScore">考查分数 </param>
        /// <param name="IFQualified">是否合格（0、合格；1、不合格） </param>
        /// <param name="MasterAppraise">师傅评价 </param>
        /// <param name="MasterAppraiseScore">师傅评定分 </param>
        /// <param name="AppernticeAppraise">学员自评 </param>
        /// <param name="AppernticeAppraiseScore">学员自评分 </param>
        /// <param name="MasterID">师傅用户名 </param>
        /// <param name="Remark">备注 </param>
        /// <param name="Creator">创建人 </param>
        /// <param name="AddTime">创建时间 </param>
        /// <param name="UpdateTime">更新时间 </param>
        /// <param name="UpdatePerson">更新人 </param>
        /// <param name="DelSign">DelSign （0正常、1删除） </param>
        /// <param name="pageInfo">分页数据 模型</param>
        /// <returns> 数据 集合</returns>
        public static List<T> Search<T>(string customerToken, System.Guid? ID = null, System.Guid? ApplicationID = null, int? Number = null, System.DateTime? TimeStart = null, System.DateTime? TimeEnd = null, string Content = null, string Standard = null, string Examining = null, decimal? ExaminingScore = null, int? IFQualified = null, string MasterAppraise = null, decimal? MasterAppraiseScore = null, string AppernticeAppraise = null, decimal? AppernticeAppraiseScore = null, string MasterID = null, string Remark = null, string Creator = null, System.DateTime? AddTime = null, System.DateTime? UpdateTime = null, string UpdatePerson = null, int? DelSign = null, PageInfo pageInfo = null) where T : Model.Apprentice.PlanInfo, new()
        {
            // Filters left null are passed through unchanged to the data layer.
            return dal.Search<T>(customerToken, ID, ApplicationID, Number, TimeStart, TimeEnd, Content, Standard, Examining, ExaminingScore, IFQualified, MasterAppraise, MasterAppraiseScore, AppernticeAppraise, AppernticeAppraiseScore, MasterID, Remark, Creator, AddTime, UpdateTime, UpdatePerson, DelSign, pageInfo);
        }


        /// <summary>
        /// Linear search over a list the caller already holds, with no database or cache access.
        /// Returns the first plan with a matching ID, or null. PlanInfoList must not be null.
        /// </summary>
        public static Model.Apprentice.PlanInfo GetPlanInfoByID(List<Model.Apprentice.PlanInfo> PlanInfoList, System.Guid ID)
        {
            foreach (var p in PlanInfoList)
            {
                if (p.ID == ID)
                {
                    return p;
                }
            }
            return null;
        }
    }
}
