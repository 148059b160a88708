/*
 * Defines the integer codes the training-plan model uses for permissions, functional modules, plan
 * record states, plan type categories, summary and publish states, cost types and teacher types.
 * Most members carry a System.ComponentModel DescriptionAttribute with a Chinese display label
 * that can be read by reflection; members without one yield no label. The numbers themselves are
 * what get stored and compared, so changing a value breaks any data or check that used the old
 * one, while the region ranges are only notes. Several enums give one value more than one name,
 * which makes ToString and Enum.GetName ambiguous for those values.
 */
using System.ComponentModel;

namespace TortaVia.NetTrmp.TrainPlan.Model.Enums
{
    /// <summary>
    /// 权限枚举定义
    /// </summary>
    public enum PermissionTraMS
    {
        #region 审批模块（60111000-60111999），占用权限：60111001-60111999
        /// <summary>
        /// The Description text is the display label for this permission; the stored code is the
        /// number, 60111111.
        /// </summary>
        [Description("审批管理")]
        AuditManage = 60111111,

        #endregion

        #region 其它系统管理
        /// <summary>
        /// Same pattern as AuditManage: the label comes from the attribute and the code from the
        /// assigned number.
        /// </summary>
        [Description("其它系统管理")]
        OtherSystemManage = 60111212,
        #endregion

        #region 计划模块（60021000-60090999），占用权限：600211-609099
        /// <summary>
        /// In this year-publish family the sixth digit changes with the region group (1, 2, 3) and
        /// the last digit is 1 for a branch company and 2 for a department. The first six digits,
        /// 602221, equal MoudleId.PlanYear_CS, matching the one-to-one rule stated on MoudleId.
        /// </summary>
        [Description("年度计划汇总发布_长三角分公司")]
        PlanYearAdd_CS_GS = 60222101,
        [Description("年度计划汇总发布_长三角部门")]
        PlanYearAdd_CS_BM = 60222102,

        //广深
        [Description("年度计划汇总发布_广深分公司")]
        PlanYearAdd_ZS_GS = 60222201,
        [Description("年度计划汇总发布_广深部门")]
        PlanYearAdd_ZS_BM = 60222202,
        //二级单位
        [Description("年度计划汇总发布_轨道二级单位")]
        PlanYearAdd_EJ_GS = 60222301,
        [Description("年度计划汇总发布_轨道单位")]
        PlanYearAdd_EJ_BM = 60222302,

        /// <summary>
        /// PlanYearSummary 60221101 begins with 602211, which is MoudleId.PlanYearSumarryPublish;
        /// PlanYearPublish shares that prefix and differs only in the last digit.
        /// </summary>
        [Description("年度计划汇总")]
        PlanYearSummary = 60221101,

        [Description("年度计划发布")]
        PlanYearPublish = 60221102,

        /// <summary>
        /// The month family repeats the year layout with 6024 in place of 6022. For example,
        /// 60242101 begins with 602421, which is MoudleId.PlanMonth_CS.
        /// </summary>
        [Description("月度计划汇总发布_长三角分公司")]
        PlanMonthAdd_CS_GS = 60242101,
        [Description("月度计划汇总发布_长三角部门")]
        PlanMonthAdd_CS_BM = 60242102,
        //广深
        [Description("月度计划汇总发布_广深分公司")]
        PlanMonthAdd_ZS_GS = 60242201,
        [Description("月度计划汇总发布_广深部门")]
        PlanMonthAdd_ZS_BM = 60242202,
        //二级单位
        [Description("月度计划汇总发布_轨道二级单位")]
        PlanMonthAdd_EJ_GS = 60242301,
        [Description("月度计划汇总发布_轨道单位")]
        PlanMonthAdd_EJ_BM = 60242302,

        [Description("月度计划汇总")]
        PlanMonthSummary = 60241101,
        [Description("月度计划发布")]
        PlanMonthPublish = 60241102,
        /// <summary>
        /// PlanMonthPublishEdit continues the 602411 prefix with last digit 3, after summary (1)
        /// and publish (2).
        /// </summary>
        [Description("月度计划发布修改")]
        PlanMonthPublishEdit = 60241103,
        #endregion

