namespace TortaVia.NetTrmp40.Api.Model
{
    public class TeacherModel
    {
        /// <summary>
        /// 教师id
        /// </summary>
        public int TeacherId { get; set; }

        /// <summary>
        /// 教师姓名
        /// </summary>
        public string TeacherName { get; set; }
    }
}
