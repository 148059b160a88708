/*
 * Wraps the data layer for training programs. Lookups, writes and report queries all go through
 * one shared data-access instance, and GetModelByCache adds a single-record in-process cache.
 * Several report methods post-process the returned DataTable in memory: they add columns filled
 * from month-plan detail records and, for the opening report, an implement id per row.
 * TrainingCompanyRange turns a student application state into a short status code string. As an
 * IAuditable, the class loads a program when an audit asks for it. When the audit completes, it
 * publishes the program on a topic exchange and may email the students, the responsible person and
 * the class manager.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static TortaVia.NetTrmp.Audit.Model.Constants;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess
{
    /// <summary>
    /// 培训方案表
    /// </summary>
    public class TrainingProgram : IAuditable
    {
        /// <summary>
        /// Configuration shape that OnAuditCompleted reads through the
        /// Microsoft.Extensions.Configuration binder. The property names must match the keys of the
        /// email URL setting section, or binding leaves them at their defaults.
        /// </summary>
        [Serializable]
        public class Setting
        {
            public string Url { get; set; }
            public string Authtoken { get; set; }
            /// <summary>
            /// Gates both email methods in OnAuditCompleted. When it is false the message is still
            /// published, but no email goes out.
            /// </summary>
            public bool Start { get; set; }
        }
         

        /// <summary>
        /// Resolved once through the factory when the class is first used. It is shared by every
        /// static method and by both IAuditable methods.
        /// </summary>
        private static readonly ITrainingProgram dal = DataAccess.CreatDalInstace<ITrainingProgram>();
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken,
       System.Guid TrainingProgramId, System.Guid? LevelPlanId = null, string MoudleCode = null, int? PlanType = null, int? IsSignUp = null, int? IsTrainingClass = null, string Company = null, DateTime? BeginTime = null, DateTime? EndTime = null, int? YearInfo = null)
        {
            // All filters are passed positionally. Keep the order identical to the data-access
            // signature, because several neighbouring parameters share a type (DateTime?, int?,
            // string).
            return dal.Exists(customerToken,
           TrainingProgramId, LevelPlanId, MoudleCode, PlanType, IsSignUp, IsTrainingClass, Company, BeginTime, EndTime, YearInfo);
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, Model.ImplementProcess.TrainingProgram model)
        {
            // The write goes straight to the data layer and no cache entry is created. The first
            // GetModelByCache for the new id therefore loads it from the database.
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, Model.ImplementProcess.TrainingProgram model)
        {
            // Only the data layer is written. This method does not touch the TrainingProgramModel-
            // entry that GetModelByCache may hold for this id.
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, System.Guid? TrainingProgramId = null, System.Guid? ResolveDetailId = null, System.Guid? LevelPlanId = null, string MoudleCode = null, int? PlanType = null, int? IsSignUp = null, int? IsTrainingClass = null, string Company = null, DateTime? BeginTime = null, DateTime? EndTime = null, int? YearInfo = null, int? AuditState = null)
        {

            // AuditState is accepted here but not by Exists or GetModel. All twelve filters go to
            // the data layer in declaration order, and which rows are removed for a given
            // combination is decided there.
            return dal.Delete(customerToken, TrainingProgramId, ResolveDetailId, LevelPlanId, MoudleCode, PlanType, IsSignUp, IsTrainingClass, Company, BeginTime, EndTime, YearInfo, AuditState);
        }

        /// <summary>
        /// Maps its short filter list onto the wide Search signature and returns the first row or
        /// null.
        /// </summary>
        public static Model.ImplementProcess.TrainingProgram GetModel(string customerToken,
       System.Guid? TrainingProgramId = null, System.Guid? LevelPlanId = null, string MoudleCode = null, int? PlanType = null, int? IsSignUp = null, int? IsTrainingClass = null, string Company = null, DateTime? BeginTime = null, DateTime? EndTime = null, int? YearInfo = null, System.Guid? ResolveDetailId = null)
        {
            // The call mixes positional nulls with one in-position named argument, and each null
            // fills the slot in between. For example, TrainingProgramName sits between
            // TrainingProgramId and ResolveDetailId, and PlanDetailId sits between ResolveDetailId
            // and LevelPlanId. The nine trailing nulls cover Creator through pageInfo. Adding or
            // moving a Search parameter shifts every value after it.
            var list = Search<Model.ImplementProcess.TrainingProgram>(customerToken,
           TrainingProgramId, null, ResolveDetailId: ResolveDetailId, null, LevelPlanId, MoudleCode, null, PlanType, null, null, IsSignUp, null, null, null, null, null, IsTrainingClass, null, null, null, null, null, null, null, null, Company, BeginTime, EndTime, YearInfo, null, null, null, null, null, null, null, null, null);
            // No row gives null. When several rows match only the first counts, and their order
            // comes from the search.
            return list.Count > 0 ? list[0] : null;
        }

        public static Model.ImplementProcess.TrainingProgram GetModelByCache(string customerToken, System.Guid TrainingProgramId, System.Guid? LevelPlanId = null, string MoudleCode = null, int? PlanType = null, int? IsSignUp = null, int? IsTrainingClass = null, string Company = null, DateTime? BeginTime = null, DateTime? EndTime = null, int? YearInfo = null)
        {
            // The key holds only TrainingProgramId. The other arguments affect only the first
            // load, so a later call with different filters gets whatever entry is already cached.
            var cacheKey = "TrainingProgramModel-" + TrainingProgramId;
            // The as-cast turns both a miss and an entry of another type into null, and either
            // case leads to a reload below.
            var model = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as Model.ImplementProcess.TrainingProgram;
            if (model == null)
            {
                // TrainingProgramId fills the first filter slot of GetModel. ResolveDetailId is
                // not supplied, so it stays null on this path.
                model = GetModel(customerToken, TrainingProgramId, LevelPlanId, MoudleCode, PlanType, IsSignUp, IsTrainingClass, Company, BeginTime, EndTime, YearInfo);
                // A null result is not inserted, so an id with no record reaches the database
                // again on every call.
                if (model != null)
                    NetTrmpEnvironment.InProcessCache.Insert(cacheKey, model);
            }

            return model;
        }
        #endregion  BasicMethod

        #region  ExtensionMethod
        /// <summary>
        /// 此方法是高速搜索方法
        /// 是与SearchStored绑定的所有参数的搜索方法
        /// 使用的是存储过程查询，执行效率非常之高。
        /// 建议：先调用PageInfo.QuickSearch方法，若不满足要求，再调用本方法
        /// </summary>
        /// 【0】基本信息
        /// <param name="customerToken">租户标识token</param>
        /// <param name="TrainingProgramId">主键</param>
        /// <param name="TrainingProgramName">方案名称</param>
        /// <param name="ResolveDetailId">计划明细主键，即决议id和JianHuaJueYi</param>
        /// <param name="PlanDetailId">计划明细ID</param>
        /// <param name="LevelPlanId">计划类别表ID</param>
        /// <param name="MoudleCode">模块编码</param>
        /// <param name="ObjectAttributes">对象属性</param> 
        /// <param name="PlanType">计划类别</param>
        /// <param name="CopyProgramId">复制的方案</param> 
        /// <param name="AuditState">审核状态</param>
        /// <param name="IsSignUp">待报名(报名已关闭)</param>
        /// <param name="ApplyStartTme">报名开始时间</param>
        /// <param name="ApplyEndTime">报名截止时间</param>
        /// <param name="IsApplyNum">是否限制人数 0限制 1不限制</param>
        /// <param name="ApplyNum">报名人数</param>
        /// <param name="CompanyRange">公司范围</param>
        /// <param name="IsTrainingClass">是否开班</param>
        /// <param name="TrainingClassId">培训班ID</param>
        /// <param name="TrainingLocation">培训地点</param>
        /// <param name="IsOnlineLocation">是否线上地点</param>
        /// <param name="Content">培训内容</param>
        /// <param name="CountClassHour">总培训课时</param>
        /// <param name="Cost">培训费用(万元)</param>
        /// <param name="Remark">备注</param>
        /// <param name="PlanCompany">项目归属企业</param>
        /// <param name="Company">具体公司</param>
        /// <param name="BeginTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="YearInfo">年度信息</param>
        /// <param name="Creator">创建人</param>
        /// <param name="AddTime">创建时间</param>
        /// <param name="UpdatePerson">更新人</param>
        /// <param name="UpdateTime">更新时间</param>
        /// <param name="DelSign">删除标识 0正常，1删除</param>
        /// <param name="ViewFormId"></param>
        /// <param name="EditFormId"></param>
        /// <param name="ExtendData"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static List<T> Search<T>(string customerToken,
                System.Guid? TrainingProgramId = null, string TrainingProgramName = null, System.Guid? ResolveDetailId = null, System.Guid? PlanDetailId = null, System.Guid? LevelPlanId = null, string MoudleCode = null, string ObjectAttributes = null, int? PlanType = null, System.Guid? CopyProgramId = null, int? AuditState = null, int? IsSignUp = null, DateTime? ApplyStartTme = null, DateTime? ApplyEndTime = null, int? IsApplyNum = null, int? ApplyNum = null, string CompanyRange = null, int? IsTrainingClass = null, System.Guid? TrainingClassId = null, string TrainingLocation = null, int? IsOnlineLocation = null, string Content = null, decimal? CountClassHour = null, decimal? Cost = null, string Remark = null, string PlanCompany = null, string Company = null, DateTime? BeginTime = null, DateTime? EndTime = null, int? YearInfo = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, System.Guid? ViewFormId = null, System.Guid? EditFormId = null, string ExtendData = null, PageInfo pageInfo = null) where T : Model.ImplementProcess.TrainingProgram, new()
        {
            // Every filter goes to the data layer positionally, in the same order as declared
            // here. Inserting a parameter on one side only silently shifts the values of all later
            // filters of the same type.
            return dal.Search<T>(customerToken,
                TrainingProgramId, TrainingProgramName, ResolveDetailId, PlanDetailId, LevelPlanId, MoudleCode, ObjectAttributes, PlanType, CopyProgramId, AuditState, IsSignUp, ApplyStartTme, ApplyEndTime, IsApplyNum, ApplyNum, CompanyRange, IsTrainingClass, TrainingClassId, TrainingLocation, IsOnlineLocation, Content, CountClassHour, Cost, Remark, PlanCompany, Company, BeginTime, EndTime, YearInfo, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, ViewFormId, EditFormId, ExtendData, pageInfo);
        }


        public static DataTable TrainingProgramData(string customerToken, string applyId = null, bool isClassManagerId = false, string searchText = null, string moudleCode = null, System.Guid? levelPlanId = null, int? yearInfo = null, System.Guid? planDetailIds = null, bool istrainingProgramId = false, Guid? trainingProgramIds = null, int? planTypes = null, int? delSign = null, string PlanCompany = null, string FormType = null, string CourseName = null, string CoursewareType = null, string TrainType = null, string BusinessType = null, string hostUnitCompany = null, int? courseState = null, PageInfo pageInfo = null)
        {
            // Forwarded unchanged. Other methods here rely on its shape: SendEmailHeadmaster calls
            // it with istrainingProgramId true to read the PlanDetailId, ApplyId, ClassManagerId
            // and AuditState columns.
            return dal.TrainingProgramData(customerToken, applyId, isClassManagerId, searchText, moudleCode, levelPlanId, yearInfo, planDetailIds, istrainingProgramId, trainingProgramIds, planTypes, delSign, PlanCompany, FormType, CourseName, CoursewareType, TrainType, BusinessType, hostUnitCompany, courseState, pageInfo);
        }


        /// <summary>
        /// Returns a string code: "2" when the data layer finds no row for these filters. Otherwise
        /// the code comes from the first student application of the matched program, or "-1" when
        /// there is none.
        /// </summary>
        public static string TrainingCompanyRange(string customerToken, Guid? TrainingProgramId = null, string CompanyRange = null, int? DelSign = null, PageInfo pageInfo = null)
        {
            // 判断是否已开课
            DataTable dt = dal.TrainingCompanyRange(customerToken, TrainingProgramId, CompanyRange, DelSign, pageInfo);

            // An empty table skips all application checks and leads straight to the final "2".
            if (dt.Rows.Count > 0)
            {
                // Only the first converted row is used. Its TrainingProgramId decides whose
                // applications are read.
                List<Model.ImplementProcess.TrainingProgram> list = Model.ImplementProcess.TrainingProgram.DataTableToList<Model.ImplementProcess.TrainingProgram>(dt);

                // The program id goes in the second position and 0 in one later slot. Every other
                // filter is null or false, and each position must line up with StuApply.Search
                // exactly.
                var stuApplyModels = StuApply.Search<Model.ImplementProcess.StuApply>(customerToken, null, list[0].TrainingProgramId, null, false, null, false, null, false, null, null, null, false, null, null, null, false, null, null, null, null, false, null, false, null, 0, false, null, null, null, null, null, null, null, null);

                // stuApplyModels.Length为0时，为未报名
                if (stuApplyModels.Length == 0)
                {
                    // No application at all and an unknown state (the default branch) both give
                    // "-1". The returned value alone cannot tell these two cases apart.
                    return "-1";
                }
                else
                {
                    // Only the first application's State decides the result. Any further
                    // applications are ignored.
                    var state = stuApplyModels[0].State;
                    // 返回状态：“3”表示未报名状态;“1”表示报名状态;“4”表示报名成功状态;“5”表示报名失败状态

                    string Type = "";

                    // Worked mapping: State -1 or 0 gives "3", 1 gives "1", 2 gives "4" and 3
                    // gives "5". For example, a first application with State 2 returns "4".
                    switch (state)
                    {
                        case -1:
                            Type = "3";
                            break;
                        case 0:
                            Type = "3";
                            break;
                        case 1:
                            Type = "1";
                            break;
                        case 2:
                            Type = "4";
                            break;
                        case 3:
                            Type = "5";
                            break;
                        default:
                            Type = "-1";
                            break;
                    }

                    return Type;
                }
            }

            return "2";  // 方案已开课不在报名
        }

        /// <summary>
        /// Builds the course-opening report. It runs the data-layer query, optionally keeps only
        /// rows tied to applyId, then adds AMCType, ChargerPhone, PlanTime and ImpId columns filled
        /// per row.
        /// </summary>
        public static DataTable TrainingCourseOpeningReport(string customerToken, string applyId = null, string searchText = null, string moudleCode = null, System.Guid? levelPlanId = null, DateTime? currentTime = null, int? yearInfo = null, System.Guid? planDetailIds = null, int? auditState = null, int? delSign = null, System.Guid? planMonthDetailId = null, Guid? trainingProgramIds = null, PageInfo pageInfo = null)
        {
            Nullable<Guid> planYearDetailId = null;
            // A null or Guid.Empty month detail id skips the lookup and leaves planYearDetailId
            // null.
            if (planDetailIds != null && planDetailIds != Guid.Empty)
            {
                // planDetailIds is read as a month-plan detail id. Its PlanYearDetailId, not the
                // id itself, is what the data layer receives in the next call.
                var planModel = PlanMonth.Detail.GetModel(customerToken, (Guid)planDetailIds, null, null, null, null, null, null, null);
                // A missing month detail leaves planYearDetailId null as well.
                planYearDetailId = planModel?.PlanYearDetailId;
            }

            // planMonthDetailId is forwarded unchanged, while the year detail id derived above
            // takes the place of planDetailIds.
            DataTable dt = dal.TrainingCourseOpeningReport(customerToken, applyId, searchText, moudleCode, levelPlanId, currentTime, yearInfo, planYearDetailId, auditState, delSign, planMonthDetailId, trainingProgramIds, pageInfo);

            string tempFilter = "";
            // The applyId filter runs in memory after the query. It keeps rows where applyId is
            // either the PlanChargerID or the ClassManagerId.
            if (!string.IsNullOrWhiteSpace(applyId))
            {
                // Doubling each single quote keeps an apostrophe in applyId inside the quoted
                // literal of the DataTable filter expression instead of ending it.
                string safeApplyId = applyId.Replace("'", "''");
                tempFilter = "PlanChargerID = '" + safeApplyId + "'  or ClassManagerId = '" + safeApplyId + "'";
            }

            // The selected rows are copied into a new table. The columns added below go on that
            // copy, not on dt.
            DataTable dataTable = DataTableQuery(dt, tempFilter);
            // Converted before the extra columns exist, so the conversion sees only the columns
            // returned by the query.
            var infos = Model.PlanMonth.DetailAllInfo.DataTableToArray<PlanMonth.DetailAllInfo.DetailAllInfoWithImp>(dataTable);

            // Columns added with only a name get the default DataColumn type, string.
            dataTable.Columns.Add("AMCType");
            dataTable.Columns.Add("ChargerPhone");
            dataTable.Columns.Add("PlanTime");
            dataTable.Columns.Add("ImpId");

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // Each row must hold a parsable PlanMonthDetailId, because Guid.Parse throws on an
                // empty or malformed cell. The whole infos array is scanned for every row and the
                // first match is used.
                var matchingDetails = infos.Where(p => p.PlanMonthDetailId == Guid.Parse(dataTable.Rows[i]["PlanMonthDetailId"].ToString())).ToList();
                if (matchingDetails.Count > 0)
                {
                    dataTable.Rows[i]["AMCType"] = matchingDetails[0].AMCType;
                    // ChargerPhone and PlanTime are read by node name from the matched detail
                    // record.
                    dataTable.Rows[i]["ChargerPhone"] = matchingDetails[0].GetValueByXmlNodeName("ChargerPhone");
                    dataTable.Rows[i]["PlanTime"] = matchingDetails[0].GetValueByXmlNodeName("PlanTime");

                    // Runs one TrainImplement search per matched row, with this row's
                    // TrainingProgramId in the second position. A null list or an empty one falls
                    // back to Guid.Empty.
                    dataTable.Rows[i]["ImpId"] = TrainImplement.TrainImplement.Search<Model.TrainImplement.TrainImplement>(customerToken, null, new Guid(dataTable.Rows[i]["TrainingProgramId"].ToString()))?.FirstOrDefault()?.ImpId ?? Guid.Empty;

                }
                else
                {
                    // Unmatched rows still get every added column assigned, so each row carries
                    // the same set of values.
                    dataTable.Rows[i]["AMCType"] = null;
                    dataTable.Rows[i]["ChargerPhone"] = "";
                    dataTable.Rows[i]["PlanTime"] = "";
                    dataTable.Rows[i]["ImpId"] = Guid.Empty;
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Returns a new table with the same schema as dtSource that holds only the rows matching
        /// strTemp. dtSource itself is not changed.
        /// </summary>
        public static DataTable DataTableQuery(DataTable dtSource, string strTemp)
        {
            //获取DataTable的指定条件行
            DataRow[] foundRows; //创建DataRow数组
            // Select takes a DataTable filter expression. An expression that does not parse makes
            // Select throw before any row is copied.
            foundRows = dtSource.Select(strTemp); //查找符合条件的行

            //创建一张新表，它具有与源DataTable相同的结构（使用Clone方法）
            DataTable newTable = dtSource.Clone(); //克隆表类

            for (int i = 0; i < foundRows.Length; i++) //将获得的查询结果插入新表
            {
                // ImportRow copies the row's values and state into newTable, leaving the row in
                // dtSource where it is.
                newTable.ImportRow(foundRows[i]);
            }
            return newTable;

        }

        /// <summary>
        /// Same enrichment pattern as the opening report, with five added columns. Unlike that
        /// report, it works on the table from the data layer directly, with no in-memory filter and
        /// no per-row implement lookup.
        /// </summary>
        public static DataTable OverviewTrainingCourse(string customerToken, string searchText = null, string companyId = null, int? yearInfo = null, int? delSign = null, string modelCode = null, Guid? levelPlanId = null, PageInfo pageInfo = null)
        {
            var dataTable = dal.OverviewTrainingCourse(customerToken, searchText, companyId, yearInfo, delSign, modelCode, levelPlanId, pageInfo);

            // Converted before the added columns exist. Each result row is then matched back by
            // its PlanMonthDetailId.
            var infos = Model.PlanMonth.DetailAllInfo.DataTableToArray<PlanMonth.DetailAllInfo.DetailAllInfoWithImp>(dataTable);

            dataTable.Columns.Add("AMCType");
            dataTable.Columns.Add("ThreeTeams");
            dataTable.Columns.Add("TrainingCategory");
            dataTable.Columns.Add("TrainingClass");
            dataTable.Columns.Add("TrainingMethods");


            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // Guid.Parse throws if a row's PlanMonthDetailId cell is empty or malformed. Only
                // the first match in infos is used.
                var matchingDetails = infos.Where(p => p.PlanMonthDetailId == Guid.Parse(dataTable.Rows[i]["PlanMonthDetailId"].ToString())).ToList();
                if (matchingDetails.Count > 0)
                {
                    dataTable.Rows[i]["AMCType"] = matchingDetails[0].AMCType;
                    // The node names read are Three_Teams and Training_Class, while the column
                    // names drop the underscores. Keep both sides in step when renaming.
                    dataTable.Rows[i]["ThreeTeams"] = matchingDetails[0].GetValueByXmlNodeName("Three_Teams");
                    dataTable.Rows[i]["TrainingCategory"] = matchingDetails[0].GetValueByXmlNodeName("TrainingCategory");
                    dataTable.Rows[i]["TrainingClass"] = matchingDetails[0].GetValueByXmlNodeName("Training_Class");
                    dataTable.Rows[i]["TrainingMethods"] = matchingDetails[0].GetValueByXmlNodeName("TrainingMethods");
                }
                else
                {
                    // Unmatched rows get null for AMCType and empty text for the other four
                    // columns.
                    dataTable.Rows[i]["AMCType"] = null;
                    dataTable.Rows[i]["ThreeTeams"] = "";
                    dataTable.Rows[i]["TrainingCategory"] = "";
                    dataTable.Rows[i]["TrainingClass"] = "";
                    dataTable.Rows[i]["TrainingMethods"] = "";
                }
            }

            return dataTable;
        }

        public static bool CopyProgramData(string customerToken, Guid copyProgramId, Guid trainingProgramIds, int? delSign = null, PageInfo pageInfo = null)
        {
            // Both ids and the optional filters are forwarded in this order. What is copied, and
            // where to, is decided in the data layer.
            return dal.CopyProgramData(customerToken, copyProgramId, trainingProgramIds, delSign, pageInfo);
        }

        /// <summary>
        /// 删除日常会议
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="PlanDetailId">决议ID</param>
        /// <param name="ResolveDetailId"></param>
        /// <param name="AuditState"></param>
        /// <returns></returns>
        public static bool DeleteProgramData(string customerToken, Guid? PlanDetailId = null, Guid? ResolveDetailId = null, int? AuditState = null)
        {
            // All three filters are optional and forwarded as given. Which rows are removed is
            // decided in the data layer.
            return dal.DeleteProgramData(customerToken, PlanDetailId, ResolveDetailId, AuditState);
        }


        public static List<Model.ImplementProcess.TrainingProgram> GetTodayPrograms(string customerToken, string searchText = null, string planCompany = null, string companyId = null, int? delSign = null, int? auditState = null, int? timeType = null, string currentTime = null, PageInfo pageInfo = null)
        {
            // currentTime and timeType are passed through as received. Nothing here parses or
            // checks them.
            return dal.GetTodayPrograms(customerToken, searchText, planCompany, companyId, delSign, auditState, timeType, currentTime, pageInfo);
        }

        public static DataTable GetExportData(string customerToken, string searchText, string moudleCode, Guid? levelPlanId, int? yearInfo, int? planTypes, string PlanCompany, string FormType = null, string CourseName = null, string CoursewareType = null, string TrainType = null, string BusinessType = null)
        {
            // The first seven filters are required in the signature but may still be null. The
            // last five are optional.
            return dal.GetExportData(customerToken, searchText, moudleCode, levelPlanId, yearInfo, planTypes, PlanCompany, FormType, CourseName, CoursewareType, TrainType, BusinessType);
        }


        /// <summary>
        /// 培训实施总览 获取 培训方案
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="moudleCode">一类模块编码</param>
        /// <param name="levelPlanId">年度计划类别ID</param>
        /// <param name="searchText">搜索框</param>
        /// <param name="yearInfo">年份</param>
        /// <param name="planDetailIds">月计划ID</param>
        /// <param name="istrainingProgramId">是否返回方案表的字段</param>
        /// <param name="planTypes">计划类别</param>
        /// <param name="planCompany">项目归属企业</param>
        /// <param name="hostUnitCompany">举办单位</param>
        /// <param name="FormType">形式（线上/线下）</param>
        /// <param name="CourseName">课程名称</param>
        /// <param name="CoursewareType">课件来源</param>
        /// <param name="TrainType">培训方式</param>
        /// <param name="BusinessType">业务类型</param>
        /// <param name="remark">备注</param>
        /// <param name="teacherSource">老师来源</param>
        /// <param name="PlanState">计划完成状态</param>
        /// <param name="ImplementState">实施完成状态</param>
        /// <param name="ActualTime">实际培训时间（开班时间）</param>
        /// <param name="LastAuditTime">最后记录的审核时间（月计划生成方案的发起时间）</param>
        /// <param name="planTime">月计划安排时间</param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable GetOverviewProgramData(string? customerToken = null, string? moudleCode = null, Guid? levelPlanId = null, string? searchText = null, int? yearInfo = null, Guid? planDetailIds = null, bool istrainingProgramId = false, int? planTypes = null, string? planCompany = null, string? hostUnitCompany = null, string? FormType = null, string? CourseName = null, string? CoursewareType = null, string? TrainType = null, string? BusinessType = null, string? remark = null, string? teacherSource = null, int? PlanState = null, int? ImplementState = null, string[]? ActualTime = null, string? LastAuditTime = null, string planTime = null, PageInfo pageInfo = null)
        {
            // Forwarded in declaration order. ActualTime is a string array and goes through
            // unchanged.
            return dal.GetOverviewProgramData(customerToken, moudleCode, levelPlanId, searchText, yearInfo, planDetailIds, istrainingProgramId, planTypes, planCompany, hostUnitCompany, FormType, CourseName, CoursewareType, TrainType, BusinessType, remark, teacherSource, PlanState, ImplementState, ActualTime, LastAuditTime, planTime, pageInfo);
        }
        public static DataTable GetImplementationOverview(string? customerToken = null, string? moudleCode = null, Guid? levelPlanId = null, string? searchText = null, int? yearInfo = null, Guid? planDetailIds = null, bool istrainingProgramId = false, int? planTypes = null, string? planCompany = null, string? hostUnitCompany = null, string? FormType = null, string? CourseName = null, string? CoursewareType = null, string? TrainType = null, string? BusinessType = null, string? remark = null, string? teacherSource = null, int? PlanState = null, int? ImplementState = null, string[]? ActualTime = null, string? LastAuditTime = null, string planTime = null, PageInfo pageInfo = null)
        {
            // Takes exactly the same parameters as GetOverviewProgramData and forwards them in the
            // same order, but to a separate data-access method.
            return dal.GetImplementationOverview(customerToken, moudleCode, levelPlanId, searchText, yearInfo, planDetailIds, istrainingProgramId, planTypes, planCompany, hostUnitCompany, FormType, CourseName, CoursewareType, TrainType, BusinessType, remark, teacherSource, PlanState, ImplementState, ActualTime, LastAuditTime, planTime, pageInfo);
        }

        /// <summary>
        /// 培训实施总览 获取 培训方案 个数
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="moudleCode">一类模块编码</param>
        /// <param name="levelPlanId">年度计划类别ID</param>
        /// <param name="searchText">搜索框</param>
        /// <param name="yearInfo">年份</param>
        /// <param name="planTypes">计划类别</param>
        /// <param name="planCompany">项目归属企业</param>
        /// <param name="hostUnitCompany">举办单位</param>
        /// <param name="CoursewareType">课件来源</param>
        /// <param name="PlanState">计划完成状态</param>
        /// <param name="ImplementState">实施完成状态</param>
        /// <param name="ActualTime">实际培训时间（开班时间）</param>
        /// <returns></returns>
        public static int GetPlanProjectNumber(string? customerToken = null, string? moudleCode = null, Guid? levelPlanId = null, string? searchText = null, int? yearInfo = null, int? planTypes = null, string? planCompany = null, string? hostUnitCompany = null, string? CoursewareType = null, int? PlanState = null, int? ImplementState = null, string[]? ActualTime = null, string? planTime = null)
        {
            // Count counterpart of the overview queries with a smaller filter set. planTime is the
            // last argument.
            return dal.GetPlanProjectNumber(customerToken, moudleCode, levelPlanId, searchText, yearInfo, planTypes, planCompany, hostUnitCompany, CoursewareType, PlanState, ImplementState, ActualTime, planTime);
        }

        public static int GetProgramCount(string customerToken, Guid guid)
        {
            // The single id and the way it is counted are both left to the data layer.
            return dal.GetProgramCount(customerToken, guid);
        }

        public static int GetImpCount(string customerToken, Guid guid)
        {
            return dal.GetImpCount(customerToken, guid);
        }

        public static DataTable GetStudentProgram(string customerToken, Guid? TrainingProgramId = null, string ApplyId = null, string TrainingProgramName = null, Guid? ResolveDetailId = null, Guid? PlanDetailId = null, Guid? LevelPlanId = null, string MoudleCode = null, string ObjectAttributes = null, int? PlanType = null
            , Guid? CopyProgramId = null, int? AuditState = null, int? IsSignUp = null, DateTime? ApplyStartTme = null, DateTime? ApplyEndTime = null, int? IsApplyNum = null, int? ApplyNum = null, string CompanyRange = null, int? IsTrainingClass = null, Guid? TrainingClassId = null, string TrainingLocation = null
, int? IsOnlineLocation = null, string Content = null, decimal? CountClassHour = null, decimal? Cost = null, string Remark = null, string PlanCompany = null, string Company = null, DateTime? BeginTime = null, DateTime? EndTime = null, int? YearInfo = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string PlanTime = null)
        {
            // ApplyId is forwarded right after TrainingProgramId and PlanTime comes last, an order
            // unlike Search. Each position must match the data-access signature.
            return dal.GetStudentProgram(customerToken, TrainingProgramId, ApplyId, TrainingProgramName, ResolveDetailId, PlanDetailId, LevelPlanId, MoudleCode, ObjectAttributes, PlanType, CopyProgramId,
                AuditState, IsSignUp, ApplyStartTme, ApplyEndTime, IsApplyNum, ApplyNum, CompanyRange, IsTrainingClass, TrainingClassId
, TrainingLocation, IsOnlineLocation, Content, CountClassHour, Cost, Remark, PlanCompany, Company, BeginTime, EndTime, YearInfo, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, ViewFormId, EditFormId, PlanTime);
        }
        #endregion  ExtensionMethod



        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // The tenant token is found from the company id. With no related customer the token is
            // null and is passed on as null.
            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            // Returns null when GetModel finds no program for proj_id.
            return GetModel(customerToken, proj_id);
        }


        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            // Resolves the tenant from the project's company, the same way GetAuditModel does.
            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            // The program must exist: AuditState is read from it below, and it is the payload of
            // the published message.
            var projModel = GetModel(customerToken, proj_id);

            // A publisher is created on every call. It is set to a topic exchange and tagged with
            // the model's message type id.
            var producer = NetTrmpEnvironment.MessageQueue.CreatPublisher(new TortaVia.MessageQueue.PublishSetting<Model.ImplementProcess.TrainingProgram>()
            {
                ExchangeType = TortaVia.MessageQueue.ExchangeTypeEnum.Topic,
                MessageTypeId = Model.ImplementProcess.TrainingProgram.MessageTypeId
            });
            // The routing key is the tenant token, a dot, then the name StepResult gives
            // AuditState. A value with no enum member prints as its number. For example, token "t"
            // and an AuditState whose member is named X give "t.X".
            var routingKey = customerToken + "." + (StepResult)(projModel.AuditState);
            producer.MessagePublish(projModel, routingKey);
            // Publishing happens for every tenant. Only the email step is skipped for this one
            // fixed token.
            if (customerToken != "nettrmp.app.customer.evralix")
            {
                EmailUrlSetting emailUrlModel = NetTrmpEnvironment.Setting.Connection.EmailUrlSetting;
                // Binds the email URL setting section to Setting. Its Start flag decides whether
                // any mail goes out.
                var emailSetting = emailUrlModel.Setting.Get<Setting>();
                if (emailSetting.Start)
                {
                    // Students are mailed first. Then the responsible person and the class manager
                    // are mailed.
                    SendEmail(customerToken, projModel);
                    SendEmailHeadmaster(customerToken, projModel);
                }
            }
        }

        public void SendEmail(string customerToken, Model.ImplementProcess.TrainingProgram programModel)
        {
            // Reads the students of this program. The positional filters must line up with
            // TrainingStudent.Search, with 0 in one later slot.
            List<Model.ImplementProcess.TrainingStudent> students = TrainingStudent.Search<Model.ImplementProcess.TrainingStudent>(customerToken, null, programModel.TrainingProgramId, null, null, null, null, null, null, null, null, null, null, null, null, null, 0, null, null);

            // The subject is formatted once, so every student's mail carries the same timestamp in
            // its subject.
            string strSubject = string.Format("{0},您好，您参加的培训方案【{1}】已正式启动，培训起止时间：{2} 至 {3}，请查看。", DateTime.Now, programModel.TrainingProgramName, programModel.BeginTime, programModel.EndTime);

            foreach (var student in students)
            {
                // Tenants whose token contains this fixed text get plain text with no link. All
                // others get HTML content with a login link.
                if (customerToken.Contains("miralix"))
                {
                    // Looks up one person record per student. recipient.Email is read directly
                    // from the result.
                    var recipient = NetTrmp.Common.BLL.People.GetModel(student.StudentId);
                    // The extra "" argument has no matching placeholder, and string.Format ignores
                    // it.
                    string strContent = string.Format("{0},您好，您参加的培训方案【{1}】已正式启动，培训起止时间：{2} 至 {3}，请查看。", DateTime.Now, programModel.TrainingProgramName, programModel.BeginTime, programModel.EndTime, "");
                    NetTrmp.Common.BLL.Email.SendEmail.SendEmailResult(recipient.Email, strSubject, strContent, false);
                }
                else
                {
                    var recipient = NetTrmp.Common.BLL.People.GetModel(student.StudentId);
                    // The link value is wrapped in double quotes so it stays a single attribute
                    // value inside the anchor built on the next line.
                    string url = "\"" + "http://203.0.113.10:8520/Common/Login/LoginNoPass.aspx?type=audit" + "\"";
                    // {4} is filled with the anchor tag followed by a line break.
                    string strContent = string.Format("{0},您好，您参加的培训方案【{1}】已正式启动，培训起止时间：{2} 至 {3}，请查看。" + "<br>" + "点击以下链接查看详细信息,{4}，培训方案正式启动（请不要回复此邮件）", DateTime.Now, programModel.TrainingProgramName, programModel.BeginTime, programModel.EndTime, "<a href=" + url + " target='_blank'>点击查看....</a>" + "<br>");
                    NetTrmp.Common.BLL.Email.SendEmail.SendEmailResult(recipient.Email, strSubject, strContent, false);
                }

            }
        }

        public void SendEmailHeadmaster(string customerToken, Model.ImplementProcess.TrainingProgram programModel)
        {
            List<Model.ImplementProcess.TrainingStudent> students = TrainingStudent.Search<Model.ImplementProcess.TrainingStudent>(customerToken, null, programModel.TrainingProgramId, null, null, null, null, null, null, null, null, null, null, null, null, null, 0, null, null);

            // Reads the program row with istrainingProgramId true and delSign 0 to get ApplyId and
            // ClassManagerId.
            var dt = TrainingProgramData(customerToken, trainingProgramIds: programModel.TrainingProgramId, istrainingProgramId: true, delSign: 0);

            // Field<Guid> and Field<int> throw on a DBNull cell, so these columns must be filled
            // on every returned row. GetPeopleNames runs once per row for each of the two name
            // fields.
            var programRows = dt.AsEnumerable().Select(t => new
            {
                PlanDetailId = t.Field<Guid>("PlanDetailId"),
                ClassName = t.Field<string>("ClassName"),
                ResolveDetailId = t.Field<Guid>("ResolveDetailId"),
                PlanResolveId = t.Field<Guid>("PlanResolveId"),
                PeriodNum = t.Field<int>("PeriodNum"),
                TrainName = t.Field<string>("TrainName"),
                ApplyId = t.Field<string>("ApplyId"),
                ApplyName = NetTrmp.Common.BLL.People.GetPeopleNames(t.Field<string>("ApplyId"), '|'),
                ClassManagerId = t.Field<string>("ClassManagerId"),
                ClassManagerName = NetTrmp.Common.BLL.People.GetPeopleNames(t.Field<string>("ClassManagerId"), '|'),
                TrainingProgramId = t.Field<Guid>("TrainingProgramId"),
                AuditState = t.Field<int>("AuditState"),
            }).ToList();


            // Without a row nobody is mailed.
            if (programRows.Count > 0)
            {
                // Only the first row supplies the two recipients.
                var program = programRows[0];

                // Two passes: pass 0 mails the person in ApplyId and pass 1 mails the person in
                // ClassManagerId.
                for (int i = 0; i < 2; i++)
                {

                    // Same tenant split as SendEmail: plain text for tokens containing this text,
                    // and HTML with a login link otherwise.
                    if (customerToken.Contains("miralix"))
                    {
                        if (i == 0)
                        {
                            string strSubject = string.Format("{0},负责人您好，您创建的培训方案【{1}】已正式启动，培训起止时间：{2} 至 {3}，请查看。", DateTime.Now, programModel.TrainingProgramName, programModel.BeginTime, programModel.EndTime);
                            // The ApplyId value from the row is passed to the person lookup as it
                            // is.
                            var recipient = NetTrmp.Common.BLL.People.GetModel(program.ApplyId);
                            string strContent = string.Format("{0},负责人您好，您创建的培训方案【{1}】已正式启动，培训起止时间：{2} 至 {3}，请查看。", DateTime.Now, programModel.TrainingProgramName, programModel.BeginTime, programModel.EndTime, "");
                            NetTrmp.Common.BLL.Email.SendEmail.SendEmailResult(recipient.Email, strSubject, strContent, false);
                        }
                        else
                        {
                            string strSubject = string.Format("{0},班主任您好，您需教学的培训方案【{1}】已正式启动，培训起止时间：{2} 至 {3}，请查看。", DateTime.Now, programModel.TrainingProgramName, programModel.BeginTime, programModel.EndTime);
                            var recipient = NetTrmp.Common.BLL.People.GetModel(program.ClassManagerId);
                            string strContent = string.Format("{0},班主任您好，您需教学的培训方案【{1}】已正式启动，培训起止时间：{2} 至 {3}，请查看。", DateTime.Now, programModel.TrainingProgramName, programModel.BeginTime, programModel.EndTime, "");
                            NetTrmp.Common.BLL.Email.SendEmail.SendEmailResult(recipient.Email, strSubject, strContent, false);
                        }
                    }
                    else
                    {
                        if (i == 0)
                        {
                            string strSubject = string.Format("{0},负责人您好，您创建的培训方案【{1}】已正式启动，培训起止时间：{2} 至 {3}，请查看。", DateTime.Now, programModel.TrainingProgramName, programModel.BeginTime, programModel.EndTime);
                            var recipient = NetTrmp.Common.BLL.People.GetModel(program.ApplyId);
                            // Same quoted link and anchor construction as in SendEmail. The text
                            // differs only in the greeting for the responsible person.
                            string url = "\"" + "http://203.0.113.10:8520/Common/Login/LoginNoPass.aspx?type=audit" + "\"";
                            string strContent = string.Format("{0},负责人您好，您创建的培训方案【{1}】已正式启动，培训起止时间：{2} 至 {3}，请查看。" + "<br>" + "点击以下链接查看详细信息,{4}，培训方案正式启动（请不要回复此邮件）", DateTime.Now, programModel.TrainingProgramName, programModel.BeginTime, programModel.EndTime, "<a href=" + url + " target='_blank'>点击查看....</a>" + "<br>");
                            NetTrmp.Common.BLL.Email.SendEmail.SendEmailResult(recipient.Email, strSubject, strContent, false);
                        }
                        else
                        {
                            string strSubject = string.Format("{0},班主任您好，您需教学的培训方案【{1}】已正式启动，培训起止时间：{2} 至 {3}，请查看。", DateTime.Now, programModel.TrainingProgramName, programModel.BeginTime, programModel.EndTime);
                            var recipient = NetTrmp.Common.BLL.People.GetModel(program.ClassManagerId);
                            // Same link construction as the pass 0 branch above. The greeting
                            // targets the class manager instead.
                            string url = "\"" + "http://203.0.113.10:8520/Common/Login/LoginNoPass.aspx?type=audit" + "\"";
                            string strContent = string.Format("{0},班主任您好，您需教学的培训方案【{1}】已正式启动，培训起止时间：{2} 至 {3}，请查看。" + "<br>" + "点击以下链接查看详细信息,{4}，培训方案正式启动（请不要回复此邮件）", DateTime.Now, programModel.TrainingProgramName, programModel.BeginTime, programModel.EndTime, "<a href=" + url + " target='_blank'>点击查看....</a>" + "<br>");
                            NetTrmp.Common.BLL.Email.SendEmail.SendEmailResult(recipient.Email, strSubject, strContent, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flat shape of program, class and schedule fields. Every member is a plain auto-property
        /// with no logic.
        /// </summary>
        public class TrainingProgramView
        {
            public string TrainingProgramName { get; set; }

            public Guid TrainingProgramId { get; set; }

            public Guid PlanDetailId { get; set; }

            public Guid ResolveDetailId { get; set; }

            public string ClassName { get; set; }

            public string ClassManagerName { get; set; }

            public DateTime BeginTime { get; set; }

            public DateTime EndTime { get; set; }

            public string TrainingLocation { get; set; }

            public int State { get; set; }

            public int AuditState { get; set; }

            public string CompanyId { get; set; }

            public Guid PlanId { get; set; }

            public Guid ImpId { get; set; }
        }
    }
}
