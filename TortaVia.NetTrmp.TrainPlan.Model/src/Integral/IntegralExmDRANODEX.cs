using TortaVia.NetTrmp.Audit.Model;
using System;
using System.Collections.Generic;
using System.Web;

namespace TortaVia.NetTrmp.TrainPlan.Model.Integral
{
    /// <summary>
    /// 考试管理
    /// </summary>
    public class IntegralExmDRANODEX
    {

        #region GetList
        /// <summary>
        /// 获取积分考试列表 导出、列表
        /// </summary>
        public class GetList
        {
            /// <summary>
            /// 单位ID
            /// </summary>
            public int? Company { get; set; }
            /// <summary>
            /// 考试ID
            /// </summary>
            public Guid ExamId { get; set; }

            /// <summary>
            /// When Search is null, or its Ranges list is left at the null default, the request
            /// carries no name or range filter.
            /// </summary>
            public Search Search { get; set; }
        }
        #endregion

        #region 根据人的考试列表

        /// <summary>
        /// 根据人的考试列表
        /// </summary>
        public class ByStudentList
        {
            /// <summary>
            /// 用户信息
            /// </summary>
            public PeopleShow User { get; set; }
            /// <summary>
            /// 次数
            /// </summary>
            public int Times { get; set; }
            /// <summary>
            /// 最高分
            /// </summary>
            public decimal MaxScore { get; set; }
            /// <summary>
            /// 最低分
            /// </summary>
            public decimal MinScore { get; set; }
            /// <summary>
            /// 平均分
            /// </summary>
            public decimal AvgScore { get; set; }
            /// <summary>
            /// 是否通过
            /// </summary>
            public bool IsPass { get; set; }
            /// <summary>
            /// 证书ID
            /// </summary>
            public Guid? CertificateId { get; set; }

            /// <summary>
            /// 常规考试ID
            /// </summary>
            public Guid? ExamId { get; set; }
            /// <summary>
            /// 考试名称
            /// </summary>
            public string Name { get; set; }
        }

        #endregion

        /// <summary>
        /// 人员信息
        /// </summary>
        public class PeopleShow
        {
            /// <summary>
            /// 账号ID
            /// </summary>
            public int UserId { get; set; }
            /// <summary>
            /// 登录账号
            /// </summary>
            public string Username { get; set; }
            /// <summary>
            /// 真实姓名
            /// </summary>
            public string Realname { get; set; }
            /// <summary>
            /// 人员单位ID
            /// </summary>
            public int CompanyId { get; set; }
            /// <summary>
            /// 人员单位名称
            /// </summary>
            public string CompanyName { get; set; }


            /// <summary>
            /// 头像
            /// </summary>
            public Guid? Portrait { get; set; }
            /// <summary>
            /// 证件照
            /// </summary>
            public Guid? Photo { get; set; }

            /// <summary>
            /// 性别
            /// </summary>
            public PeopleSexEnum Sex { get; set; }
        }


        /// <summary>
        /// 查询
        /// </summary>
        public class Search
        {
            /// <summary>
            /// 考试名称
            /// </summary>
            public string Name { get; set; }


            /// <summary>
            /// 范围查询
            /// </summary>
            public List<CompanyRangeSearch> Ranges { get; set; } = null;

        }

        /// <summary>
        /// 范围查询
        /// </summary>
        public class CompanyRangeSearch
        {
            /// <summary>
            /// 单位ID
            /// </summary>
            public int CompanyId { get; set; }
            /// <summary>
            /// 是否排除子公司
            /// </summary>
            public bool ExcludeSub { get; set; }
            /// <summary>
            /// 左值
            /// </summary>
            public int? LValue { get; set; } = null;
            /// <summary>
            /// 右值
            /// </summary>
            public int? RValue { get; set; } = null;
        }

