using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp40.Api.Model
{
    public class AssessementTrackRequest
    {
        /// <summary>
        /// 班级或者课程ID
        /// </summary>
        public Guid ProjId { get; set; } = new Guid();

        /// <summary>
        /// Company ID
        /// </summary>
        public int CompanyId { get; set; }

        /// <summary>
        /// Question ID
        /// </summary>
        public Guid? QuestionId { get; set; } = null;

        /// <summary>
        /// Assessment ID
        /// </summary>
        public Guid AssessmentId { get; set; }

        /// <summary>
        /// 授课教师信息
        /// </summary>
        public List<TeacherModel> TeacherList { get; set; }
    }
    public class AssessmentStuTrackResponse
    {
        /// <summary>
        /// Realname
        /// </summary>
        public string RealName { get; set; }

        /// <summary>
        /// State
        /// </summary>
        public bool State { get; set; }

        /// <summary>
        /// UserId
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// UserName
        /// </summary>
        public string UserName { get; set; }
    }

}
