/*
 * Manages the employees whose exam scores are recorded, with static add, update, delete, search
 * and cached lookups through the data layer. Cache keys combine customerToken with the employee
 * id, and Update and Delete clear that key before writing. GetEmployeeList ties this class to
 * EmployeeScore and CostType: it loads the filtered employees and the exam types of the apprentice
 * module, then gives each employee one score entry per exam type, in OrderNum order, for list
 * display.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.BLL;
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
    /// 用于倒入成绩的人员信息
    /// 表名：att_trainplan_newemployee 编码规则：T_App_NewEmployee_1000 
    /// <para>proc_insert_att_trainplan_newemployee ： 插入 </para>
    /// <para>proc_update_att_trainplan_newemployee ：更新 </para>
    /// <para>proc_delete_att_trainplan_newemployee： 删除 </para>
    /// <para>proc_queryList_att_trainplan_newemployee：查询 </para>
    /// </summary>
    public static class EmployeeInfo
    {
        private static readonly IEmployeeInfo dal = DataAccess.CreatDalInstace<IEmployeeInfo>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, Model.Apprentice.EmployeeInfo model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, Model.Apprentice.EmployeeInfo model)
        {
            // Clears the cached copy before the update so the next GetModelByCache call reloads
            // the record.
            DeleteCache(customerToken, model.EmployeeId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, System.Guid EmployeeId)
        {
            DeleteCache(customerToken, EmployeeId);
            return dal.Delete(customerToken, EmployeeId);
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        public static EmployeeData GetModel(string customerToken, System.Guid EmployeeId, int? IsApprenticed = null, int? YearInfo = null)
        {
            // EmployeeId fills Search's first filter by position; IsApprenticed and YearInfo
            // narrow the match, and the row is read as EmployeeData so its computed properties are
            // available.
            return Search<EmployeeData>(customerToken, EmployeeId, IsApprenticed: IsApprenticed, YearInfo: YearInfo)?.FirstOrDefault();
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        public static Model.Apprentice.EmployeeInfo GetModel(string customerToken, string username)
        {
            // Matches on Username alone and returns the first row, or null.
            return Search<Model.Apprentice.EmployeeInfo>(customerToken, Username: username)?.FirstOrDefault();
        }

        /// <summary>
        /// 根据人员ID清除缓存
        /// </summary>
        /// <returns></returns>
        public static void DeleteCache(string customerToken, System.Guid EmployeeId)
        {
            // Includes customerToken, so the same employee id under two tokens has separate
            // entries; the format must stay in step with both GetModelByCache overloads.
            var cacheKey = $"NewEmployeeModel-{customerToken}-{EmployeeId.ToString()}";
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        /// <summary>
        /// 根据缓存获取实体对象
        /// </summary>
        public static Model.Apprentice.EmployeeInfo GetModelByCache(string customerToken, System.Guid EmployeeId, int? IsApprenticed = null, int? YearInfo = null)
        {
            string cacheKey = $"NewEmployeeModel-{customerToken}-{EmployeeId.ToString()}";
            // The key ignores IsApprenticed and YearInfo, so the filters of the call that filled
            // the entry decide what later calls get for that id.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => { return GetModel(customerToken, EmployeeId, IsApprenticed, YearInfo); });
        }

        /// <summary>
        /// 根据缓存获取实体对象
        /// </summary>
        public static Model.Apprentice.EmployeeInfo GetModelByCache(string customerToken, System.Guid username)
        {
            string cacheKey = $"NewEmployeeModel-{customerToken}-{username.ToString()}";
            // Because username is a Guid, overload resolution picks the GetModel that takes
            // EmployeeId, with no further filters, not the string overload; the key equals the one
            // the other overload builds for that Guid.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => { return GetModel(customerToken, username); });
        }

        /// <summary>
        /// 获取实体类列表
        /// </summary>
        /// <typeparam name="T">强类型</typeparam>
        /// <returns>强类型的实体类列表</returns>
        public static List<T> Search<T>(string customerToken, System.Nullable<System.Guid> EmployeeId = null, string Username = null, System.Nullable<int> IsApprenticed = null, System.Nullable<System.Guid> ApprenticeId = null, string RealName = null, string CompanyId = null, System.Nullable<int> YearInfo = null, System.Nullable<int> MonthInfo = null, System.Nullable<int> IsExam = null, string Creator = null, System.Nullable<System.DateTime> AddTime = null, System.Nullable<System.DateTime> UpdateTime = null, string UpdatePerson = null, System.Nullable<int> DelSign = null, PageInfo pageInfo = null) where T : Model.Apprentice.EmployeeInfo, new()
        {
            return dal.Search<T>(customerToken, EmployeeId,Username,IsApprenticed,ApprenticeId,RealName,CompanyId,YearInfo,MonthInfo,IsExam,Creator,AddTime,UpdateTime,UpdatePerson,DelSign, pageInfo);
        }

        /// <summary>
        /// 员工信息结果类，添加成绩列表显示用
        /// </summary>
        public class EmployeeData : Model.Apprentice.EmployeeInfo
        {
            /// <summary>
            /// 成绩列表
            /// </summary>
            public List<EmployeeScore.ScoreData> Scores { get; set; }

            /// <summary>
            /// 机构名称
            /// </summary>
            public string CompanyName
            {
                // Computed on every read by a company lookup on CompanyId; nothing is stored, so
                // reading it for each row of a list repeats the lookup.
                get { return TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameByID(CompanyId); }
            }

            /// <summary>
            /// 导师带徒状态
            /// </summary>
            public string ApprenticeState
            {
                // Only 0 maps to "未绑定"; every other value maps to "已绑定".
                get { return IsApprenticed == 0 ? "未绑定" : "已绑定"; }
            }
        }

        /// <summary>
        /// 获取参考学员列表
        /// </summary>
        /// <param name="yearInfo">考核年份</param>
        /// <param name="companyId">机构Id</param>
        /// <param name="examState">考核状态 1：“已考核”或者 0：“未考核”或者 -1：“全部”</param>
        /// <param name="apprenticedState">导师带徒绑定状态 1：“已绑定” 或者 0：“未绑定” 或者 -1：“全部”</param>
        /// <returns></returns>
        public static List<EmployeeData> GetEmployeeList( string customerToken, int yearInfo, string companyId, int? examState, int? apprenticedState)
        {
            // A -1 for either state becomes null, matching the documented "all" choice; other
            // values such as 0 or 1 are passed as filters, and DelSign 0 is always passed.
            var models = EmployeeInfo.Search<EmployeeData>(customerToken, CompanyId: companyId, YearInfo: yearInfo,
                IsApprenticed: apprenticedState == -1 ? null : apprenticedState, IsExam: examState == -1 ? null : examState, DelSign: 0);

            //获取考核类型
            var examTypes = TortaVia.NetTrmp.TrainPlan.BLL.Common.CostType
                .Search<TortaVia.NetTrmp.TrainPlan.Model.Common.CostType>(customerToken, null, (int)TortaVia.NetTrmp.TrainPlan.Model.Enums.MoudleId.TrainApperntice, null, null, null, null, null, false, null, false, null, 0, null)
                .OrderBy(p => p.OrderNum);

            //获取这些人员所有的考试成绩
            models.ForEach(newEmployee =>
            {
                // Replaces any existing Scores with a fresh list so each employee ends with
                // exactly one entry per exam type.
                newEmployee.Scores = new List<EmployeeScore.ScoreData>();

                // One score query per employee, matched on Username rather than EmployeeId, with
                // DelSign 0.
                var scores = EmployeeScore.Search<EmployeeScore.ScoreData>(customerToken, Username: newEmployee.Username, DelSign: 0);

                // examTypes is an ordered query over the list fetched once above, so each pass
                // re-sorts by OrderNum without querying again.
                foreach (var examType in examTypes)
                {
                    // Find takes the first score of this exam type, so later duplicates are
                    // ignored, and scores whose type is not among examTypes never reach Scores.
                    EmployeeScore.ScoreData scoreModel = scores.Find(m => m.ExamTypeId == examType.Id);

                    if (scoreModel == null)
                    {
                        // The placeholder keeps the columns aligned. For example, with type A
                        // (OrderNum 1) and type B (OrderNum 2) and a score only for B, Scores
                        // holds an ExamType1 entry with Score -1 and an empty Guid, then B's
                        // stored row as ExamType2.
                        scoreModel = new EmployeeScore.ScoreData()
                        {
                            ExamTypeId = examType.Id,
                            ExamTypeName = examType.Name,  // 将考试类型名称填充到分数模型中
                            FieldName = string.Format("ExamType{0}", examType?.OrderNum),
                            ScoreId = System.Guid.Empty, // 如果没有分数记录，ScoreId 使用默认值
                            Score = -1
                        };
                        newEmployee.Scores.Add(scoreModel);
                    }
                    else
                    {
                        // Sets the display fields on the object returned by Search itself, which
                        // is then added to Scores.
                        scoreModel.ExamTypeName = examType.Name; // 将考试类型名称填充到分数模型中
                        scoreModel.FieldName = string.Format("ExamType{0}", examType?.OrderNum);
                        newEmployee.Scores.Add(scoreModel);
                    }
                }
            });

            //返回列表
            return models;
        }
    }
}
