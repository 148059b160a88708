/*
 * Stores one score row per user and exam type through the data layer, with an in-process cache
 * whose keys combine customerToken with either a ScoreId or a username. Every write path clears
 * the affected keys before calling the data layer. This includes the batch call InsertWithTrans,
 * which clears only the keys of the rows being updated. ScoreData extends the row with the display
 * fields that EmployeeInfo.GetEmployeeList fills.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    /// <summary>
    /// 用于记录用户的各项考试成绩数据，不同的考试类型分开存储
    /// 表名：att_trainplan_employeescore 编码规则：T_APP_EmployeeScore_1000 
    /// <para>proc_insert_att_trainplan_employeescore ： 插入 </para>
    /// <para>proc_update_att_trainplan_employeescore ：更新 </para>
    /// <para>proc_delete_att_trainplan_employeescore： 删除 </para>
    /// <para>proc_queryList_att_trainplan_employeescore：查询 </para>
    /// </summary>
    public static class EmployeeScore
    {
        private static readonly IEmployeeScore dal = DataAccess.CreatDalInstace<IEmployeeScore>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, Model.Apprentice.EmployeeScore model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, Model.Apprentice.EmployeeScore model)
        {
            // The ScoreId is turned into text because DeleteCache takes a string key, shared with
            // the username form.
            DeleteCache(customerToken, model.ScoreId.ToString());
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, System.Guid ScoreId)
        {
            DeleteCache(customerToken, ScoreId.ToString());
            return dal.Delete(customerToken, ScoreId);
        }

        /// <summary>
        /// Deletes by username. The cache removal uses the username as the key, and also clears
        /// the entries stored under each ScoreId of that user.
        /// </summary>
        public static bool Delete(string customerToken, string username)
        {
            DeleteCache(customerToken, username);
            // The search runs before dal.Delete, so the ids come from the user's rows as they
            // stand before the delete; a null result skips the loop.
            Search<Model.Apprentice.EmployeeScore>(customerToken, Username: username)?.ForEach(s => DeleteCache(customerToken, s.ScoreId.ToString()));
            return dal.Delete(customerToken, username);
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        public static Model.Apprentice.EmployeeScore GetModel(string customerToken, System.Guid ScoreId, string Username = null, Guid? ExamTypeId = null)
        {
            // ScoreId fills the first filter by position; Username and ExamTypeId further narrow
            // the match, and the first row or null is returned.
            return Search<Model.Apprentice.EmployeeScore>(customerToken, ScoreId, Username: Username, ExamTypeId: ExamTypeId)?.FirstOrDefault();
        }

        /// <summary>
        /// 根据缓存键清除缓存
        /// </summary>
        /// <returns></returns>
        public static void DeleteCache(string customerToken, string key)
        {
            // The key text is whatever the caller passes, a ScoreId string or a username, so both
            // forms share one key space per customer.
            var cacheKey = $"EmployeeExamScoreModel-{customerToken}-{key}";
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        /// <summary>
        /// 根据缓存获取实体对象
        /// </summary>
        public static Model.Apprentice.EmployeeScore GetModelByCache(string customerToken, System.Guid ScoreId, string Username = null, Guid? ExamTypeId = null)
        {
            string cacheKey = $"EmployeeExamScoreModel-{customerToken}-{ScoreId.ToString()}";
            // Keyed only by ScoreId; Username and ExamTypeId affect only the load that fills the
            // entry.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => { return GetModel(customerToken, ScoreId, Username, ExamTypeId); });
        }

        /// <summary>
        /// 获取实体类列表
        /// </summary>
        /// <typeparam name="T">强类型</typeparam>
        /// <returns>强类型的实体类列表</returns>
        public static List<T> Search<T>(string customerToken, System.Nullable<System.Guid> ScoreId = null, string Username = null, System.Nullable<System.Guid> ExamTypeId = null, System.Nullable<decimal> Score = null, System.Nullable<int> ScoreSource = null, System.Nullable<System.Guid> ScoreSourceId = null, string Creator = null, System.Nullable<System.DateTime> AddTime = null, System.Nullable<System.DateTime> UpdateTime = null, string UpdatePerson = null, System.Nullable<int> DelSign = null, PageInfo pageInfo = null) where T : Model.Apprentice.EmployeeScore, new()
        {
            return dal.Search<T>(customerToken, ScoreId,Username,ExamTypeId,Score,ScoreSource,ScoreSourceId,Creator,AddTime,UpdateTime,UpdatePerson,DelSign, pageInfo);
        }

        /// <summary>
        /// Internal, so only code in this assembly can call it; addScores go through untouched,
        /// each of updateScores has its ScoreId key cleared first, and a null updateScores skips
        /// that step.
        /// </summary>
        internal static bool InsertWithTrans(string customerToken, List<Model.Apprentice.EmployeeScore> addScores, List<Model.Apprentice.EmployeeScore> updateScores)
        {
            updateScores?.ForEach(s => DeleteCache(customerToken, s.ScoreId.ToString()));
            return dal.InsertWithTrans(customerToken, addScores, updateScores);
        }

        /// <summary>
        /// 成绩的信息类，添加成绩列表显示用
        /// </summary>
        /// 
        public class ScoreData : Model.Apprentice.EmployeeScore
        {
            /// <summary>
            /// Filled from the matching CostType's Name in EmployeeInfo.GetEmployeeList; declared
            /// here, not on the stored row type.
            /// </summary>
            public string ExamTypeName { get; set; }

            /// <summary>
            /// Set to "ExamType" followed by the exam type's OrderNum, for example ExamType2.
            /// </summary>
            public string FieldName { get; set; }
        }
    }
}
