using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Certificate.Prediction;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Certificate.Prediction;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Certificate.Prediction
{
    /// <summary>
    /// ForecastNameBLL
    /// </summary>
    public static class ForecastName
    {
        /// <summary>
        /// 名称：新增
        /// 描述：
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="model">
        ///iD---ID
        ///name---预案名称
        ///number---期号
        ///type---预案类型1.演练  2.考试
        ///endTime---截止时间
        ///startTme---开始时间
        ///leadShift---主导员工(字符串数组)
        ///teacher---配合单位(字符串数组)
        ///creator---创建人
        ///addTime---创建时间
        ///updateTime---修改时间
        ///updatePerson---修改人
        ///delSign---删除标识
        ///</param>
        /// <returns>true or false</returns>

        public static bool Add(string customerToken,TrainPlan.Model.Certificate.Prediction.ForecastName model)
        {
            return dal.Add(customerToken,model);
	    }

        /// <summary>
        /// 名称：修改
        /// 描述：主键不变，修改数据
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="model">
        ///iD---ID
        ///name---预案名称
        ///number---期号
        ///type---预案类型1.演练  2.考试
        ///endTime---截止时间
        ///startTme---开始时间
        ///leadShift---主导员工(字符串数组)
        ///teacher---配合单位(字符串数组)
        ///creator---创建人
        ///addTime---创建时间
        ///updateTime---修改时间
        ///updatePerson---修改人
        ///delSign---删除标识
        ///</param>
        /// <returns>true or false</returns>

        public static bool Update(string customerToken, TrainPlan.Model.Certificate.Prediction.ForecastName model)
        {
            //添加删除缓存，以免造成读取数据不同步
            DeleteCache(customerToken, model.ID);
            // Clears the cache before writing, so the next GetModelByCache reads the updated row.
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 名称：删除
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="iD">数据表的主键ID</param>
        /// <returns>true or false</returns>

        public static bool Delete(string customerToken, System.Guid ID)
        {
            //添加删除缓存，以免造成读取数据不同步
            DeleteCache(customerToken,ID);
            // The cache is cleared even if the delete then fails; the next read reloads from the
            // database.
            return dal.Delete(customerToken, ID);
        }

        /// <summary>
        /// 名称：按主键ID得到关联模型
        /// 描述：唯一获取记录
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="iD">数据表的主键ID</param>
        /// <returns>数据表的model模型</returns>
        public static TrainPlan.Model.Certificate.Prediction.ForecastName GetModel(string customerToken,System.Guid ID)
        {
			// No DelSign filter is applied, so a record marked deleted is still returned by ID.
			return Search<TrainPlan.Model.Certificate.Prediction.ForecastName>(customerToken,ID)?.FirstOrDefault();
        }


        /// <summary>
        /// 名称：删除缓存中数据
        /// 描述：直接从缓存库中删除
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="iD">数据表的主键ID</param>
        /// <returns></returns>
        public static void DeleteCache(string customerToken, Guid ID)
        {
            //约定缓存Key为：ForecastNameModel-Guid
            var cacheKey =  "ForecastNameModel-"+ID;

            //从缓存库中删除
            NetTrmp.NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        /// <summary>
        /// 名称：按主键ID得到关联模型
        /// 描述：唯一获取记录
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="iD">数据表的主键ID</param>
        /// <returns>数据表的model模型</returns>
        public static TrainPlan.Model.Certificate.Prediction.ForecastName GetModelByCache(string customerToken,System.Guid ID)
        {
			//约定缓存Key为：ForecastNameModel-Guid
            var cacheKey =  "ForecastNameModel-"+ID;

            // Uses the same key format as DeleteCache. If one is changed and not the other,
            // updates leave stale entries.
            return NetTrmp.NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken,ID));
        }
               
        /// <summary>
        /// 查询数据列表
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="ID">ID</param>
        /// <param name="Name">预案名称</param>
        /// <param name="Number">期号</param>
        /// <param name="Type">预测类型</param>
        /// <param name="EndTime">截止时间</param>
        /// <param name="StartTme">开始时间</param>
        /// <param name="LeadShift">主导员工(字符串数组)</param>
        /// <param name="Teacher">配合单位(字符串数组)</param>
        /// <param name="Creator">创建人</param>
        /// <param name="AddTime">创建时间</param>
        /// <param name="UpdateTime">修改时间</param>
        /// <param name="UpdatePerson">修改人</param>
        /// <param name="DelSign">删除标识</param>
        /// <param name="pageInfo"></param>
        /// <returns>数据列表</returns>
        public static List<T> Search<T>(string customerToken, Guid? ID = null,string Name=null,int? Number=null,Guid? Type=null,DateTime? EndTime=null,DateTime? StartTme=null,string LeadShift=null,string Teacher=null,string Creator=null,DateTime? AddTime=null,DateTime? UpdateTime=null,string UpdatePerson=null,int? DelSign=null, PageInfo pageInfo = null) where T : TrainPlan.Model.Certificate.Prediction.ForecastName, new()
        {
            // Arguments are passed in the same order as the parameter list, so a new filter must
            // be added in the same place in both lists.
            return dal.Search<T>(customerToken,ID, Name,Number,Type,EndTime,StartTme,LeadShift,Teacher,Creator,AddTime,UpdateTime,UpdatePerson,DelSign, pageInfo);
        }
        /// <summary>
        /// Created once and shared by all callers.
        /// </summary>
        private static readonly IForecastName dal = DataAccess.CreatDalInstace<IForecastName>();
    }
}
