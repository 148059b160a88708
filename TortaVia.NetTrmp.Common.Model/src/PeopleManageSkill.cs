/*
 * Holds one row of tdcom_PeopleManageSkill: an int ID, a parent PID, a type name, a flag and an
 * int ManageSkillType code.
 */
namespace TortaVia.NetTrmp.Common.Model
{
    /// <summary>
    /// 人员管理技能类别（表 tdcom_PeopleManageSkill）
    /// </summary>
    public class PeopleManageSkill
    {
        public int ID { get; set; }
        public int PID { get; set; }
        public string TypeName { get; set; }
        public int Flag { get; set; }
        public int ManageSkillType { get; set; }
    }
}
