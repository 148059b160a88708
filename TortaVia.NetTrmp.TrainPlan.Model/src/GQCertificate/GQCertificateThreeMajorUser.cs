/*
 * Maps certificate user records between ADO.NET DataRow/DataTable form and a typed object, using
 * the same column names and types as the GQCertificateTakeReUser mapping but with constraints
 * bound to this class. DataTableToList feeds each row, in order, to DataRowToModel, which pulls
 * every mapped column by name through the Field extension. ListToTable declares the column set and
 * writes each object's values into a new row with SetField. The reader, the column declarations
 * and the writer share nothing except name strings, so every schema change must be repeated in all
 * three places.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    /// <summary>
    /// Serializable covers the backing fields of all auto-properties here, the display-only fields
    /// after the Model region among them.
    /// </summary>
    [Serializable]
    public class GQCertificateThreeMajorUser
    {
        /// <summary>
        /// This public parameterless constructor satisfies the new() constraint when T is this
        /// class itself. It sets no values, so reference and nullable properties are null and
        /// DeleteSign is 0 until populated.
        /// </summary>
        public GQCertificateThreeMajorUser()
        { }
        #region Model
        /// <summary>
        /// Because ID is typed non-nullable, a DBNull ID cell throws InvalidCastException on read
        /// instead of falling back to Guid.Empty.
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// 报名Id
        /// </summary>
        public Guid? ApplyId { get; set; }
        /// <summary>
        /// 项目Id
        /// </summary>
        public Guid? ProjectID { get; set; }
        /// <summary>
        /// 考试计划ID
        /// </summary>
        public Guid? ProjID { get; set; }
        /// <summary>
        /// 账号
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string RealName { get; set; }
        /// <summary>
        /// 性别0：男 1：女
        /// </summary>
        public string Gender { get; set; }
        /// <summary>
        /// 身份证
        /// </summary>
        public string IDCard { get; set; }
        /// <summary>
        /// 设备Id
        /// </summary>
        public Guid? EquipId { get; set; }
        /// <summary>
        /// 报名表中的设备Id
        /// </summary>
        public Guid? ApplyEquipId { get; set; }
        /// <summary>
        /// 参考类型
        /// </summary>
        public string TakeType { get; set; }
        /// <summary>
        /// 考试日期
        /// </summary>
        public DateTime? TakeExamDate { get; set; }
        /// <summary>
        /// ReEquipId round-trips like the other Guid? properties: a DBNull cell reads as null, and
        /// null is written back as DBNull.
        /// </summary>
        public Guid? ReEquipId { get; set; }
        /// <summary>
        /// 补考日期
        /// </summary>
        public DateTime? ReExamDate { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 是否删除
        /// </summary>
        public int DeleteSign { get; set; }
        /// <summary>
        /// 创建者
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 更新用户
        /// </summary>
        public string UpdateUser { get; set; }
        /// <summary>
        /// 更新日期
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 理论考试成绩
        /// </summary>
        public decimal? ExamOne { get; set; }
        /// <summary>
        /// 技能考试成绩
        /// </summary>
        public decimal? ExamTwo { get; set; }
        /// <summary>
        /// 反事故考试成绩
        /// </summary>
        public decimal? ExamThree { get; set; }
        /// <summary>
        /// 证书编号
        /// </summary>
        public string CertificateNo { get; set; }
        /// <summary>
        /// 发证机关
        /// </summary>
        public string Authority { get; set; }
        /// <summary>
        /// 学分
        /// </summary>
        public decimal? Credit { get; set; }
        /// <summary>
        /// 有效期（年）
        /// </summary>
        public int? YearInfo { get; set; }
        /// <summary>
        /// 证书有效截止日期
        /// </summary>
        public DateTime? ValidDate { get; set; }
        /// <summary>
        /// 学分类型
        /// </summary>
        public string CreditType { get; set; }
        /// <summary>
        /// 领证日期
        /// </summary>
        public DateTime? CardGetDate { get; set; }
        /// <summary>
        /// 考试结果（成功,失败）
        /// </summary>
        public string ExamStatu { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string WorkNo { get; set; }
        /// <summary>
        /// A null AuditState is stored as DBNull in the int column that ListToTable declares.
        /// Reading through Field&lt;int?&gt; requires the source column to be exactly int, so a
        /// short column throws.
        /// </summary>
        public int? AuditState { get; set; }

        /// <summary>
        /// 将DataRowz装换成对应的Model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : GQCertificateThreeMajorUser, new()
        {
            // new T() gives the caller's own type, possibly a derived class; properties not
            // assigned below remain at their defaults.
            T model = new T();
            // Field resolves each column by name: a name absent from the row throws
            // ArgumentException, and a value of a different CLR type throws InvalidCastException
            // because no conversion is attempted.
            model.ID = row.Field<Guid>("ID");

            model.ProjectID = row.Field<Guid?>("ProjectID");
            model.ApplyId = row.Field<Guid?>("ApplyId");
            model.ProjID = row.Field<Guid?>("ProjID");
            model.Username = row.Field<string>("Username");
            model.RealName = row.Field<string>("RealName");
            model.Gender = row.Field<string>("Gender");
            model.IDCard = row.Field<string>("IDCard");
            model.EquipId = row.Field<Guid?>("EquipId");
            model.ApplyEquipId = row.Field<Guid?>("ApplyEquipId");
            model.TakeType = row.Field<string>("TakeType");
            model.TakeExamDate = row.Field<DateTime?>("TakeExamDate");
            model.ReEquipId = row.Field<Guid?>("ReEquipId");
            model.ReExamDate = row.Field<DateTime?>("ReExamDate");
            model.Remark = row.Field<string>("Remark");
            // DeleteSign and CreateTime are read as non-nullable, so a DBNull in either cell
            // aborts the read. A byte-typed DeleteSign column would fail the cast as well.
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            // The three score columns must be decimal in the source table. A query returning float
            // or double for them throws here instead of converting.
            model.ExamOne = row.Field<decimal?>("ExamOne");
            model.ExamTwo = row.Field<decimal?>("ExamTwo");
            model.ExamThree = row.Field<decimal?>("ExamThree");
            model.CertificateNo = row.Field<string>("CertificateNo");
            model.Authority = row.Field<string>("Authority");
            model.Credit = row.Field<decimal?>("Credit");
            model.CreditType = row.Field<string>("CreditType");
            model.YearInfo = row.Field<int?>("YearInfo");
            model.ValidDate = row.Field<DateTime?>("ValidDate");
            model.CardGetDate = row.Field<DateTime?>("CardGetDate");
            model.ExamStatu = row.Field<string>("ExamStatu");
            model.AuditState = row.Field<int?>("AuditState");
            // Every property not assigned above, including those declared after the Model region,
            // is still null on the returned object.
            return model;
        }
        /// <summary>
        /// 将DataTable装换成对应的List`1
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : GQCertificateThreeMajorUser, new()
        {
            // The list is sized up front from the row count. A table with no rows gives an empty
            // list, and output order matches row order one to one.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // If DataRowToModel throws on any row, the exception propagates and nothing built
                // so far is returned.
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }
        /// <summary>
        /// 将List`1装换成对应的DataTable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : GQCertificateThreeMajorUser
        {
            // Each call starts from an empty table, so passing an empty sequence returns all the
            // columns and no rows.
            DataTable dt = new DataTable();

            // Declaration order sets column ordinals, and ApplyId lands after ProjectID even
            // though SetField writes ProjID first. Writes are by name, so the order matters only
            // to readers that index columns by position.
            dt.Columns.Add("ID", typeof(Guid));
            // The Guid? property maps to a plain Guid column because DataColumn rejects
            // Nullable<T> types. AllowDBNull is true by default, which is what lets null values be
            // stored.
            dt.Columns.Add("ProjectID", typeof(Guid));
            dt.Columns.Add("ApplyId", typeof(Guid));
            dt.Columns.Add("ProjID", typeof(Guid));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("RealName", typeof(string));
            dt.Columns.Add("Gender", typeof(string));
            dt.Columns.Add("IDCard", typeof(string));
            dt.Columns.Add("EquipId", typeof(Guid));
            dt.Columns.Add("ApplyEquipId", typeof(Guid));
            dt.Columns.Add("TakeType", typeof(string));
            dt.Columns.Add("TakeExamDate", typeof(DateTime));
            dt.Columns.Add("ReEquipId", typeof(Guid));
            dt.Columns.Add("ReExamDate", typeof(DateTime));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("ExamOne", typeof(decimal));
            dt.Columns.Add("ExamTwo", typeof(decimal));
            dt.Columns.Add("ExamThree", typeof(decimal));
            dt.Columns.Add("CertificateNo", typeof(string));
            dt.Columns.Add("Authority", typeof(string));
            dt.Columns.Add("Credit", typeof(decimal));
            dt.Columns.Add("CreditType", typeof(string));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("ValidDate", typeof(DateTime));
            dt.Columns.Add("CardGetDate", typeof(DateTime));
            dt.Columns.Add("ExamStatu", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));
            // foreach over a null sequence throws NullReferenceException, and a null element fails
            // on its first member access.
            foreach (var item in list)
            {
                // The row takes this table's schema but is not part of Rows until the Add call
                // below, so partially filled rows never appear in the table.
                DataRow row = dt.NewRow();
                // A null argument to SetField is written as DBNull.Value, so null strings and
                // empty nullable fields come back as null through DataRowToModel.
                row.SetField<Guid>("ID", item.ID);
                row.SetField<Guid?>("ProjectID", item.ProjectID);
                row.SetField<Guid?>("ProjID", item.ProjID);
                row.SetField<Guid?>("ApplyId", item.ApplyId);
                row.SetField<string>("Username", item.Username);
                row.SetField<string>("RealName", item.RealName);
                row.SetField<string>("Gender", item.Gender);
                row.SetField<string>("IDCard", item.IDCard);
                row.SetField<Guid?>("EquipId", item.EquipId);
                row.SetField<Guid?>("ApplyEquipId", item.ApplyEquipId);
                row.SetField<string>("TakeType", item.TakeType);
                row.SetField<DateTime?>("TakeExamDate", item.TakeExamDate);
                row.SetField<Guid?>("ReEquipId", item.ReEquipId);
                row.SetField<DateTime?>("ReExamDate", item.ReExamDate);
                row.SetField<string>("Remark", item.Remark);
                row.SetField<int>("DeleteSign", item.DeleteSign);
                row.SetField<string>("Creator", item.Creator);
                row.SetField<DateTime>("CreateTime", item.CreateTime);
                row.SetField<string>("UpdateUser", item.UpdateUser);
                row.SetField<DateTime?>("UpdateTime", item.UpdateTime);
                row.SetField<decimal?>("ExamOne", item.ExamOne);
                row.SetField<decimal?>("ExamTwo", item.ExamTwo);
                row.SetField<decimal?>("ExamThree", item.ExamThree);
                row.SetField<string>("CertificateNo", item.CertificateNo);
                row.SetField<string>("Authority", item.Authority);
                row.SetField<decimal?>("Credit", item.Credit);
                row.SetField<string>("CreditType", item.CreditType);
                row.SetField<int?>("YearInfo", item.YearInfo);
                row.SetField<DateTime?>("ValidDate", item.ValidDate);
                row.SetField<DateTime?>("CardGetDate", item.CardGetDate);
                row.SetField<string>("ExamStatu", item.ExamStatu);
                row.SetField<int?>("AuditState", item.AuditState);
                // With no primary key or unique constraint declared, rows sharing an ID are all
                // accepted.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion Model

        /// <summary>
        /// CompanyName, JobRank, Job and Realname are left out of both DataRowToModel and
        /// ListToTable. They are null after reading a row unless some other code assigns them, and
        /// converting to a table drops them.
        /// </summary>
        public string CompanyName { get; set; }
        public string JobRank { get; set; }
        /// <summary>
        /// 职名
        /// </summary>
        public string Job { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Realname { get; set; }
    }
}
