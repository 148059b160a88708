using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Certificate;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Certificate;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Certificate
{
    /// <summary>
    /// InfoBLL
    /// </summary>
    public static class Info
    {
        /// <summary>
        /// 名称：新增
        /// 描述：
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="model">
        ///iD---iD
        ///userName---用户名
        ///realName---真实姓名
        ///companyID---公司ID
        ///orgName---组织机构完整性，最多由三层组成，每层由“/”进行分割
        ///sources---证书来源：1 系统自建 2 系统推送
        ///certificateNo---证书编号
        ///certificeteName---证书名称
        ///authority---授权单位
        ///level---等级
        ///category---种类
        ///score---分数
        ///certificateID---证书ID
        ///initialDate---取得日期
        ///dueDate---有效日期
        ///deleteSign---删除标识
        ///viewFormId---绑定查看表单ID
        ///editFormId---绑定编辑表单ID
        ///extendData---扩展数据
        ///remark---备注
        ///creator---创建人
        ///createTime---创建时间
        ///updateUser---修改人
        ///updateTime---修改时间
        ///</param>
        /// <returns>true or false</returns>

        public static bool Add(string customerToken,TrainPlan.Model.Certificate.Info model)
        {
            return dal.Add(customerToken,model);
	    }

        /// <summary>
        /// 名称：修改
        /// 描述：主键不变，修改数据
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="model">
        ///iD---iD
        ///userName---用户名
        ///realName---真实姓名
        ///companyID---公司ID
        ///orgName---组织机构完整性，最多由三层组成，每层由“/”进行分割
        ///sources---证书来源：1 系统自建 2 系统推送
        ///certificateNo---证书编号
        ///certificeteName---证书名称
        ///authority---授权单位
        ///level---等级
        ///category---种类
        ///score---分数
        ///certificateID---证书ID
        ///initialDate---取得日期
        ///dueDate---有效日期
        ///deleteSign---删除标识
        ///viewFormId---绑定查看表单ID
        ///editFormId---绑定编辑表单ID
        ///extendData---扩展数据
        ///remark---备注
        ///creator---创建人
        ///createTime---创建时间
        ///updateUser---修改人
        ///updateTime---修改时间
        ///</param>
        /// <returns>true or false</returns>

        public static bool Update(string customerToken, TrainPlan.Model.Certificate.Info model)
        {
            //添加删除缓存，以免造成读取数据不同步
            DeleteCache(customerToken, model.ID);
            // The cache entry is removed before the database write, so a read made between the two
            // can cache the old record again.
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
            // Removes the cache entry first, for the same reason as Update.
            return dal.Delete(customerToken, ID);
        }

        /// <summary>
        /// 名称：按主键ID与用户名得到关联模型
        /// 描述：唯一获取记录
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="iD">数据表的主键ID</param>
        /// <param name="UserName">使用此字段做更新,相比iD，相当于加了个条件</param>
        /// <returns>数据表的model模型</returns>
        public static TrainPlan.Model.Certificate.Info GetModel(string customerToken,System.Guid ID, string UserName=null,string CompanyID=null)
        {
			// ID always filters the search. UserName and CompanyID are added only when given, so a
			// wrong user returns null rather than another user's record. DeleteSign is not passed,
			// so deleted records are returned too.
			return Search<TrainPlan.Model.Certificate.Info>(customerToken,ID,UserName:UserName,CompanyID:CompanyID)?.FirstOrDefault();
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
            //约定缓存Key为：InfoModel-Guid
            var cacheKey =  "InfoModel-"+ID;

            //从缓存库中删除
            NetTrmp.NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        /// <summary>
        /// 名称：按主键ID与用户名得到关联模型
        /// 描述：唯一获取记录
        /// </summary>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="iD">数据表的主键ID</param>
        /// <param name="UserName">使用此字段做更新,相比iD，相当于加了个条件</param>
        /// <returns>数据表的model模型</returns>
        public static TrainPlan.Model.Certificate.Info GetModelByCache(string customerToken,System.Guid ID,string UserName=null,string CompanyID=null)
        {
			//约定缓存Key为：InfoModel-Guid
            var cacheKey =  "InfoModel-"+ID;

            // The entry is keyed only by ID, so only unfiltered lookups use the cache; calls that
            // give UserName or CompanyID read the database with those filters.
            if (UserName != null || CompanyID != null)
                return GetModel(customerToken, ID, UserName, CompanyID);
            return NetTrmp.NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken,ID));
        }
               
        /// <summary>
        /// 查询数据列表
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="customerToken">客户公司的CustomerToken，用于创建微软的ADNet来链接客户的数据库（必须）</param>
        /// <param name="ID">数据表的主键ID</param>
        /// <param name="UserName">用户名</param>
        /// <param name="RealName">真实姓名</param>
        /// <param name="CompanyID">公司ID</param>
        /// <param name="CompanyName">公司名称</param>
        /// <param name="Sources">证书来源：1 系统自建 2 系统推送</param>
        /// <param name="CertificateNo">证书编号</param>
        /// <param name="CertificeteName">证书名称</param>
        /// <param name="Authority">授权单位</param>
        /// <param name="Level">等级</param>
        /// <param name="Category">种类</param>
        /// <param name="Score">分数</param>
        /// <param name="CertificateID">证书ID</param>
        /// <param name="InitialDate">取得日期</param>
        /// <param name="DueDate">有效日期</param>
        /// <param name="ViewFormId">绑定查看表单ID</param>
        /// <param name="EditFormId">绑定编辑表单ID</param>
        /// <param name="ExtendData">扩展数据</param>
        /// <param name="Remark">备注</param>
        /// <param name="DeleteSign">删除标识</param>
        /// <param name="Creator">创建人</param>
        /// <param name="CreateTime">创建时间</param>
        /// <param name="UpdateUser">修改人</param>
        /// <param name="UpdateTime">修改时间</param>
        /// <param name="pageInfo"></param>
        /// <returns>数据列表</returns>
        public static List<T> Search<T>(string customerToken, Guid? ID = null,string UserName=null,string RealName=null,string CompanyID=null,string CompanyName=null,int? Sources=null,string CertificateNo=null,string CertificeteName=null,string Authority=null,string Level=null,string Category=null,decimal? Score=null,string CertificateID=null,DateTime? InitialDate=null,DateTime? DueDate=null,Guid? ViewFormId=null,Guid? EditFormId=null,string ExtendData=null,string Remark=null,int? DeleteSign=null,string Creator=null,DateTime? CreateTime=null,string UpdateUser=null,DateTime? UpdateTime=null, PageInfo pageInfo = null) where T : TrainPlan.Model.Certificate.Info, new()
        {
            // Null arguments are passed through unchanged; each non-null one narrows the query. An
            // all-null call searches the whole table for the customer.
            return dal.Search<T>(customerToken,ID, UserName,RealName,CompanyID,CompanyName,Sources,CertificateNo,CertificeteName,Authority,Level,Category,Score,CertificateID,InitialDate,DueDate,ViewFormId,EditFormId,ExtendData,Remark,DeleteSign,Creator,CreateTime,UpdateUser,UpdateTime, pageInfo);
        }

        /// <summary>
        /// 多条件查询证件列表（综合管理）
        /// </summary>
        /// <returns></returns>
        public static DataTable GetListBySearch(string customerToken, string CompanyID, string searchText, PageInfo pageInfo, DateTime startData, DateTime endDate, int isOverdue, string cardType, string obtainType)
        {
            return dal.GetListBySearch(customerToken, CompanyID, searchText, pageInfo, startData, endDate, isOverdue, cardType, obtainType);
        }


        /// <summary>
        /// 保存表格数据进库中
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="addList"></param>
        /// <param name="updateList"></param>
        /// <returns></returns>
        public static bool ImportMuliDataTran(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.Certificate.Info> addList, List<TortaVia.NetTrmp.TrainPlan.Model.Certificate.Info> updateList)
        {
            // Takes both lists together so inserts and updates can be saved in one call; the
            // caller learns only success or failure.
            return dal.ImportMuliDataTran(customerToken, addList, updateList);
        }
        /// <summary>
        /// Created once per process by DataAccess and shared by every call to this class.
        /// </summary>
        private static readonly IInfo dal = DataAccess.CreatDalInstace<IInfo>();
    }
}