        #region 外出培训（6030...）
        /// <summary>
        /// This name also exists in MoudleId. The two enums are separate types, so there is no
        /// clash, and the first six digits here, 603011, equal MoudleId.TrainOut_Application.
        /// </summary>
        [Description("外出申请")]
        TrainOut_Application = 60301101,
        #endregion

        #region 岗位学徒

        [Description("岗位学徒教育情况统计")]
        TrainApperntice_Summary = 60390103,

        [Description("新增项目")]
        TrainApperntice_NewApp = 60311001,

        [Description("新增带教人")]
        TrainApperntice_NewUser = 60311002,
        #endregion
        #region 师资管理（6032...）
        [Description("公司内教师信息管理")]
        InnerTeacherInfoManage = 60321001,

        [Description("公司外教师信息管理")]
        ExternalTeacherInfoManage = 60321002,
        #endregion
        #region 机房管理（6033...）
        [Description("机房管理")]
        ComputerRoom = 60331001,

        [Description("机房申请")]
        ComputerRoom_Application = 60331102,
        #endregion
        #region 档案管理（6034...）
        /// <summary>
        /// The label is stored in traditional characters and is returned exactly as written.
        /// </summary>
        [Description("歷年記錄")]  //歷年記錄
        ArchiveManage = 60341001,
        #endregion
        #region 培训竞赛（6037...）
        [Description("竞赛管理")]  //竞赛管理
        CompetitionManage = 60371102,
        #endregion
        #region 报名监控
        [Description("往年统计数")]  //往年统计数
        OnlineApply = 60361304,
        /// <summary>
        /// TotalApply has no Description attribute, so a label lookup by reflection finds nothing
        /// for it.
        /// </summary>
        TotalApply = 60361305,
        [Description("报名汇总")]
        TotalApplyNew = 60320101,
        [Description("报名监控")]
        ApplyMonitor = 60361308,
        #endregion
        #region 培训项目管理（6043...）

        /// <summary>
        /// The first six digits of these three members, 604310, 604311 and 604312, equal the
        /// MoudleId members of the same names.
        /// </summary>
        [Description("培训大纲")]
        TrainingProgram = 60431001,

        [Description("教师副本")]
        TeacherCopys = 60431002,

        [Description("实施计划")]
        PlanImplementation = 60431101,

        [Description("培训通知")]
        TrainingNotice = 60431201,

        #endregion
        #region 月度总结

        [Description("月度培训报表")]
        MonthlyTrainingReport = 60461201,

        [Description("月度培训实施情况")]
        MonthlyTrainingImplemented = 60461202,

        /// <summary>
        /// This member sits in the monthly-summary region, but its value 60300102 is what counts;
        /// regions do not affect the codes.
        /// </summary>
        [Description("考核评价设置")]
        TrainManageAssessManage = 60300102,

        [Description("月度培训评分表")]
        MonthlyTrainingScore = 60440103,

        #endregion
        #region 特定工种管理
        [Description("证书培训项目申请表")]
        ApplicationForCertificateTrainingProgram = 60471001,

        [Description("证书培训项目登记表")]
        CertificateTrainingProgramRegistration = 60471002,

        [Description("项目（计划）完成情况统计表")]
        CertificateTrainingProgramCompletion = 60420204,

        [Description("证书（执照）管理台账")]
        CertificateTrainingCertificateManagement = 60471004,

        [Description("特殊工种台账")]
        CertificateTrainingPostManagement = 60471005,

        [Description("特种作业执照管理台账")]
        CertificateSpecialOperationManagement = 60471006,

        [Description("证书填报删除")]
        TrainManageCertificateGQBaseManageDelete = 60420211,
        #endregion

        /// <summary>
        /// MAX equals the 60999999 upper bound stated in the MoudleId remarks.
        /// </summary>
        [Description("最大值")]
        MAX = 60999999
    }

