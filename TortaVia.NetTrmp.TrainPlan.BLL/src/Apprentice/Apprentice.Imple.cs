/*
 * Gives static add, update, delete and search access to master-apprentice records, with an
 * in-process cache keyed by the record id. Update and Delete clear the cached entry before calling
 * the data layer. GetModel and GetMasterByInfoID are narrower forms of Search that keep only the
 * first row.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    /// <summary>
    /// 师徒信息表
    /// 表名：att_trainplan_apprentice 编码规则：T_App_Apprentice_1000 
    /// <para>proc_insert_att_trainplan_apprentice ： 插入 </para>
    /// <para>proc_update_att_trainplan_apprentice ：更新 </para>
    /// <para>proc_delete_att_trainplan_apprentice： 删除 </para>
    /// <para>proc_queryList_att_trainplan_apprentice：查询 </para>
    /// </summary>
    public static class Apprentice
    {
        /// <summary>
        /// Built once by the factory and shared by all members.
        /// </summary>
        private static readonly IApprentice dal = DataAccess.CreatDalInstace<IApprentice>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, Model.Apprentice.Apprentice model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, Model.Apprentice.Apprentice model)
        {
            // Drops the cached copy first so GetModelByCache reloads after the write; the key
            // comes from model.AppernticeID, so that property must hold the record's id.
            DeleteCache(customerToken, model.AppernticeID);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, System.Guid AppernticeID)
        {
            DeleteCache(customerToken, AppernticeID);
            return dal.Delete(customerToken, AppernticeID);
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        public static Model.Apprentice.Apprentice GetModel(string customerToken, System.Guid AppernticeID,  Guid? ApplicationID = null, string UserName = null)
        {
            // The three values fill Search's first three parameters by position (AppernticeID,
            // ApplicationID, UserName); the first matching row is returned, or null when none
            // match.
            return Search<Model.Apprentice.Apprentice>(customerToken, AppernticeID ,ApplicationID, UserName)?.FirstOrDefault();
        }

        /// <summary>
        /// 根据师徒信息ID清除缓存
        /// </summary>
        /// <returns></returns>
        public static void DeleteCache(string customerToken, System.Guid AppernticeID)
        {
            // Same format as GetModelByCache; the key omits customerToken, so one entry serves
            // every token for an id.
            var cacheKey = $"ApprenticeModel-{AppernticeID.ToString()}";
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        /// <summary>
        /// 根据缓存获取实体对象
        /// </summary>
        public static Model.Apprentice.Apprentice GetModelByCache(string customerToken, System.Guid AppernticeID, Guid? ApplicationID = null, string UserName = null)
        {
            string cacheKey = $"ApprenticeModel-{AppernticeID.ToString()}";
            // The key depends only on AppernticeID, so ApplicationID and UserName shape only the
            // load that fills the entry; a later call with other values gets the same cached
            // object.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => { return GetModel(customerToken, AppernticeID, ApplicationID, UserName); });
        }

        /// <summary>
        /// 获取实体类列表
        /// </summary>
        /// <typeparam name="T">强类型</typeparam>
        /// <returns>强类型的实体类列表</returns>
        public static List<T> Search<T>(string customerToken, System.Nullable<System.Guid> AppernticeID = null,System.Nullable<System.Guid> ApplicationID = null,string UserName = null,string Name = null,string CompanyID = null,string Sex = null,System.Nullable<System.DateTime> BornTime = null,System.Nullable<System.DateTime> JoinTime = null,string Degree = null,string Political = null,string Job = null,string JLV = null,string Post = null,string Remark = null,System.Nullable<System.Guid> ExamApplicationID = null,string Creator = null,System.Nullable<System.DateTime> AddTime = null,System.Nullable<System.DateTime> UpdateTime = null,string UpdatePerson = null,System.Nullable<int> DelSign = null,System.Nullable<System.Guid> ViewFormId = null,System.Nullable<System.Guid> EditFormId = null,string ExtendData = null, PageInfo pageInfo = null) where T : Model.Apprentice.Apprentice, new()
        {
            // Hands every filter and the page info to the data layer in declaration order.
            return dal.Search<T>(customerToken, AppernticeID,ApplicationID,UserName,Name,CompanyID,Sex,BornTime,JoinTime,Degree,Political,Job,JLV,Post,Remark,ExamApplicationID,Creator,AddTime,UpdateTime,UpdatePerson,DelSign,ViewFormId,EditFormId,ExtendData, pageInfo);
        }

        /// <summary>
        /// Looks up by ApplicationID rather than the record id and returns the first row, or null
        /// for an empty list; when several rows share one infoID, the data layer's row order
        /// decides which is returned.
        /// </summary>
        public static Model.Apprentice.Apprentice GetMasterByInfoID(string customerToken, Guid infoID)
        {
            var list = Search<Model.Apprentice.Apprentice>(customerToken, ApplicationID: infoID);
            if (list.Count > 0) return list[0];
            else return null;
        }
    }
}