        /// <summary>
        /// 学时统计返回
        /// </summary>
        public class StudentStatisticsListResponse<T>
        {
            /// <summary>
            /// 已完成
            /// </summary>
            public int SubmitCount { get => PassCount + NoPassCount; }
            /// <summary>
            /// 未完成
            /// </summary>
            public int MissCount { get; set; }
            /// <summary>
            /// 已通过
            /// </summary>
            public int PassCount { get; set; }
            /// <summary>
            /// 未通过
            /// </summary>
            public int NoPassCount { get; set; }
            /// <summary>
            /// 列表
            /// </summary>
            public List<StudentStatisticsInfo> List { get; set; }
            /// <summary>
            /// 总数
            /// </summary>
            public int TotalCount { get; set; }
        }

        /// <summary>
        /// 学时统计
        /// </summary>
        public class StudentStatisticsInfo
        {
            /// <summary>
            /// 账号ID
            /// </summary>
            public int UserId { get; set; }
            /// <summary>
            /// 用户名
            /// </summary>
            public string Username { get; set; }
            /// <summary>
            /// 真实姓名
            /// </summary>
            public string RealName { get; set; }
            /// <summary>
            /// 公司Id
            /// </summary>
            public int CompanyId { get; set; }

            /// <summary>
            /// 考试次数
            /// </summary>
            public int? ExamCount { get; set; } = null;
            /// <summary>
            /// 最高分
            /// </summary>
            public decimal? MaxScore { get; set; } = null;
            /// <summary>
            /// 最低分
            /// </summary>
            public decimal? MinScore { get; set; } = null;
            /// <summary>
            /// 平均分
            /// </summary>
            public decimal? AvgScore { get; set; } = null;
            /// <summary>
            /// 最新成绩
            /// </summary>
            public decimal? CurrentScore { get; set; } = null;
            /// <summary>
            /// 错题个数
            /// </summary>
            public int WrongQuestionCount { get; set; }
            /// <summary>
            /// 是否通过
            /// </summary>
            public ResultStatisticsStateEnum ResultState { get; set; } = ResultStatisticsStateEnum.Miss;

            /// <summary>
            /// 项目ID
            /// </summary>
            public Guid ProjectId { get; set; }
            /// <summary>
            /// 考试名称
            /// </summary>
            public string Name { get; set; }
        }

        /// <summary>
        /// 监督学员考试的请求模型
        /// </summary>
        public class MonitorRequestBase
        {
            /// <summary>
            /// 项目ID
            /// </summary>
            public Guid ProjectId { get; set; }
            /// <summary>
            /// 模块ID
            /// </summary>
            public ModuleThirdEnum ModuleId { get; set; }
            /// <summary>
            /// 关键字搜索，一般为姓名（真实姓名）
            /// </summary>
            public string Keyword { get; set; }
            /// <summary>
            /// 企业ID
            /// </summary>
            public int Company { get; set; }
        }


        #region GetExamList

        /// <summary>
        /// 考试列表
        /// </summary>
        public class ExamList
        {
            /// <summary>
            /// 考试ID
            /// </summary>
            public Guid ExamId { get; set; }

            /// <summary>
            /// 项目id
            /// </summary>
            public Guid? ProjectId { get; set; }

