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
    public static class Master
    {
        /// <summary>
        /// One data-access instance is created when the class is first used and shared by every
        /// call. All methods here are static and go through it.
        /// </summary>
        private static readonly IMaster dal = DataAccess.CreatDalInstace<IMaster>();

      
        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">数据 model</param>
        /// <returns>返回上条数据</returns>
        public static bool Add(string customerToken, Model.Apprentice.Master model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">数据 模型</param>
        /// <returns>返回本条数据</returns>
        public static bool Update(string customerToken, Model.Apprentice.Master model)
        {
            // The cached copy is dropped before the write, so the next GetModelByCache reads the
            // database again rather than returning the old record.
            DeleteCache(customerToken, model.MasterID);
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="MasterID">数据 编号</param>
        /// <returns>返回删除 的数据</returns>
        public static bool Delete(string customerToken, System.Guid MasterID)
        {
            // The cache entry is removed even if the delete that follows fails. The only cost is
            // one extra database read later.
            DeleteCache(customerToken, MasterID);
            return dal.Delete(customerToken, MasterID);
        }

        /// <summary>
        /// 获取一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="MasterID">数据 编号</param>
        /// <returns>返回一条数据 的数据 模型</returns>
        public static Model.Apprentice.Master GetModel(string customerToken, System.Guid MasterID, System.Guid? ApplicationID = null, string UserName = null)
        {
            // Returns null when nothing matches. The null-conditional also covers a null list from
            // the data layer.
            return Search<Model.Apprentice.Master>(customerToken, MasterID, ApplicationID, UserName)?.FirstOrDefault();

        }
        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="MasterID">数据 编号</param>
        public static void DeleteCache(string customerToken, System.Guid MasterID)
        {
            // The key uses only MasterID, not customerToken. It must stay identical to the key
            // built in GetModelByCache, or cached entries will never be removed.
            string key = $"MasterModel-{ MasterID}";
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 获取一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="MasterID">数据 编号</param>
        /// <returns>返回一条数据 的数据 模型</returns>
        public static Model.Apprentice.Master GetModelByCache(string customerToken, System.Guid MasterID, System.Guid? ApplicationID = null, string UserName = null)
        {
            string key = $"MasterModel-{ MasterID}";
            // The cache is keyed by ID alone and holds the unfiltered record. Calls with
            // ApplicationID or UserName read the database directly. A null result
            // may be cached, depending on the cache.
            if (ApplicationID != null || UserName != null)
                return GetModel(customerToken, MasterID, ApplicationID, UserName);
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (_) => GetModel(customerToken, MasterID));
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="MasterID">编号</param>
        /// <param name="ApplicationID">BasicApplication 表的Id</param>
        /// <param name="UserName">用户 </param>
        /// <param name="Name">姓名 </param>
        /// <param name="CompanyID"></param>
        /// <param name="Sex">性别 </param>
        /// <param name="BornTime">出生年月 </param>
        /// <param name="JoinTime">参加工作时间 </param>
        /// <param name="Degree">学历 </param>
        /// <param name="Political">政治面貌 </param>
        /// <param name="Job">岗位 </param>
        /// <param name="JLV">级别 </param>
        /// <param name="Post">工种 </param>
        /// <param name="Remark">备注 </param>
        /// <param name="Creator">创建人 </param>
        /// <param name="AddTime">创建时间 </param>
        /// <param name="UpdateTime">更新时间 </param>
        /// <param name="UpdatePerson">更新人 </param>
        /// <param name="DelSign">删除标记（0正常、1删除）</param>
        /// <param name="ViewFormId">'查看表单ID' </param>
        /// <param name="EditFormId">'编辑表单ID' </param>
        /// <param name="pageInfo">分页数据 模型</param>
        /// <returns> 数据 集合</returns>
        public static List<T> Search<T>(string customerToken, System.Guid? MasterID = null, System.Guid? ApplicationID = null, string UserName = null, string Name = null, string CompanyID = null, string Sex = null, System.DateTime? BornTime = null, System.DateTime? JoinTime = null, string Degree = null, string Political = null, string Job = null, string JLV = null, string Post = null, string Remark = null, string Creator = null, System.DateTime? AddTime = null, System.DateTime? UpdateTime = null, string UpdatePerson = null, int? DelSign = null, System.Guid? ViewFormId = null, System.Guid? EditFormId = null, string ExtendData = null, PageInfo pageInfo = null) where T : Model.Apprentice.Master, new()
        {
            // Every filter left null is passed through unchanged. pageInfo controls paging.
            return dal.Search<T>(customerToken, MasterID, ApplicationID, UserName, Name, CompanyID, Sex, BornTime, JoinTime, Degree, Political, Job, JLV, Post, Remark, Creator, AddTime, UpdateTime, UpdatePerson, DelSign, ViewFormId, EditFormId, ExtendData, pageInfo);
        }


        /// <summary>
        /// Looks up a master by ApplicationID (the second positional filter), not by MasterID.
        /// Returns the first match, or null when none exists.
        /// </summary>
        public static Model.Apprentice.Master GetMasterByInfoID(string customerToken, System.Guid infoID)
        {
            // Positional arguments: null is MasterID and infoID is ApplicationID. Reordering the
            // Search parameters would silently change this lookup.
            List<Model.Apprentice.Master> masterList = Search<Model.Apprentice.Master>(customerToken, null, infoID);
            if (masterList.Count > 0)
                return masterList[0];
            return null;
        }
    }
}
