/*
 * Maps certificate records between ADO.NET rows and a typed model that extends CustomerFormBase.
 * DataRowToModel copies named columns from one DataRow into a new model, and DataTableToList
 * applies it to every row of a table in order. ListToTable goes the other way: it builds a fixed
 * column schema, then adds one row per model. The two directions share column names but not the
 * same column set, so a model sent through ListToTable and read back keeps only the columns both
 * sides handle.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    /// <summary>
    /// Serializable model for one certificate record; its generic converters accept subclasses
    /// through the T : GQCertificateInfo constraint.
    /// </summary>
    [Serializable]
    public class GQCertificateInfo : CustomerFormBase
    {
        /// <summary>
        /// Sources starts at 0, the same value an int would hold by default.
        /// </summary>
        public GQCertificateInfo()
        {
            Sources = 0;
        }

        #region Model

        /// <summary>
        /// ID is a non-nullable Guid, so any row read by DataRowToModel must hold a value in its ID
        /// column.
        /// </summary>
        public Guid ID { get; set; }
        public string UserName { get; set; }
        public string RealName { get; set; }
        public string CompanyID { get; set; }
        public string CompanyName { get; set; }
        public int Sources { get; set; }
        public string CertificateNo { get; set; }
        /// <summary>
        /// CertificeteName is spelled the same way in the column names used by both converters, so
        /// renaming it means changing those strings too.
        /// </summary>
        public string CertificeteName { get; set; }
        public string Authority { get; set; }
        public string ObtainType { get; set; }
        public string Level { get; set; }
        public int Category { get; set; }
        public double? Score { get; set; }
        public string CertificateID { get; set; }
        public DateTime? InitialDate { get; set; }
        public DateTime? DueDate { get; set; }
        public string Remark { get; set; }
        /// <summary>
        /// DeleteSign is a plain int, so DataRowToModel needs a value in this column; a DBNull
        /// there fails the read.
        /// </summary>
        public int DeleteSign { get; set; }
        public string Creator { get; set; }
        public DateTime CreateTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime? UpdateTime { get; set; }
        public Guid? ImpId { get; set; }
        public Guid? ProjectId { get; set; }
        public int? YearInfo { get; set; }
        public string OperationType { get; set; }
        public string Project { get; set; }
        public string CreditNature { get; set; }
        public string WorkType { get; set; }
        public string PositionRank { get; set; }
        public string Job { get; set; }
        public decimal? RequiredAchievements { get; set; }
        public decimal? ExpectedResults { get; set; }
        public decimal? HSEAchievements { get; set; }
        /// <summary>
        /// 身份证号码
        /// </summary> 
        public string RealIDCard { get; set; }
        /// <summary>
        /// 性别;
        /// </summary> 
        public string Sex { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary> 
        public string Telephone { get; set; }
        /// <summary>
        /// 地区
        /// </summary> 
        public string District { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary> 
        public string CName { get; set; }

        /// <summary>
        /// Device, RealIDCard, Sex, Telephone, District, CName, UserId and ResultExamScore are not
        /// read by DataRowToModel or written by ListToTable. After either conversion they hold
        /// their defaults, and they are lost when a model goes through a table.
        /// </summary>
        public string Device { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 资格证书考试成绩
        /// </summary>
        public decimal? ResultExamScore { get; set; }

        #endregion Model




        #region 数据转换

        /// <summary>
        /// Builds one model by reading each mapped column by name with DataRow.Field. A missing
        /// column throws. A DBNull in a non-nullable read (ID, Sources, Category, DeleteSign,
        /// CreateTime) throws InvalidCastException. Nullable and string reads turn DBNull into
        /// null. Base-class form fields such as ViewFormId, EditFormId and ExtendData are not read
        /// back.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : GQCertificateInfo, new()
        {
            T model = new T();
            // Guid, int and DateTime columns read here need real values; reading a nullable column
            // into them fails only when that row's value is DBNull.
            model.ID = row.Field<Guid>("ID");
            model.UserName = row.Field<string>("UserName");
            model.RealName = row.Field<string>("RealName");
            model.CompanyID = row.Field<string>("CompanyID");
            model.CompanyName = row.Field<string>("CompanyName");
            model.Sources = row.Field<int>("Sources");
            model.CertificateNo = row.Field<string>("CertificateNo");
            model.CertificeteName = row.Field<string>("CertificeteName");
            model.Authority = row.Field<string>("Authority");
            model.ObtainType = row.Field<string>("ObtainType");
            model.Level = row.Field<string>("Level");
            model.Category = row.Field<int>("Category");
            model.Score = row.Field<double?>("Score");
            model.CertificateID = row.Field<string>("CertificateID");
            // InitialDate and DueDate are nullable, so a row with DBNull dates gives a model whose
            // dates are null instead of DateTime.MinValue.
            model.InitialDate = row.Field<DateTime?>("InitialDate");
            model.DueDate = row.Field<DateTime?>("DueDate");
            model.Remark = row.Field<string>("Remark");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.ImpId = row.Field<Guid?>("ImpId");
            model.ProjectId = row.Field<Guid?>("ProjectId");
            model.YearInfo = row.Field<int?>("YearInfo");
            model.OperationType = row.Field<string>("OperationType");
            model.Project = row.Field<string>("Project");
            model.CreditNature = row.Field<string>("CreditNature");
            model.WorkType = row.Field<string>("WorkType");
            model.PositionRank = row.Field<string>("PositionRank");
            model.Job = row.Field<string>("Job");
            // These three reads expect decimal values, matching the decimal columns that
            // ListToTable creates.
            model.RequiredAchievements = row.Field<decimal?>("RequiredAchievements");
            model.ExpectedResults = row.Field<decimal?>("ExpectedResults");
            model.HSEAchievements = row.Field<decimal?>("HSEAchievements");



            return model;
        }

        /// <summary>
        /// DataTable 转换为List 列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : GQCertificateInfo, new()
        {
            // The list is sized to the row count up front. An empty table gives an empty list, and
            // the order of rows is kept in the list.
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each row goes through DataRowToModel, so an exception on any row stops the whole
                // conversion with no partial list returned.
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }

        /// <summary>
        /// 把列表转换为DataTable 结构的表格
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : GQCertificateInfo
        {
            // Builds the schema before any rows are added. Columns are set by name below, so their
            // order here only affects the column order of the returned table.
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("UserName", typeof(string));
            dt.Columns.Add("RealName", typeof(string));
            dt.Columns.Add("CompanyID", typeof(string));
            dt.Columns.Add("CompanyName", typeof(string));
            dt.Columns.Add("Sources", typeof(int));
            dt.Columns.Add("CertificateNo", typeof(string));
            dt.Columns.Add("CertificeteName", typeof(string));
            dt.Columns.Add("Authority", typeof(string));
            dt.Columns.Add("ObtainType", typeof(string));
            dt.Columns.Add("Level", typeof(string));
            dt.Columns.Add("Category", typeof(int));
            // Score is double? on the model and this column is double, so a table built here
            // reads back with DataRowToModel through Field<double?>; the two types must be
            // changed together.
            dt.Columns.Add("Score", typeof(double));
            dt.Columns.Add("CertificateID", typeof(string));
            dt.Columns.Add("InitialDate", typeof(DateTime));
            dt.Columns.Add("DueDate", typeof(DateTime));
            // ViewFormId, EditFormId and ExtendData come from the CustomerFormBase base class.
            // They are written here but not read by DataRowToModel.
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("ImpId", typeof(Guid));
            dt.Columns.Add("ProjectId", typeof(Guid));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("OperationType", typeof(string));
            dt.Columns.Add("Project", typeof(string));
            dt.Columns.Add("CreditNature", typeof(string));
            dt.Columns.Add("WorkType", typeof(string));
            dt.Columns.Add("PositionRank", typeof(string));
            dt.Columns.Add("Job", typeof(string));
            dt.Columns.Add("RequiredAchievements", typeof(decimal));
            dt.Columns.Add("ExpectedResults", typeof(decimal));
            dt.Columns.Add("HSEAchievements", typeof(decimal));

            // One row per model in enumeration order; an empty sequence yields a table with the
            // full schema and zero rows.
            foreach (T model in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("ID", model.ID);
                row.SetField("UserName", model.UserName);
                row.SetField("RealName", model.RealName);
                row.SetField("CompanyID", model.CompanyID);
                row.SetField("CompanyName", model.CompanyName);
                row.SetField("Sources", model.Sources);
                row.SetField("CertificateNo", model.CertificateNo);
                row.SetField("CertificeteName", model.CertificeteName);
                row.SetField("Authority", model.Authority);
                row.SetField("ObtainType", model.ObtainType);
                row.SetField("Level", model.Level);
                row.SetField("Category", model.Category);
                // Score is stored as a double without conversion.
                row.SetField("Score", model.Score);
                row.SetField("CertificateID", model.CertificateID);
                // SetField stores DBNull for a null nullable value. For example, a model with
                // DueDate null gives a DBNull cell, which DataRowToModel reads back as null.
                row.SetField("InitialDate", model.InitialDate);
                row.SetField("DueDate", model.DueDate);
                row.SetField("ViewFormId", model.ViewFormId);
                row.SetField("EditFormId", model.EditFormId);
                row.SetField("ExtendData", model.ExtendData);
                row.SetField("Remark", model.Remark);
                row.SetField("DeleteSign", model.DeleteSign);
                row.SetField("Creator", model.Creator);
                row.SetField("CreateTime", model.CreateTime);
                row.SetField("UpdateUser", model.UpdateUser);
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("ImpId", model.ImpId);
                row.SetField("ProjectId", model.ProjectId);
                row.SetField("YearInfo", model.YearInfo);
                row.SetField("OperationType", model.OperationType);
                row.SetField("Project", model.Project);
                row.SetField("CreditNature", model.CreditNature);
                row.SetField("WorkType", model.WorkType);
                row.SetField("PositionRank", model.PositionRank);
                row.SetField("Job", model.Job);
                row.SetField("RequiredAchievements", model.RequiredAchievements);
                row.SetField("ExpectedResults", model.ExpectedResults);
                row.SetField("HSEAchievements", model.HSEAchievements);
                // NewRow only creates a row with this table's schema; the row becomes part of the
                // table only when Rows.Add runs.
                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion
    }

    /// <summary>
    /// Holds a single CategoryName string, separate from the integer Category on GQCertificateInfo.
    /// </summary>
    public class Info
    {
        public string CategoryName { get; set; }
    }
}
