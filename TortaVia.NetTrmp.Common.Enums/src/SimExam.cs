using System.Collections.Generic;

namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// Holds the rights a learner can be granted in a simulated exam and the captions shown for
    /// them.
    /// </summary>
    public class SimExam
    {

        /// <summary>
        /// 考生权限枚举
        /// </summary>
        public enum Authorization
        {
            /// <summary>
            /// 模型运行管理对考生可见
            /// </summary>
            ModelRunningManagement = 0x000001,
            /// <summary>
            /// 允许考生重演快门
            /// </summary>
            ReplayShutter = 0x000002,
            /// <summary>
            /// 允许考生保存快门
            /// </summary>
            SaveShutter = 4,
            /// <summary>
            /// 允许考生重新设置培训项目
            /// </summary>
            ResetTrainItem = 8,
            /// <summary>
            /// 允许考生给教师发送消息
            /// </summary>
            SendMessage = 16,
            /// <summary>
            /// 允许考生冻结解冻模型
            /// </summary>
            FreezeAndUnfreezeMode = 32,
            /// <summary>
            /// 允许考生设置时标
            /// </summary>
            SetTimeMark = 64,
            /// <summary>
            /// 允许考生修改自动快门策略
            /// </summary>
            AlterShutterStrategy = 128,
            /// <summary>
            /// 评分系统对考生可见
            /// </summary>
            ScoringSystemVisible = 256,
            /// <summary>
            /// 考生可退出系统
            /// </summary>
            ExitSystem = 512,
            /// <summary>
            /// 考生可以查看工艺帮助和操作帮助
            /// </summary>
            ViewHelp = 1024,
            /// <summary>
            /// 考生可查看在线指导
            /// </summary>
            ViewOnlineGuide = 2048,
            /// <summary>
            /// 角色标签对学员可见
            /// </summary>
            RoleLabelVisible = 4096,
            /// <summary>
            /// 学员可以提前交卷
            /// </summary>
            AdvanceAssignment = 8192

        }

        /// <summary>
        /// 学员权限枚举
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, string> GetStudentAuthorizations()
        {
            // A new dictionary is built on each call, so callers may change it without affecting
            // others.
            Dictionary<int, string> studentAuthorizations = new Dictionary<int, string>();

            // Each key is the Authorization member whose summary is the caption. Keep the two
            // lists in step when a right is added.
            studentAuthorizations.Add((int)Authorization.ModelRunningManagement, "模型运行管理对考生可见");
            studentAuthorizations.Add((int)Authorization.ReplayShutter, "允许考生重演快门");
            studentAuthorizations.Add((int)Authorization.SaveShutter, "允许考生保存快门");
            studentAuthorizations.Add((int)Authorization.ResetTrainItem, "允许考生重新设置培训项目");
            studentAuthorizations.Add((int)Authorization.SendMessage, "允许考生给教师发送消息");
            studentAuthorizations.Add((int)Authorization.FreezeAndUnfreezeMode, "允许考生冻结解冻模型");
            studentAuthorizations.Add((int)Authorization.SetTimeMark, "允许考生设置时标");
            studentAuthorizations.Add((int)Authorization.AlterShutterStrategy, "允许考生修改自动快门策略");
            studentAuthorizations.Add((int)Authorization.ScoringSystemVisible, "评分系统对考生可见");
            studentAuthorizations.Add((int)Authorization.ExitSystem, "考生可退出系统");
            studentAuthorizations.Add((int)Authorization.ViewHelp, "考生可以查看工艺帮助和操作帮助");
            studentAuthorizations.Add((int)Authorization.ViewOnlineGuide, "考生可查看在线指导");
            studentAuthorizations.Add((int)Authorization.RoleLabelVisible, "角色标签对学员可见");
            // AdvanceAssignment (8192) is the highest bit in use; the next right would take 16384.
            studentAuthorizations.Add((int)Authorization.AdvanceAssignment, "学员可以提前交卷");

            return studentAuthorizations;
        }


    }
}
