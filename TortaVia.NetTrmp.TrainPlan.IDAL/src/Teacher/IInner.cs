/*
 * Data-access contract for the Inner teacher model plus a family of statistics queries that return
 * DataTables. The CRUD methods and two searches work on InnerModel. The statistics methods form an
 * older set sharing yearInfo, statisticsType, teacherType, companyId, a begin and end time and
 * auditState, and a New set that mostly extends that list with level, job and employment filters.
 * Every member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using InnerModel = TortaVia.NetTrmp.TrainPlan.Model.Teacher.Inner;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Teacher
{
    /// <summary>
    /// 数据访问接口:内部教师 Inner 及师资授课统计
    /// </summary>
    public interface IInner
    {
        bool Exists(string customerToken, Guid InTeacherId);
        bool Add(string customerToken, InnerModel model);
        bool Update(string customerToken, InnerModel model);
        bool Delete(string customerToken, Guid InTeacherId);
        /// <summary>
        /// The full column filter set, including Degree as a Guid? and both a Company and a
        /// CompanyName string.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? InTeacherId, Guid? LevelTypeId, string Username, string Sex, string School, Guid? Degree, string Major, string JobTitle, string Job, string StatusGrade, string TeachDirection, string Phone, int? IsEmploy, string Company, string CompanyName, int? YearInfo, int? MonthInfo, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : InnerModel, new();
        /// <summary>
        /// A narrower search over only the id, LevelTypeId, IsEmploy, Company, YearInfo and
        /// DelSign, still returning typed models.
        /// </summary>
        List<T> SearchInnerList<T>(string customerToken, Guid? InTeacherId, Guid? LevelTypeId, int? IsEmploy, string Company, int? YearInfo, int? DelSign, PageInfo pageInfo) where T : InnerModel, new();

        /// <summary>
        /// Starts the older statistics set. GetTeacherClassHour through GetTeacherName share this
        /// exact parameter list, with teacherType as an int? and every filter nullable. Each
        /// returns an untyped DataTable whose columns the signature does not fix.
        /// </summary>
        DataTable GetTeacherClassHour(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo);
        DataTable GetTeacherNumber(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo);
        DataTable GetCourseSatisfaction(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo);
        DataTable GetTeacherDataTime(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo);
        DataTable GetTeacherCompany(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo);
        DataTable GetTeacherName(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo);
        /// <summary>
        /// This detail query drops yearInfo, statisticsType and auditState and takes an
        /// incomingType and incomingValue string pair in their place.
        /// </summary>
        DataTable GetTeacherDetails(string customerToken, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, string incomingType, string incomingValue, PageInfo pageInfo);
        /// <summary>
        /// teacherType here is a Guid?, not the int? used by the statistics methods. teacherRank
        /// (Guid?), hireType (int?) and State (bool?) are extra filters.
        /// </summary>
        DataTable GetTeacherDetaAll(string customerToken, string srchText, string companyId, int? year, Guid? teacherType, Guid? teacherRank, int? hireType, bool? State, PageInfo pageInfo);
        /// <summary>
        /// Takes exactly the same arguments as GetTeacherDetaAll, so a caller can switch between
        /// the two without changing its argument list.
        /// </summary>
        DataTable GetTeacherDetaNOGenerateAll(string customerToken, string srchText, string companyId, int? year, Guid? teacherType, Guid? teacherRank, int? hireType, bool? State, PageInfo pageInfo);

        /// <summary>
        /// Starts the New set. It adds selectedLevelId, IsSearchOldTeacher, ThreeMembers,
        /// PersonnelLevel, job, teacherTypeId and employmentType to the older list.
        /// IsSearchOldTeacher and employmentType are non-nullable, so every caller must supply a
        /// bool and an int, and both teacherType (int?) and teacherTypeId (Guid?) remain.
        /// </summary>
        DataTable GetTeacherNewClassHour(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType, PageInfo pageInfo);
        /// <summary>
        /// Takes the same arguments as GetTeacherNewClassHour.
        /// </summary>
        DataTable GetTClassHourComplianceRateNew(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType, PageInfo pageInfo);
        /// <summary>
        /// Although it belongs to the New set, GetTeacherNewNumber keeps the older parameter list
        /// with no extended filters, and so does GetCourseSatisfactionNew.
        /// </summary>
        DataTable GetTeacherNewNumber(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo);
        DataTable GetCourseSatisfactionNew(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo);
        /// <summary>
        /// GetTeacherDataTimeNew, GetTeacherCompanyNew and GetTeacherNameNew all take the extended
        /// New parameter list.
        /// </summary>
        DataTable GetTeacherDataTimeNew(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType, PageInfo pageInfo);
        DataTable GetTeacherCompanyNew(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType, PageInfo pageInfo);
        DataTable GetTeacherNameNew(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType, PageInfo pageInfo);
        /// <summary>
        /// Combines the incomingType and incomingValue pair of GetTeacherDetails with the extended
        /// New filters.
        /// </summary>
        DataTable GetTeacherDetailsNew(string customerToken, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, string incomingType, string incomingValue, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType, PageInfo pageInfo);
        /// <summary>该用户本人的内部教师记录</summary>
        DataTable GetWorkTeacher(string customerToken, string userName);
    }
}