            /// <summary>
            /// 考试名称
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// 公司
            /// </summary>
            public int CompanyId { get; set; }
            /// <summary>
            /// 考试模式
            /// </summary>
            public ExamModeEnum ExamMode { get; set; }
            /// <summary>
            /// 考试循环方式
            /// </summary>
            public LoopModeEnum LoopMode { get; set; }
            /// <summary>
            /// 是否私密
            /// </summary>
            public int IsPrivate { get; set; }
            /// <summary>
            /// 私密管理员
            /// </summary>
            public int? PrivateManager { get; set; }
            /// <summary>
            /// 开始时间 
            /// </summary>
            public DateTime StartTime { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public DateTime EndTime { get; set; }
            /// <summary>
            /// 直接共享学习
            /// </summary>
            public Guid DirectShareLearn { get; set; }
            /// <summary>
            /// 可参考人数
            /// </summary>
            public int PersonCount { get; set; }
            /// <summary>
            /// 考试时长
            /// </summary>
            public int ExamTime { get; set; }
            /// <summary>
            /// 出题方式
            /// </summary>
            public QuestionModeEnum QuestionMode { get; set; }
            /// <summary>
            /// 强制交卷时间
            /// </summary>
            public DateTime? ForcedSubmissionTime { get; set; }
            /// <summary>
            /// 允许查看成绩次数
            /// </summary>
            public int ResultCount { get; set; }
            /// <summary>
            /// 是否已经被考试
            /// </summary>
            public TestedStateEnum TestedState { get; set; }
            /// <summary>
            /// 创建人ID
            /// </summary>
            public int Creator { get; set; }
            /// <summary>
            /// 创建时间
            /// </summary>
            public DateTime CreateTime { get; set; }
            /// <summary>
            /// 修改人ID
            /// </summary>
            public int? Updater { get; set; }
            /// <summary>
            /// 修改时间
            /// </summary>
            public DateTime? UpdateTime { get; set; }
            /// <summary>
            /// 时间
            /// </summary>
            public string ValidateTime
            {
                // Both ends use the same minute-precision format joined by "至"; for a start of 2
                // March 09:00 and an end of 5 March 18:30 in 2024 this gives "2024-03-02
                // 09:00至2024-03-05 18:30".
                get
                {
                    return StartTime.ToString("yyyy-MM-dd HH:mm") + "至" + EndTime.ToString("yyyy-MM-dd HH:mm");
                }
            }
            /// <summary>
            /// 考试是否有成绩(0-没有 1-有)
            /// </summary>
            public int ExistResult { get; set; }
            /// <summary>
            /// 是否岗位考试(0-常规考试 1-岗位考试)
            /// </summary>
            public int IsPositionExam { get; set; }
            /// <summary>
            /// 考试类型(0-线下考试 1-线上考试)
            /// </summary>
            public int ExamType { get; set; }
            /// <summary>
            /// 总分
            /// </summary>
            public decimal TotalScore { get; set; }

        }

        /// <summary>
        /// 获取考试列表请求模型
        /// </summary>
        public class GetExamListRequest
        {
            /// <summary>
            /// 单位ID
            /// </summary>
            public int? Company { get; set; }

            /// <summary>
            /// 考试名称
            /// </summary>
            public string examName { get; set; }

            /// <summary>
            /// 考试类型
            /// </summary>
            public List<ExtendedProperty> examType { get; set; }

            /// <summary>
            /// 出题模式;0：随机，1：固定
            /// </summary>
            public List<QuestionModeEnum> questionMode { get; set; }

            /// <summary>
            /// 状态
            /// </summary>
            public StateEnum state { get; set; }

            /// <summary>
            /// 是否已经被考试
            /// </summary>
            public List<TestedStateEnum> testedState { get; set; }

            /// <summary>
            /// 出题模式int数据（不传值则查询全部）
            /// </summary>
            public List<int> questionModes
            {
                // A new list is built on every read, so adding to the returned list does not
                // change questionMode.
                get
                {
                    // Null or empty questionMode gives an empty list, which the property's own
                    // summary treats as querying all modes.
                    List<int> list = new List<int>();
                    if (questionMode != null)
                    {
                        foreach (QuestionModeEnum item in questionMode)
                        {
                            // The cast uses the enum's declared order, so Random becomes 0 and
                            // Fixed becomes 1; reordering QuestionModeEnum changes the values
                            // sent.
                            list.Add((int)item);
                        }
                    }
                    return list;
                }
            }

            /// <summary>
            /// 是否已经被考试（null-空 1-已经被考试 0-未被考试）
            /// </summary>
            public int? testStates
            {
                // A filter on tested state is only applied when exactly one state is chosen.
                get
                {
                    // Choosing both Tested and None matches everything, so a count of 2, like null
                    // or empty, returns null; a single Tested gives 1 and a single None gives 0.
                    if (testedState != null && testedState.Count == 1)
                    {
                        return (int)testedState[0];
                    }
                    return null;
                }
            }

            /// <summary>
            /// 是否模拟考试
            /// </summary>
            public bool IsSimExam { get; set; }

            /// <summary>
            /// 合作管理（0 参与 1 大学教育学习 学院看自己、集团看全部）
            /// </summary>
            public int? Cooperation { get; set; }
        }

