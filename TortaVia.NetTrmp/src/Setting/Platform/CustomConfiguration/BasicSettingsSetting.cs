using Microsoft.Extensions.Configuration;

namespace TortaVia.NetTrmp.Setting.Platform.CustomConfiguration
{
    /// <summary>
    /// 单位自定义配置.
    /// </summary>
    public class BasicSettingsSetting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BasicSettingsSetting"/> class.
        /// </summary>
        /// <param name="configurationSection">配置节.</param>
        public BasicSettingsSetting(IConfigurationSection configurationSection)
        {
            // Every property below reads the section on each access rather than caching it, so a
            // value follows the current state of the section. A missing bool key reads as false, a
            // missing int key as 0, and a missing string key as null.
            ConfigurationSection = configurationSection;
        }

        /// <summary>
        /// 配置节.
        /// </summary>
        public IConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// 综合测评Key.
        /// </summary>
        public string OverallEvaluation => ConfigurationSection.GetValue<string>("OverallEvaluation");

        /// <summary>
        /// 学分补差费计费标准.
        /// </summary>
        public bool IsTutorFees => ConfigurationSection.GetValue<bool>("IsTutorFees");

        /// <summary>
        /// 是否开启报名设置延迟时间.
        /// </summary>
        public bool IsDelayTime => ConfigurationSection.GetValue<bool>("IsDelayTime");

        /// <summary>
        /// 是否开启考试自动转段.
        /// </summary>
        public bool IsConversion => ConfigurationSection.GetValue<bool>("IsConversion");

        /// <summary>
        /// 规则为“每个年度每班其审批计划可交押金的教室数,如果超过,那么这个班的教室需要交费。”的客户的自定义设置.
        /// </summary>
        public string ClassroomAppointmentPeriod => ConfigurationSection.GetValue<string>("ClassroomAppointmentPeriod");

        /// <summary>
        /// 是否开启导出费用明细.
        /// </summary>
        public bool IsExpenseType => ConfigurationSection.GetValue<bool>("IsExpenseType");

        /// <summary>
        /// 是否开启新导出导出Excel批量审核.
        /// </summary>
        public bool IsBatchAudit => ConfigurationSection.GetValue<bool>("IsBatchAudit");

        /// <summary>
        /// 是否开启教师外出申请单导出.
        /// </summary>
        public bool IsTeacherOutCost => ConfigurationSection.GetValue<bool>("IsTeacherOutCost");

        /// <summary>
        /// 取证重复申报周期.
        /// </summary>
        public int CertificateTakeReApplyCycle => ConfigurationSection.GetValue<int>("CertificateTakeReApplyCycle");

        /// <summary>
        /// 特乍申报周期.
        /// </summary>
        public int CertificateSpecialWorkApplyCycle => ConfigurationSection.GetValue<int>("CertificateSpecialWorkApplyCycle");

        /// <summary>
        /// 规则.
        /// </summary>
        public string PlanRunRule => ConfigurationSection.GetValue<string>("PlanRunRule");

        /// <summary>
        /// 开启班主任.
        /// </summary>
        public bool IsHeadTeacher => ConfigurationSection.GetValue<bool>("IsHeadTeacher");

        /// <summary>
        /// 开启个人报名.
        /// </summary>
        public bool IsIndividualRegistration => ConfigurationSection.GetValue<bool>("IsIndividualRegistration");

        /// <summary>
        /// 学分申请学员检索功能.
        /// </summary>
        public bool IsSearchApplyCompany => ConfigurationSection.GetValue<bool>("IsSearchApplyCompany");

        /// <summary>
        /// 是否开起导出word(无水印版).
        /// </summary>
        public bool IsExportWord => ConfigurationSection.GetValue<bool>("IsExportWord");

        /// <summary>
        /// 是否开起修改导出word.
        /// </summary>
        public bool IsExportModifyWord => ConfigurationSection.GetValue<bool>("IsExportModifyWord");

        /// <summary>
        /// 是否开启教师类别检查.
        /// </summary>
        public bool IsCkTeacherType => ConfigurationSection.GetValue<bool>("IsCkTeacherType");

        /// <summary>
        /// 拆分规则.
        /// </summary>
        public bool BatchDecompose => ConfigurationSection.GetValue<bool>("BatchDecompose");

        /// <summary>
        /// 班级指标生成和委托书生成是否开启默认编码.
        /// </summary>
        public bool IsDefaultEncoding => ConfigurationSection.GetValue<bool>("IsDefaultEncoding");

        /// <summary>
        /// 特定构建规则.
        /// </summary>
        public string SpecificBuildRules => ConfigurationSection.GetValue<string>("SpecificBuildRules");

        /// <summary>
        /// 是否开启多次报名创建多条学员方案.
        /// </summary>
        public bool IsEnrollMultiple => ConfigurationSection.GetValue<bool>("IsEnrollMultiple");

        /// <summary>
        /// 是否开启培训积分服务.
        /// </summary>
        public string TrainingIntegralCustomer => ConfigurationSection.GetValue<string>("TrainingIntegralCustomer");

        /// <summary>
        /// 是否开启培训积分服务Token.
        /// </summary>
        public string TrainingIntegralToken => ConfigurationSection.GetValue<string>("TrainingIntegralToken");

        /// <summary>
        /// 是否去除收款人备选单位拍平.
        /// </summary>
        public bool IsPayeeId => ConfigurationSection.GetValue<bool>("IsPayeeId");

        /// <summary>
        /// 是否开起报名主办单位多公司.
        /// </summary>
        public bool IsHostUnitCompany => ConfigurationSection.GetValue<bool>("IsHostUnitCompany");

        /// <summary>
        /// SSO登录服务器.
        /// </summary>
        public string SSOServer => ConfigurationSection.GetValue<string>("SSOServer");

        /// <summary>
        /// SSO登录账号.
        /// </summary>
        public string SSOUid => ConfigurationSection.GetValue<string>("SSOUid");

        /// <summary>
        /// SSO登录密码.
        /// </summary>
        public string SSOPwd => ConfigurationSection.GetValue<string>("SSOPwd");

        /// <summary>
        /// 报名表机构使用学校类别判断E端证书是否开启方向模块.
        /// </summary>
        public bool IsDirectionKeys => ConfigurationSection.GetValue<bool>("IsDirectionKeys");

        /// <summary>
        /// 优秀教师学时生成规则.
        /// </summary>
        public bool IsTeacherGeneration => ConfigurationSection.GetValue<bool>("IsTeacherGeneration");

        /// <summary>
        /// 是否开启考试费关联场次考试.
        /// </summary>
        public bool IsRelatedExams => ConfigurationSection.GetValue<bool>("IsRelatedExams");

        /// <summary>
        /// 是否开启计划年需求计划.
        /// </summary>
        public bool IsPlanYear => ConfigurationSection.GetValue<bool>("IsPlanYear");

        /// <summary>
        /// 计划录入学员.
        /// </summary>
        public bool PlanIsStudent => ConfigurationSection.GetValue<bool>("PlanIsStudent");
    }
}
