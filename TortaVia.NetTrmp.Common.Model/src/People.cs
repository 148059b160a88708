/*
 * Holds one row of the People table, which covers login fields, company placement, job grading and
 * personal details. IDCard and Telephone store nothing of their own: their accessors forward to
 * RealIDCard and RealTelephone, so mappers and callers may use either name of each pair.
 */
using System;

namespace TortaVia.NetTrmp.Common.Model
{
    /// <summary>
    /// 人员（表 People）
    /// </summary>
    public class People
    {
        public string Username { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        /// <summary>身份证号（存库的值）</summary>
        public string RealIDCard { get; set; }
        /// <summary>身份证号，与 RealIDCard 为同一个值</summary>
        public string IDCard { get => RealIDCard; set => RealIDCard = value; }
        /// <summary>审核状态：'1' 通过，'0' 未通过</summary>
        public string Audited { get; set; }
        /// <summary>
        /// Company is the company ID as a string. DirectShare.GetDirectSharePeople matches it
        /// either exactly or with LIKE '&lt;id&gt;:%', so it also takes in any ID that starts with
        /// that company's ID followed by a colon.
        /// </summary>
        public string Company { get; set; }
        public string WorkNo { get; set; }
        public string WorkType { get; set; }
        public string Department { get; set; }
        public string Job { get; set; }
        public string Email { get; set; }
        /// <summary>电话（存库的值）</summary>
        public string RealTelephone { get; set; }
        /// <summary>电话，与 RealTelephone 为同一个值</summary>
        public string Telephone { get => RealTelephone; set => RealTelephone = value; }
        public string Degree { get; set; }
        public string sex { get; set; }
        /// <summary>
        /// JoinTime, BornTime and RegTime are nullable, so a row without these dates maps to null
        /// rather than to DateTime.MinValue.
        /// </summary>
        public DateTime? JoinTime { get; set; }
        public DateTime? BornTime { get; set; }
        public DateTime? RegTime { get; set; }
        public string Info { get; set; }
        public string Nation { get; set; }
        public int? TrainManageType { get; set; }
        public int? TrainSkillType { get; set; }
        public string JobRank { get; set; }
        public string PositionRank { get; set; }
        public string PositionLevel { get; set; }
        public string PositionSequence { get; set; }
        public string SubGroup { get; set; }
        public int? CompanyAttribute { get; set; }
        public int? LaborCategory { get; set; }
        public Guid? Photo { get; set; }
    }
}