    /// <summary>
    /// 功能模块枚举定义
    /// </summary>
    /// <remarks>
    /// 定义原则：权限FunctionCode与功能模块MoudleId一一对应，最大值不超过60999999
    /// </remarks>
    public enum MoudleId
    {
        #region 培训计划

        /// <summary>
        /// Module codes are six digits. Year plan modules use the 6022 prefix and month plan
        /// modules 6024, matching the first six digits of the related PermissionTraMS codes.
        /// </summary>
        [Description("年度计划管理")]
        PlanYear = 602200,

        [Description("年度计划汇总发布")]
        PlanYearSumarryPublish = 602211,

        [Description("年度计划作废处理")]
        PlanYearCancel = 602212,

        [Description("月度计划维护")]
        PlanMonth = 602400,

        [Description("年度计划导出")]
        PlanYearSubmitImport = 602213,

        [Description("月度计划汇总发布")]
        PlanMonthSumarryPublish = 602411,

        /// <summary>
        /// The declaration order here (CS, EJ, ZS) differs from the numeric order (602221, 602223,
        /// 602222). Enum.GetValues sorts by value, so listing code sees CS, ZS, EJ.
        /// </summary>
        [Description("年度长三角计划发布")]
        PlanYear_CS = 602221,
        [Description("年度二级公司计划发布")]
        PlanYear_EJ = 602223,
        [Description("年度广深计划发布")]
        PlanYear_ZS = 602222,

        [Description("月度长三角计划发布")]
        PlanMonth_CS = 602421,
        [Description("月度广深计划发布")]
        PlanMonth_ZS = 602422,
        [Description("月度二级公司计划发布")]
        PlanMonth_EJ = 602423,

        /// <summary>
        /// 月度计划修改
        /// </summary>
        [Description("月度计划修改")]
        PlanMonth_MC = 602430,
        /// <summary>
        /// 月度计划调整
        /// </summary>
        [Description("月度计划调整")]
        PlanMonth_A = 602431,

        /// <summary>
        /// The declared-plan codes follow the same CS, ZS, EJ numeric order as the publish modules:
        /// 602922, 602923, 602924.
        /// </summary>
        [Description("长三角总申报计划")]
        Plan_CS = 602922,
        [Description("二级公司总申报计划")]
        Plan_EJ = 602924,
        [Description("广深总申报计划")]
        Plan_ZS = 602923,

        [Description("年度培训计划执行情况")]
        Implement = 602600,

        /// <summary>
        /// 月度计划明细（计划费用的预算）；月度计划 是同一模块
        /// </summary>
        PlanMonthDetail = 602401,
        /// <summary>
        /// 月度计划 and TrainPlan are aliases of PlanMonthDetail, so all three equal 602401. A switch
        /// cannot list two of them as separate cases, and ToString on 602401 may return any of the
        /// three names.
        /// </summary>
        月度计划 = PlanMonthDetail,
        /// <summary>
        /// 计划（费用预算所在的月度计划明细）
        /// </summary>
        TrainPlan = PlanMonthDetail,
        /// <summary>
        /// 实施信息（计划费用的决算）
        /// </summary>
        ImplementInfo = 602601,

        /// <summary>
        /// PlanAllin 602921 shares the 6029xx block with the declared-plan codes.
        /// </summary>
        [Description("年总在职人数导入")]
        PlanAllin = 602921,
        #endregion

        #region 职工培训(603100-603199)

        [Description("成绩导入")]
        EmployeeScoreImport = 603111,

        #endregion

        #region 岗位学徒（603100-603199）

        [Description("岗位学徒")]
        TrainApperntice = 603100,

        [Description("岗位学徒申请")]
        TrainApperntice_Application = 603121,
        [Description("岗位学徒实施情况")]
        TrainApperntice_Implement = 603122,
        [Description("岗位学徒考核分析")]
        TrainApperntice_Exam = 603123,

        #endregion

        #region 外出培训（603000-603099）

        [Description("外出培训")]
        TrainOut = 603000,

        [Description("外部培训申请")]
        TrainOut_Application = 603011,

        [Description("结训申请表")]
        TrainOut_Result = 603012,

        [Description("结训手续办理")]
        TrainOut_Papers = 603001,


