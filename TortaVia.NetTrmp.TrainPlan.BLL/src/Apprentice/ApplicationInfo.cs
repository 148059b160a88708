/*
 * Provides the business layer for apprentice application records. Each static method passes a
 * customer token and filters to a shared data-access instance. Update and Delete first remove the
 * in-process cache entry keyed "ApplicationInfoModel-" plus the ID. GetModelByCache fills that
 * same entry from GetModel, which reads through Search and excludes soft-deleted rows. As an
 * IAuditable, the class resolves the customer token from a company ID. When an audit completes, it
 * reloads the application, marks the linked employee as apprenticed and publishes the application
 * to a topic exchange whose routing key combines relation type and audit state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.Cache;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Apprentice;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Audit.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    /// <summary>
    /// ApplicationInfoBLL
    /// </summary>
    public  class ApplicationInfo : IAuditable
    {
        /// <summary>
        /// Created once when the type is first used and shared by every static method and by the
        /// instance audit methods below.
        /// </summary>
        private static readonly IApplicationInfo dal = DataAccess.CreatDalInstace<IApplicationInfo>();

        /// <summary>
        /// 名称：新增
        /// 描述：
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="model">
        ///applicationID---申请ID
        ///yearInfo---年度
        ///companyID---伙伴ID
        ///relationtype---关联类型
        ///timeStart---开始时间
        ///timeEnd---结束时间
        ///purpose---目的
        ///periods---周期数
        ///auditState---审核状态 0:默认 1:通过  2:不通过 
        ///remark---备注
        ///creator---创建人
        ///addTime---创建时间
        ///updateTime---修改时间
        ///updatePerson---修改人
        ///delSign---删除标识
        ///</param>
        /// <returns>true or false</returns>

        public static bool Add(string customerToken,TrainPlan.Model.Apprentice.ApplicationInfo model)
        {
            // Add evicts no cache entry, unlike Update and Delete.
            return dal.Add(customerToken,model);
	    }

        /// <summary>
        /// 名称：修改
        /// 描述：主键不变，修改数据
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="model">
        ///applicationID---申请ID
        ///yearInfo---年度
        ///companyID---伙伴ID
        ///relationtype---关联类型
        ///timeStart---开始时间
        ///timeEnd---结束时间
        ///purpose---目的
        ///periods---周期数
        ///auditState---审核状态 0:默认 1:通过  2:不通过 
        ///remark---备注
        ///creator---创建人
        ///addTime---创建时间
        ///updateTime---修改时间
        ///updatePerson---修改人
        ///delSign---删除标识
        ///</param>
        /// <returns>true or false</returns>

        public static bool Update(string customerToken, TrainPlan.Model.Apprentice.ApplicationInfo model)
        {
            //添加删除缓存，以免造成读取数据不同步
            DeleteCache(customerToken, model.ApplicationID);
            // The cache key is built from the ID alone, so customerToken plays no part in which
            // entry is evicted.
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 名称：删除
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="applicationID">数据表的主键ApplicationID</param>
        /// <returns>true or false</returns>

        public static bool Delete(string customerToken, System.Guid ApplicationID)
        {
            //添加删除缓存，以免造成读取数据不同步
            DeleteCache(customerToken,ApplicationID);
            // The entry is evicted before the database call, whatever that call then returns.
            return dal.Delete(customerToken, ApplicationID);
        }

        /// <summary>
        /// 名称：按主键ID得到关联模型
        /// 描述：唯一获取记录
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="applicationID">数据表的主键ID</param>
        /// <returns>数据表的model模型</returns>
        public static TrainPlan.Model.Apprentice.ApplicationInfo GetModel(string customerToken,System.Guid ApplicationID)
        {
			// DelSign 0 limits the match to rows not marked deleted, so a soft-deleted application
			// yields null. The null-conditional handles a null list from Search, and
			// FirstOrDefault gives null when nothing matches.
			return Search<TrainPlan.Model.Apprentice.ApplicationInfo>(customerToken, ApplicationID:ApplicationID, DelSign:0)?.FirstOrDefault();
        }


        /// <summary>
        /// 名称：删除缓存中数据
        /// 描述：直接从缓存库中删除
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="applicationID">数据表的主键ApplicationID</param>
        /// <returns></returns>
        public static void DeleteCache(string customerToken, Guid ApplicationID)
        {
            //约定缓存Key为：ApplicationInfoModel-Guid
            var cacheKey =  "ApplicationInfoModel-"+ApplicationID;

            //从缓存库中删除
            NetTrmp.NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        /// <summary>
        /// 名称：按主键ID得到关联模型
        /// 描述：唯一获取记录
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="applicationID">数据表的主键ID</param>
        /// <returns>数据表的model模型</returns>
        public static TrainPlan.Model.Apprentice.ApplicationInfo GetModelByCache(string customerToken,System.Guid ApplicationID)
        {
			//约定缓存Key为：ApplicationInfoModel-Guid
            var cacheKey =  "ApplicationInfoModel-"+ApplicationID;

            // The key format matches DeleteCache, so Update and Delete invalidate what is stored
            // here. On a miss the factory runs GetModel. For example, ID
            // 3f2504e0-4f89-11d3-9a0c-0305e82c3301 gives the key
            // "ApplicationInfoModel-3f2504e0-4f89-11d3-9a0c-0305e82c3301".
            return NetTrmp.NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken,ApplicationID));
        }
               
        /// <summary>
        /// 查询数据列表
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="ApplicationID">申请ID</param>
        /// <param name="YearInfo">年度</param>
        /// <param name="CompanyID">伙伴ID</param>
        /// <param name="RelationType">关联类型</param>
        /// <param name="TimeStart">开始时间</param>
        /// <param name="TimeEnd">结束时间</param>
        /// <param name="Purpose">目的</param>
        /// <param name="Periods">周期数</param>
        /// <param name="AuditState">审核状态 0:默认 1:通过  2:不通过 </param>
        /// <param name="Remark">备注</param>
        /// <param name="Creator">创建人</param>
        /// <param name="AddTime">创建时间</param>
        /// <param name="UpdateTime">修改时间</param>
        /// <param name="UpdatePerson">修改人</param>
        /// <param name="DelSign">删除标识</param>
        /// <param name="pageInfo"></param>
        /// <returns>数据列表</returns>
        public static List<T> Search<T>(string customerToken, Guid? ApplicationID = null,int? YearInfo=null,string CompanyID=null ,int? RelationType=null,DateTime? TimeStart=null,DateTime?TimeEnd=null,string Purpose=null,int? Periods=null,int? AuditState=null,string Remark=null,string Creator=null,DateTime? AddTime=null,DateTime? UpdateTime=null,string UpdatePerson=null,int? DelSign=null, PageInfo pageInfo = null) where T : TrainPlan.Model.Apprentice.ApplicationInfo, new()
        {
            // Filters are passed to the data layer by position, so their order here must match the
            // data-layer signature. T must derive from the application model and have a
            // parameterless constructor.
            return dal.Search<T>(customerToken, ApplicationID, RelationType, YearInfo, CompanyID, TimeStart ,TimeEnd,Purpose, Periods, AuditState, Remark,Creator, AddTime, UpdateTime, UpdatePerson,DelSign, pageInfo);
        }

        /// <summary>
        /// 获取有效任务（开始时间小于End且结束时间大于Begin）
        /// </summary>
        /// <param name="customerToken">公司令牌</param>
        /// <param name="Begin">时间范围起始</param>
        /// <param name="End">时间范围结束</param>
        /// <returns></returns>
        public static DataTable GetValidPlanByDate(string customerToken, DateTime Begin, DateTime End)
        {
            // Returns a raw DataTable with no cache involvement.
            return dal.GetValidPlanByDate(customerToken, Begin, End);
        }

        /// <summary>
        /// 获取导师带徒列表
        /// </summary>
        /// <param name="customerToken">公司令牌</param>
        /// <param name="key">搜索关键词</param>
        /// <param name="pageInfo">分页参数</param>
        /// <returns></returns>
        public static DataTable GetTrainAppernticeList(string customerToken,bool IsAddList, string key = null, Guid? ApplicationID = null, string MasterUserName = null , string MasterUserNameInfo=null, string radioGroupCount = null, string userNameInfo = null
            , string AppUserName = null, string companyID = null, int? RelationType = null, DateTime? TimeStart = null, DateTime? TimeEnd = null
            , string Purpose = null, int? Periods = null, int? AuditState = null, string Remark = null, string creator = null, DateTime? add_time = null,string year=null
            , DateTime? update_time = null, string update_person = null, int? del_sign = null,string userType=null,string masterType=null, List<int> monthList = null,PageInfo pageInfo=null)
        {
            // Every filter after IsAddList is passed by name, so reordering this method's optional
            // parameters does not change which value reaches which data-layer parameter.
            return dal.GetTrainAppernticeList(customerToken, IsAddList,key: key, ApplicationID: ApplicationID, 
                MasterUserName: MasterUserName,MasterUserNameInfo:MasterUserNameInfo,userNameInfo:userNameInfo,radioGroupCount:radioGroupCount, AppUserName: AppUserName, companyID: companyID, RelationType: RelationType
                , TimeStart:TimeStart, TimeEnd:TimeEnd, Purpose: Purpose, Periods: Periods, AuditState: AuditState, Remark: Remark,creator: creator,
                add_time: add_time, year: year,update_time: update_time, update_person: update_person, del_sign: del_sign,userType:userType,
                masterType: masterType, monthList: monthList,pageInfo: pageInfo);
        }

        /// <summary>
        /// GetTypeNameBYID maps a 1-based type ID to this four-entry list, so ID n reads index n -
        /// 1.
        /// </summary>
        static string[] typeList = new string[] { "新员工", "转岗员工", "基础型", "提高型" };


        /// <summary>
        /// This three-entry list is used in place of typeList only for the single customer token
        /// tested in GetTypeNameBYID.
        /// </summary>
        static string[] JLSHtypeList = new string[] { "公司级-壮苗","部门级-幼苗","部门级-青苗"};
        /// <summary>
        /// 根据类型ID获取类型名称
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetTypeNameBYID(string customerToken,int id)
        {
            // An exact, case-sensitive string comparison on the token chooses which list is used.
            if (customerToken == "nettrmp.app.customer.miralix")
            {
                // Valid IDs here are 1 to 3. For example, ID 2 reads index 1, while ID 0 or 4
                // falls through to the unknown-type text.
                if (id >= 1 && id <= JLSHtypeList.Length)
                {
                    // The subtraction converts the 1-based ID to a 0-based array index.
                    return JLSHtypeList[id - 1];
                }
                else
                {
                    return "未知类型";
                }
            }
            else
            {
                // Valid IDs here are 1 to 4. ID 4 returns typeList[3], and ID 5 returns the
                // unknown-type text.
                if (id >= 1 && id <= typeList.Length)
                {
                    return typeList[id - 1];
                }
                else
                {
                    return "未知类型";
                }
            }
        }

        /// <summary>
        /// 新增师徒关系
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="master"></param>
        /// <param name="apprentice"></param>
        /// <param name="applicetionInfo"></param>
        /// <param name="planInfoList"></param>
        /// <returns></returns>
        public static bool AddTrinAppernticeInfo(string customerToken, Model.Apprentice.Master master, Model.Apprentice.Apprentice apprentice, Model.Apprentice.ApplicationInfo applicetionInfo, Model.Apprentice.PlanInfo[] planInfoList)
        {
            // Master, apprentice, application and plan array are handed over in a single
            // data-layer call. No cache entry is evicted here.
            return dal.AddTrinAppernticeInfo(customerToken, master, apprentice, applicetionInfo, planInfoList);
        }

        /// <summary>
        /// 带徒管理
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyId"></param>
        /// <param name="yearinfo"></param>
        /// <param name="monthList"></param>
        /// <param name="contractType"></param>
        /// <param name="userName"></param>
        /// <param name="radioGroupCount"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable GetCompanyList(string customerToken, string companyId = null, int? yearinfo = null, List<int> monthList = null, int? contractType = null, string userName = null, string radioGroupCount = null, PageInfo pageInfo = null)
        {
            // All filters are passed by position straight to the data layer, so their order must
            // match its signature.
            return dal.GetCompanyList(customerToken, companyId, yearinfo, monthList, contractType, userName, radioGroupCount, pageInfo);
        }


        #region 实现服务接口

        /// <summary>
        /// The audit subsystem identifies the record by proj_id, which is used here as the
        /// ApplicationID.
        /// </summary>
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // If no related customer is found, the null-conditional yields a null token, which is
            // passed on as is.
            var customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            return GetModel(customerToken, proj_id);
        }

        /// <summary>
        /// Runs after an audit finishes. It reloads the application, flags the apprentice's
        /// employee record, then publishes the stored application.
        /// </summary>
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany)?.CustomerToken;

            // Reloading picks up the audit state as stored, not as the caller last saw it.
            var curModel = GetModel(customerToken, proj_id);
            // curModel is null when the application is deleted or missing; nothing is published
            // then.
            if (curModel == null)
            {
                return;
            }
            // Takes the first apprentice linked to this application by ApplicationID.
            var curApprentice = Apprentice.Search<Model.Apprentice.Apprentice>(customerToken, ApplicationID: curModel.ApplicationID).FirstOrDefault();

            // With no apprentice record, the employee update is skipped but publishing still
            // happens.
            if (curApprentice != null)
            {
                // Looks up the employee by the apprentice's user name and uses the first match.
                var lookList = EmployeeInfo.Search<Model.Apprentice.EmployeeInfo>(customerToken, Username: curApprentice.UserName).FirstOrDefault();
                if (lookList != null)
                {
                    // A value of 1 marks the employee as having an apprenticeship.
                    lookList.IsApprenticed = 1;
                    // Links the employee to this application so the employee record points back to
                    // it.
                    lookList.ApprenticeId = curModel.ApplicationID;
                    // Persists the flag and the link. The return value is not checked.
                    EmployeeInfo.Update(customerToken, lookList);
                }
            }


            //发布消息
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher(new TortaVia.MessageQueue.PublishSetting<Model.Apprentice.ApplicationInfo>()
            {
                ExchangeType = TortaVia.MessageQueue.ExchangeTypeEnum.Topic,
                MessageTypeId = Model.Apprentice.ApplicationInfo.MessageTypeId//关联设置
            });

            // The key is "<RelationType>.<StepResult name>". The enum cast makes AuditState print
            // as its member name. If no member matches, the number itself appears, as in "2.7".
            var routingKey = string.Format("{0}.{1}", curModel.RelationType, (TortaVia.NetTrmp.Audit.Model.Constants.StepResult)curModel.AuditState);
            // Publishes on every completed audit whose application is found, whether or not an
            // apprentice or employee record was found.
            publisher.MessagePublish(curModel, routingKey);

        }
        #endregion
    }
}