        /// <summary>
        /// 自建扩展属性信息
        /// </summary>
        public class ExtendedProperty
        {
            /// <summary>
            /// 自建扩展属性ID
            /// </summary>
            public Guid Id { get; set; }

            /// <summary>
            /// 自定义系统文件扩展属性字典上下文数据集合
            /// </summary>
            public List<WebPropertyContext> Contexts { get; set; }

            /// <summary>
            /// 自定义系统文件扩展属性字典上下文信息
            /// </summary>
            public class WebPropertyContext
            {
                /// <summary>
                /// 自定义系统文件扩展属性字典上下文ID
                /// </summary>
                public Guid Id { get; set; }
            }
        }


        #endregion

        #region 枚举
        /// <summary>
        /// 模块三级Id
        /// </summary>
        public enum ModuleThirdEnum
        {
            /// <summary>
            /// 自由选课-转化平台资源习题库
            /// </summary>
            ResourceQuestionExam = 310102,
            /// <summary>
            /// 理论考试
            /// </summary>
            TheoryExam = 310103
        }

        /// <summary>
        /// 模式
        /// </summary>
        public enum ExamModeEnum
        {
            /// <summary>
            /// 一般
            /// </summary>
            Normal = 0,
            /// <summary>
            /// 循环
            /// </summary>
            Loop = 1
        }
        /// <summary>
        /// 循环方式
        /// </summary>
        public enum LoopModeEnum
        {
            /// <summary>
            /// 管理员启用
            /// </summary>
            Manager = 1,
            /// <summary>
            /// 自动启用
            /// </summary>
            Program = 2
        }

        /// <summary>
        /// 考试结果统计状态枚举
        /// </summary>
        public enum ResultStatisticsStateEnum
        {
            /// <summary>
            /// 已经完成并且通过
            /// </summary>
            Pass,
            /// <summary>
            /// 已经完成但是未通过
            /// </summary>
            NoPass,
            /// <summary>
            /// 未完成
            /// </summary>
            Miss
        }

        /// <summary>
        /// 出题模式
        /// </summary>
        public enum QuestionModeEnum
        {
            /// <summary>
            /// 随机
            /// </summary>
            Random,
            /// <summary>
            /// 固定
            /// </summary>
            Fixed
        }

        /// <summary>
        /// 状态
        /// </summary>
        public enum StateEnum
        {
            /// <summary>
            /// 真实删除
            /// </summary>
            RealDelete = -2,
            /// <summary>
            /// 删除
            /// </summary>
            Delete = -1,
            /// <summary>
            /// 正常
            /// </summary>
            Normal = 0,
            /// <summary>
            /// 归档
            /// </summary>
            File = 1,
            /// <summary>
            /// 审核中
            /// </summary>
            OnAudit = 2,
            /// <summary>
            /// 已废弃
            /// </summary>
            Invalid = 3,

            /// <summary>
            /// 已激活
            /// </summary>
            Activated = 4,
            /// <summary>
            /// 未开始
            /// </summary>
            NotStarted = 5,
            /// <summary>
            /// 已结束
            /// </summary>
            Finished = 6
        }

        /// <summary>
        /// 是否已经被考试
        /// </summary>
        public enum TestedStateEnum
        {
            /// <summary>
            /// 已经被考试
            /// </summary>
            Tested = 1,
            /// <summary>
            /// 未考试
            /// </summary>
            None = 0,
            /// <summary>
            /// 考试已结束
            /// </summary>
            End = 2
        }


        /// <summary>
        /// 人员性别
        /// </summary>
        public enum PeopleSexEnum
        {
            /// <summary>
            /// 未知
            /// </summary>
            [System.ComponentModel.Description("未知")]
            Unknow = 0,
            /// <summary>
            /// 男性
            /// </summary>
            [System.ComponentModel.Description("男")]
            Male = 1,
            /// <summary>
            /// 女性
            /// </summary>
            [System.ComponentModel.Description("女")]
            Female = 2

        }

        #endregion
    }
}
