/*
 * Builds training-plan statistics for an organisation and its sub-organisations, covering
 * per-organisation summaries, per-plan progress rows, implementation completion summaries and plan
 * detail lists, plus one Excel export table for each. Plan rows come from the static dal as
 * DataTables. The converters turn them into model lists: they apply the PlanYearType filters
 * through DisplayThisData and, where they de-duplicate, keep the first row per PlanDetailId. Rows
 * are then assigned to organisations by the rule that CompanyID equals the id or starts with the
 * id plus ":". Per-plan counts, costs and people figures are read through
 * NetTrmpEnvironment.InProcessCache with keys built from a prefix and an id or year, so entries
 * are shared across calls in the process and between overloads that use the same prefix. Each
 * nested Export subclass fills TableValue from a list property that must be set before PrepareData
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.YearResolve;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.Office.Excel;
using TrainingProgram = TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.TrainingProgram;
using QueryModel = TortaVia.NetTrmp.TrainPlan.Model.Plan.Query;
using PlanDetailModel = TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
    /// <summary>
    /// 列表Bll
    /// </summary>
    public class Query
    {
        /// <summary>
        /// Created once when the type is initialised and shared by every static method below that
        /// reads through dal, so it must not hold per-call state.
        /// </summary>
        private static readonly IQuery dal = DALFactory.DataAccess.CreatDalInstace<IQuery>();
        /// <summary>
        /// Produces one PlanStatistics row per organisation: the own organisation first, then the
        /// active sub-organisations whose name contains searchText. Plan rows and modified-info
        /// rows are loaded once and filtered by planTime. Each row is assigned to an organisation
        /// when its CompanyID equals the organisation id or starts with the id plus ":".
        /// applicationStatus then decides which rows are returned. searchText must not be null;
        /// pass "" to keep all sub-organisations.
        /// </summary>
        public static List<PlanStatistics> GetCompanyPlan(string cmd, string customerToken, string CompanyId,
            int Year, Guid LevelPlanId, string applicationStatus, string ModelCode,  string searchText,
            string BusinessType,string planTime,
            int planType, PlanYearType planYearType, DateTime beginTime, DateTime endTime,
            string userName)
        {
            List<PlanStatistics> list = new List<PlanStatistics>();
            // Sub-organisations are reduced to an anonymous Id/Name pair. The own organisation is
            // inserted later with exactly the same shape, so both anonymous objects must keep the
            // same member names and types, or the Insert call will not compile.
            var companys = NetTrmp.Common.BLL.Company.GetActiveSubCompanys(CompanyId).AsEnumerable()
                .Select(t => new { Id = t.ID, t.Name }).ToList();

            // Plan rows after the PlanYearType filters and de-duplication by PlanDetailId. They
            // drive the original, out-of-plan, changed and cancelled counts, the planned trainees,
            // the budget and the planned class hours.
            List<QueryModel> queryPlanCountTerms =
                ConvertTableToList(GetPlanQuery(customerToken, Year,
                    LevelPlanId, ModelCode, CompanyId, 0, null, null, BusinessType,
                     planType, beginTime, endTime, userName),planYearType);
            // Rows from GetPlanInfo, filtered by PlanYearType but not de-duplicated. Their
            // PlanDetailIds decide which training programs, implementations, students and costs
            // count for an organisation.
            var queryPlanModifyInfo = ConvertModifyTableToList(GetPlanInfo(customerToken, Year,
                    LevelPlanId, ModelCode, CompanyId,  BusinessType, 
                    planType,
                    beginTime,
                    endTime,
                    userName), planYearType);

            // planTime is a comma-separated list of selected values. "全部", null or "" leave both
            // lists unfiltered, and the same filter is applied to both lists so that they stay
            // consistent.
            if (planTime != "全部" && !string.IsNullOrEmpty(planTime))
            {
                string[] planTimeArry = planTime.Split(',');
               
                // A row's PlanTime is split on '|' and the row is kept when any piece equals any
                // selected value. For example, PlanTime "3|4" with planTime "4,5" is kept, while
                // PlanTime "3" is dropped.
                queryPlanCountTerms = queryPlanCountTerms.Where(a => a.PlanTime.Split('|').Any(c=>planTimeArry.Any(p=>p==c)))
                    .ToList();
                queryPlanModifyInfo = queryPlanModifyInfo.Where(a => a.PlanTime.Split('|').Any(c => planTimeArry.Any(p => p == c)))
                    .ToList();
            }
            


            // Only sub-organisations are filtered by name. The own organisation is inserted after
            // this step, so it is always the first candidate row whatever searchText holds.
            if (searchText != "")
            {
                companys = companys.Where(p => p.Name.Contains(searchText)).ToList();
            }

            // The own organisation goes to index 0 with "(本机构)" appended to its name. Because
            // matching below also accepts the id plus ":" as a prefix, this row aggregates the
            // organisation's own plans together with those of all its descendants.
            companys.Insert(0, new { Id = CompanyId, Name = NetTrmp.Common.BLL.Company.GetCompanyNameByID(CompanyId) + "(本机构)" });

            // Reduced to the PlanDetailId of each training program the search returns. Repeated
            // ids are kept on purpose: distinct ids give the applied project count and the raw
            // matches give the applied term count.
            var trainingProgramIds =
                TrainingProgram.Search<Model.ImplementProcess.TrainingProgram>(customerToken,
                        null, null, null, null, null, null, null, null, null,
                        1,
                        null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                        Year,
                        null, null, null, null,
                        0,
                        null, null, null, null)
                    .Select(a => a.PlanDetailId).ToArray();

            // Implementations are fetched once before the loop and reused for every organisation.
            // They supply the registered ids as well as the cost and class-hour sums, which avoids
            // one search per organisation.
            var impls = BLL.TrainImplement.TrainImplement.Search<Model.TrainImplement.TrainImplement>(customerToken,
                null, null, null, null, null, null, null, null, null,
                1,
                null, null, null, null, null, null, null, null, null, null);

            var trainingImplements = impls.Select(a=>a.PlanDetailId).ToArray();

            foreach (var item in companys)
            {
                // Matches the exact id or the id followed by ":". For id "A", rows with "A" or
                // "A:B" match but "AB" does not.
                var queryPlanCountTerm =
                    queryPlanCountTerms.Where(a => a.CompanyID == item.Id || a.CompanyID.StartsWith(item.Id + ":")).ToList();//这个是已填报的计划

                var queryPlanModifyInfos =
                    queryPlanModifyInfo.Where(a => a.CompanyID == item.Id || a.CompanyID.StartsWith(item.Id+":")).ToList();//计划修改

                PlanStatistics planModel = new PlanStatistics();
                planModel.CompanyID = item.Id;
                planModel.CompanyName = item.Name;

                // PlanType 0 rows feed the Old* fields and PlanType 1 rows feed the Old*Out
                // fields. Each row counts as one project, and its CountTerm is summed as the
                // number of terms.
                planModel.OldPlanNumber = queryPlanCountTerm.Count(a => a.PlanType == 0);
                planModel.OldCountTerm = queryPlanCountTerm.Where(a => a.PlanType == 0)
                    .Sum(a => a.CountTerm);
                

                // A change counts only when ModifyState is 1 and ModifyDelSign is 0, so a deleted
                // modification is not counted.
                planModel.PlanModifyCount = queryPlanCountTerm
                    .Count(a => a.ModifyState == 1 && a.ModifyDelSign == 0);

                planModel.OldPlanNumberOut = queryPlanCountTerm.Count(a => a.PlanType == 1);
                planModel.OldCountTermOut = queryPlanCountTerm.Where(a => a.PlanType == 1)
                    .Sum(a => a.CountTerm);
                
                // Cancelled rows (ClearState 1) are taken from every PlanType. The query is
                // deferred, so it is evaluated again by both the Count and the Sum that follow.
                var cancelPlanProjs =  queryPlanCountTerm.Where(a => a.ClearState == 1);
                

                planModel.PlanCancelCount = cancelPlanProjs
                    .Count();
                planModel.CancelCountTerm = cancelPlanProjs.Sum(a=>a.CountTerm);

                

                // Adjusted totals are planned plus out-of-plan minus cancelled. For example, 5 + 2
                // - 1 gives 6 projects, and 10 + 3 - 2 gives 11 terms.
                planModel.AdjustingProjCount = planModel.OldPlanNumber + planModel.OldPlanNumberOut - planModel.PlanCancelCount;
                planModel.AdjustingTermCount = planModel.OldCountTerm + planModel.OldCountTermOut - planModel.CancelCountTerm;

                // Ids of this organisation's modified-info rows. Every applied count, people
                // figure, actual cost and actual class-hour value below is limited to these ids.
                var planDetailIdArry = queryPlanModifyInfos.Select(t => t.PlanDetailId).ToArray();

                // Projects use distinct ids and terms use every matching entry. Programs [x, x, y]
                // with only x in the array give 1 project and 2 terms.
                planModel.AppliedProjCount = trainingProgramIds.Distinct().Where(a => planDetailIdArry.Contains(a)).Count();
                planModel.AppliedTermCount = trainingProgramIds.Where(a => planDetailIdArry.Contains(a)).Count();

                

                // Implementations use the same split: distinct matching ids give registered
                // projects, and all matching entries give registered terms.
                planModel.AppliedImpProjCount = trainingImplements.Distinct().Where(a => planDetailIdArry.Contains(a)).Count();
                planModel.AppliedImpTermCount = trainingImplements.Where(a => planDetailIdArry.Contains(a)).Count();

                #region 其他计算

                // Zero adjusted projects gives a rate of 0 instead of a division by zero.
                if (planModel.AdjustingProjCount == 0)
                {
                    planModel.ProjectCompletionRate = 0;
                }
                else
                {
                    // The ratio is rounded to two decimals before multiplying, so the stored rate
                    // is a whole percent. For example, 2 / 3 = 0.6667 rounds to 0.67 and becomes
                    // 67. The rate can exceed 100 when more distinct projects are applied than
                    // adjusted, and the "已完成" filter below compares against this value.
                    planModel.ProjectCompletionRate = Math.Round((decimal)planModel.AppliedProjCount / (decimal)planModel.AdjustingProjCount, 2) * 100;
                }

                // TrainUserCount gets the number of matching student rows (person-times), and
                // ActualUserCount gets the number of distinct students among those rows.
                var impInfo = GetActualUserCount(customerToken, Year, item.Id, planDetailIdArry);
                planModel.MaxCountTraine = queryPlanCountTerm.Sum(a => a.CountTrainee);
                planModel.TrainUserCount = impInfo.PlanNumber;
                planModel.ActualUserCount = impInfo.PlanNumberD;
                planModel.BudgetCost = queryPlanCountTerm.Sum(a => a.BudgetCost);
                // Actual cost and actual class hours come from implementations whose PlanDetailId
                // is among this organisation's ids. The planned counterparts on the neighbouring
                // lines come from the plan rows.
                var plandetails = impls.Where(a => planDetailIdArry.Contains(a.PlanDetailId));
                planModel.Cost = plandetails.Sum(a => a.Cost);
                planModel.CountClassHour = queryPlanCountTerm.Sum(a=>a.CountClassHour);
                planModel.TrainClassCount = plandetails.Sum(a => a.CountClassHour);
                #endregion
                // An empty string or "所有" keeps every row. "已完成" and "未完成" compare
                // ProjectCompletionRate with 100, while "已取消" and "已变更" need a nonzero cancel or
                // change count. A value not listed matches no case, so an unknown status returns
                // an empty list.
                switch (applicationStatus)
                {
                    case "":
                        list.Add(planModel);
                        break;
                    case "所有":
                        list.Add(planModel);
                        break;
                    case "已完成":
                        if (planModel.ProjectCompletionRate >= 100)
                            list.Add(planModel);
                        break;
                    case "未完成":
                        if (planModel.ProjectCompletionRate < 100)
                            list.Add(planModel);
                        break;
                    case "已取消":
                        if (planModel.PlanCancelCount != 0)
                            list.Add(planModel);
                        break;
                    case "已变更":
                        if (planModel.PlanModifyCount != 0)
                            list.Add(planModel);
                        break;
                }

            }

            return list;
        }

        #region 新增个机构已填报已完成计划信息统计表相关方法
        /// <summary>
        /// 根据计划详细表Id获取培训方案个数
        /// </summary>
        /// <param name="planDetailId"></param>
        /// <returns></returns>
        public static int GetTrainingProgramCount(string customerToken, Guid[] planDetailId)
        {
            int progr = 0;
            // An empty array returns 0 without touching the cache.
            if (planDetailId.Length > 0)
            {
                foreach (var item in planDetailId)
                {
                    // Each id's program count is cached under "PlanProgramCount-" plus the id.
                    // customerToken is not part of the key, so callers with different tokens share
                    // one entry per id. The counts for all ids are summed.
                    string programKey = "PlanProgramCount-" + item;
                    progr += NetTrmpEnvironment.InProcessCache.GetOrAddCache(programKey, key => TrainingProgram.GetProgramCount(customerToken, item));
                }

                return progr;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 计算分解期数
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static int GetPlanResolCount(string customerToken, List<QueryModel> list)
        {
            // Rows without a PlanDetailId are dropped first. When no rows remain, the method
            // returns 0 without calling YearResolveDetail.
            list = list.Where(a => a.PlanDetailId!=Guid.Empty).ToList();
            Guid[] planDetailId = list.Select(t => t.PlanDetailId).ToArray();            
            if (planDetailId.Length > 0)
            {
                return YearResolveDetail.GetPlanDetailIdCountTerm(customerToken, planDetailId);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 计算分解期数
        /// </summary>
        /// <param name="PlanResolveId"></param>
        /// <returns></returns>
        public static int GetPlanResolCount(string customerToken, Guid PlanResolveId)
        {
            // Guid.Empty short-circuits to 0 without a lookup or a cache entry.
            if (PlanResolveId == Guid.Empty)
            {
                return 0;
            }
            else
            {
                // The count is cached under "PlanResolModel-" plus the id. GetPlanNameIdList
                // passes plan detail ids into this overload.
                string queryKey = "PlanResolModel-" + PlanResolveId;
                return NetTrmpEnvironment.InProcessCache.GetOrAddCache(queryKey,
                    key =>YearResolveDetail.GetResolvePlanCount(customerToken, PlanResolveId));
                    
            }
        }



        /// <summary>
        /// 根据datatable返回Query对象的集合
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<QueryModel> ConvertModifyTableToList(DataTable data, PlanYearType planYearType)
        {
            // Mirrors ConvertTableToList but keeps every passing row, including repeated
            // PlanDetailIds. GetCompanyPlan relies on this when it counts program and
            // implementation matches per id.
            List<QueryModel> list = new List<QueryModel>();
            foreach (DataRow row in data.Rows)
            {
                // A row must pass all seven PlanYearType checks to be kept. TrainType alone uses
                // the exact comma-list match (state false), and the other six columns use the '|'
                // token overlap.
                if (!(
                DisplayThisData(row["Remark"].ToString(), planYearType.Remark) &&
                DisplayThisData(row["TeacherSource"].ToString(), planYearType.TeacherSource) &&
                DisplayThisData(row["CourseName"].ToString(), planYearType.CourseName) &&
                DisplayThisData(row["TrainType"].ToString(), planYearType.TrainType,false) &&
                DisplayThisData(row["FormType"].ToString(), planYearType.FormType) &&
                DisplayThisData(row["CoursewareType"].ToString(), planYearType.CoursewareType)
                && DisplayThisData(row["TeachingMethods"].ToString(), planYearType.TeachingMethods)
                )) continue;//跳过

                QueryModel model = new QueryModel();
                // Only the columns needed for counts, people and costs are read. The clear,
                // modify, name and plan-id fields keep their defaults in these models.
                model.PlanDetailId = row.Field<Guid>("PlanDetailId");               
                model.CountClassHour = row.Field<decimal>("CountClassHour");
                model.CountTerm = row.Field<int>("CountTerm");
                model.CountTrainee = row.Field<int>("CountTrainee");
                model.PlanTime = row.Field<string>("PlanTime");
                model.CompanyID = row.Field<string>("CompanyID");
                model.SrcId = row.Field<Guid>("SrcId");
                model.PlanType = row.Field<int>("PlanType");
                // BudgetCost arrives as text. Null or empty text leaves the model's default.
                // Otherwise Convert.ToDecimal parses it with the current culture and throws on
                // text that is not numeric.
                if (!string.IsNullOrEmpty(row.Field<string>("BudgetCost")))
                {
                    model.BudgetCost = Convert.ToDecimal(row.Field<string>("BudgetCost"));
                }

                list.Add(model);
            }
            return list;
        }


        /// <summary>
        /// 根据datatable返回Query对象的集合
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<Querys> ConvertTableQuerysToList(DataTable data, PlanYearType planYearType)
        {
            // Maps every row into a Querys model without applying the PlanYearType filters. It
            // reads the focus, firm, department and level columns that GetImplementations sums and
            // tests.
            List<Querys> list = new List<Querys>();
            foreach (DataRow row in data.Rows)
            {
                Querys model = new Querys();
                model.ClassName = row.Field<string>("ClassName");
                model.PlanDetailId = row.Field<Guid>("PlanDetailId");
                model.PlanId = row.Field<Guid>("PlanId");
                model.CompanyID = row.Field<string>("CompanyID");
                model.CountTerm = row.Field<int>("CountTerm");
                model.CountTrainee = row.Field<int>("CountTrainee");
                model.CountClassHour = row.Field<decimal>("CountClassHour");
                if (!string.IsNullOrEmpty(row.Field<string>("BudgetCost")))
                {
                    model.BudgetCost = Convert.ToDecimal(row.Field<string>("BudgetCost"));
                }
                model.PlanClearId = row.Field<Guid?>("PlanClearId");
                // DelSign is taken from the ClearDelSign column. GetImplementations later counts
                // focus completions only where this value is 0.
                model.DelSign = row.Field<int>("ClearDelSign");
                model.ClearState = row.Field<int>("ClearState");
                model.PlanResolveId = row.Field<Guid>("PlanResolveId");
                model.ModifyDelSign = row.Field<int>("ModifyDelSign");
                model.ModifyState = row.Field<int>("ModifyState");
                model.PlanModifyId = row.Field<Guid?>("PlanModifyId");
                model.TeacherSource = row.Field<string>("TeacherSource");
                model.PlanTime = row.Field<string>("PlanTime");
                model.SrcId = row.Field<Guid>("SrcId");
                model.FocusNumber = row.Field<int>("FocusNumber");
                model.NoFocusNumber = row.Field<int>("NoFocusNumber");
                model.Firm = row.Field<int>("Firm");
                model.Department = row.Field<int>("Department");
                model.FormType = row.Field<string>("FormType");
                model.LevelPlan = row.Field<string>("LevelPlan");

                list.Add(model);
            }
            // Keeps the first row for each PlanDetailId, so the row order of the DataTable decides
            // which duplicate survives.
            list = list.GroupBy(o => o.PlanDetailId).Select(o => o.First())
                 .ToList();
            return list;
        }

        /// <summary>
        /// 判断是否显示条件
        /// </summary>
        /// <param name="myxml"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        public static bool DisplayThisData(string myxml, string[] where,bool state=true)
        {
            // No filter applies, and the row is shown, when where is null or empty, when its first
            // entry is "", or when any entry is "全部".
            if (where != null && where.Count() != 0 && where[0] != "" && !where.Any(w => w == "全部"))
            {
                if (state)
                {
                    // Token mode splits the row value on '|' and shows the row when any token
                    // appears in where. For example, "a|b" with ["b"] returns true, and "a" with
                    // ["b"] returns false.
                    if (myxml.Split('|').Intersect(where).ToList().Count > 0) return true;
                    else return false;
                }
                else
                {
                    // Exact mode uses only where[0], split on ','. The whole row value must equal
                    // one of the pieces: where ["x,y"] shows "y" but not "x|y".
                    if (where[0].Split(',').Any(a => a.Equals(myxml))) return true;
                    else return false;
                }

            }
            else return true;
        }
        #endregion



        /// <summary>
        /// 获取实际培训人数
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="year"></param>
        /// <param name="companyId"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static TrainPlanInfo GetActualUserCount(string customerToken, int year, string companyId, Guid[] guid)
        {
            // One DataTable of student rows per year is cached under this key and filtered per
            // organisation afterwards. All companies queried for the same year therefore reuse it.
            // customerToken is not part of the key.
            var key = "impAllStudentCache" + year;

            var impAllStudentCache = NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, k => dal.GetUserCount(customerToken, year));

            // Uses the same organisation rule as the rest of the class: PlanCompany equals
            // companyId or starts with companyId plus ":".
            var impDetails = impAllStudentCache
                .AsEnumerable()
                .Where(a => a.Field<string>("PlanCompany") == companyId || a.Field<string>("PlanCompany").StartsWith(companyId + ":")).ToList();

            

            var trainPlans = impDetails.Select(a=>a.Field<Guid>("PlanDetailId"))
                .ToList();
            // Groups the rows by StudentId so that each student appears once, together with every
            // plan that student attended.
            var trainPlansUsers = impDetails.GroupBy(a => a.Field<string>("StudentId")).Select(group =>
               new
               {
                   Strdent = group.Key,
                   PlanDetailIds = group.Select(a => a.Field<Guid>("PlanDetailId")).ToList()
               }).ToList();


            // PlanNumber counts every row whose plan is in guid (person-times). PlanNumberD counts
            // the students who have at least one such row. A student in two matching plans adds 2
            // to the first figure and 1 to the second.
            return new TrainPlanInfo
            {
                PlanNumber = trainPlans.Count(a => guid.Contains(a)),
                PlanNumberD = trainPlansUsers.Count(group => group.PlanDetailIds.Any(a => guid.Contains(a)))

            };
        }

        /// <summary>
        /// 获取实际培训人数
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static int GetActualUserCount(string customerToken, Guid[] guid)
        {
            // Sums per-plan values from dal.GetUserCount. Each value is cached under
            // "ActualUserCount-" plus the id, and an empty array returns 0.
            int actualUserCount = 0;
            foreach (var item in guid)
            {
                var key = "ActualUserCount-" + item;
                actualUserCount +=
                NetTrmpEnvironment.InProcessCache.GetOrAddCache(key,
                    k => Query.dal.GetUserCount(customerToken,item));
            }
            return actualUserCount;
        }


        /// <summary>
        /// 获取培训人数
        /// </summary>       
        /// <returns></returns>
        public static ActualCount GetPeopleCount(string customerToken,List<QueryModel> queries)
        {
            int countStudent = 0;
            int planCount = 0;
            decimal countClassHour=0;
            // An empty list skips the loop and returns all zeros.
            if (queries.Count > 0)
            {
                foreach (QueryModel item in queries)
                {


                    // A row with a non-empty SrcId is read by its source plan, and any other row
                    // by its own PlanDetailId. SrcId is read with .Value, so it must hold a value;
                    // both converters in this class always set it.
                    var guid =item.SrcId.Value==Guid.Empty?item.PlanDetailId:item.SrcId;
                    // The "PlanQuerModel-" key is shared with the array overload, so both
                    // overloads read the same cached table for an id.
                    string queryKey ="PlanQuerModel-"+ guid;
                    var data =
                        NetTrmpEnvironment.InProcessCache.GetOrAddCache(queryKey,
                            key => dal.GetPeopleCount(customerToken, guid.Value));

                    var items = data.AsEnumerable().Select(a => new
                    {
                        StudentCount = a.Field<int>("StudentCount"),
                        CountClassHour = a.Field<decimal>("CountClassHour"),
                        CountTerm = a.Field<int>("CountTerm")
                    });

                    // Adds 1 when the first row's CountTerm equals the number of rows. For
                    // example, CountTerm 3 with 3 rows adds 1. For an empty table the left side is
                    // null, which never equals 0, so nothing is added.
                    planCount += items.FirstOrDefault()?.CountTerm== items.Count()?1:0;

                    // Students and class hours are summed over every row, whether or not the plan
                    // counted as complete above.
                    foreach (var countRow in items)
                    {
                        countStudent += countRow.StudentCount;
                        countClassHour += countRow.CountClassHour;                       
                    }
                }

            }
            return new ActualCount { countStudent = countStudent, planCount = planCount, countClassHour = countClassHour };
        }


        public static ActualCount GetPeopleCount(string customerToken, Guid[] PlanDetailId)
        {
            int countStudent = 0;
            int planCount = 0;
            decimal countClassHour = 0;
            // An empty array returns zeros without any lookups.
            if (PlanDetailId.Length > 0)
            {
                foreach (Guid id in PlanDetailId)
                {
                    string queryKey = "PlanQuerModel-" + id;
                    var data =
                        NetTrmpEnvironment.InProcessCache.GetOrAddCache(queryKey,
                            key => dal.GetPeopleCount(customerToken, id));

                    // Empty tables are skipped. Unlike the list overload, planCount here rises
                    // once per returned row, not once per plan.
                    if (data.Rows.Count != 0)
                    {

                        var items = data.AsEnumerable().Select(a => new
                        {
                            StudentCount = a.Field<int>("StudentCount"),
                            CountClassHour = a.Field<decimal>("CountClassHour"),
                            CountTerm = a.Field<int>("CountTerm")
                        });

                        foreach (var countRow in items)
                        {
                            countStudent += countRow.StudentCount;
                            planCount++;
                            countClassHour += countRow.CountClassHour;
                        }
                    }
                }
                return new ActualCount { countStudent = countStudent, planCount = planCount, countClassHour = countClassHour };
            }
            return new ActualCount { countStudent = countStudent, planCount = planCount, countClassHour = countClassHour };
        }


        /// <summary>
        /// Result holder for the GetPeopleCount overloads: the student count, a plan or row count
        /// and the class hours summed over the returned rows.
        /// </summary>
        public class ActualCount
        {
            /// <summary>
            /// 参训人次
            /// </summary>
            public int countStudent { get; set; }

            /// <summary>
            /// 已填报项目
            /// </summary>
            public int planCount { get; set; }

            public int planImpCount { get; set; }



            /// <summary>
            /// 课时数
            /// </summary>
            public decimal countClassHour { get; set; }
        }





        /// <summary>
        /// 获取已填报期数联合实施费用
        /// </summary>
        /// <param name="queries"></param>
        /// <returns></returns>
        public static decimal GetTrainingImpCost(string customerToken,List<QueryModel> queries)
        {
            decimal impCost = 0m;
            foreach (QueryModel item in queries)
            {
                //判断是否是增补或变更项目信息
                if (item.SrcId==Guid.Empty)
                {
                    // A plan with a SrcId is costed by that source and any other plan by its own
                    // id. Both paths use the "PlanCost-" key, so the entries are shared with the
                    // array overload.
                    string queryKey = "PlanCost-" + item.PlanDetailId;
                    var d =
                        NetTrmpEnvironment.InProcessCache.GetOrAddCache(queryKey,
                            key => dal.GetSumTrainingImpCost(customerToken, item.PlanDetailId));
                    impCost += d;
                }
                else
                {
                    string queryKey = "PlanCost-" + item.SrcId;
                    var d =
                        NetTrmpEnvironment.InProcessCache.GetOrAddCache(queryKey,
                            key => dal.GetSumTrainingImpCost(customerToken, item.SrcId));
                    impCost += d;
                }
            }
            return impCost;
        }

        public static decimal GetTrainingImpCost(string customerToken, Guid[] PlanDetailId)
        {
            decimal impCost = 0m;
            // Costs each given id as it is, without SrcId substitution. GetPlanNameIdList passes
            // both the original id and the modified id so that both costs are included.
            foreach (Guid item in PlanDetailId)
            {
                string queryKey = "PlanCost-" + item;
                var d =
                    NetTrmpEnvironment.InProcessCache.GetOrAddCache(queryKey,
                        key => dal.GetSumTrainingImpCost(customerToken, item));
                impCost += d;               
            }
            return impCost;
        }



        /// <summary>
        /// Export table for the rows that GetPlanNameIdList returns. It writes one row per
        /// PlanTableGroup, numbered from 1, and planYearTable must be set before the export runs.
        /// </summary>
        public class ExportPlan : Export
        {
            public List<PlanTableGroup> planYearTable { get; set; }
            protected override bool PrepareData()
            {

                // TableValue is replaced each time PrepareData runs. The column names added here
                // must match the names used by SetField below, or the row assignments throw.
                base.TableValue = new DataTable();
                base.TableValue.Columns.Add("序号");
                base.TableValue.Columns.Add("项目名称");
                base.TableValue.Columns.Add("申报单位");
                base.TableValue.Columns.Add("项目变更状态");
                base.TableValue.Columns.Add("项目取消状态");
                base.TableValue.Columns.Add("项目计划期数");
                base.TableValue.Columns.Add("项目实际期数");
                base.TableValue.Columns.Add("实际完成期数");
                base.TableValue.Columns.Add("期数完成率");



                base.TableValue.Columns.Add("计划完成率");
                base.TableValue.Columns.Add("未分解期数");
                base.TableValue.Columns.Add("已分解期数");
                base.TableValue.Columns.Add("已填报期数");
                base.TableValue.Columns.Add("计划培训人数");
                base.TableValue.Columns.Add("实际培训人次");
                base.TableValue.Columns.Add("实际培训人数");
                base.TableValue.Columns.Add("计划课时数");
                base.TableValue.Columns.Add("实际课时数");
                base.TableValue.Columns.Add("计划费用");
                base.TableValue.Columns.Add("实际费用");
                int no = 0;
                foreach (var Item in planYearTable)
                {
                    no++;

                    DataRow drow = base.TableValue.NewRow();
                    drow.SetField<int>("序号", no);
                    drow.SetField<string>("项目名称", Item.ClassName);
                    // The organisation name with its parent is looked up once for each exported
                    // row.
                    drow.SetField<string>("申报单位", NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(Item.CompanyID));                    
                    // The flags become text: a count of 0 gives "未变更" or "未取消", and any other
                    // value gives the changed or cancelled label.
                    drow.SetField<string>("项目变更状态", Item.PlanModifyCount == 0 ? "未变更" : "已变更");
                    drow.SetField<string>("项目取消状态", Item.PlanCancelCount == 0 ? "未取消" : "已取消");
                    drow.SetField<int>("项目计划期数", Item.CountTerm);
                    drow.SetField<int>("项目实际期数", Item.CountTermModify);
                    drow.SetField<int>("实际完成期数", Item.CompletePlanStages);
                    // Percent values are written as their ToString plus "%". For example, 66.67
                    // becomes "66.67%", and a zero plan count gives "0%".
                    drow.SetField<string>("期数完成率", Item.CountTermPlanStages.ToString() + "%");
                    drow.SetField<string>("计划完成率", Item.CompletePlanPercent.ToString() + "%");
                    drow.SetField<int>("未分解期数", Item.NotPlanResolveCount);
                    drow.SetField<int>("已分解期数", Item.PlanResolveCount);
                    drow.SetField<int>("已填报期数", Item.PlanFillin);


                    drow.SetField<int>("计划培训人数", Item.MaxCountTraine);
                    drow.SetField<int>("实际培训人次", Item.TrainUserCount);
                    drow.SetField<int>("实际培训人数", Item.ActualUserCount);
                    drow.SetField<decimal>("计划课时数", Item.CountClassHour);
                    drow.SetField<decimal>("实际课时数", Item.TrainClassCount);

                    // Money is written as text with two decimals, so 1234.5 becomes "1234.50".
                    drow.SetField<string>("计划费用", Item.BudgetCost.ToString("0.00"));
                    drow.SetField<string>("实际费用", Item.Cost.ToString("0.00"));
                    base.TableValue.Rows.Add(drow);
                }
                return true;
            }
        }

        /// <summary>
        /// Export table for GetCompanyPlan rows. The completion and change rates are recomputed
        /// here from the counts rather than taken from ProjectCompletionRate, so they keep two
        /// decimals instead of whole percents.
        /// </summary>
        public class ExportPlanYearCompany : Export
        {
            /// <summary>
            /// 导出的数据集合
            /// </summary>
            public List<PlanStatistics> planYearTable { get; set; }
            protected override bool PrepareData()
            {
                base.TableValue = new DataTable();
                base.TableValue.Columns.Add("序号");
                base.TableValue.Columns.Add("机构名称");
                base.TableValue.Columns.Add("机构Id");

                #region 机构覆盖统计
                base.TableValue.Columns.Add("原计划项目数");
                base.TableValue.Columns.Add("原计划期数");
                base.TableValue.Columns.Add("项目变更数");
                base.TableValue.Columns.Add("计划外项目数");
                base.TableValue.Columns.Add("计划外期数");
                base.TableValue.Columns.Add("取消项目数");
                base.TableValue.Columns.Add("取消期数");
                base.TableValue.Columns.Add("调整计划项目数");
                base.TableValue.Columns.Add("调整计划期数");
                #endregion
                #region 机构培训实施统计
                base.TableValue.Columns.Add("实施已申请项目数");
                base.TableValue.Columns.Add("实施已申请期数");
                base.TableValue.Columns.Add("实施已登记项目数");
                base.TableValue.Columns.Add("实施已登记期数");
                #endregion

                #region 机构培训填报进度统计

                base.TableValue.Columns.Add("项目完成率");
                base.TableValue.Columns.Add("期数完成率");
                base.TableValue.Columns.Add("项目变更率");

                #endregion              
                #region 机构培训实施投入统计
                //机构培训实施投入统计    
                base.TableValue.Columns.Add("项目计划培训人次");
                base.TableValue.Columns.Add("项目实际培训人次");
                base.TableValue.Columns.Add("项目实际培训人数");
                base.TableValue.Columns.Add("项目计划课时数");
                base.TableValue.Columns.Add("项目实际课时数");
                base.TableValue.Columns.Add("项目计划费用");
                base.TableValue.Columns.Add("项目实际费用");
                #endregion

                int no = 0;
                foreach (var Item in planYearTable)
                {
                    no++;

                    DataRow drow = base.TableValue.NewRow();
                    drow.SetField<int>("序号", no);
                    drow.SetField<string>("机构名称", Item.CompanyName);
                    // The column was added as "机构Id". DataTable column lookup by name falls back
                    // to a case-insensitive match when only one column fits, so this assignment
                    // fills that column.
                    drow.SetField<string>("机构ID", Item.CompanyID);                   
                    drow.SetField<int>("原计划项目数", Item.OldPlanNumber);
                    drow.SetField<int>("原计划期数", Item.OldCountTerm);
                    drow.SetField<int>("项目变更数", Item.PlanModifyCount);
                    drow.SetField<int>("计划外项目数", Item.OldPlanNumberOut);
                    drow.SetField<int>("计划外期数", Item.OldCountTermOut);
                    drow.SetField<int>("取消项目数", Item.PlanCancelCount);
                    drow.SetField<int>("取消期数", Item.CancelCountTerm);
                    drow.SetField<int>("调整计划项目数", Item.AdjustingProjCount);
                    drow.SetField<int>("调整计划期数", Item.AdjustingTermCount);
                    drow.SetField<int>("实施已申请项目数", Item.AppliedProjCount);
                    drow.SetField<int>("实施已申请期数", Item.AppliedTermCount);
                    drow.SetField<int>("实施已登记项目数", Item.AppliedImpProjCount);
                    drow.SetField<int>("实施已登记期数", Item.AppliedImpTermCount);

                    // The project rate is 0% when there are no adjusted projects. Otherwise it is
                    // applied projects over adjusted projects times 100, shown as "100%" above 100
                    // and with two decimals otherwise. For example, 5 / 6 gives "83.33%".
                    if (Item.AdjustingProjCount == 0)
                    {
                        drow.SetField<string>("项目完成率", 0.ToString() + "%");                       
                    }
                    else
                    {
                        decimal aa = (decimal)Item.AppliedProjCount / (decimal)Item.AdjustingProjCount * 100;
                        if (aa > 100)
                        {
                            drow.SetField<string>("项目完成率", "100" + "%");                           
                        }
                        else if (aa <= 100)
                        {
                            drow.SetField<string>("项目完成率", aa.ToString("0.00") + "%");                          

                        }
                    }

                    // The term rate uses the same division on terms, but both branches format the
                    // value identically. Values above 100 therefore appear as computed: 12 / 10
                    // gives "120.00%".
                    if (Item.AdjustingTermCount == 0)
                    {
                        drow.SetField<string>("期数完成率", 0.ToString() + "%");
                    }
                    else
                    {
                        decimal aa = (decimal)Item.AppliedTermCount / (decimal)Item.AdjustingTermCount * 100;
                        if (aa > 100)
                        {                           
                            drow.SetField<string>("期数完成率", aa.ToString("0.00") + "%");
                        }
                        else if (aa <= 100)
                        {                            
                            drow.SetField<string>("期数完成率", aa.ToString("0.00") + "%");

                        }
                    }




                    // The change rate divides modified projects by original-plan projects and is
                    // formatted like the term rate. Zero original-plan projects gives "0%".
                    if (Item.OldPlanNumber == 0)
                    {
                        drow.SetField<string>("项目变更率", 0.ToString() + "%");
                    }
                    else
                    {
                        decimal aa = (decimal)Item.PlanModifyCount / (decimal)Item.OldPlanNumber * 100;
                        if (aa > 100)
                        {
                            drow.SetField<string>("项目变更率", aa.ToString("0.00") + "%");
                        }
                        else if (aa <= 100)
                        {
                            drow.SetField<string>("项目变更率", aa.ToString("0.00") + "%");

                        }
                    }


                    drow.SetField<int>("项目计划培训人次", Item.MaxCountTraine);
                    drow.SetField<int>("项目实际培训人次", Item.TrainUserCount);
                    drow.SetField<int>("项目实际培训人数", Item.ActualUserCount);
                    drow.SetField<decimal>("项目计划课时数", Item.CountClassHour);
                    drow.SetField<decimal>("项目实际课时数", Item.TrainClassCount);
                    drow.SetField<string>("项目计划费用", Item.BudgetCost.ToString("0.00"));
                    drow.SetField<string>("项目实际费用", Item.Cost.ToString("0.00"));
                    base.TableValue.Rows.Add(drow);
                }
                return true;
            }
        }


        /// <summary>
        /// 根据datatable返回Query对象的集合
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<QueryModel> ConvertTableToList(DataTable data, PlanYearType planYearType)
        {
            // Used by GetCompanyPlan for the plan rows. It applies the same seven PlanYearType
            // checks as ConvertModifyTableToList and also reads the clear, modify, name and
            // plan-id columns.
            List<QueryModel> list = new List<QueryModel>();
            foreach (DataRow row in data.Rows)
            {
                if (!(
                DisplayThisData(row["Remark"].ToString(), planYearType.Remark) &&
                DisplayThisData(row["TeacherSource"].ToString(), planYearType.TeacherSource) &&
                DisplayThisData(row["CourseName"].ToString(), planYearType.CourseName) &&
                DisplayThisData(row["TrainType"].ToString(), planYearType.TrainType,false) &&
                DisplayThisData(row["FormType"].ToString(), planYearType.FormType) &&
                DisplayThisData(row["CoursewareType"].ToString(), planYearType.CoursewareType)
                && DisplayThisData(row["TeachingMethods"].ToString(), planYearType.TeachingMethods)
                )) continue;//跳过


                QueryModel model = new QueryModel();
                model.ClassName = row.Field<string>("ClassName");
                model.PlanDetailId = row.Field<Guid>("PlanDetailId");
                model.PlanId = row.Field<Guid>("PlanId");
                model.CompanyID = row.Field<string>("CompanyID");
                model.CountTerm = row.Field<int>("CountTerm");
                model.CountTrainee = row.Field<int>("CountTrainee");
                model.CountClassHour = row.Field<decimal>("CountClassHour");
                // Same BudgetCost rule as the other converters: null or empty text keeps the
                // default, and any other text is parsed as a decimal.
                if (!string.IsNullOrEmpty(row.Field<string>("BudgetCost")))
                {
                    model.BudgetCost = Convert.ToDecimal(row.Field<string>("BudgetCost"));
                }
                model.PlanClearId = row.Field<Guid?>("PlanClearId");
                model.DelSign = row.Field<int>("ClearDelSign");
                model.ClearState = row.Field<int>("ClearState");
                model.PlanResolveId = row.Field<Guid>("PlanResolveId");
                model.ModifyDelSign = row.Field<int>("ModifyDelSign");
                model.ModifyState = row.Field<int>("ModifyState");
                model.PlanModifyId = row.Field<Guid?>("PlanModifyId");
                model.TeacherSource = row.Field<string>("TeacherSource");
                model.PlanTime = row.Field<string>("PlanTime");
                model.SrcId = row.Field<Guid>("SrcId");
                model.PlanType = row.Field<int>("PlanType");

                list.Add(model);
            }

            // One model per PlanDetailId, the first one seen. Without this step, repeated rows for
            // one plan would be counted and summed again by callers of this list.
            list = list.GroupBy(o => o.PlanDetailId).Select(o => o.First())
                .ToList();
            return list;
        }



        /// <summary>
        /// 获取计划情况
        /// </summary>
        /// <param name="customerToken"></param>
        /// <returns></returns>
        public static DataTable GetPlanQuery(string customerToken, int? YearInfo, Guid? LevelPlanId,
            string ModelCode = null, string CompanyId = null, int? DelSign = 0, string sSrchText = null,
            string clearState = null,string BusinessType = null, int planType = 2,
            DateTime? beginTime = null, DateTime? endTime = null, string userName = null, string planTime=null)
        {
            // Pass-through to the DAL. When omitted, DelSign defaults to 0 and planType to 2. The
            // argument order must stay in step with IQuery.GetPlanQuery.
            return dal.GetPlanQuery(customerToken, YearInfo, LevelPlanId, ModelCode, CompanyId, DelSign, sSrchText,
                clearState, BusinessType, planType,  beginTime, endTime, userName,planTime);
        }

        public static DataTable GetPlanCountTerm(string customerToken, int? YearInfo, Guid? LevelPlanId,
           string ModelCode, string CompanyId, string BusinessType, 
           int planType = 2, DateTime? beginTime = null, DateTime? endTime = null,
           string userName = null, string planTime = null)
        {
            // Pass-through with the same defaults for planType and the optional filters.
            return dal.GetPlanCountTerm(customerToken, YearInfo, LevelPlanId, ModelCode, CompanyId,  BusinessType,
                planType, beginTime, endTime, userName, planTime);
        }

        public static DataTable GetPlanInfo(string customerToken, int? YearInfo, Guid? LevelPlanId,
            string ModelCode, string CompanyId, string BusinessType,
             int planType, DateTime? beginTime = null, DateTime? endTime = null,
             string userName = null)

        {
            // Pass-through. GetCompanyPlan uses these rows as the modified-info list, whose ids
            // select programs, implementations, students and costs.
            return dal.GetPlanInfo(customerToken, YearInfo, LevelPlanId, ModelCode,
                CompanyId,  BusinessType,
                planType, beginTime, endTime, userName);
        }

        /// <summary>
        /// 获取计划
        /// </summary>
        /// <param name="customerToken"></param>
        /// <returns></returns>
        public static List<PlanTableGroup> GetPlanNameIdList(string customerToken, string searchText, List<QueryModel> listPlanQuery, List<QueryModel> planModifyList, string ApplicationStatus)
        {
            // Plans are kept when ClassName contains searchText. An empty string keeps every plan,
            // and searchText must not be null because string.Contains does not accept null.
            var idSearchList = listPlanQuery.Where(a => a.ClassName.Contains(searchText)).ToList();
            var table = new List<PlanTableGroup>();

            // Implementations are loaded once, and the loop counts them per plan id for completed
            // terms.
            var impls = TrainImplement.TrainImplement.Search<Model.TrainImplement.TrainImplement>(customerToken,
                null, null, null, null, null, null, null, null, null,
                1, 0,
                null, null, null, null, null, null, null, null, null).ToList();
            foreach (QueryModel item in idSearchList)
            {
                PlanTableGroup planModel = new PlanTableGroup();
                planModel.ClassName = item.ClassName;
                planModel.CompanyID = item.CompanyID;
                planModel.CompanyName = NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(item.CompanyID);
                planModel.PlanCount = 0; //计划数量
                planModel.CountTerm = item.CountTerm;
                // Both flags become 0 or 1, and ExportPlan turns them into the changed and
                // cancelled labels.
                planModel.PlanModifyCount = item.ModifyState == 1 ? 1 : 0;
                planModel.PlanCancelCount = item.ClearState == 1 ? 1 : 0;

                // Starts with zeros. If a changed plan has no modified counterpart in
                // planModifyList, this value and the resolve, fill-in, user and cost fields all
                // stay at their defaults.
                Query.ActualCount impCount = new ActualCount();//查看实际操作人次和实施期数
                Guid plannedIds = Guid.Empty;
                if (item.ModifyState == 1)
                {
                    //ModifyPlanId//修改后的计划Id,item是修改前的计划。
                    //planModifyList 是已经变更过后的计划。
                    var modifyPlan = planModifyList.Where(a=>a.SrcId== item.PlanDetailId).FirstOrDefault();
                    // The modified copy is the row whose SrcId equals this plan's id. When one is
                    // found, the counts combine the original id with the modified id.
                    if(modifyPlan!=null)
                    {
                        var impCountArray = new[]{
                        item.PlanDetailId,
                        modifyPlan.PlanDetailId,
                    };

                        // People and class hours are summed over both ids through the cached
                        // GetPeopleCount.
                        impCount = GetPeopleCount(customerToken, impCountArray);//实际操作人次和实施期数  多少期已填报

                        // Resolve progress is measured on the modified plan only. For example, 2
                        // resolved terms out of 3 give NotPlanResolveCount 1 and
                        // CountTermPlanStages 66.67.
                        planModel.PlanResolveCount = GetPlanResolCount(customerToken, modifyPlan.PlanDetailId); //已分解期数
                        planModel.CountTermModify =  modifyPlan?.CountTerm??0;
                        planModel.NotPlanResolveCount = planModel.CountTermModify- planModel.PlanResolveCount; //未分解期数
                        planModel.CountTermPlanStages = planModel.CountTermModify == 0 ? 0.00 :
                        Math.Round(Convert.ToDouble(planModel.PlanResolveCount) / Convert.ToDouble(planModel.CountTermModify) * 100, 2); //期数完成率
                        // Completed terms count the implementations of the modified plan. The
                        // percent divides by that plan's CountTerm and is 0 when the term count is
                        // 0; for example, 2 of 4 gives 50.
                        planModel.CompletePlanStages = impls.Count(a=>a.PlanDetailId== modifyPlan.PlanDetailId);//实际完成的项目期数 有几期培训方案就是几期
                        planModel.CompletePlanPercent = modifyPlan.CountTerm == 0 ? 0.00 : Math.Round(Convert.ToDouble(planModel.CompletePlanStages) /
                            Convert.ToDouble(modifyPlan.CountTerm) * 100, 2); //计划完成率期数
                        // Fill-in, actual users and cost are each summed over both ids, and each
                        // goes through its own cache prefix.
                        planModel.PlanFillin = GetTrainingProgramCount(customerToken, impCountArray);//已填报期数 培训方案数
                        planModel.ActualUserCount = GetActualUserCount(customerToken, impCountArray);
                        planModel.Cost = GetTrainingImpCost(customerToken, impCountArray);
                        plannedIds = modifyPlan.PlanDetailId;
                    }
                    
                }
                else
                {
                    // For an unchanged plan, every figure uses only its own id.
                    var impCountArray = new[]
                    {
                        item.PlanDetailId
                    };
                    impCount = GetPeopleCount(customerToken, impCountArray);


                    planModel.PlanResolveCount = GetPlanResolCount(customerToken, item.PlanDetailId);
                    planModel.CountTermModify = item.CountTerm;
                    //计算项目分解进度
                    planModel.CountTermPlanStages = planModel.CountTermModify == 0 ? 0.00 : Math.Round(
                        Convert.ToDouble(planModel.PlanResolveCount) / Convert.ToDouble(planModel.CountTermModify) * 100, 
                        2);

                    planModel.NotPlanResolveCount = planModel.CountTermModify - planModel.PlanResolveCount;                    
                    planModel.CompletePlanStages = impls.Count(a => a.PlanDetailId == item.PlanDetailId);
                    // The percent divides by the plan's own CountTerm; for example, 1 completed
                    // term out of 4 gives 25. A zero term count gives 0.
                    planModel.CompletePlanPercent = planModel.CountTerm == 0 ? 0.00 : Math.Round(
                        Convert.ToDouble(planModel.CompletePlanStages) / 
                        Convert.ToDouble(planModel.CountTerm) * 100, 2); //计划完成率期数
                    planModel.PlanFillin = GetTrainingProgramCount(customerToken, impCountArray);//已填报期数
                    planModel.ActualUserCount = GetActualUserCount(customerToken, impCountArray);
                    planModel.Cost = GetTrainingImpCost(customerToken, impCountArray);
                    plannedIds = item.PlanDetailId;
                }
                

                // Planned trainees, budget and class hours come from the plan row, while actual
                // people and hours come from impCount.
                planModel.MaxCountTraine = item.CountTrainee;
                planModel.TrainUserCount = impCount.countStudent;
                planModel.BudgetCost = item.BudgetCost;
                planModel.CountClassHour = item.CountClassHour;
                planModel.TrainClassCount = impCount.countClassHour;
                // PlanDetailId is always the original plan's id, even when the figures above came
                // from the modified copy.
                planModel.PlanDetailId = item.PlanDetailId;
                planModel.PlanId = item.PlanId;
                planModel.PlanTime = item.PlanTime;
                planModel.PlanModifyId = item.PlanModifyId;
                // Follows the same pattern as GetCompanyPlan but tests CompletePlanPercent. There
                // is no "已变更" case here, so that value and any unknown value add nothing.
                switch (ApplicationStatus)
                {
                    case "":
                        table.Add(planModel);
                        break;
                    case "所有":
                        table.Add(planModel);
                        break;
                    case "已完成":
                        // The completion percent is compared with 100.
                        if (planModel.CompletePlanPercent >= 100)
                            table.Add(planModel);
                        break;
                    case "未完成":
                        if (planModel.CompletePlanPercent < 100)
                            table.Add(planModel);
                        break;
                    case "已取消":
                        // PlanClearId is nullable, and a null value also compares unequal to
                        // Guid.Empty, so such a plan passes this test as well.
                        if (item.PlanClearId != Guid.Empty)
                            table.Add(planModel);
                        break;
                }
            }
            return table;
        }


        

                


        /// <summary>
        /// 页面加载后对本级计划数量的判断，再根据权限判断是否是本机构
        /// </summary>
        /// <returns></returns>
        public static string GetPlanIsFillin(string CustomerToken, Guid planDetailId)
        {
            // Any resolved term blocks the action with a message that includes the count. A count
            // of 0 returns "ok", which callers compare against.
            int count = YearResolve.YearResolve.GetResolveCount(CustomerToken, planDetailId);
            if (count > 0)
            {
                return string.Format("计划期数已被分解{0}期,请先清除分解计划!", count);
            }
            else
                return "ok";

        }



        #region 统计平台相关方法


        /// <summary>
        /// The statistics-platform queries below pass straight to the DAL with the organisation id
        /// and an optional time range. They apply no filtering or caching of their own.
        /// </summary>
        public static DataTable GetTrainPlanComplete(string customerToken, string CompanyID, DateTime? beginTime,
         DateTime? endTime)
        {

            return dal.GetTrainPlanComplete(customerToken, CompanyID, beginTime,
                endTime);
        }

        public static DataTable GetTecherTypeCount(string customerToken, string CompanyID, DateTime? beginTime,
        DateTime? endTime)
        {

            return dal.GetTecherTypeCount(customerToken, CompanyID, beginTime,
                endTime);
        }

        public static DataTable GetStundentComplete(string customerToken, string CompanyID, DateTime? beginTime,
       DateTime? endTime)
        {

            return dal.GetStundentComplete(customerToken, CompanyID, beginTime,
                endTime);
        }

        public static DataTable GetTrainStundentCount(string customerToken, string CompanyID, DateTime? beginTime,
        DateTime? endTime)
        {

            return dal.GetTrainStundentCount(customerToken, CompanyID, beginTime,
                endTime);
        }

        /// <summary>
        /// 获取计划培训人数-可直接返回
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="CompanyID"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static DataTable GetTrainPlanStudentNumber(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime)
        {
            return dal.GetTrainPlanStudentNumber(customerToken, CompanyID, beginTime,
                endTime);
        }

        /// <summary>
        /// Unlike its neighbours, this query returns a single number rather than a table.
        /// </summary>
        public static double GetTrainImplementNumber(string customerToken, string CompanyID, DateTime? beginTime,
      DateTime? endTime)
        {

            return dal.GetTrainImplementNumber(customerToken, CompanyID, beginTime,
                endTime);
        }
        /// <summary>
        /// 获取计划的信息--根据CompanyID，时间
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="CompanyID"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static DataTable GetTrainPlan(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime)
        {
            return dal.GetTrainPlan(customerToken, CompanyID, beginTime, endTime);
        }
        /// <summary>
        /// 获取计划费用统计
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="CompanyID"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static DataTable GetTrainPlanCost(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime)
        {
            return dal.GetTrainPlanCost(customerToken, CompanyID, beginTime,
                endTime);
        }




        #endregion




        #region 已填报计划情况统计



        /// <summary>
        /// Export table for ProgramStatistics rows, numbered from 1. The ProgramStatistics property
        /// must be set before the export runs.
        /// </summary>
        public class ExportProgramStatistics : Export
        {
            /// <summary>
            /// 导出的数据集合
            /// </summary>
            public List<ProgramStatistics> ProgramStatistics { get; set; }
            protected override bool PrepareData()
            {
                base.TableValue = new DataTable();
                base.TableValue.Columns.Add("序号");
                base.TableValue.Columns.Add("名称");
                base.TableValue.Columns.Add("项目级别");
                base.TableValue.Columns.Add("计划数量");
                base.TableValue.Columns.Add("计划内");
                base.TableValue.Columns.Add("计划外");
                base.TableValue.Columns.Add("转岗培训");
                base.TableValue.Columns.Add("待审核");
                base.TableValue.Columns.Add("已退回");
                base.TableValue.Columns.Add("已变更");
                base.TableValue.Columns.Add("已取消");
                base.TableValue.Columns.Add("重点项目");
                base.TableValue.Columns.Add("非重点项目");
                int no = 0;
                foreach (var Item in ProgramStatistics)
                {
                    no++;

                    DataRow drow = base.TableValue.NewRow();
                    drow.SetField<int>("序号", no);
                    // The name and the company name are joined with one space into a single cell.
                    drow.SetField<string>("名称", Item.Name + " " + Item.CompanyName);
                    drow.SetField<string>("项目级别", Item.Projectlevel);
                    drow.SetField<int>("计划数量", Item.PlanCount);
                    drow.SetField<int>("计划内", Item.Planned);
                    drow.SetField<int>("计划外", Item.Unplanned);
                    drow.SetField<int>("转岗培训", Item.Transfer);
                    drow.SetField<int>("待审核", Item.TreatAudit);
                    drow.SetField<int>("已退回", Item.Returned);
                    drow.SetField<int>("已变更", Item.Changed);
                    drow.SetField<int>("已取消", Item.Canceled);
                    drow.SetField<int>("重点项目", Item.KeyProjects);
                    drow.SetField<int>("非重点项目", Item.NonKeyProjects);
                    base.TableValue.Rows.Add(drow);
                }
                return true;
            }
        }

        #endregion


        /// <summary>
        /// 获取计划详情--用于实施情况
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="customerToken"></param>
        /// <param name="CompanyId"></param>
        /// <param name="Year"></param>
        /// <param name="LevelPlanId"></param>
        /// <param name="applicationStatus"></param>
        /// <param name="ModelCode"></param>
        /// <param name="searchText"></param>
        /// <param name="BusinessType"></param>
        /// <param name="planTime"></param>
        /// <param name="planType"></param>
        /// <param name="planYearType"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static List<GetImplementations> GetImplementations(
            string cmd, string customerToken, string CompanyId,
            int Year, Guid LevelPlanId, string applicationStatus, string ModelCode,  string searchText,
            string BusinessType, string planTime, int planType, PlanYearType planYearType, DateTime beginTime,
            DateTime endTime, string userName, string trainingCategorys,
            string professionalTypes, string FormType)
        {
            // Builds one GetImplementations row per organisation, own organisation first, followed
            // by a "合计" totals row with CompanyID "-1". A plan counts as completed only when its
            // year-resolve details exist, their number equals the plan's CountTerm, and the
            // implementations linked to those details add up to that same number.
            List<GetImplementations> list = new List<GetImplementations>();
            List<PlanYearType> planYears = new List<PlanYearType>();
            // Implementations for the year are loaded once and reused for every completion test in
            // every organisation.
            List<Model.TrainImplement.TrainImplement> implementModels = BLL.TrainImplement.TrainImplement.Search(customerToken, Year);
            string jobTransfers = "";
            //为实施查询类型666

            if (planType == 666)
            {
                // planType 666 is mapped to 1, and jobTransfers "666" is passed on to the query
                // instead. Any other planType goes through as given.
                planType = 1;
                //为其他类型检索
                jobTransfers = "666";
            }

            List<Querys> listPlanQuery =
               ConvertTableQuerysToList(GetImplementation(customerToken, Year,
                   LevelPlanId, ModelCode, CompanyId, 0, null, null, BusinessType,
                    planType, beginTime, endTime, userName, trainingCategorys,
                    professionalTypes, FormType, jobTransfers),planYearType);

            var companys = NetTrmp.Common.BLL.Company.GetActiveSubCompanys(CompanyId).AsEnumerable()
                .Select(t => new { Id = t.ID, t.Name }).ToList();

            // Unlike GetCompanyPlan, this check also treats "0" as no filter.
            if (planTime != "全部" && !string.IsNullOrEmpty(planTime) && planTime!="0")
            {
                string[] planTimeArry = planTime.Split(',');

                listPlanQuery = listPlanQuery.Where(a => a.PlanTime.Split('|').Any(c => planTimeArry.Any(p => p == c)))
                    .ToList();
            }
            

            if (searchText != "")
            {
                companys = companys.Where(p => p.Name.Contains(searchText)).ToList();
            }
            companys.Insert(0, new { Id = CompanyId, Name = NetTrmp.Common.BLL.Company.GetCompanyNameByID(CompanyId) + "(本机构)" });

            int allTerm = 0;
            int doneTerm = 0;
            // These two commands return null only after the plan rows and the company list have
            // been loaded, so callers must handle a null result.
            if (cmd=="getCompanyPlanList"|| cmd=="GetPlanYearsList")
            {
                return null;
            }
            foreach (var item in companys)
            {
                List<Querys> Querys;
                List<Querys>  PlanImpDetails;
                // Organisation id "0" matches only exactly. Every other id also takes the rows
                // whose CompanyID begins with the id plus ":".
                if (item.Id=="0")
                {
                    Querys = listPlanQuery.Where(a => a.CompanyID == item.Id).ToList();
                    var QuerysDetail = listPlanQuery.Where(a =>a.CompanyID == item.Id);
                    PlanImpDetails = QuerysDetail.ToList();
                }
                else
                {
                    Querys = listPlanQuery.Where(a => a.CompanyID == item.Id || a.CompanyID.StartsWith(item.Id + ":")).ToList();
                    // This match uses the same rule as Querys above: exact Id, or Id followed
                    // by ":".
                    var QuerysDetail = listPlanQuery.Where(a => a.CompanyID == item.Id || a.CompanyID.StartsWith(item.Id + ":"));
                    PlanImpDetails = QuerysDetail.ToList();
                }

                
                GetImplementations planModel = new GetImplementations();
                planModel.CompanyID = item.Id;
                planModel.CompanyName = item.Name;
                // Cancelled rows (ClearState 1) are excluded both from the plan count and from the
                // completion check.
                planModel.PlanCount = Querys.Count(a => a.ClearState != 1);
                var Quers = Querys.Where(a => a.ClearState != 1).ToList();
                List<Querys> completedPlans = new List<Querys>();
                foreach (var plan in Quers)
                {
                    // The resolve model is looked up by plan id. When it is missing, the plan
                    // detail search result's id is tried once more, and without a model the plan
                    // cannot count as completed.
                    var detail = YearResolve.YearResolve.GetModel(customerToken, null, plan.PlanDetailId);
                    if (detail == null)
                    {
                        var models = PlanDetail.Search<PlanDetailModel>(customerToken,
                                null, null, null, null, null, null, null, null, null, null, null,
                                plan.PlanDetailId,
                                null, null, null, null, null, null, null, null,
                                null, null, null, null, null, null, null, null,
                                null, null, null, null, null, null, null, null,
                                null, null, null, null, null, null, null, null)
                            .FirstOrDefault();
                        if (models != null)
                        {
                            detail = YearResolve.YearResolve.GetModel(customerToken, null, models.PlanDetailId);
                        }
                    }
                    
                    if (detail!=null)
                    {
                        var yearResolveDetail = YearResolveDetail.Search<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail>(customerToken, null, detail.PlanResolveId, null, null, null, null, 0, null, null, null, null, null, null, null, null, null, null, null, null).ToList();
                        int count = 0;
                        bool isTrue = false;
                        foreach (var resolveDetail in yearResolveDetail)
                        {
                            isTrue = true;
                            // Adds up the implementations linked to each resolve detail, across
                            // all of the details.
                            count += implementModels.Where(n => n.ResolveDetailId == resolveDetail.ResolveDetailId).Count();
                        }

                        // The plan is complete when the implementation sum equals the detail
                        // count, at least one detail exists, and CountTerm equals the detail
                        // count. Three details with 1, 1 and 1 implementations pass for a 3-term
                        // plan. Because the test uses the sum, 2, 1 and 0 also total 3 and pass.
                        if (count == yearResolveDetail.Count && isTrue && plan.CountTerm == yearResolveDetail.Count)
                        {
                            completedPlans.Add(plan);
                        }
                    }
                }
                planModel.PlannedCompletions = completedPlans.Count();   // 已完成

                // PlanCounts is at least 1 so that the rate never divides by zero.
                // UnfinishedNumber still uses the real count.
                var PlanCounts = planModel.PlanCount;
                if (planModel.PlanCount==0)
                {
                    PlanCounts = 1;
                }
                planModel.UnfinishedNumber = planModel.PlanCount - planModel.PlannedCompletions;// 未完成

                // The rate is not rounded here. For example, 2 / 3 gives 66.666…, which
                // ExportImplementation shows as "66.67%".
                planModel.ImplementrRate = Convert.ToDecimal(planModel.PlannedCompletions) / Convert.ToDecimal(PlanCounts) * 100;//已完成
                // The focus and non-focus totals add the row columns. The finish counts below
                // instead count completed plans with FormType "0" or "1" and DelSign 0.
                planModel.FocusNumber = PlanImpDetails.Where(a => a.ClearState != 1).ToList().Sum(n => n.FocusNumber); // 重点计划
                planModel.NoFocusNumber = PlanImpDetails.Where(a => a.ClearState != 1).ToList().Sum(n => n.NoFocusNumber); // 非重点计划

                
                planModel.FocusNumberFinish = completedPlans.Where(a => a.ClearState != 1 && a.FormType == "0" && a.DelSign == 0).Count(); // 重点计划完成数

                planModel.NOFocusNumberFinish = completedPlans.Where(a => a.ClearState != 1 && a.FormType == "1" && a.DelSign == 0).Count();// 非重点计划完成数

                // Firm and Department likewise sum columns. Their finish counts test LevelPlan
                // against "公司级" and "部门级".
                planModel.Firm = PlanImpDetails.Where(a => a.ClearState != 1).ToList().Sum(n => n.Firm);       // 公司级

                planModel.FirmFinish = completedPlans.Where(n => n.LevelPlan == "公司级" && n.ClearState != 1).ToList().Count();// 完成公司级

                planModel.Department = PlanImpDetails.Where(a => a.ClearState != 1).ToList().Sum(n => n.Department); // 部门级

                planModel.DepartmentFinish = completedPlans.Where(n => n.LevelPlan == "部门级" && n.ClearState != 1).ToList().Count();// 部门级完成数

                // allTerm collects completions and doneTerm collects plan counts, each at least 1,
                // from every row including the own organisation.
                allTerm += planModel.PlannedCompletions;    //机构完成数总和
                doneTerm += PlanCounts;     //机构计划数总和
                list.Add(planModel);
            }
            // The other totals leave out the row whose CompanyID equals CompanyId. ImplementrRate
            // instead uses allTerm and doneTerm from every row, and doneTerm is at least 1 because
            // the own organisation is always a row.
            var otherCompanies = list.Where(b => b.CompanyID != CompanyId).ToList();
            list.Add(new GetImplementations
            {
                CompanyID = "-1",
                CompanyName = "合计",
                Department = otherCompanies.Sum(n => n.Department),
                DepartmentFinish = otherCompanies.Sum(n => n.DepartmentFinish),
                ImplementrRate = (Convert.ToDecimal(allTerm) / Convert.ToDecimal(doneTerm) * 100),
                Firm = otherCompanies.Sum(n => n.Firm),
                FirmFinish = otherCompanies.Sum(n => n.FirmFinish),
                FocusNumber = otherCompanies.Sum(n => n.FocusNumber),
                FocusNumberFinish = otherCompanies.Sum(n => n.FocusNumberFinish),
                NoFocusNumber = otherCompanies.Sum(n => n.NoFocusNumber),
                NOFocusNumberFinish = otherCompanies.Sum(n => n.NOFocusNumberFinish),
                PlanCount = otherCompanies.Sum(n => n.PlanCount),
                PlannedCompletions = otherCompanies.Sum(n => n.PlannedCompletions),
                UnfinishedNumber = otherCompanies.Sum(n => n.UnfinishedNumber),
            });
            return list;
        }


        /// <summary>
        /// 实施情况导出
        /// </summary>
        public class ExportImplementation : Export
        {
            /// <summary>
            /// 导出的数据集合
            /// </summary>
            public List<GetImplementations> planYearTable { get; set; }
            /// <summary>
            /// Writes one numbered row per GetImplementations entry, including the totals row if
            /// the list has one.
            /// </summary>
            protected override bool PrepareData()
            {
                base.TableValue = new DataTable();
                base.TableValue.Columns.Add("序号");
                base.TableValue.Columns.Add("机构Id");
                base.TableValue.Columns.Add("机构名称");
                base.TableValue.Columns.Add("计划数");
                base.TableValue.Columns.Add("计划完成数");
                base.TableValue.Columns.Add("未完成数");
                base.TableValue.Columns.Add("实施率");
                base.TableValue.Columns.Add("重点计划完成数");
                base.TableValue.Columns.Add("重点计划");
                base.TableValue.Columns.Add("非重点计划完成数");
                base.TableValue.Columns.Add("非重点计划");
                base.TableValue.Columns.Add("公司级");
                base.TableValue.Columns.Add("公司级完成数");
                base.TableValue.Columns.Add("部门级");
                base.TableValue.Columns.Add("部门级完成数");
                int no = 0;
                foreach (var Item in planYearTable)
                {
                    no++;

                    DataRow drow = base.TableValue.NewRow();
                    drow.SetField<int>("序号", no);
                    drow.SetField<string>("机构Id", Item.CompanyID);
                    drow.SetField<string>("机构名称", Item.CompanyName);
                    drow.SetField<int>("计划数", Item.PlanCount);
                    drow.SetField<int>("计划完成数", Item.PlannedCompletions);
                    drow.SetField<int>("未完成数", Item.UnfinishedNumber);
                    // The rate is formatted with two decimals plus "%".
                    drow.SetField<string>("实施率", Item.ImplementrRate.ToString("F2") + "%");
                    drow.SetField<int>("重点计划完成数", Item.FocusNumberFinish);
                    drow.SetField<int>("重点计划", Item.FocusNumber);
                    drow.SetField<int>("非重点计划完成数", Item.NOFocusNumberFinish);
                    drow.SetField<int>("非重点计划", Item.NoFocusNumber);
                    drow.SetField<int>("公司级", Item.Firm);
                    drow.SetField<int>("公司级完成数", Item.FirmFinish);
                    drow.SetField<int>("部门级", Item.Department);
                    drow.SetField<int>("部门级完成数", Item.DepartmentFinish);
                    base.TableValue.Rows.Add(drow);
                }
                return true;
            }
        }

        /// <summary>
        /// 获取计划外详情信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="cmd"></param>
        /// <param name="customerToken"></param>
        /// <param name="CompanyId"></param>
        /// <param name="Year"></param>
        /// <param name="LevelPlanId"></param>
        /// <param name="applicationStatus"></param>
        /// <param name="ModelCode"></param>
        /// <param name="searchText"></param>
        /// <param name="BusinessType"></param>
        /// <param name="planTime"></param>
        /// <param name="planType"></param>
        /// <param name="planYearType"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static List<PlanDetailsDetails> GetPlanDetails(string type,
          string cmd, string customerToken, string CompanyId,
          int Year, Guid LevelPlanId, string applicationStatus, string ModelCode, string searchText,
          string BusinessType, string planTime, int planType, PlanYearType planYearType, DateTime beginTime,
          DateTime endTime, string userName, string trainingCategorys,
          string professionalTypes, string FormType)
        {
            // Returns the plan detail rows behind one report figure. Each row from
            // dal.GetPlanDetails is enriched with lookups, cancelled plans and rows that fail the
            // planTime or name filters are dropped, and type then selects completed, uncompleted,
            // company-level, department-level or all remaining plans.
            List<GetImplementations> list = new List<GetImplementations>();
            List<PlanYearType> planYears = new List<PlanYearType>();
            // Loaded once for the completion test that both completion branches run.
            List<Model.TrainImplement.TrainImplement> implementModels = BLL.TrainImplement.TrainImplement.Search(customerToken, Year);
            string jobTransfers = "";
            //为实施查询类型666
            if (planType == 666)
            {
                // planType 666 is handled the same way as in GetImplementations.
                planType = 1;
                //为其他类型检索
                jobTransfers = "666";
            }
            var  QueryPlans = dal.GetPlanDetails(customerToken, Year,
                 LevelPlanId, ModelCode, CompanyId, 0, null, null, BusinessType,
                 planType,  beginTime, endTime, userName, trainingCategorys,
                 professionalTypes, FormType, jobTransfers);


            List<PlanDetailsDetails> plans = new List<PlanDetailsDetails>();
            List<PlanDetailsDetails> filteredPlans = new List<PlanDetailsDetails>();
            foreach (DataRow row in QueryPlans.Rows)
            {
                PlanDetailsDetails planDetails = new PlanDetailsDetails();
                // When a plan detail record exists, its id, class name and term count replace the
                // row's values. The remaining fields always come from the row.
                var models = PlanDetail.Search<PlanDetailModel>(customerToken,
                    null, null, null, null, null, null, null, null, null, null, null,
                    row.Field<Guid>("PlanDetailId"),
                    null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null);
                if(models.Count>0)
                {
                    var item = models.FirstOrDefault();
                    planDetails.PlanDetailId = item.PlanDetailId;
                    planDetails.ClassName = item.ClassName;
                    planDetails.CountTerm = item.CountTerm;
                }
                else
                {
                    planDetails.PlanDetailId = row.Field<Guid>("PlanDetailId");
                    planDetails.ClassName = row.Field<string>("ClassName");
                    planDetails.CountTerm = row.Field<int>("CountTerm");
                }
                planDetails.PlanId = row.Field<Guid>("PlanId");
                planDetails.AuditState = row.Field<int>("AuditState");
                // Each row triggers several lookups: the company, host unit, creator and charger
                // names, the clear and modify messages, and the program and implementation counts.
                // Cost therefore grows with the number of rows.
                planDetails.CompanyName = NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(row.Field<string>("CompanyID"));
                planDetails.CompanyID = row.Field<string>("CompanyID");
                planDetails.PlanTime = row.Field<string>("PlanTime");
                planDetails.HostUnitId = row.Field<string>("HostUnitId");
                planDetails.HostUnitName = NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(row.Field<string>("HostUnitId"));

                
                planDetails.PlanType = row.Field<int>("PlanType");
                planDetails.FormType = row.Field<string>("FormType");
                planDetails.Creator = row.Field<string>("Creator");
                planDetails.CreatorName = NetTrmp.Common.BLL.People.GetPeopleNameByUsername(row.Field<string>("Creator"));
                // ChargerId receives the looked-up person name and ChargerName receives the raw
                // ChargerId value. ExportPlanDetails writes ChargerId.
                planDetails.ChargerId = NetTrmp.Common.BLL.People.GetPeopleNameByUsername(row.Field<string>("ChargerId"));
                planDetails.ChargerName = row.Field<string>("ChargerId");
                planDetails.PlanOperationResult = PlanClear.GetPlanDeleteMsg(customerToken, row.Field<Guid>("PlanDetailId"), null);
                planDetails.PlanModifyResult = PlanClear.GetPlanEditMsg(customerToken, row.Field<Guid>("PlanDetailId"));
                planDetails.Remark = row.Field<string>("Remark");
                planDetails.OrderNum = row.Field<int?>("OrderNum");
                planDetails.AddTime = row.Field<DateTime>("AddTime");
                planDetails.ClassCode = row.Field<string>("ClassCode");
                planDetails.ProfessionalTypes = row.Field<string>("ProfessionalTypes");
                planDetails.JobTransferType = row.Field<string>("JobTransferType");
                planDetails.TrainType = row.Field<string>("TrainType");
                planDetails.CostState = row.Field<string>("CostState");
                planDetails.ClearState = row.Field<int>("ClearState");
                planDetails.LevelPlan = row.Field<string>("LevelPlan");
                planDetails.CompanyType = row.Field<string>("CompanyType");
                planDetails.Trainee = row.Field<string>("Trainee");
                planDetails.CountClassHour = row.Field<decimal>("CountClassHour");
                planDetails.PlanOutReason = row.Field<string>("PlanOutReason");
                planDetails.BusinessType = row.Field<string>("BusinessType");
                planDetails.Content = row.Field<string>("Content");
                // Number of training programs found for this plan.
                planDetails.ProgramCompletionPeriod = TrainingProgram.Search<Model.ImplementProcess.TrainingProgram>(customerToken,
                    null, null, null,
                    planDetails.PlanDetailId,
                    null, null, null, null, null,
                    1,
                    null, null, null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null, null,
                    0,
                    null, null, null, null).Count();
                // Number of implementations found for this plan.
                planDetails.ImplementCompletionPeriod = BLL.TrainImplement.TrainImplement.Search<Model.TrainImplement.TrainImplement>(customerToken,
                    null, null,
                    planDetails.PlanDetailId,
                    null, null, null, null, null, null,
                    1,
                    null, null, null, null, null, null, null, null, null, null).Count();// 实施完成报数

                // Keeps the first entry per PlanDetailId among the rows collected so far. The
                // current row is appended only after this step.
                plans = plans.GroupBy(o => o.PlanDetailId).Select(o => o.First()).ToList(); //列表去重

                plans.Add(planDetails);
            }
            // Cancelled plans are removed before the time, name and type filters run.
            plans = plans.Where(a=>a.ClearState !=1).ToList();

            //根据查询增补计划期数 
            if (planTime != "全部" && !string.IsNullOrEmpty(planTime) && planTime != "0")
            {
                string[] planTimeArry = planTime.Split(',');
                plans = plans.Where(a => a.PlanTime.Split('|').Any(c => planTimeArry.Any(p => p == c)))
                    .ToList();
            }
            
            // A null searchText skips the name filter, and "" keeps every plan.
            if (searchText != null) plans = plans.Where(n => n.ClassName.Contains(searchText)).ToList();//如果有计划名称就根据计划名称匹配

            // "完成计划" uses the same completion rule as GetImplementations. "未完成数量" is the rest of
            // plans, "公司级" and "部门级" keep plans of that LevelPlan, and any other type returns
            // plans unchanged.
            if (type == "完成计划") 
            {
                foreach (PlanDetailsDetails item in plans)
                {
                    var detail = YearResolve.YearResolve.GetModel(customerToken, null, item.PlanDetailId);
                    if (detail == null)
                    {
                        var models = PlanDetail.Search<PlanDetailModel>(customerToken,
                                null, null, null, null, null, null, null, null, null, null, null,
                                item.PlanDetailId,
                                null, null, null, null, null, null, null, null,
                                null, null, null, null, null, null, null, null,
                                null, null, null, null, null, null, null, null,
                                null, null, null, null, null, null, null, null)
                            .FirstOrDefault();
                        if (models != null)
                        {
                            detail = YearResolve.YearResolve.GetModel(customerToken, null, models.PlanDetailId);
                        }
                    }

                    if (detail != null)
                    {
                        var yearResolveDetail = YearResolveDetail.Search<Model.YearResolve.YearResolveDetail>(customerToken, null, detail.PlanResolveId, null, null, null, null, 0,
                            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                        int count = 0;
                        bool isTrue = false;
                        foreach (var resolveDetail in yearResolveDetail)
                        {
                            isTrue = true;
                            count += implementModels.Where(n => n.ResolveDetailId == resolveDetail.ResolveDetailId).Count();
                        }

                        if (count == yearResolveDetail.Count && isTrue && item.CountTerm == yearResolveDetail.Count)
                        {
                            filteredPlans.Add(item);
                        }
                    }
                }

            }
            else if (type == "未完成数量")
            {
                // Uncompleted plans are all plans minus those passing the completion test, matched
                // by PlanDetailId. A plan with no resolve model therefore counts as uncompleted.
                List<PlanDetails> listDetailFinish = new List<PlanDetails>();
                foreach (PlanDetailsDetails item in plans)
                {
                    var detail = YearResolve.YearResolve.GetModel(customerToken, null, item.PlanDetailId);
                    if (detail == null)
                    {
                        var models = PlanDetail.Search<PlanDetailModel>(customerToken,
                                null, null, null, null, null, null, null, null, null, null, null,
                                item.PlanDetailId,
                                null, null, null, null, null, null, null, null,
                                null, null, null, null, null, null, null, null,
                                null, null, null, null, null, null, null, null,
                                null, null, null, null, null, null, null, null)
                            .FirstOrDefault();
                        if (models != null)
                        {
                            detail = YearResolve.YearResolve.GetModel(customerToken, null, models.PlanDetailId);
                        }
                    }

                    if (detail != null)
                    {
                        var yearResolveDetail = YearResolveDetail.Search<Model.YearResolve.YearResolveDetail>(customerToken, null, detail.PlanResolveId, null, null, null, null, 0,
                            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                        int count = 0;
                        bool isTrue = false;
                        foreach (var resolveDetail in yearResolveDetail)
                        {
                            isTrue = true;
                            count += implementModels.Where(n => n.ResolveDetailId == resolveDetail.ResolveDetailId).Count();
                        }

                        if (count == yearResolveDetail.Count && isTrue && item.CountTerm == yearResolveDetail.Count)
                        {
                            listDetailFinish.Add(item);
                        }
                    }
                }

                filteredPlans = plans.Where(n => !(listDetailFinish.Any(a => a.PlanDetailId == n.PlanDetailId))).ToList();


            }
            else if (type == "公司级")
            {
                // Keeps only plans whose LevelPlan is exactly "公司级"; the next branch does the same
                // for "部门级".
                filteredPlans = plans.Where(n => n.LevelPlan == "公司级").ToList();// 公司级
            }
            else if (type == "部门级")
            {
                filteredPlans = plans.Where(n => n.LevelPlan == "部门级").ToList(); // 部门级
            }
            else
            {
                // Any other type returns the plans left after the cancel, time and name filters.
                filteredPlans = plans;
            }

            return filteredPlans;
        }


        /// <summary>
        /// 计划外导出类
        /// </summary>
        public class ExportPlanDetails : Export
        {
            /// <summary>
            /// 导出的数据集合
            /// </summary>
            public List<PlanDetailsDetails> PlanDetails { get; set; }
            /// <summary>
            /// Builds the detail export. The columns are added in one order and filled by name, so
            /// SetField order does not have to match.
            /// </summary>
            protected override bool PrepareData()
            {
                base.TableValue = new DataTable();
                base.TableValue.Columns.Add("序号");
                base.TableValue.Columns.Add("计划外原因");
                base.TableValue.Columns.Add("项目代码");
                base.TableValue.Columns.Add("项目名称");
                base.TableValue.Columns.Add("培训对象");
                base.TableValue.Columns.Add("培训时间");
                base.TableValue.Columns.Add("总课时");
                base.TableValue.Columns.Add("人员类别"); 
                base.TableValue.Columns.Add("培训内容");
                base.TableValue.Columns.Add("是否重点");                
                base.TableValue.Columns.Add("主办单位");
                base.TableValue.Columns.Add("培训班负责人");
                base.TableValue.Columns.Add("添加时间");
                base.TableValue.Columns.Add("申报人");
                base.TableValue.Columns.Add("审核状态");
                int no = 0;
                foreach (var Item in PlanDetails)
                {
                    no++;

                    DataRow drow = base.TableValue.NewRow();
                    drow.SetField<int>("序号", no);
                    drow.SetField<string>("项目代码", Item.ClassCode);
                    drow.SetField<string>("计划外原因", Item.PlanOutReason);
                    drow.SetField<string>("项目名称", Item.ClassName);
                    drow.SetField<string>("培训对象", Item.Trainee);
                    drow.SetField<string>("培训时间", Item.PlanTime);
                    drow.SetField<decimal>("总课时", Item.CountClassHour);
                    drow.SetField<string>("人员类别", Item.BusinessType);
                    drow.SetField<string>("培训内容", Item.Content);
                    // FormType "0" is shown as "重点" and any other value as "非重点".
                    drow.SetField<string>("是否重点", Item.FormType == "0" ? "重点" : "非重点");                    
                    drow.SetField<string>("主办单位", Item.HostUnitName);
                    // Takes ChargerId, which GetPlanDetails fills with the looked-up person name.
                    drow.SetField<string>("培训班负责人", Item.ChargerId);
                    drow.SetField<DateTime>("添加时间", Item.AddTime);
                    drow.SetField<string>("申报人", Item.CreatorName);
                    // AuditState 1 is shown as "审核通过" and any other value as "未通过".
                    drow.SetField<string>("审核状态", Item.AuditState == 1? "审核通过" : "未通过");
                    base.TableValue.Rows.Add(drow);
                }
                return true;
            }
        }



        /// <summary>
        /// 获取计划
        /// </summary>       
        /// <returns></returns>
        public static DataTable GetImplementation(string customerToken, int? YearInfo, Guid? LevelPlanId,
        string ModelCode = null, string CompanyId = null, int? DelSign = 0, string sSrchText = null,
        string clearState = null,string BusinessType = null, int planType = 2,
        DateTime? beginTime = null, DateTime? endTime = null, string userName = null,
        string trainingCategorys = null, string professionalTypes = null, string FormType = null,
        string jobTransfers = null)
        {
            // Source of the rows for GetImplementations. jobTransfers carries "666" when planType
            // 666 was requested and is "" otherwise.
            return dal.GetImplementation(customerToken, YearInfo, LevelPlanId, ModelCode, CompanyId, DelSign, sSrchText,
                clearState, BusinessType, planType, beginTime, endTime, userName, trainingCategorys, professionalTypes
                , FormType, jobTransfers);
        }


        public static DataTable GetTrainingSituation(string CustomerToken, string Months, string Company, string Name, int YearInfo, string PlanTime, PageInfo pageInfo)
        {
            // The arguments are passed in a different order from this method's parameters: the DAL
            // takes YearInfo, Name, Company, Months, PlanTime and pageInfo. Keep both orders in
            // step when either signature changes.
            return dal.GetTrainingSituation(CustomerToken, YearInfo, Name, Company, Months, PlanTime, pageInfo);
        }




        public static DataTable GetStudentPlan(string CustomerToken, int? YearInfo, string Username, string Company)
        {
            // Pass-through of year, user name and company to the DAL.
            return dal.GetStudentPlan(CustomerToken, YearInfo, Username, Company);

        }


        public static DataTable GetTrainingSituations(string CustomerToken, string Name, int YearInfo, string PlanTime)
        {
            // Pass-through without paging, unlike GetTrainingSituation.
            return dal.GetTrainingSituations(CustomerToken, YearInfo, Name, PlanTime);
        }
    }
}
