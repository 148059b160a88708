/*
 * Exposes teacher records as static methods that each forward to one data-access object, created
 * once and shared by every call. The record methods cover existence checks, add, update, delete
 * and filtered search, and a single-record lookup can be served from an in-process cache. That
 * cache is filled through GetModelByCache, which calls GetModel and in turn Search, and it is
 * cleared by Update and Delete under the same "InnerModel-{id}" key. The statistics methods return
 * DataTable results straight from the data layer and never touch the cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Teacher;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher
{
    /// <summary>
    /// Static facade with no instance state of its own; the only shared state is the data-access
    /// field below and the process-wide cache reached through NetTrmpEnvironment.
    /// </summary>
    public static class Inner
    {
        /// <summary>
        /// Built once, when the type is first initialized, by the DataAccess factory for the IInner
        /// interface; every method below calls through this single instance.
        /// </summary>
        private static readonly IInner dal = DataAccess.CreatDalInstace<IInner>();

        #region 增删改查及缓存
        /// <summary>
        /// Asks the data layer directly, so a record that is only present in the cache does not
        /// count here.
        /// </summary>
        public static bool Exists(string customerToken, Guid InTeacherId)
        {
            return dal.Exists(customerToken, InTeacherId);
        }
        /// <summary>
        /// Inserts through the data layer and leaves the cache alone, returning whatever success
        /// flag the data layer reports.
        /// </summary>
        public static bool Add(string customerToken, Model.Teacher.Inner model)
        {
            return dal.Add(customerToken, model);
        }
        public static bool Update(string customerToken, Model.Teacher.Inner model)
        {
            // The write runs first; if it throws, the removal below is skipped and the exception
            // reaches the caller.
            bool result = dal.Update(customerToken, model);
            // Evicts after the write, whatever the result, so the next GetModelByCache reloads.
            // The key text must match the one built in GetModelByCache exactly, or the old entry
            // stays in place.
            NetTrmpEnvironment.InProcessCache.Remove($"InnerModel-{model.InTeacherId}");
            return result;
        }
        public static bool Delete(string customerToken, Guid InTeacherId)
        {
            // Same order as Update: delete through the data layer, then evict, then return the
            // data layer's flag.
            bool result = dal.Delete(customerToken, InTeacherId);
            // Uses the id argument rather than a model, with the same key format as Update and
            // GetModelByCache.
            NetTrmpEnvironment.InProcessCache.Remove($"InnerModel-{InTeacherId}");
            return result;
        }
        public static Model.Teacher.Inner GetModel(string customerToken, Guid InTeacherId)
        {
            // Runs Search with only the id filter set and every other filter null. It yields the
            // first row, or null when the list is empty or Search itself returns null, because of
            // the null-conditional call.
            return Search<Model.Teacher.Inner>(customerToken, InTeacherId)?.FirstOrDefault();
        }
        public static Model.Teacher.Inner GetModelByCache(string customerToken, Guid InTeacherId)
        {
            // The key is built from the teacher id alone, with no part for customerToken, so one
            // entry answers every caller who asks for that id.
            var key = $"InnerModel-{InTeacherId}";
            // On a miss the factory runs GetModel with this call's customerToken and id. Update
            // and Delete in this class remove the same key, which forces a fresh load.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, k => GetModel(customerToken, InTeacherId));
        }
        /// <summary>
        /// T must derive from the teacher model and have a parameterless constructor, so the data
        /// layer can create rows of the caller's chosen subtype. Every filter defaults to null, and
        /// pageInfo defaults to null as well.
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? InTeacherId = null, Guid? LevelTypeId = null, string Username = null, string Sex = null, string School = null, Guid? Degree = null, string Major = null, string JobTitle = null, string Job = null, string StatusGrade = null, string TeachDirection = null, string Phone = null, int? IsEmploy = null, string Company = null, string CompanyName = null, int? YearInfo = null, int? MonthInfo = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, PageInfo pageInfo = null) where T : Model.Teacher.Inner, new()
        {
            
               // All arguments are passed by position in declaration order. Many neighbours share
               // a type (string, Guid?, int?), so reordering either signature would still compile
               // but send values to the wrong filter.
               return dal.Search<T>(customerToken, InTeacherId, LevelTypeId, Username, Sex, School, Degree, Major, JobTitle, Job, StatusGrade, TeachDirection, Phone, IsEmploy, Company, CompanyName, YearInfo, MonthInfo, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, ViewFormId, EditFormId, ExtendData, pageInfo);
            
        }
        #endregion

        #region 师资统计-表决
        /// <summary>
        /// Each method in this region has the same filter set: year, statistics type, teacher type,
        /// company, a begin and end time, audit state and paging. Each passes them unchanged to the
        /// data-layer method of the same name and returns its DataTable.
        /// </summary>
        public static DataTable GetTeacherClassHour(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null,int? auditState=null,PageInfo pageInfo=null)
        {
            return dal.GetTeacherClassHour(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, pageInfo);
        }

        public static DataTable GetTeacherNumber(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null,int? auditState=null,PageInfo pageInfo=null)
        {
            return dal.GetTeacherNumber(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, pageInfo);
        }

        public static DataTable GetCourseSatisfaction(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null,int? auditState=null,PageInfo pageInfo=null)
        {
            return dal.GetCourseSatisfaction(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, pageInfo);
        }
        public static DataTable GetTeacherDataTime(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, int? auditState = null, PageInfo pageInfo = null)
        {
            return dal.GetTeacherDataTime(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, pageInfo);

        }

        public static DataTable GetTeacherCompany(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, int? auditState = null, PageInfo pageInfo = null)
        {
            return dal.GetTeacherCompany(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, pageInfo);

        }

        public static DataTable GetTeacherName(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, int? auditState = null, PageInfo pageInfo = null)
        {
            return dal.GetTeacherName(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, pageInfo);

        }

        /// <summary>
        /// Takes a different filter set from its neighbours: no year, statistics type or audit
        /// state, but an incomingType and incomingValue pair that is handed on as given.
        /// </summary>
        public static DataTable GetTeacherDetails(string customerToken, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, string incomingType = null, string incomingValue = null, PageInfo pageInfo = null)
        {
            return dal.GetTeacherDetails(customerToken, teacherType, companyId, beginTime, endTime, incomingType, incomingValue, pageInfo);

        }

        /// <summary>
        /// State is a nullable bool that defaults to false, not null, so a caller who omits it
        /// sends false to the data layer. Passing null must be done explicitly.
        /// </summary>
        public static DataTable GetTeacherDetaAll(string customerToken,string srchText=null, string companyId = null, int? year = null, Guid? teacherType = null, Guid? teacherRank = null, int? hireType = null, bool? State = false,  PageInfo pageInfo = null)
        {
            return dal.GetTeacherDetaAll(customerToken, srchText, companyId, year, teacherType,teacherRank, hireType, State, pageInfo);

        }
        /// <summary>
        /// Same parameters and defaults as GetTeacherDetaAll, including State defaulting to false,
        /// forwarded in the same order to a different data-layer method.
        /// </summary>
        public static DataTable GetTeacherDetaNOGenerateAll(string customerToken, string srchText = null, string companyId = null, int? year = null, Guid? teacherType = null, Guid? teacherRank = null, int? hireType = null, bool? State = false,  PageInfo pageInfo = null)
        {
            return dal.GetTeacherDetaNOGenerateAll(customerToken,srchText, companyId, year, teacherType,teacherRank, hireType, State, pageInfo);

        }



#endregion

        #region 师资统计-新
        /// <summary>
        /// Adds level, old-teacher, personnel, job and teacher-type filters to the older set.
        /// employmentType is a plain int that reaches the data layer as -1 when omitted, and
        /// IsSearchOldTeacher reaches it as false.
        /// </summary>
        public static DataTable GetTeacherNewClassHour(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, int? auditState = null, Guid? selectedLevelId = null, bool IsSearchOldTeacher = false, string ThreeMembers = null, string PersonnelLevel = null, string job = null, Guid? teacherTypeId = null, int employmentType=-1, PageInfo pageInfo = null)
        {
            return dal.GetTeacherNewClassHour(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, selectedLevelId, IsSearchOldTeacher, ThreeMembers, PersonnelLevel, job, teacherTypeId, employmentType, pageInfo);
        }
        /// <summary>
        /// Same parameters, defaults and argument order as GetTeacherNewClassHour; only the
        /// data-layer method called differs.
        /// </summary>
        public static DataTable GetTClassHourComplianceRateNew(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, int? auditState = null, Guid? selectedLevelId = null, bool IsSearchOldTeacher = false, string ThreeMembers = null, string PersonnelLevel = null, string job = null, Guid? teacherTypeId = null, int employmentType=-1, PageInfo pageInfo = null)
        {
            return dal.GetTClassHourComplianceRateNew(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, selectedLevelId, IsSearchOldTeacher, ThreeMembers, PersonnelLevel, job, teacherTypeId, employmentType, pageInfo);
        }

        /// <summary>
        /// Keeps the older, narrower filter set without the level, job, teacher-type or employment
        /// filters used by the neighbouring methods.
        /// </summary>
        public static DataTable GetTeacherNewNumber(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, int? auditState = null, PageInfo pageInfo = null)
        {
            return dal.GetTeacherNewNumber(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, pageInfo);
        }

        /// <summary>
        /// Same narrower filter set as GetTeacherNewNumber, forwarded unchanged.
        /// </summary>
        public static DataTable GetCourseSatisfactionNew(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, int? auditState = null, PageInfo pageInfo = null)
        {
            return dal.GetCourseSatisfactionNew(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, pageInfo);
        }
        /// <summary>
        /// 获取行内、行外师资授课统计（新）
        /// </summary>
        public static DataTable GetTeacherDataTimeNew(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, int? auditState = null, Guid? selectedLevelId = null, bool IsSearchOldTeacher = false, string ThreeMembers = null, string PersonnelLevel = null, string job = null, Guid? teacherTypeId = null, int employmentType=-1, PageInfo pageInfo = null)
        {
            // The argument order matches GetTeacherNewClassHour, with employmentType still
            // defaulting to -1.
            return dal.GetTeacherDataTimeNew(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, selectedLevelId, IsSearchOldTeacher, ThreeMembers, PersonnelLevel, job, teacherTypeId, employmentType, pageInfo);

        }
        /// <summary>
        /// 获取公司师资授课统计（新）
        /// </summary>
        public static DataTable GetTeacherCompanyNew(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, int? auditState = null, Guid? selectedLevelId = null, bool IsSearchOldTeacher = false, string ThreeMembers = null, string PersonnelLevel = null, string job = null, Guid? teacherTypeId = null, int employmentType=-1, PageInfo pageInfo = null)
        {
            // Same forwarding pattern and defaults as GetTeacherDataTimeNew, sent to the
            // company-level data method.
            return dal.GetTeacherCompanyNew(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, selectedLevelId, IsSearchOldTeacher, ThreeMembers, PersonnelLevel, job, teacherTypeId, employmentType, pageInfo);

        }
        /// <summary>
        /// 获取师资授课统计（新）
        /// </summary>
        public static DataTable GetTeacherNameNew(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, int? auditState = null, Guid? selectedLevelId = null, bool IsSearchOldTeacher = false, string ThreeMembers = null, string PersonnelLevel = null, string job = null, Guid? teacherTypeId = null, int employmentType=-1, PageInfo pageInfo = null)
        {
            // Same parameter list again, forwarded in order to the per-teacher data method.
            return dal.GetTeacherNameNew(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, selectedLevelId, IsSearchOldTeacher, ThreeMembers, PersonnelLevel, job, teacherTypeId, employmentType, pageInfo);

        }
        /// <summary>
        /// 获取师资授课统计明细（新）
        /// </summary>
        public static DataTable GetTeacherDetailsNew(string customerToken, int? teacherType = null, string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, string incomingType = null, string incomingValue = null, Guid? selectedLevelId = null, bool IsSearchOldTeacher = false, string ThreeMembers = null, string PersonnelLevel = null, string job = null, Guid? teacherTypeId = null, int employmentType=-1, PageInfo pageInfo = null)
        {
            // Combines the incomingType and incomingValue pair from GetTeacherDetails with the
            // newer level, job and employment filters. The result keeps paging last.
            return dal.GetTeacherDetailsNew(customerToken, teacherType, companyId, beginTime, endTime, incomingType, incomingValue, selectedLevelId, IsSearchOldTeacher, ThreeMembers, PersonnelLevel, job, teacherTypeId, employmentType, pageInfo);

        }

        /// <summary>
        /// Has no paging or optional filters; only the user name is passed along with the token.
        /// </summary>
        public static DataTable GetWorkTeacher(string customerToken,string userName)
        {
            return dal.GetWorkTeacher(customerToken, userName);

        }

        #endregion

      /// <summary>
      /// Unlike Search, every parameter here is required and none has a default, so callers must
      /// pass null explicitly for filters they do not want.
      /// </summary>
      public static List<T> SearchInnerList<T>(string customerToken, Guid? LevelTypeId, int? IsEmploy, string Company, int? YearInfo, int? DelSign, PageInfo pageInfo) where T : Model.Teacher.Inner, new()
        {
            // A fixed null fills the data-layer parameter that sits between the token and
            // LevelTypeId, so callers of this method cannot set it.
            return dal.SearchInnerList<T>(customerToken, null, LevelTypeId, IsEmploy, Company, YearInfo, DelSign, pageInfo);

        }

    }
}
