/*
 * Holds one person's record for a special certificate application and converts it to and from
 * ADO.NET rows; the record covers identity, job and card details, study-hour data and audit state.
 * DataRowToModel fills a new instance column by column from a DataRow. DataTableToList applies
 * DataRowToModel to each row of a table, in order. ListToTable builds a typed table with one row
 * per item. The property Realname is exchanged under the column name RealName in both directions.
 */
namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    [Serializable]
    public class GQCertificateSpecialUser
    {
        /// <summary>
        /// Public parameterless constructor, so this class itself can serve as T under the new()
        /// constraint of DataRowToModel and DataTableToList.
        /// </summary>
        public GQCertificateSpecialUser() { }
        #region Model

        /// <summary>
        /// 主键
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 报考表ID
        /// </summary>
        public Guid? ApplyId { get; set; }

        /// <summary>
        /// 计划ID
        /// </summary>
        public Guid? ProjectID { get; set; }

        /// <summary>
        /// 学员ID
        /// </summary>
        public Guid? StuID { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Realname { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        /// 学历
        /// </summary>
        public string Degree { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string IDCard { get; set; }

        /// <summary>
        /// 工种名称
        /// </summary>
        public string EquipName { get; set; }

        /// <summary>
        /// 人员类型  #常量EmployeeType
        /// </summary>
        public string PeopleType { get; set; }
            

        /// <summary>
        /// 证书类型 #Enum证书类型CardType
        /// </summary>
        public string CardType { get; set; }
            

        /// <summary>
        /// 是否删除 0：正常 1：删除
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
        /// 工程ID
        /// </summary>
        public Guid? ProjID { get; set; }

        /// <summary>
        /// 卡号证书编号
        /// </summary>
        public string CertificateNo { get; set; }

        /// <summary>
        /// 毕业学校或培训机构   毕业学历必填
        /// </summary>
        public string Authority { get; set; }

        /// <summary>
        /// 学时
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
        /// 证书期限
        /// </summary>
        public DateTime? CardGetDate { get; set; }
            

        /// <summary>
        /// 考试状态
        /// </summary>
        public string ExamStatu { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 职位描述，可加修饰词,站长-综合站/调度-工长/调度-助理
        /// </summary>
        public string Job { get; set; }
        /// <summary>
        /// 职级，标准化的上级职级表达式，如站长对应处长，初级对应正科，中级对应副处，高级对应正处
        /// </summary>
        public string JobRank { get; set; }
            
        /// <summary>
        /// 工号
        /// </summary>
        public string WorkNo { get; set; }
            
        /// <summary>
        /// 审核状态
        /// </summary>
        public int? AuditState { get; set; }
            
        #endregion Model

        #region
        /// <summary>
        /// Reads the columns named below from the row into a new T; a subclass gets only these base
        /// properties filled. CompanyName and WorkNo are not read and stay null. A column name
        /// missing from the row's table makes the lookup throw ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : GQCertificateSpecialUser, new()
        {
            T userModel = new T();

            // ID, DeleteSign and CreateTime are non-nullable reads, so a DBNull in any of them
            // throws InvalidCastException. The nullable Guid, int, DateTime and decimal reads turn
            // DBNull into null.
            userModel.ID = row.Field<Guid>("ID");
            userModel.ApplyId = row.Field<Guid?>("ApplyId");
            userModel.ProjectID = row.Field<Guid?>("ProjectID");
            userModel.StuID = row.Field<Guid?>("StuID");
            userModel.Username = row.Field<string>("Username");
            // The column is RealName while the property is Realname. ListToTable writes the same
            // column name, and DataTable column lookup also matches names that differ only in
            // case.
            userModel.Realname = row.Field<string>("RealName");
            userModel.Gender = row.Field<string>("Gender");
            userModel.IDCard = row.Field<string>("IDCard");
            userModel.Degree = row.Field<string>("Degree");
            userModel.EquipName = row.Field<string>("EquipName");
            // PeopleType and CardType are copied as raw strings, and no check against any set of
            // allowed values is made here.
            userModel.PeopleType = row.Field<string>("PeopleType");
            userModel.CardType = row.Field<string>("CardType");
            userModel.DeleteSign = row.Field<int>("DeleteSign");
            userModel.Creator = row.Field<string>("Creator");
            userModel.CreateTime = row.Field<DateTime>("CreateTime");
            userModel.UpdateUser = row.Field<string>("UpdateUser");
            userModel.UpdateTime = row.Field<DateTime?>("UpdateTime");
            userModel.ProjID = row.Field<Guid?>("ProjID");
            userModel.CertificateNo = row.Field<string>("CertificateNo");
            userModel.Authority = row.Field<string>("Authority");
            // Field casts rather than converts, so Credit must be stored as decimal; a value of 32
            // in an int column would throw.
            userModel.Credit = row.Field<decimal?>("Credit");
            userModel.CreditType = row.Field<string>("CreditType");
            userModel.YearInfo = row.Field<int?>("YearInfo");
            userModel.ValidDate = row.Field<DateTime?>("ValidDate");
            userModel.CardGetDate = row.Field<DateTime?>("CardGetDate");
            userModel.ExamStatu = row.Field<string>("ExamStatu");
            userModel.Job = row.Field<string>("Job");
            userModel.JobRank = row.Field<string>("JobRank");
            // AuditState is looked up by name like every other column, so the source table must
            // contain an AuditState column for this read to succeed.
            userModel.AuditState = row.Field<int?>("AuditState");
            return userModel;
        }

        /// <summary>
        /// Maps each row in index order through DataRowToModel. An empty table returns an empty
        /// list. A failing row aborts the call, and no partial list is returned.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : GQCertificateSpecialUser, new()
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
        /// Creates a new, unnamed DataTable with 28 typed columns and appends one row per item of
        /// list, in enumeration order. An empty list gives a table with columns but no rows. A null
        /// list throws once the foreach begins.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : GQCertificateSpecialUser
        {
            DataTable dt = new DataTable();
            // Value-type columns use the non-nullable type. Null values from nullable properties
            // are stored as DBNull, which these columns accept by default.
            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("ApplyId", typeof(Guid));
            dt.Columns.Add("ProjectID", typeof(Guid));
            dt.Columns.Add("StuID", typeof(Guid));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("RealName", typeof(string));
            dt.Columns.Add("Gender", typeof(string));
            dt.Columns.Add("IDCard", typeof(string));
            dt.Columns.Add("Degree", typeof(string));
            dt.Columns.Add("EquipName", typeof(string));
            dt.Columns.Add("PeopleType", typeof(string));
            dt.Columns.Add("CardType", typeof(string));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("ProjID", typeof(Guid));
            dt.Columns.Add("CertificateNo", typeof(string));
            dt.Columns.Add("Authority", typeof(string));
            dt.Columns.Add("Credit", typeof(decimal));
            dt.Columns.Add("CreditType", typeof(string));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("ValidDate", typeof(DateTime));
            dt.Columns.Add("CardGetDate", typeof(DateTime));
            dt.Columns.Add("ExamStatu", typeof(string));
            dt.Columns.Add("Job", typeof(string));
            dt.Columns.Add("JobRank", typeof(string));

            foreach (var item in list)
            {
                DataRow dr = dt.NewRow();

                // SetField writes DBNull.Value for a null string or an empty Nullable. For
                // example, a null StuID becomes DBNull, and a later Field<Guid?> read returns
                // null. DeleteSign and CreateTime always carry a value, 0 and DateTime.MinValue if
                // never set.
                dr.SetField("ID", item.ID);
                dr.SetField("ApplyId", item.ApplyId);
                dr.SetField("ProjectID", item.ProjectID);
                dr.SetField("StuID", item.StuID);
                dr.SetField("Username", item.Username);
                // Realname is written under the RealName column, matching the name DataRowToModel
                // reads.
                dr.SetField("RealName", item.Realname);
                dr.SetField("Gender", item.Gender);
                dr.SetField("IDCard", item.IDCard);
                dr.SetField("Degree", item.Degree);
                dr.SetField("EquipName", item.EquipName);
                dr.SetField("PeopleType", item.PeopleType);
                dr.SetField("CardType", item.CardType);
                dr.SetField("DeleteSign", item.DeleteSign);
                dr.SetField("Creator", item.Creator);
                dr.SetField("CreateTime", item.CreateTime);
                dr.SetField("UpdateUser", item.UpdateUser);
                dr.SetField("UpdateTime", item.UpdateTime);
                dr.SetField("ProjID", item.ProjID);
                dr.SetField("CertificateNo", item.CertificateNo);
                dr.SetField("Authority", item.Authority);
                dr.SetField("Credit", item.Credit);
                dr.SetField("CreditType", item.CreditType);
                dr.SetField("YearInfo", item.YearInfo);
                dr.SetField("ValidDate", item.ValidDate);
                dr.SetField("CardGetDate", item.CardGetDate);
                dr.SetField("ExamStatu", item.ExamStatu);
                dr.SetField("Job", item.Job);
                dr.SetField("JobRank", item.JobRank);
                // The row joins the table only when added here, and it stays in the Added state
                // because AcceptChanges is never called.
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion
    }
}
