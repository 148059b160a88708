/*
 * Business-layer access to monthly plan detail records, passing query parameters through to one
 * data-access object and returning either raw DataTables or typed arrays. The nested classes build
 * on the plan-detail model in steps: display-name properties first, then implementation fields,
 * then a student count. For the implementation queries, the DataTable returned by the data layer
 * is mapped to an array, and the extra columns are then copied in by row index. A numeric module
 * type is converted to a company-type code before it reaches the data layer. The only shared state
 * is the static data-access instance.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Enums;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
    /// <summary>
    /// 月度计划总计划-明细总合BLL层
    /// </summary>
    public static class DetailAllInfo
    {
        /// <summary>
        /// Created once by the factory when the class is first used, and shared by every static
        /// method. If creation throws, the type initializer fails and every later call into this
        /// class throws TypeInitializationException.
        /// </summary>
        private static readonly TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth.IDetailAllInfo dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth.IDetailAllInfo>();

        /// <summary>
        /// Adds read-only display properties. Nothing is stored: each getter calls the Utility,
        /// Company or People lookup again on every read, so binding N rows to all five name columns
        /// makes 5×N lookup calls.
        /// </summary>
        public class DetailAllInfoEx : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo
        {
            public string CompanyTypeString
            {
                get
                {
                    // Turns the stored CompanyType code into a type name through Utility; the
                    // result is recomputed on each read.
                    return Utility.FormatCompanyCode_ToCompanyTypeName(this.CompanyType);
                }
            }

            public string HostUnitName
            {
                get
                {
                    return TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameByID(this.HostUnitID);
                }
            }

            public string ImpleUnitName
            {
                get
                {
                    return TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameByID(this.ImpleUnitID);
                }
            }

            public string AssistUnitName
            {
                get
                {
                    return TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameByID(this.AssistUnitID);
                }
            }

            public string PlanChargerName
            {
                get
                {
                    // PlanChargerID and ImpChargerID are passed to a username-based lookup, not
                    // the company lookup used for the unit IDs above.
                    return TortaVia.NetTrmp.Common.BLL.People.GetPeopleNameByUsername(this.PlanChargerID);
                }
            }

            public string ImpChargerName
            {
                get
                {
                    return TortaVia.NetTrmp.Common.BLL.People.GetPeopleNameByUsername(this.ImpChargerID);
                }
            }
        }

        /// <summary>
        /// ImpId and ImpAuditState are assigned explicitly by GetImpTab, GetImpList and
        /// GetNoPublishList after the DataTable is mapped to an array.
        /// </summary>
        public class DetailAllInfoWithImp : DetailAllInfo.DetailAllInfoEx
        {
            public Guid? ImpId { get; set; }

            public int? ImpAuditState { get; set; }

            /// <summary>
            /// ShowInfo below returns only 未完成 or 已完成, so ShowState is always 0 or 1.
            /// </summary>
            public enum state
            {
                未完成=0,
                已完成=1,
                已取消=2
            }
            public state ShowInfo
            {
                get
                {
                    // Only an audit state of exactly 1 counts as done. For example, null → 未完成
                    // (0), 0 → 未完成, 1 → 已完成 (1), and 2 or any other value → 未完成.
                    if (this.ImpAuditState.HasValue && this.ImpAuditState.Value == 1)
                    {
                        return state.已完成;
                    }
                    else return state.未完成;
                }
                
            }
            /// <summary>
            /// The integer form of ShowInfo, derived on each read and never stored.
            /// </summary>
            public int ShowState { get { return (int)ShowInfo; } }
        }
        /// <summary>
        /// StudentSum is filled only by GetImpTab, from the StudentSum column.
        /// </summary>
        public class ImpDetailAllInfo : DetailAllInfo.DetailAllInfoWithImp
        {
            public int StudentSum { get; set; }
        }

        /// <summary>
        /// A pure pass-through to dal.Search with no defaults, checks or conversions added here.
        /// Because many neighbouring parameters share a type (several Guid? and string in a row),
        /// swapping two arguments here or in the DAL call would still compile. Keep the order
        /// identical to the DAL signature. Each IsSearch flag sits directly before the value it
        /// belongs to.
        /// </summary>
        public static T[] Search<T>(string customerToken, bool IsSearchPubID = false, Guid? PublishID = null, bool IsSearchAMCID = false, Guid? AddModifyCancelId = null, bool IsSearchAMCType = false, string AddModifyCancelType = null, bool IsSearchAMCAuditState = false, int? AMCAuditState = null, bool IsSearchReason = false, string Reason = null, Guid? OldPMDID = null, Guid? PMDID = null, Guid? PMID = null, bool IsSearchPYDID = false, Guid? PYDID = null, Guid? LevelPlan_ID = null, string LevelPlan = null, string CompanyType = null, int? YearInfo = null, int? MonthInfo = null, int? AuditState = null, int? OrderNum = null, string ClassCode = null, string HostUnitID = null, string AssistUnitID = null, string ImpleUnitID = null, string ClassName = null, string Content = null, string Trainee = null, string Purpose = null, string Place = null, int? CountTerm = null, decimal? CountClassHour = null, int? MinCountTrainee = null, int? MaxCountTrainee = null, DateTime? DateBegin = null, DateTime? DateEnd = null, string TrainType = null, string TrainForm = null, string TeachForm = null, string EvaluationMode = null, string Major_Type = null, int? Assessment = null, string PlanChargerID = null, DateTime? PlanChargerTime = null, string PlanChargerPhone = null, string ImpChargerID = null, DateTime? ImpAddDeadline = null, decimal? ExpenseTotal = null, string Remark = null, Guid? SrcID = null, string Creator = null, int? DelSign = null, DateTime? AddTime = null, bool IsSearchupdate_time = false, DateTime? UpdateTime = null, bool IsSearchupdate_person = false, string UpdatePerson = null, Guid? ViewFormId = null, Guid? EditFormId = null, bool IsSearchExtendData = false, string ExtendData = null, int ? SumPublishState = null, int? RecitifyState=null, int? PlanLife = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo, new()
        {
            return dal.Search<T>(customerToken, IsSearchPubID, PublishID, IsSearchAMCID, AddModifyCancelId, IsSearchAMCType, AddModifyCancelType, IsSearchAMCAuditState, AMCAuditState, IsSearchReason, Reason, OldPMDID, PMDID, PMID, IsSearchPYDID, PYDID, LevelPlan_ID, LevelPlan, CompanyType, YearInfo, MonthInfo, AuditState, OrderNum, ClassCode, HostUnitID, AssistUnitID, ImpleUnitID, ClassName, Content, Trainee, Purpose, Place, CountTerm, CountClassHour, MinCountTrainee, MaxCountTrainee, DateBegin, DateEnd, TrainType, TrainForm, TeachForm, EvaluationMode, Major_Type, Assessment, PlanChargerID, PlanChargerTime, PlanChargerPhone, ImpChargerID, ImpAddDeadline, ExpenseTotal, Remark, SrcID, Creator, DelSign, AddTime, IsSearchupdate_time, UpdateTime, IsSearchupdate_person, UpdatePerson, ViewFormId, EditFormId, IsSearchExtendData, ExtendData, SumPublishState, RecitifyState, PlanLife, pageInfo);
        }
        /// <summary>
        /// 获取月度计划总计划-明细总合数据
        /// </summary>
        public static DataTable GetList(string customerToken, bool IsSearchPubID = false, Guid? PublishID = null, bool IsSearchAMCID = false, Guid? AddModifyCancelId = null, bool IsSearchAMCType = false, string AddModifyCancelType = null, bool IsSearchAMCAuditState = false, int? AMCAuditState = null, bool IsSearchReason = false, string Reason = null, Guid? OldPMDID = null, Guid? PMDID = null, Guid? PMID = null, bool IsSearchPYDID = false, Guid? PYDID = null, Guid? LevelPlan_ID = null, string LevelPlan = null, string CompanyType = null, int? YearInfo = null, int? MonthInfo = null, int? AuditState = null, int? OrderNum = null, string ClassCode = null, string HostUnitID = null, string AssistUnitID = null, string ImpleUnitID = null, string ClassName = null, string Content = null, string Trainee = null, string Purpose = null, string Place = null, int? CountTerm = null, decimal? CountClassHour = null, int? MinCountTrainee = null, int? MaxCountTrainee = null, DateTime? DateBegin = null, DateTime? DateEnd = null, string TrainType = null, string TrainForm = null, string TeachForm = null, string EvaluationMode = null, string Major_Type = null, int? Assessment = null, string PlanChargerID = null, DateTime? PlanChargerTime = null, string PlanChargerPhone = null, string ImpChargerID = null, DateTime? ImpAddDeadline = null, decimal? ExpenseTotal = null, string Remark = null, Guid? SrcID = null, string Creator = null, int? DelSign = null, DateTime? AddTime = null, bool IsSearchupdate_time = false, DateTime? UpdateTime = null, bool IsSearchupdate_person = false, string UpdatePerson = null, Guid? ViewFormId = null, Guid? EditFormId = null, bool IsSearchExtendData = false, string ExtendData = null, int? SumPublishState = null, int? RecitifyState=null, int? PlanLife = null, PageInfo pageInfo = null)
        {
            // Same filter list and order as Search, but the result comes back as an untyped
            // DataTable.
            return dal.GetList(customerToken, IsSearchPubID, PublishID, IsSearchAMCID, AddModifyCancelId, IsSearchAMCType, AddModifyCancelType, IsSearchAMCAuditState, AMCAuditState, IsSearchReason, Reason, OldPMDID, PMDID, PMID, IsSearchPYDID, PYDID, LevelPlan_ID, LevelPlan, CompanyType, YearInfo, MonthInfo, AuditState, OrderNum, ClassCode, HostUnitID, AssistUnitID, ImpleUnitID, ClassName, Content, Trainee, Purpose, Place, CountTerm, CountClassHour, MinCountTrainee, MaxCountTrainee, DateBegin, DateEnd, TrainType, TrainForm, TeachForm, EvaluationMode, Major_Type, Assessment, PlanChargerID, PlanChargerTime, PlanChargerPhone, ImpChargerID, ImpAddDeadline, ExpenseTotal, Remark, SrcID, Creator, DelSign, AddTime, IsSearchupdate_time, UpdateTime, IsSearchupdate_person, UpdatePerson, ViewFormId, EditFormId, IsSearchExtendData, ExtendData, SumPublishState, RecitifyState,PlanLife, pageInfo);
        }

        /// <summary>
        /// monthinfo is a List&lt;int&gt; here, unlike the single int? in GetImpList, so a
        /// different dal.GetImpList overload is used.
        /// </summary>
        public static T[] GetImpTab<T>(string customerToken, int yearinfo, string Username = null, List<int> monthinfo = null, string CompanyID = null, Guid? levelplanid = null, int? module_type = null) where T : DetailAllInfo.ImpDetailAllInfo, new()
        {
            // A null module_type leaves CompanyType null. Otherwise the int is cast to MoudleId
            // and mapped to a company code. The cast does not throw for numbers outside the enum;
            // such values are handed to Utility unchanged.
            string CompanyType = module_type == null ? null : Utility.FormatMoudleType_ToCompanyCode((TortaVia.NetTrmp.TrainPlan.Model.Enums.MoudleId)module_type.Value);

            // Passes null in the position where GetImpList passes AuditState, and supplies no
            // date, analysis or paging arguments.
            var Dt = dal.GetImpList(customerToken, yearinfo, Username, monthinfo, CompanyID, levelplanid, CompanyType, null);
            // The loop below relies on the mapped array holding one element per DataTable row, in
            // row order, because Items[i] is paired with Rows[i].
            T[] Items = TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo.DataTableToArray<T>(Dt);
            for (int i = 0; i < Dt.Rows.Count; i++)
            {
                // Field<Guid?> and Field<int?> turn DBNull into null, so rows without an
                // implementation record get ImpId null and ImpAuditState null.
                Items[i].ImpId =Dt.Rows[i].Field<Guid?>("ImpId");
                Items[i].ImpAuditState = Dt.Rows[i].Field<int?>("ImpAuditState");
                // Field<int> is non-nullable, so a DBNull StudentSum in any row throws
                // InvalidCastException. A missing column throws ArgumentException.
                Items[i].StudentSum = Dt.Rows[i].Field<int>("StudentSum");
            }
            return Items;
        }
         

        /// <summary>
        /// GetAmcListMC, GetAmcListA and GetAmcListCs only forward their arguments to the matching
        /// DAL method. The first two require DetailAllInfoEx-derived types; GetAmcListCs accepts
        /// any DetailAllInfo model type.
        /// </summary>
        public static T[] GetAmcListMC<T>(string customerToken, int yearinfo, int monthinfo, string company, IEnumerable<Guid> LevelPlanIDs, IEnumerable<string> CompanyType, string serchtext) where T : DetailAllInfo.DetailAllInfoEx, new()

        {
            return dal.GetAmcListMC<T>(customerToken, yearinfo, monthinfo, company, LevelPlanIDs, CompanyType, serchtext);
        }
        public static T[] GetAmcListA<T>(string customerToken, int yearinfo, int monthinfo, string company, IEnumerable<Guid> LevelPlanIDs, IEnumerable<string> CompanyType, string serchtext) where T : DetailAllInfo.DetailAllInfoEx, new()

        {
            return dal.GetAmcListA<T>(customerToken, yearinfo, monthinfo, company, LevelPlanIDs, CompanyType, serchtext);
        }
        public static T[] GetAmcListCs<T>(string customerToken, int yearinfo, int monthinfo, string company, IEnumerable<Guid> LevelPlanIDs, IEnumerable<string> CompanyType, string serchtext) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo, new()

        {
            return dal.GetAmcListCs<T>(customerToken, yearinfo, monthinfo, company, LevelPlanIDs, CompanyType, serchtext);
        }
        /// <summary>
        /// 获取月度计划总计划-明细总合执行情况数据
        /// </summary>
        public static T[] GetImpList<T>(string customerToken, int? yearinfo = null, string Username = null, int? monthinfo = null, string CompanyID = null, Guid? levelplanid = null, int? module_type=null,int?AuditState=null,DateTime?dateBegin=null,DateTime? dateEnd=null, int? isAnalysis = null, DateTime? beginTime = null, DateTime? endTime = null, PageInfo pageInfo = null) where T : DetailAllInfo.DetailAllInfoWithImp, new()
        {
            // Same module_type → company-code conversion as GetImpTab; null stays null.
            string CompanyType = module_type == null ? null : Utility.FormatMoudleType_ToCompanyCode((TortaVia.NetTrmp.TrainPlan.Model.Enums.MoudleId)module_type.Value);

            // Unlike GetImpTab, this call forwards AuditState, the two date ranges, isAnalysis and
            // paging. pageInfo may therefore limit the returned rows, and the mapping loop then
            // covers just that page.
            var Dt = dal.GetImpList(customerToken, yearinfo, Username, monthinfo, CompanyID, levelplanid, CompanyType, AuditState,dateBegin,dateEnd, isAnalysis,  beginTime,  endTime,  pageInfo);
            T[] Items = TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo.DataTableToArray<T>(Dt);
            for (int i = 0; i < Dt.Rows.Count; i++)
            {
                Items[i].ImpId = Dt.Rows[i].Field<Guid?>("ImpId");
                // Also copies TrainProgramId, which GetImpTab does not set. StudentSum is not read
                // here, because T only needs to derive from DetailAllInfoWithImp.
                Items[i].ImpAuditState = Dt.Rows[i].Field<int?>("IMPAuditState");
                Items[i].TrainProgramId = Dt.Rows[i].Field<Guid?>("TrainProgramId");
            }
            return Items;
        }
        /// <summary>
        /// 获取月度计划总计划-明细总合未发布执行情况数据
        /// </summary>
        public static T[] GetNoPublishList<T>(string customerToken, int? yearinfo = null, string Username = null, int? monthinfo = null, string CompanyID = null, Guid? levelplanid = null, int? module_type = null, int? AuditState = null, DateTime? dateBegin = null, DateTime? dateEnd = null, int? isAnalysis = null, DateTime? beginTime = null, DateTime? endTime = null, PageInfo pageInfo = null) where T : DetailAllInfo.DetailAllInfoWithImp, new()
        {
            // Same conversion as above, so a null module_type means no company-type filter value
            // is sent.
            string CompanyType = module_type == null ? null : Utility.FormatMoudleType_ToCompanyCode((TortaVia.NetTrmp.TrainPlan.Model.Enums.MoudleId)module_type.Value);

            var Dt = dal.GetNoPublishList(customerToken, yearinfo, Username, monthinfo, CompanyID, levelplanid, CompanyType, AuditState, dateBegin, dateEnd ,isAnalysis,  beginTime,  endTime,  pageInfo);
            // The DataTable from GetNoPublishList is mapped the same way as in GetImpList, but no
            // implementation columns are read from it.
            T[] Items = TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo.DataTableToArray<T>(Dt);
            for (int i = 0; i < Dt.Rows.Count; i++)
            {
                // Every row is forced to "no implementation": ImpId null and ImpAuditState 0.
                // ShowInfo then yields 未完成 and ShowState 0 for each returned item.
                Items[i].ImpId = null;
                Items[i].ImpAuditState = 0;
            }
            return Items;
        }

        /// <summary>
        /// 月度计划执行情况总计划的点击统计查询
        /// </summary>
        public static DataTable GetImplementNum(string customerToken, PageInfo pageInfo = null)
        {
            // Passes straight through to the DAL and returns its statistics DataTable unchanged.
            // Paging, if given, is handled there.
            return dal.GetImplementNum(customerToken, pageInfo);
        }

        /// <summary>
        /// 月度计划执行情况总计划的点击统计查询（院内）
        /// </summary>
        public static DataTable GetYzImplementNum(string customerToken, PageInfo pageInfo = null)
        {
            // In-house (院内) counterpart of GetImplementNum, also a direct pass-through with
            // optional paging.
            return dal.GetYzImplementNum(customerToken, pageInfo);
        }
        /// <summary>
        /// 月度计划执行情况统计（院内）
        /// </summary>
        public static DataTable GetYzMonthTrainProgram(string customerToken)
        {
            // Returns the DAL's in-house monthly statistics table as-is; it takes no filter
            // besides the customer token.
            return dal.GetYzMonthTrainProgram(customerToken);
        }

        /// <summary>
        /// 月度计划执行情况统计-院内计划详情统计
        /// </summary>
        public static DataTable GetYzTrainProgramPlanCount(string customerToken,string Three_Teams)
        {
            // Three_Teams is forwarded without any checks, so handling of a null or empty value is
            // left to the DAL.
            return dal.GetYzTrainProgramPlanCount(customerToken,Three_Teams);
        }
    }
}
