/*
 * Turns year-plan rows, which the data layer returns joined with their month, add/modify/cancel,
 * implementation and clear records, into one ComplementEx per year plan, each with a list of its
 * month plans. GetYearInfo reads the flat rows through Search, groups them by PlanYearDetailId,
 * pages over the groups, takes year-level fields from each group's first row and builds a month
 * entry from every row that has a month plan. GetNoPublishYear builds the same shape, without
 * months, from a DataTable of unpublished year plans. ComplementEx then derives totals and a
 * display state from its MonthList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using Company = TortaVia.NetTrmp.Common.BLL.Company;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using System.Data;
using TortaVia.NetTrmp.Common.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    public static class ComplementInfo
    {
        /// <summary>
        /// Created by the factory once, when the class is first used, and shared by every call
        /// below.
        /// </summary>
        private static readonly IComplementInfo dal = DataAccess.CreatDalInstace<IComplementInfo>();

        /// <summary>
        /// Passes every filter unchanged to the data layer. Each IsSearch flag is handed over next
        /// to the value it pairs with, and what the pair does is decided there.
        /// </summary>
        public static T[] Search<T>(string customerToken, Guid? PYDID = null, int? YearInfo = null, string LevelPlan = null, string CompanyType = null, string ClassName = null, string ClassCode = null, string Trainee = null, int? PYTerm = null, decimal? PYHour = null, int? PYTraineeCount = null, string HostUnitID = null,
                                 bool IsSearchPlanMonthDetailId = false, Guid? PlanMonthDetailId = null,
                                 bool IsSearchPMTerm = false, int? PMTerm = null,
                                 bool IsSearchPMHour = false, decimal? PMHour = null,
                                 bool IsSearchPMTraineeCount = false, int? PMTraineeCount = null,
                                 bool IsSearchPMAuditState = false, int? PMAuditState = null,
                                 bool IsSearchMonthInfo = false, int? MonthInfo = null,
                                 bool IsSearchAddModifyCancelId = false, Guid? AddModifyCancelId = null,
                                 bool IsSearchAddModifyCancelType = false, string AddModifyCancelType = null,
                                 bool IsSearchAMCAuditState = false, int? AMCAuditState = null,
                                 bool IsSearchImpID = false, Guid? ImpID = null,
                                 bool IsSearchIMPAuditState = false, int? IMPAuditState = null,
                                 bool IsSearchPlanYearClearId = false, Guid? PlanYearClearId = null,
                                 bool IsSearchCLRAuditState = false, int? CLRAuditState = null, PageInfo pageInfo = null) where T : Model.PlanYear.ComplementInfo, new()
        {
            return dal.Search<T>(customerToken, PYDID, YearInfo, LevelPlan, CompanyType, ClassName, ClassCode, Trainee,
                                 PYTerm, PYHour, PYTraineeCount, HostUnitID,
                                 IsSearchPlanMonthDetailId, PlanMonthDetailId,
                                 IsSearchPMTerm, PMTerm,
                                 IsSearchPMHour, PMHour,
                                 IsSearchPMTraineeCount, PMTraineeCount,
                                 IsSearchPMAuditState, PMAuditState,
                                 IsSearchMonthInfo, MonthInfo,
                                 IsSearchAddModifyCancelId, AddModifyCancelId,
                                 IsSearchAddModifyCancelType, AddModifyCancelType,
                                 IsSearchAMCAuditState, AMCAuditState,
                                 IsSearchImpID, ImpID,
                                 IsSearchIMPAuditState, IMPAuditState,
                                 IsSearchPlanYearClearId, PlanYearClearId,
                                 IsSearchCLRAuditState, CLRAuditState, pageInfo);
        }

        /// <summary>
        /// 获取年计划信息
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="Year"></param>
        /// <param name="Company"></param>
        /// <returns></returns>
        public static List<ComplementEx> GetYearInfo(string customerToken, int Year, string Company, PageInfo pageInfo)
        {
            List<ComplementEx> retList = new List<ComplementEx>();
            // The flat joined rows are read unpaged (only sorted) and paging applies to the year
            // plans below, so each year plan comes whole on one page.
            var yearlist = Search<Model.PlanYear.ComplementInfo>(customerToken, YearInfo: Year, HostUnitID: Company, pageInfo: pageInfo == null ? null : new PageInfo { SortField1 = pageInfo.SortField1, SortType1 = pageInfo.SortType1 });
            // GroupBy keeps groups in the order their key first appears and keeps rows in their
            // original order, so the data layer's sort carries over to the year plans and to their
            // months.
            var grolist = yearlist.GroupBy(item => item.PlanYearDetailId).Select(gro => gro);
            if (pageInfo != null && pageInfo.IsPage)
            {
                // RecordCount counts year plans, not joined rows: three rows for one year plan
                // count once.
                pageInfo.RecordCount = grolist.Count();
                int size = Math.Max(pageInfo.PageSize, 1);
                // CurrentPageIndex is zero-based, a page size below 1 acts as 1 and a negative
                // index gives the first page. With PageSize 10 and CurrentPageIndex 2, groups 20
                // to 29 are taken.
                grolist = grolist.Skip(Math.Max(pageInfo.CurrentPageIndex, 0) * size).Take(size);
            }
            foreach (var gro in grolist)
            {
                ComplementEx temp = new ComplementEx();

                //年计划
                var yearInfo = gro.First();
                // Year-level fields, PMTraineeCount among them, come only from the group's first
                // row. The other rows add only their month data below.
                temp.PlanYearClearId = yearInfo.PlanYearClearId;
                temp.ClassCode = yearInfo.ClassCode;
                temp.Trainee = yearInfo.Trainee;
                temp.ExtendData = yearInfo.ExtendData;
                temp.PYTraineeCount = yearInfo.PYTraineeCount;
                temp.PMTraineeCount = yearInfo.PMTraineeCount;
                temp.ClassName = yearInfo.ClassName;
                temp.CLRAuditState = yearInfo.CLRAuditState;
                // The value stored is whatever Utility.FormatCompanyCode_ToCompanyTypeName
                // returns, not the raw column.
                temp.CompanyType = Utility.FormatCompanyCode_ToCompanyTypeName(yearInfo.CompanyType);
                temp.HostUnitId = yearInfo.HostUnitId;
                temp.LevelPlan = yearInfo.LevelPlan;
                temp.PlanYearDetailId = yearInfo.PlanYearDetailId;
                temp.PYHour = yearInfo.PYHour;
                temp.PYTerm = yearInfo.PYTerm;
                temp.YearInfo = yearInfo.YearInfo;

                // Rows whose PlanMonthDetailId is null are skipped, so a year plan with no month
                // rows comes back with an empty MonthList.
                foreach (var monthInfo in gro)
                {
                    //有月计划
                    if (monthInfo.PlanMonthDetailId != null)
                    {
                        PMonthInfo month = new PMonthInfo();
                        month.AMCAuditState = monthInfo.AMCAuditState;
                        month.AddModifyCancelId = monthInfo.AddModifyCancelId;
                        month.AddModifyCancelType = monthInfo.AddModifyCancelType;
                        month.IMPAuditState = monthInfo.IMPAuditState;
                        month.ImpID = monthInfo.ImpID;
                        month.MonthInfo = monthInfo.MonthInfo;
                        month.PMAuditState = monthInfo.PMAuditState;
                        month.PlanMonthDetailId = monthInfo.PlanMonthDetailId;
                        month.PMHour = monthInfo.PMHour;
                        month.PMTerm = monthInfo.PMTerm;
                        temp.MonthList.Add(month);
                    }
                }
                retList.Add(temp);
            }
            return retList;
        }

        /// <summary>
        /// 获取未发布的计划
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="Year"></param>
        /// <param name="Company"></param>
        /// <returns></returns>
        public static List<ComplementEx> GetNoPublishYear(string customerToken, int Year, string Company)
        {
            List<ComplementEx> retList = new List<ComplementEx>();
            // No paging or sorting is applied here, so the result follows the table's row order.
            var tab = PlanYearDetail.GetNoPublishYearList(customerToken, Year, Company).AsEnumerable();
            foreach (DataRow row in tab)
            {
                ComplementEx temp = new ComplementEx();
                // Fields with no column in this table get fixed values: PlanYearClearId
                // Guid.Empty, PMTraineeCount 0, CLRAuditState -10.
                temp.PlanYearClearId = Guid.Empty;
                temp.ClassCode = row.Field<string>("ClassCode");
                temp.Trainee = row.Field<string>("Trainee");
                temp.ExtendData = row.Field<string>("ExtendData");
                // MaxCountTrainee may be null and is read as such; the other Field<int> and
                // Field<decimal> reads are of non-null columns.
                temp.PYTraineeCount = row.Field<int?>("MaxCountTrainee");
                temp.PMTraineeCount = 0;
                temp.ClassName = row.Field<string>("ClassName");
                // CLRAuditState is not 1 and MonthList stays empty, so ShowInfo compares a TTerm
                // of 0 with PYTerm. A positive CountTerm gives 未完成 and a CountTerm of 0 gives 已完成.
                temp.CLRAuditState = -10;
                temp.CompanyType = Utility.FormatCompanyCode_ToCompanyTypeName(row.Field<string>("CompanyType"));
                temp.HostUnitId = row.Field<string>("HostUnitId");
                temp.LevelPlan = row.Field<string>("LevelPlan");
                temp.PlanYearDetailId = row.Field<Guid>("PlanYearDetailId");
                temp.PYHour = row.Field<decimal>("CountClassHour");
                temp.PYTerm = row.Field<int>("CountTerm");
                temp.YearInfo = row.Field<int>("YearInfo");
                retList.Add(temp);
            }

            return retList;
        }

        /// <summary>
        /// One month plan, with the state of its add/modify/cancel request and of its
        /// implementation, copied from one joined row in GetYearInfo.
        /// </summary>
        public class PMonthInfo
        {
            public Guid? PlanMonthDetailId { get; set; }
            public int? PMTerm { get; set; }
            public decimal? PMHour { get; set; }
            public int? PMAuditState { get; set; }
            public int? MonthInfo { get; set; }
            public Guid? AddModifyCancelId { get; set; }
            public string AddModifyCancelType { get; set; }
            public int? AMCAuditState { get; set; }
            public Guid? ImpID { get; set; }
            public int? IMPAuditState { get; set; }
        }

        /// <summary>
        /// Year plan plus its month plans. Every property below is recomputed on each read.
        /// </summary>
        public class ComplementEx : Model.PlanYear.ComplementInfo
        {
            /// <summary>
            /// Starts as an empty list, so TTerm and THour give 0 when no months are added.
            /// </summary>
            public List<PMonthInfo> MonthList = new List<PMonthInfo>();
            public string LevelPlanName;

            public enum state : int
            {
                未完成 = 0,
                已完成 = 1,
                已取消 = 2,
            }

            /// <summary>
            /// 宿主单位名称
            /// </summary>
            public string HostUnitName
            {
                get
                {
                    // Looked up through Company on every read; the name is not kept on the object.
                    return Company.GetCompanyNameByID(this.HostUnitId);
                }
            }
            /// <summary>
            /// 总期次
            /// </summary>
            public int TTerm
            {
                get
                {
                    // Only months whose IMPAuditState is 1 count, and each of them needs a PMTerm,
                    // because .Value on null throws InvalidOperationException. Example:
                    // IMPAuditState 1, 1, 0 with PMTerm 2, 3, 4 gives 5.
                    return MonthList.Where(a => a.IMPAuditState == 1).Sum(a => a.PMTerm.Value);
                }
            }
            /// <summary>
            /// 总课时
            /// </summary>
            public decimal THour
            {
                get
                {
                    // Same filter as TTerm, summing PMHour instead.
                    return MonthList.Where(a => a.IMPAuditState == 1).Sum(a => a.PMHour.Value);
                }
            }

            public state ShowInfo
            {
                get
                {
                    // Cancellation is checked first, so a cleared plan shows 已取消 even when its
                    // terms are met. Otherwise, with PYTerm 4, a TTerm of 4 or 5 gives 已完成 and 3
                    // gives 未完成.
                    if (this.PlanYearClearId != null && this.CLRAuditState == 1)
                    {
                        return state.已取消;
                    }
                    else if (this.TTerm >= this.PYTerm)
                    {
                        return state.已完成;
                    }
                    else
                    {
                        return state.未完成;
                    }
                }
            }

            /// <summary>
            /// 显示结论的
            /// </summary>
            public int ShowState
            {
                get
                {
                    return (int)ShowInfo;
                }
            }
        }
    }
}
