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
    /// ZhCertificateTypeBLL
    /// </summary>
    public static class ZhCertificateType
    {
        /// <summary>
        /// 名称：新增
        /// 描述：
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="model">
        ///iD---ID
        ///name---证书类型名称
        ///pID---父级证书类别ID = 0
        ///delSign---删除标记
        ///</param>
        /// <returns>true or false</returns>

        public static bool Add(string customerToken,TrainPlan.Model.Certificate.Prediction.ZhCertificateType model)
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
        ///name---证书类型名称
        ///pID---父级证书类别ID = 0
        ///delSign---删除标记
        ///</param>
        /// <returns>true or false</returns>

        public static bool Update(string customerToken, TrainPlan.Model.Certificate.Prediction.ZhCertificateType model)
        {
            //添加删除缓存，以免造成读取数据不同步
            DeleteCache(customerToken, model.ID);
            // Clears the cached copy before writing so later reads do not see the old type.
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
            return dal.Delete(customerToken, ID);
        }

        /// <summary>
        /// 名称：按主键ID得到关联模型
        /// 描述：唯一获取记录
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="iD">数据表的主键ID</param>
        /// <returns>数据表的model模型</returns>
        public static TrainPlan.Model.Certificate.Prediction.ZhCertificateType GetModel(string customerToken,System.Guid ID)
        {
			// The DelSign filter is left null, so deleted types are returned as well.
			return Search<TrainPlan.Model.Certificate.Prediction.ZhCertificateType>(customerToken,ID)?.FirstOrDefault();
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
            //约定缓存Key为：ZhCertificateTypeModel-Guid
            var cacheKey =  "ZhCertificateTypeModel-"+ID;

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
        public static TrainPlan.Model.Certificate.Prediction.ZhCertificateType GetModelByCache(string customerToken,System.Guid ID)
        {
			//约定缓存Key为：ZhCertificateTypeModel-Guid
            var cacheKey =  "ZhCertificateTypeModel-"+ID;

            // The key holds only the ID, so the first customer to load an ID decides the cached
            // value for all customers in this process.
            return NetTrmp.NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken,ID));
        }
               
        /// <summary>
        /// 查询数据列表
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="ID">ID</param>
        /// <param name="Name">证书类型名称</param>
        /// <param name="PID">父级证书类别ID = 0</param>
        /// <param name="DelSign">删除标记</param>
        /// <param name="pageInfo"></param>
        /// <returns>数据列表</returns>
        public static List<T> Search<T>(string customerToken, Guid? ID = null,string Name=null,Guid? PID=null,int? DelSign=null, PageInfo pageInfo = null) where T : TrainPlan.Model.Certificate.Prediction.ZhCertificateType, new()
        {
            // Each null argument means that field is not filtered.
            return dal.Search<T>(customerToken,ID, Name,PID,DelSign, pageInfo);
        }
        /// <summary>
        /// Created once by the DAL factory and shared by all callers.
        /// </summary>
        private static readonly IZhCertificateType dal = DataAccess.CreatDalInstace<IZhCertificateType>();
    }
}
