/*
 * Holds one person's record for a skill-level certificate application and converts it to and from
 * ADO.NET rows; the record covers personal details, original and applied levels, study-hour and
 * card data, and audit state. DataRowToModel fills a new instance column by column from a DataRow.
 * DataTableToList applies DataRowToModel to every row of a table, in order. ListToTable goes the
 * other way, building a typed table with the same 35 columns and one row per item. Because the
 * column sets match, a table made by ListToTable can be read back by DataTableToList. CompanyName,
 * JobRank, Job, Realname and WorkNo take part in neither conversion.
 */
namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    /// <summary>
    /// 人员视图
    /// </summary>
    [Serializable]
    public class GQCertificateSkillLevelUser
    {
        /// <summary>
        /// The public parameterless constructor lets this class itself be used as T under the new()
        /// constraint of DataRowToModel and DataTableToList.
        /// </summary>
        public GQCertificateSkillLevelUser()
        { }
        #region Model

        /// <summary>
        /// 主键
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 工程ID
        /// </summary>
        public Guid? ProjectID { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string RealName { get; set; }
        /// <summary>
        /// 学历
        /// </summary>
        public string Degree { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public string Gender { get; set; }
        /// <summary>
        /// 身份证号码
        /// </summary>
        public string IDCard { get; set; }
            
        /// <summary>
        /// 工种名称
        /// </summary>
        public string EquipName { get; set; }
        /// <summary>
        /// 学习年限
        /// </summary>
        public int? Years { get; set; }
        /// <summary>
        /// 从事工种年限
        /// </summary>
        public int? EquipTime { get; set; }
        /// <summary>
        /// 原等级
        /// </summary>
        public string OriginalLlevel { get; set; }
            
        /// <summary>
        /// 原等级名称
        /// </summary>
        public string OrginaleLevelName { get; set; }
            
        /// <summary>
        /// 原等级发证日期
        /// </summary>
        public DateTime? OriginalLevelDate { get; set; }
        /// <summary>
        /// 原等级发证编号
        /// </summary>
        public string OriginalLevelNumber { get; set; }
        /// <summary>
        /// 申请等级
        /// </summary>
        public string ApplyLevel { get; set; }
            
        /// <summary>
        /// 申请等级名称
        /// </summary>
        public string ApplyLevelName { get; set; }
            
        /// <summary>
        /// 联系电话
        /// </summary>
        public string TelPhone { get; set; }
        /// <summary>
        /// 是否删除，默认为0
        /// </summary>
        public int DeleteSign { get; set; }
        /// <summary>
        /// 创建人账号
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 更新用户
        /// </summary>
        public string UpdateUser { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 申报记录ID
        /// </summary>
        public Guid? ApplyId { get; set; }
        /// <summary>
        /// 工程ID
        /// </summary>
        public Guid? ProjID { get; set; }
        /// <summary>
        /// 卡号证书编号
        /// </summary>
        public string CertificateNo { get; set; }
        /// <summary>
        /// 认证机构
        /// </summary>
        public string Authority { get; set; }
        /// <summary>
        /// 学时要求
        /// </summary>
        public decimal? Credit { get; set; }
        /// <summary>
        /// 学时年份
        /// </summary>
        public int? YearInfo { get; set; }
        /// <summary>
        /// 学时有效日期
        /// </summary>
        public DateTime? ValidDate { get; set; }
        /// <summary>
        /// 学时类型
        /// </summary>
        public string CreditType { get; set; }
        /// <summary>
        /// 卡领取期限
        /// </summary>
        public DateTime? CardGetDate { get; set; }
        /// <summary>
        /// 考试状态
        /// </summary>
        public string ExamStatu { get; set; }
        /// <summary>
        /// 班次
        /// </summary>
        public int? Shift { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string CompanyTel { get; set; }

        /// <summary>
        /// 工号
        /// </summary>
        public string WorkNo { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        public int? AuditState { get; set; }

        /// 工作单位
        public string CompanyName { get; set; }
        /// 职级
        public string JobRank { get; set; }
        /// 职位描述
        public string Job { get; set; }

        /// 真实姓名
        public string Realname { get; set; }
            #endregion Model

        #region 转换

        /// <summary>
        /// Copies each named column of the row into the property of the same name on a new T. A
        /// subclass gets only these base properties filled, and its own extra properties keep their
        /// defaults. Every column named here must exist in the row's table, or the lookup throws
        /// ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : GQCertificateSkillLevelUser, new()
        {
            T userModel = new T();
            // ID, DeleteSign and CreateTime are read as non-nullable types, so a DBNull in any of
            // them throws InvalidCastException instead of giving a default. The other value
            // columns are read as nullable types and turn DBNull into null.
            userModel.ID = row.Field<Guid>("ID");
            userModel.ProjectID = row.Field<Guid?>("ProjectID");
            userModel.Username = row.Field<string>("Username");
            userModel.RealName = row.Field<string>("RealName");
            userModel.Gender = row.Field<string>("Gender");
            userModel.IDCard = row.Field<string>("IDCard");
            userModel.Degree = row.Field<string>("Degree");
            userModel.EquipName = row.Field<string>("EquipName");
            // A DBNull Years becomes null, and a stored 4 becomes 4. Field casts rather than
            // converts, so the column must really hold an Int32; a long or string value throws.
            userModel.Years = row.Field<int?>("Years");
            userModel.EquipTime = row.Field<int?>("EquipTime");
            userModel.OriginalLlevel = row.Field<string>("OriginalLlevel");
            userModel.OrginaleLevelName = row.Field<string>("OrginaleLevelName");
            userModel.OriginalLevelDate = row.Field<DateTime?>("OriginalLevelDate");
            userModel.OriginalLevelNumber = row.Field<string>("OriginalLevelNumber");
            userModel.ApplyLevel = row.Field<string>("ApplyLevel");
            userModel.ApplyLevelName = row.Field<string>("ApplyLevelName");
            userModel.TelPhone = row.Field<string>("TelPhone");
            // DeleteSign is copied as it stands, and no row is skipped whatever its value.
            userModel.DeleteSign = row.Field<int>("DeleteSign");
            userModel.Creator = row.Field<string>("Creator");
            userModel.CreateTime = row.Field<DateTime>("CreateTime");
            userModel.UpdateUser = row.Field<string>("UpdateUser");
            userModel.UpdateTime = row.Field<DateTime?>("UpdateTime");
            userModel.ApplyId = row.Field<Guid?>("ApplyId");
            userModel.ProjID = row.Field<Guid?>("ProjID");
            userModel.CertificateNo = row.Field<string>("CertificateNo");
            userModel.Authority = row.Field<string>("Authority");
            // Credit is read as decimal?, so the source column must hold decimal values; a double
            // column would throw even for a value such as 12.5.
            userModel.Credit = row.Field<decimal?>("Credit");
            userModel.CreditType = row.Field<string>("CreditType");
            userModel.YearInfo = row.Field<int?>("YearInfo");
            userModel.ValidDate = row.Field<DateTime?>("ValidDate");
            userModel.CardGetDate = row.Field<DateTime?>("CardGetDate");
            userModel.ExamStatu = row.Field<string>("ExamStatu");
            userModel.Shift = row.Field<int?>("Shift");
            userModel.CompanyTel = row.Field<string>("CompanyTel");
            userModel.AuditState = row.Field<int?>("AuditState");
            return userModel;
        }

        /// <summary>
        /// Runs every row of dt through DataRowToModel in row index order. An empty table gives an
        /// empty list. The first row that fails a read stops the whole call with that exception,
        /// and no partial list is returned.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : GQCertificateSkillLevelUser, new()
        {
            // Capacity is set to the row count, so the list never has to grow while it is filled.
            List<T> modelList = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                modelList.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return modelList;
        }


        /// <summary>
        /// Builds a new, unnamed DataTable whose column names and order mirror what DataRowToModel
        /// reads, then adds one row per item in enumeration order. An empty sequence yields a table
        /// with all columns but no rows. Only the base-class properties are written, whatever
        /// subtype T is.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : GQCertificateSkillLevelUser
        {
            DataTable dt = new DataTable();
            // Columns for nullable properties are declared with the underlying type (Guid, int,
            // DateTime, decimal). A DataColumn accepts DBNull by default, and that is how null
            // values are stored.
            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("ProjectID", typeof(Guid));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("RealName", typeof(string));
            dt.Columns.Add("Gender", typeof(string));
            dt.Columns.Add("IDCard", typeof(string));
            dt.Columns.Add("Degree", typeof(string));
            dt.Columns.Add("EquipName", typeof(string));
            dt.Columns.Add("Years", typeof(int));
            dt.Columns.Add("EquipTime", typeof(int));
            dt.Columns.Add("OriginalLlevel", typeof(string));
            dt.Columns.Add("OrginaleLevelName", typeof(string));
            dt.Columns.Add("OriginalLevelDate", typeof(DateTime));
            dt.Columns.Add("OriginalLevelNumber", typeof(string));
            dt.Columns.Add("ApplyLevel", typeof(string));
            dt.Columns.Add("ApplyLevelName", typeof(string));
            dt.Columns.Add("TelPhone", typeof(string));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("ApplyId", typeof(Guid));
            dt.Columns.Add("ProjID", typeof(Guid));
            dt.Columns.Add("CertificateNo", typeof(string));
            dt.Columns.Add("Authority", typeof(string));
            dt.Columns.Add("Credit", typeof(decimal));
            dt.Columns.Add("CreditType", typeof(string));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("ValidDate", typeof(DateTime));
            dt.Columns.Add("CardGetDate", typeof(DateTime));
            dt.Columns.Add("ExamStatu", typeof(string));
            dt.Columns.Add("Shift", typeof(int));
            dt.Columns.Add("CompanyTel", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));

            foreach (var item in list)
            {
                DataRow dr = dt.NewRow();
                // SetField stores a null string or an empty Nullable as DBNull.Value. For example,
                // a null ProjectID becomes DBNull in the Guid column and reads back as null
                // through DataRowToModel.
                dr.SetField("ID", item.ID);
                dr.SetField("ProjectID", item.ProjectID);
                dr.SetField("Username", item.Username);
                dr.SetField("RealName", item.RealName);
                dr.SetField("Gender", item.Gender);
                dr.SetField("IDCard", item.IDCard);
                dr.SetField("Degree", item.Degree);
                dr.SetField("EquipName", item.EquipName);
                dr.SetField("Years", item.Years);
                dr.SetField("EquipTime", item.EquipTime);
                dr.SetField("OriginalLlevel", item.OriginalLlevel);
                dr.SetField("OrginaleLevelName", item.OrginaleLevelName);
                dr.SetField("OriginalLevelDate", item.OriginalLevelDate);
                dr.SetField("OriginalLevelNumber", item.OriginalLevelNumber);
                dr.SetField("ApplyLevel", item.ApplyLevel);
                dr.SetField("ApplyLevelName", item.ApplyLevelName);
                dr.SetField("TelPhone", item.TelPhone);
                // DeleteSign, CreateTime and ID are non-nullable, so they always get a value here.
                // An item that never set them writes 0, DateTime.MinValue and Guid.Empty.
                dr.SetField("DeleteSign", item.DeleteSign);
                dr.SetField("Creator", item.Creator);
                dr.SetField("CreateTime", item.CreateTime);
                dr.SetField("UpdateUser", item.UpdateUser);
                dr.SetField("UpdateTime", item.UpdateTime);
                dr.SetField("ApplyId", item.ApplyId);
                dr.SetField("ProjID", item.ProjID);
                dr.SetField("CertificateNo", item.CertificateNo);
                dr.SetField("Authority", item.Authority);
                dr.SetField("Credit", item.Credit);
                dr.SetField("CreditType", item.CreditType);
                dr.SetField("YearInfo", item.YearInfo);
                dr.SetField("ValidDate", item.ValidDate);
                dr.SetField("CardGetDate", item.CardGetDate);
                dr.SetField("ExamStatu", item.ExamStatu);
                dr.SetField("Shift", item.Shift);
                dr.SetField("CompanyTel", item.CompanyTel);
                dr.SetField("AuditState", item.AuditState);
                // NewRow only creates a detached row with the table's schema; it is part of the
                // returned table only after Rows.Add.
                dt.Rows.Add(dr);
            }
            // AcceptChanges is never called, so every returned row is still in the Added state.
            return dt;
        }

        #endregion
    }
}