        [Description("费用到账")]
        TrainOut_Cost = 603002,
        #endregion

        #region 机房申请
        [Description("机房管理")]
        ComputerApplication = 603311,
        #endregion

        #region 师资管理（603611-603699）
        [Description("教师类型维护")]
        Teacher_Type = 603611,

        [Description("教师资质类型维护")]
        Qualifications_Type = 603612,
        #endregion

        #region 计划费用
        /// <summary>
        /// PlanCost and PaymentVoucher have no Description attribute, so they yield no label.
        /// </summary>
        PlanCost = 603500,
        /// <summary>
        /// 付款凭证（计划费用导出所用的费用类型）
        /// </summary>
        PaymentVoucher = 603501,
        #endregion

        #region 取证
        /// <summary>
        /// The three certificate module codes are consecutive, 603400 to 603402, and carry no
        /// Description attribute.
        /// </summary>
        Certificate_Apply = 603400,
        Certificate_Fillin = 603401,
        Certificate_Fillin_test = 603402,
        #endregion

        #region 培训项目管理

        [Description("培训大纲")]
        TrainingProgram = 604310,

        [Description("实施计划")]
        PlanImplementation = 604311,

        [Description("培训通知")]
        TrainingNotice = 604312,
        #endregion

        #region 证书管理（604710-604720）
        [Description("证书培训项目申请表")]
        CertificateProject = 604710,
        [Description("项目完成情况统计汇总表")]
        CertificateGraduation =604711,
        [Description("证书（执照）管理台账")]
        CertificateMange = 604712,

        [Description("特殊工种台账")]
        CertificateListApplication =604713,
        #endregion

        #region 月度总结（604610~604619）

        [Description("月度培训报表")]
        MonthlyTrainingReport = 604610,

        [Description("月度培训实施情况")]
        MonthlyTrainingImplemented = 604611,

        [Description("月度培训评分表")]
        MonthlyTrainingScore = 604612,

        #endregion

        #region 技能等级（608001-608099）
        [Description("要求技能等级")]
        RequirementSkillLevel = 608001,
        #endregion

        #region 外聘老师管理（606001-609099）

        [Description("外聘老师申请")]
        ExternalTeacher =606001,
        #endregion

        #region 师资类型（609001-609099）

        [Description("师资申请")]
        TeacherApply = 609001,
        #endregion

        #region 培训计划申报流程


        /// <summary>
        /// 申报计划
        /// </summary>
        [Description("申报计划")]
        PlanDeclaration = 602900,
        [Description("计划作废处理")]
        PlanClear = 602701,
        [Description("计划修改申请")]
        PlanEdit = 602702,
        /// <summary>
        /// 计划发布
        /// </summary>
        [Description("计划发布")]
        PlanPublish = 602703,

        #endregion

        /// <summary>
        /// These members use eight-digit codes, as PermissionTraMS does, instead of the six-digit
        /// module codes around them, and they have no Description attribute.
        /// </summary>
        ResolveCSCompany = 60441001,
        ResolveCSBranch = 60441002,
        ResolveEJCompany = 60441101,
        ResolveEJBranch = 60441102,

        ExternalTraining = 60451101,
        TrainOutApply = 60451102,
        TrainOutSummary = 60451103,
        TrainOutGraduation = 60451104,
        TrainInterviewYz = 60451105,
        TrainOutConvertDranodex = 60451106,

