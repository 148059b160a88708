/*
 * Business-layer access to the certificate records attached to training projects. Each method
 * hands the customer token and its arguments to one shared data-access object. GetModel narrows
 * Search to a single id, and GetModelByCache keeps that result in the in-process cache.
 * InsertCertificateDataTran saves a project's certificate list in one data-layer call.
 */
using System;
using System.Collections.Generic;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
	///<summary>
	/// 外训项目证书表
	///</summary>
	public static class TrainOutCertificate
	{
		/// <summary>
		/// Created once by the data-access factory when the class is first used, and shared by
		/// every method; it keeps no customer state.
		/// </summary>
		private static readonly ITrainOutCertificate dal = DataAccess.CreatDalInstace<ITrainOutCertificate>();
		
		///<summary>
		/// 是否存在该记录
		///</summary>
		///<param name="TrainOutCertificateId"></param>
		///<returns>是否存在</returns>
		public static bool Exists(string customerToken,Guid TrainOutCertificateId)
		{
			// The existence check uses the certificate id only, with no project or company filter.
			return dal.Exists(customerToken,TrainOutCertificateId);
		}

		///<summary>
		/// 增加一条数据
		///</summary>
		public static bool Add(string customerToken,Model.TrainOut.TrainOutCertificate model)
		{
			return dal.Add(customerToken,model);
		}
	
		///<summary>
		/// 更新一条数据
		///</summary>
		public static bool Update(string customerToken,Model.TrainOut.TrainOutCertificate model)
		{
			return dal.Update(customerToken,model);
		}

		///<summary>
		/// 删除数据
		///</summary>
		public static bool Delete(string customerToken,Guid? TrainOutCertificateId=null,Guid? ProjId=null)
		{ 
		 // Both ids are optional and are forwarded as given. Which of them is set decides which
		 // rows the data layer targets, by single certificate or by project.
		 return dal.Delete(customerToken,TrainOutCertificateId, ProjId);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static Model.TrainOut.TrainOutCertificate GetModel(string customerToken,Guid TrainOutCertificateId)
		{
			// Only the certificate id filter is set, so a unique id yields zero or one item.
			var list = Search<Model.TrainOut.TrainOutCertificate>(customerToken, TrainOutCertificateId);

			// A missing id returns null instead of throwing.
			return list.Count > 0 ? list[0] : null;			
		}
        /// <summary>
        /// 得到线程池中缓存的数据
        /// </summary>
        public static Model.TrainOut.TrainOutCertificate GetModelByCache(string customerToken,Guid TrainOutCertificateId)
        {

            // The key holds the customer token and the certificate id, and Update and Delete here
            // never clear it.
            string cacheKey = "TrainOutCertificateModel-" + customerToken + "-" + TrainOutCertificateId;
            // On a miss, the lambda runs GetModel and stores its result; on a hit, the stored
            // object is returned without a data-layer call.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken,TrainOutCertificateId));

        }

        ///<summary>
        /// 列出全表记录
        ///</summary>
        public static List<T> Search<T>(string customerToken, Guid? TrainOutCertificateId = null, Guid? ProjId = null, int? ProjType = null, Guid? CertificateTypeId = null, string CertificateName = null, string Remark = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null,PageInfo pageInfo=null) where T : Model.TrainOut.TrainOutCertificate, new()
        {
            // Each filter left null is forwarded as null, in declaration order, together with
            // optional paging.
            return dal.Search<T>(customerToken, TrainOutCertificateId, ProjId, ProjType, CertificateTypeId, CertificateName, Remark, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #region 事务操作
        /// <summary>
        /// 事务保存证书数据
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="gProjID"></param>
        /// <param name="certificateList"></param>
        /// <param name="sCurUsername"></param>
        /// <returns></returns>
        public static bool InsertCertificateDataTran(string customerToken, Guid gProjID, List<Model.TrainOut.TrainOutCertificate> certificateList, string sCurUsername)
        {
            // The whole list is saved against gProjID in one data-layer call, with sCurUsername
            // passed on as given; nothing is checked here first.
            return dal.InsertCertificateDataTran(customerToken, gProjID, certificateList, sCurUsername);
        }
        #endregion
    }
}
