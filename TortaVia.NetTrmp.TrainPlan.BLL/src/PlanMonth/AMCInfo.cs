/*
 * Stores, looks up and checks add/modify/cancel change records that point at monthly plan detail
 * rows, and reacts when their audit finishes. All static data calls go through one shared DAL
 * instance. Every lookup by id runs Search and takes the first row. AMCCanSubmitAudit loads a
 * record, checks that its reason is filled in, and branches on its change type to fetch the
 * related detail. OnAuditCompleted gets the customer token from the company, builds a class code
 * for "A" records and writes the detail's new audit state.
 */
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
    /// <summary>
    /// 增删改撤 计划
    /// </summary>
    public class AMCInfo : IAuditable
    {
        /// <summary>
        /// Created once when the type is first used and shared by every static method and both
        /// audit callbacks.
        /// </summary>
        private readonly static TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth.IAMCInfo dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth.IAMCInfo>();

        #region BasicMethod

        // <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid AddModifyCancelId,  Guid? PlanMonthDetailId = null)
        {
            return dal.Exists(customerToken, AddModifyCancelId, PlanMonthDetailId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo model)
        {
            return dal.Add(customerToken, model);
        }


        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid AddModifyCancelId, Guid? PlanMonthDetailId = null)
        {

            return dal.Delete(customerToken, AddModifyCancelId, PlanMonthDetailId);
        }

        /// <summary>
        /// Returns the first row that matches both ids. The `?.Length &gt; 0` test turns both a
        /// null result and an empty array into null.
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo GetModelByAMCIdAndPMDId(string customerToken, Guid AddModifyCancelId, Guid? PlanMonthDetailId = null)
        {
            var list = Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo>(customerToken, AddModifyCancelId, PlanMonthDetailId);
            return list?.Length > 0 ? list[0] : null;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo GetModelByCache(string customerToken, Guid AddModifyCancelId,  Guid? PlanMonthDetailId = null)
        {
            // The key holds only the token and AddModifyCancelId, not PlanMonthDetailId. Once a
            // model is cached, later calls that differ only in PlanMonthDetailId get that same
            // model back.
            string CacheKey = $"AMCInfoModel-{customerToken}-{AddModifyCancelId}";
            var objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo;
            if (objModel == null)
            {
                objModel = GetModelByAMCIdAndPMDId(customerToken, AddModifyCancelId, PlanMonthDetailId);
                // A null result is never cached, so a missing record is looked up again on every
                // call.
                if (objModel != null)
                {
                    TortaVia.Cache.ICacheExtend.Insert(NetTrmpEnvironment.InProcessCache, CacheKey, objModel);
                }
            }
            return objModel;
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public static T[] Search<T>(string customerToken, Guid? AddModifyCancelId = null, 
                Guid? PlanMonthDetailId = null, string AccountNumber = null, string Reason = null, 
                string AddModifyCancelType = null, string Company = null, string ApplyNumber = null, 
                int? AuditState = null, string Creator = null, DateTime? AddTime = null, 
                int? DelSign = null, bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, 
                bool IsSearchUpdatePerson = false, string UpdatePerson = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo, new()
        {
            // Hands every filter and the paging info to the DAL unchanged. T must derive from the
            // AMCInfo model and have a parameterless constructor so the DAL can build the rows.
            return dal.Search<T>(customerToken, AddModifyCancelId, PlanMonthDetailId, AccountNumber, Reason, AddModifyCancelType, Company, ApplyNumber, 
                AuditState, Creator, AddTime, DelSign, IsSearchUpdateTime, UpdateTime, IsSearchUpdatePerson, UpdatePerson, pageInfo);
        }


        /// <summary>
        /// 搜索主键
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo GetModel(string customerToken, Guid AddModifyCancelId)
        {
            // Filters only on AddModifyCancelId; every other filter keeps its default.
            var list = Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo>(customerToken, AddModifyCancelId);
            return list?.Length > 0 ? list[0] : null;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public static DataTable GetList(string customerToken, Guid? AddModifyCancelId = null, 
                Guid? PlanMonthDetailId = null, string AccountNumber = null, string Reason = null, 
                string AddModifyCancelType = null, string Company = null, string ApplyNumber = null, 
                int? AuditState = null, string Creator = null, DateTime? AddTime = null, 
                int? DelSign = null, bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, 
                    bool IsSearchUpdatePerson = false, string UpdatePerson = null, PageInfo pageInfo = null)
        {
            return dal.GetList(customerToken, AddModifyCancelId, PlanMonthDetailId, AccountNumber, Reason, 
                AddModifyCancelType, Company, ApplyNumber, AuditState, Creator, AddTime, DelSign, 
                    IsSearchUpdateTime, UpdateTime, IsSearchUpdatePerson, UpdatePerson, pageInfo);
        }

        public static TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo GetModelByPMDID(string customerToken, Guid PlanMonthDetailId)
        {
            // Only rows whose DelSign is the normal value are matched. When several change records
            // point at the same detail, whichever the search returns first is used.
            var search = Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo>(customerToken, PlanMonthDetailId: PlanMonthDetailId, DelSign: (int)EnumDel.正常);
            return search?.Length > 0 ? search[0] : null;
        }

        /// <summary>
        /// 检查该增删改撤是否能被送审
        /// </summary>
        /// <param name="AddModifyCancelId"></param>
        /// <param name="modelPMD">返回相应的计划</param>
        /// <returns></returns>
        public static bool AMCCanSubmitAudit(string customerToken, Guid AddModifyCancelId, out string Reason, out TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo modelAMCInfo, out Model.PlanMonth.Detail modelPMD)
        {
            // All out values get a value before any return. Reason stays empty on success, except
            // in the "Cs" branch, where CheckDetailCanAudit sets it.
            modelPMD = null;
            Reason = string.Empty;
            modelAMCInfo = GetModel(customerToken, AddModifyCancelId);
            if (modelAMCInfo == null)
            {
                Reason = "对象不存在";
                return false;
            }
            if (string.IsNullOrWhiteSpace(modelAMCInfo.Reason))
            {
                Reason = "原因不能为空";
                return false;
            }
            // Types "C" and "A" fetch the detail by its own id and report success even if that
            // detail comes back null.
            if (modelAMCInfo.AddModifyCancelType == "C")
            {
                modelPMD = Detail.GetModel(customerToken, modelAMCInfo.PlanMonthDetailId);
                return true;
            }
            if (modelAMCInfo.AddModifyCancelType == "A")
            {
                modelPMD = Detail.GetModel(customerToken, modelAMCInfo.PlanMonthDetailId);
                return true;
            }
            if (modelAMCInfo.AddModifyCancelType == "M")
            {
                // "M" looks up the detail through GetModelBySrcID with the stored
                // PlanMonthDetailId, not through GetModel.
                modelPMD = Detail.GetModelBySrcID<Model.PlanMonth.Detail>(customerToken, modelAMCInfo.PlanMonthDetailId);
                return true;
            }
            // Only "Cs" runs an extra check; its result and reason come straight from
            // CheckDetailCanAudit. Any type not matched above, including null, ends with "未知变更状态".
            if (modelAMCInfo.AddModifyCancelType == "Cs")
            {
                modelPMD = Detail.GetModel(customerToken,modelAMCInfo.PlanMonthDetailId);
                return Detail.CheckDetailCanAudit(customerToken, modelPMD, out Reason);
            }
            Reason = "未知变更状态";
            return false;
        }

        public static List<Guid> GetAMCPlanIds(string customerToken, List<Guid> planMonthDetailIds, out List<Guid> modifyIds, out List<Guid> cancelIds)
        {
            List<Guid> ls = new List<Guid>();
            modifyIds = new List<Guid>(); cancelIds = new List<Guid>();

            // A null or empty input skips the DAL call, and all three lists come back empty.
            if(planMonthDetailIds != null && planMonthDetailIds.Count > 0)
            {
                var dt = dal.GetAMCPlanIds(customerToken, planMonthDetailIds);
                if(dt != null && dt.Rows.Count > 0)
                {
                    // The query is lazy, so each AddRange below walks the rows again. For rows
                    // (g1,"M"), (g2,"C"), (g3,"A") the result is ls=[g1,g2,g3], modifyIds=[g1],
                    // cancelIds=[g2]. Repeated rows give repeated ids.
                    var query = dt.AsEnumerable().Select(m => new
                    {
                        PlanMonthDetailId = m.Field<Guid>("PlanMonthDetailId"),
                        AddModifyCancelType = m.Field<string>("AddModifyCancelType")
                    });
                    ls.AddRange(query.Select(m => m.PlanMonthDetailId));
                    modifyIds.AddRange(query.Where(m=>m.AddModifyCancelType == "M").Select(m=>m.PlanMonthDetailId));
                    cancelIds.AddRange(query.Where(m => m.AddModifyCancelType == "C").Select(m => m.PlanMonthDetailId));
                }
            }

            return ls;
        }

        #endregion BasicMethod

        #region IAuditable 成员

        public TortaVia.NetTrmp.Audit.Model.IAuditBase GetAuditModel(Guid proj_id,string projCompany)
        {
            // proj_id is used as the AddModifyCancelId of the change record being audited.
            string customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            return GetModel(customerToken, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            string customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            var modelAMC = GetModel(customerToken, proj_id);
            if (modelAMC != null)
            {
                // The detail is dereferenced below without a null check, so it must exist for
                // every audited change record.
                var modelPMD = Detail.GetModel(customerToken, modelAMC.PlanMonthDetailId, null,null,null,null,null,null,null);
                // Finds detail rows with the same YearInfo and LevelPlan_ID as this detail; the
                // positional arguments, including "A" and 1, add further filters.
                var listpmd = DetailAllInfo.Search<Model.PlanMonth.DetailAllInfo>(customerToken, true, null, false, null, true, "A", true, 1, YearInfo: modelPMD.YearInfo,LevelPlan_ID:modelPMD.LevelPlanId);
                // Leaving this detail out of the count makes the count the next sequence number.
                int count = listpmd.Where(a => a.PlanMonthDetailId != modelPMD.PlanMonthDetailId).Count();
                string year = modelPMD.YearInfo.ToString();
                if (modelAMC.AddModifyCancelType == "A")
                {//班次编码规则- “级别计划编码”Z“2位年份数”-3位顺序号
                    // For example, LevelPlan "L1", YearInfo 2024 and count 7 give "L1Z24-007". The
                    // year string needs at least two characters. "D3" pads to three digits, but a
                    // count of 1000 or more prints four.
                    modelPMD.ClassCode = modelPMD.LevelPlan + "Z" + year.Substring(year.Length - 2) + "-" + count.ToString("D3");
                }
                //查看是否可以自动开始注册
                var isStartRegist = System.Configuration.ConfigurationManager.AppSettings["isStartRegist"].ToString();
                // Only "A" and "M" change anything. Other types, such as "C" or "Cs", fall through
                // and no update is made. The class code above is saved only in the "A" case.
                switch (modelAMC.AddModifyCancelType)
                {
                    case "A": {
                            //施工预审状态，1-已通过；2-被退回；3-项目未通过无需修改；4- 项目资料不齐备；
                            if (isStartRegist == "false")
                            {
                                // Only the exact string "false" marks the detail as passed. For
                                // any other setting the update still saves the new class code but
                                // leaves the audit state as it was.
                                modelPMD.AuditState = (int)PlanMonth.EnumAuditState.评审通过;
                            }
                            Detail.Update(customerToken, modelPMD);
                            return;
                        }
                    case "M": {
                            // Reads the detail again by its id, limited to rows whose DelSign is
                            // normal, and updates that fresh copy. The class code built above is
                            // not applied to it.
                            var modelPMDTemp = Detail.Search<Model.PlanMonth.Detail>(customerToken,PlanMonthDetailId:modelPMD.PlanMonthDetailId,DelSign:(int)EnumDel.正常).FirstOrDefault();
                            //施工预审状态，1-已通过；2-被退回；3-项目未通过无需修改；4- 项目资料不齐备；
                            modelPMDTemp.AuditState = (int)PlanMonth.EnumAuditState.评审通过;
                            Detail.Update(customerToken, modelPMDTemp);
                            return;
                        }
                     
                }
            }
        }

        #endregion IAuditable 成员
    }
}