        #region 层级模块（机关处室CS、二级单位EJ、直属单位ZS）
        /// <summary>
        /// Tier modules named by the BLL's Utility; values taken from the free 6029xx range.
        /// </summary>
        [Description("机关处室年度课程计划")]
        CS_TrainMgr_TrainYearCoursePlan = 602931,
        [Description("机关处室年度计划")]
        CS_TrainMgr_TrainYearPlan = 602932,
        /// <summary>
        /// The three QingBaoGYChuangXinYeZSourceManage members have no Description attribute. Their
        /// last digit, 3, follows the year course plan (1) and year plan (2) of each tier.
        /// </summary>
        CS_TrainMgr_QingBaoGYChuangXinYeZSourceManage = 602933,
        [Description("二级单位年度课程计划")]
        EJ_TrainMgr_TrainYearCoursePlan = 602941,
        [Description("二级单位年度计划")]
        EJ_TrainMgr_TrainYearPlan = 602942,
        EJ_TrainMgr_QingBaoGYChuangXinYeZSourceManage = 602943,
        [Description("直属单位年度课程计划")]
        ZS_TrainMgr_TrainYearCoursePlan = 602951,
        [Description("直属单位年度计划")]
        ZS_TrainMgr_TrainYearPlan = 602952,
        ZS_TrainMgr_QingBaoGYChuangXinYeZSourceManage = 602953,
        /// <summary>
        /// The classroom module sits in the 6033xx block next to ComputerApplication 603311, not in
        /// the 6029xx tier block.
        /// </summary>
        [Description("教室管理")]
        CommonMgr_TrainMgr_ClassRoom = 603321,
        #endregion

        #region 总控权阈

        /// <summary>
        /// MaxValue, 609999, is the six-digit counterpart of PermissionTraMS.MAX.
        /// </summary>
        [Description("最大值")]
        MaxValue = 609999
        #endregion
    }
    /// <summary>
    /// 计划数据状态
    /// </summary>
    public enum PlanLifeType
    {
        /// <summary>
        /// 正常
        /// </summary>
        [Description("正常")]
        Normal = 0,
        /// <summary>
        /// 注销
        /// </summary>
        [Description("注销")]
        Deleted = 1,
        /// <summary>
        /// 修改
        /// </summary>
        [Description("修改")]
        Modified = 2,
        /// <summary>
        /// 新增
        /// </summary>
        [Description("新增")]
        Add = 3,
    }
    /// <summary>
    /// Only TrainType carries a Description. The values run from 0 to 4, so default(PlanTypes) is
    /// TrainType.
    /// </summary>
    public enum PlanTypes
    {
        [Description("系统")]
        TrainType = 0,
        TrainForm = 1,
        TeachForm = 2,
        EvaluationMode = 3,
        MajorType = 4

    }
    /// <summary>
    /// Names here share values: FirstAdd, SumeNoPublish and SummaryNotSubmit are all 0; SummaryIng,
    /// SumePublished and SummarySubmitted are all 1; SummaryEnd and SummarySuccess are both 2. So
    /// SummaryNotSubmit == FirstAdd is true, and ToString on a stored 1 may return any of its three
    /// names.
    /// </summary>
    public enum SumPublishState
    {
        /// <summary>
        /// "新建"
        /// </summary>
        FirstAdd = 0,
        /// <summary>
        /// "汇总中"
        /// </summary>
        SummaryIng = 1,
        /// <summary>
        /// "汇总完成"
        /// </summary>
        SummaryEnd = 2,
        /// <summary>
        /// 已发布
        /// </summary>
        Published = 3,
        /// <summary>
        /// 填报（未提交）
        /// </summary>
        SumeNoPublish = 0,
        /// <summary>
        /// 提交（转发）
        /// </summary>
        SumePublished = 1,
        /// <summary>
        /// 汇总未提交（年度计划）
        /// </summary>
        SummaryNotSubmit = 0,
        /// <summary>
        /// 汇总已提交（年度计划）
        /// </summary>
        SummarySubmitted = 1,
        /// <summary>
        /// 汇总完成（年度计划）
        /// </summary>
        SummarySuccess = 2
    }
    /// <summary>
    /// 成本类型
    /// </summary>
    public enum CostTypeMoudle
    {
        /// <summary>
        /// Values start at 1, so default(CostTypeMoudle) is 0, which has no name: Enum.IsDefined
        /// returns false and ToString gives "0".
        /// </summary>
        计划费用 = 1,
        外出培训 = 2,
    }

    /// <summary>
    /// 公司内教师 is 0, so it is also the default of an unset TrainTeacherType field.
    /// </summary>
    public enum TrainTeacherType
    {
        公司内教师 = 0,
        公司外教师 = 1
    }
}
