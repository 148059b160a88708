/*
 * Defines the serializable row models for an implementation plan: the plan itself, its periods,
 * students, exam scores and period-to-study-class links. Each class converts between ADO.NET rows
 * and objects with the same three static methods. DataRowToModel reads one DataRow by column name,
 * and DataTableToList calls it for each row in order. ListToTable builds a new DataTable whose
 * column names and types match what DataRowToModel reads, so its output can be read back into
 * objects with the same property values. The classes share no state and are tied together only by
 * the Guid keys they repeat, such as ImpId and PeriodId.
 */
using TortaVia.NetTrmp.Audit.Model;
using System;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Implement
{
    /// <summary>
    /// 实施计划
    /// </summary>
    [Serializable]
    public class Info : IAuditBase
    {
        #region 构造函数
        public Info()
        {
        }
        #endregion

        #region 属性
        /// <summary>
        /// Key of the plan; Period, Student and ExamScore carry it as ImpId and ReceiveClassData as
        /// ImpID, so all of them can be matched back to one Info.
        /// </summary>
        public Guid ImpId { get; set; }

        public Guid PMID { get; set; }

        public string AccountNumber { get; set; }

        public Guid SatifyTableId { get; set; }

        public int AssessSwitch { get; set; }

        public int AuditState { get; set; }

        public int DeleteSign { get; set; }

        public string Creator { get; set; }

        public DateTime CreateTime { get; set; }

        public string UpdateUser { get; set; }

        /// <summary>
        /// Nullable so that a DBNull UpdateTime cell reads as null in DataRowToModel, and a null
        /// here is written back as DBNull by ListToTable.
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        public decimal Cost { get; set; }

        public decimal CountClassHour { get; set; }
        /// <summary>
        /// 查看组件
        /// </summary>
        public string View { get => $"/trainplan/implement/result/element/addIndex"; }
        /// <summary>
        /// 查看传参
        /// </summary>
        public Object VueViewData { get => new { ImpId, component = "audit" }; }
        /// <summary>
        /// 审核页面地址
        ///新增页面:/path
        ///相对页面:./path
        ///python页面:py:/path
        /// </summary>
        public string WarningUrl { get => $""; }

        #endregion

        #region 静态方法
        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : Info, new()
        {
            // T lets a caller get a subclass of Info filled from the same columns, and the new()
            // constraint is what allows the instance to be created here before any field is read.
            T t = new T();
            // Field<T> finds each column by name, so the row must contain every column read below
            // or the lookup throws. For the non-nullable Guid, int, DateTime and decimal
            // properties, a DBNull cell throws InvalidCastException. The cell's stored type must
            // also match exactly: an int-typed Cost column fails the decimal unbox.
            t.ImpId = row.Field<Guid>("ImpId");
            t.PMID = row.Field<Guid>("PMID");
            // String columns come back as null when the cell is DBNull, so AccountNumber, Creator
            // and UpdateUser may be null after reading and need null checks downstream.
            t.AccountNumber = row.Field<string>("AccountNumber");
            t.SatifyTableId = row.Field<Guid>("SatifyTableId");
            t.AssessSwitch = row.Field<int>("AssessSwitch");
            t.AuditState = row.Field<int>("AuditState");
            t.DeleteSign = row.Field<int>("DeleteSign");
            t.Creator = row.Field<string>("Creator");
            t.CreateTime = row.Field<DateTime>("CreateTime");
            t.UpdateUser = row.Field<string>("UpdateUser");
            // Of the value-type columns, only UpdateTime tolerates DBNull here; it becomes a null
            // DateTime? instead of throwing.
            t.UpdateTime = row.Field<DateTime?>("UpdateTime");
            t.Cost = row.Field<decimal>("Cost");
            t.CountClassHour = row.Field<decimal>("CountClassHour");
            return t;
        }

        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(DataTable dt) where T : Info, new()
        {
            // Capacity is preset to the row count, so the list never regrows. An empty table gives
            // an empty list, and a null table throws at dt.Rows before any conversion.
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>(dt.Rows.Count);
            // Rows are converted in table order, so list[i] comes from dt.Rows[i]. The first row
            // that fails conversion aborts the whole call, and no partial list is returned.
            for (int i = 0; i < dt.Rows.Count; ++i)
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            return list;
        }

        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : Info
        {
            // The schema mirrors the names and types DataRowToModel reads, which is what lets this
            // table be passed straight back to DataTableToList.
            DataTable dt = new DataTable();
            dt.Columns.Add("ImpId", typeof(Guid));
            dt.Columns.Add("PMID", typeof(Guid));
            dt.Columns.Add("AccountNumber", typeof(string));
            dt.Columns.Add("SatifyTableId", typeof(Guid));
            dt.Columns.Add("AssessSwitch", typeof(int));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            // Declared as plain DateTime, yet null still fits: DataTable columns accept DBNull by
            // default, and SetField stores a null value as DBNull.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("Cost", typeof(decimal));
            dt.Columns.Add("CountClassHour", typeof(decimal));

            // An empty sequence yields a table with the full schema and no rows. A null sequence
            // throws here, and a null element throws when its first property is read.
            foreach (var t in list)
            {
                // NewRow only shapes a detached row from the table's schema; the row joins the
                // table at Rows.Add, after all its fields are set.
                var dr = dt.NewRow();
                dr.SetField<Guid>("ImpId", t.ImpId);
                dr.SetField<Guid>("PMID", t.PMID);
                dr.SetField<string>("AccountNumber", t.AccountNumber);
                dr.SetField<Guid>("SatifyTableId", t.SatifyTableId);
                dr.SetField<int>("AssessSwitch", t.AssessSwitch);
                dr.SetField<int>("AuditState", t.AuditState);
                dr.SetField<int>("DeleteSign", t.DeleteSign);
                dr.SetField<string>("Creator", t.Creator);
                dr.SetField<DateTime>("CreateTime", t.CreateTime);
                dr.SetField<string>("UpdateUser", t.UpdateUser);
                dr.SetField<DateTime?>("UpdateTime", t.UpdateTime);
                dr.SetField<decimal>("Cost", t.Cost);
                dr.SetField<decimal>("CountClassHour", t.CountClassHour);
                // Rows.Add puts each row in the Added state, so any consumer that looks at
                // RowState sees these rows as new rather than as loaded.
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion
    }

    /// <summary>
    /// 实施计划期次表
    /// </summary>
    [Serializable]
    public class Period
    {
        #region 构造函数
        public Period()
        {
            // An object built directly starts with StudyClassIsAssess at 0; one built by
            // DataRowToModel takes the row's value instead.
            StudyClassIsAssess = 0;
        }
        #endregion

        #region 属性
        public Guid PeriodId { get; set; }

        public Guid ImpId { get; set; }

        public int PeriodNum { get; set; }

        /// <summary>
        /// StudyClassID and StudyClassPeriod are nullable, so a period may carry no study-class
        /// link. A DBNull cell reads as null, and null is written back as DBNull.
        /// </summary>
        public Guid? StudyClassID { get; set; }

        public int? StudyClassPeriod { get; set; }

        public int StudyClassIsAssess { get; set; }

        public Guid SatifyTableId { get; set; }

        public int AssessSwitch { get; set; }

        public int AuditState { get; set; }

        public int DeleteSign { get; set; }

        public string Creator { get; set; }

        public DateTime CreateTime { get; set; }

        public string UpdateUser { get; set; }

        public DateTime? UpdateTime { get; set; }

        public decimal CountClassHour { get; set; }

        public decimal Cost { get; set; }
        #endregion

        #region 静态方法
        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : Period, new()
        {
            T t = new T();
            t.PeriodId = row.Field<Guid>("PeriodId");
            t.ImpId = row.Field<Guid>("ImpId");
            t.PeriodNum = row.Field<int>("PeriodNum");
            t.StudyClassID = row.Field<Guid?>("StudyClassID");
            t.StudyClassPeriod = row.Field<int?>("StudyClassPeriod");
            // Unlike the two study-class fields above it, StudyClassIsAssess is a plain int, so a
            // DBNull cell here throws InvalidCastException even though the neighbouring columns
            // accept DBNull.
            t.StudyClassIsAssess = row.Field<int>("StudyClassIsAssess");
            t.SatifyTableId = row.Field<Guid>("SatifyTableId");
            t.AssessSwitch = row.Field<int>("AssessSwitch");
            t.AuditState = row.Field<int>("AuditState");
            t.DeleteSign = row.Field<int>("DeleteSign");
            t.Creator = row.Field<string>("Creator");
            t.CreateTime = row.Field<DateTime>("CreateTime");
            t.UpdateUser = row.Field<string>("UpdateUser");
            t.UpdateTime = row.Field<DateTime?>("UpdateTime");
            t.CountClassHour = row.Field<decimal>("CountClassHour");
            t.Cost = row.Field<decimal>("Cost");
            return t;
        }

        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(DataTable dt) where T : Period, new()
        {
            // Same per-row loop as the other classes: order is preserved, an empty table gives an
            // empty list, and the first failing row aborts the call.
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; ++i)
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            return list;
        }
        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : Period
        {
            // Columns follow this class's property order, with CountClassHour ahead of Cost, the
            // reverse of Info's table. DataRowToModel reads by name, so the order only matters to
            // code that reads columns by position.
            DataTable dt = new DataTable();
            dt.Columns.Add("PeriodId", typeof(Guid));
            dt.Columns.Add("ImpId", typeof(Guid));
            dt.Columns.Add("PeriodNum", typeof(int));
            // Typed Guid and int although the properties are nullable; SetField below stores their
            // nulls as DBNull, which these columns accept by default.
            dt.Columns.Add("StudyClassID", typeof(Guid));
            dt.Columns.Add("StudyClassPeriod", typeof(int));
            dt.Columns.Add("StudyClassIsAssess", typeof(int));
            dt.Columns.Add("SatifyTableId", typeof(Guid));
            dt.Columns.Add("AssessSwitch", typeof(int));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("CountClassHour", typeof(decimal));
            dt.Columns.Add("Cost", typeof(decimal));
            foreach (var t in list)
            {
                var dr = dt.NewRow();
                dr.SetField<Guid>("PeriodId", t.PeriodId);
                dr.SetField<Guid>("ImpId", t.ImpId);
                dr.SetField<int>("PeriodNum", t.PeriodNum);
                dr.SetField<Guid?>("StudyClassID", t.StudyClassID);
                dr.SetField<int?>("StudyClassPeriod", t.StudyClassPeriod);
                dr.SetField<int>("StudyClassIsAssess", t.StudyClassIsAssess);
                dr.SetField<Guid>("SatifyTableId", t.SatifyTableId);
                dr.SetField<int>("AssessSwitch", t.AssessSwitch);
                dr.SetField<int>("AuditState", t.AuditState);
                dr.SetField<int>("DeleteSign", t.DeleteSign);
                dr.SetField<string>("Creator", t.Creator);
                dr.SetField<DateTime>("CreateTime", t.CreateTime);
                dr.SetField<string>("UpdateUser", t.UpdateUser);
                dr.SetField<DateTime?>("UpdateTime", t.UpdateTime);
                dr.SetField<decimal>("CountClassHour", t.CountClassHour);
                dr.SetField<decimal>("Cost", t.Cost);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion
    }

    /// <summary>
    /// 实施计划学员表
    /// </summary>
    [Serializable]
    public class Student
    {
        #region 构造函数
        public Student()
        {
        }
        #endregion

        #region 属性
        /// <summary>
        /// ExamScore.StudentId points back at this key, while ImpId and PeriodId tie the student to
        /// a plan and to one of its periods.
        /// </summary>
        public Guid StudentId { get; set; }

        public Guid ImpId { get; set; }

        public Guid PeriodId { get; set; }

        public string Username { get; set; }

        public string CompanyId { get; set; }

        public string Job { get; set; }

        /// <summary>
        /// Result is a plain int, not ResultEnum, and nothing here checks that it lies in the
        /// enum's range. Reading it as the enum is a cast: (ResultEnum)5 gives 良好, while
        /// (ResultEnum)9 gives an unnamed value.
        /// </summary>
        public int Result { get; set; }

        public decimal CountClassHour { get; set; }

        public int IsAssess { get; set; }

        public string Remark { get; set; }

        public int DeleteSign { get; set; }

        public string Creator { get; set; }

        public DateTime CreateTime { get; set; }

        public string UpdateUser { get; set; }

        public DateTime? UpdateTime { get; set; }

        #endregion

        #region 枚举

        #region 资格认定
        /// <summary>
        /// Every member has an explicit number from 0 to 6. The integers stored in Result depend on
        /// these numbers, not on member order, so renumbering would change the meaning of existing
        /// rows.
        /// </summary>
        public enum ResultEnum
        { 
            合格=0,
            不合格=1,
            不及格=2,
            及格=3,
            一般=4,
            良好=5,
            优秀=6
        }
        #endregion

        #endregion

        #region 静态方法
        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : Student, new()
        {
            T t = new T();
            // The same strict reading applies here. The three Guid keys, Result, CountClassHour,
            // IsAssess, DeleteSign and CreateTime must be present and non-DBNull. Username,
            // CompanyId, Job, Remark, Creator and UpdateUser may come back null.
            t.StudentId = row.Field<Guid>("StudentId");
            t.ImpId = row.Field<Guid>("ImpId");
            t.PeriodId = row.Field<Guid>("PeriodId");
            t.Username = row.Field<string>("Username");
            t.CompanyId = row.Field<string>("CompanyId");
            t.Job = row.Field<string>("Job");
            t.Result = row.Field<int>("Result");
            t.CountClassHour = row.Field<decimal>("CountClassHour");
            t.IsAssess = row.Field<int>("IsAssess");
            t.Remark = row.Field<string>("Remark");
            t.DeleteSign = row.Field<int>("DeleteSign");
            t.Creator = row.Field<string>("Creator");
            t.CreateTime = row.Field<DateTime>("CreateTime");
            t.UpdateUser = row.Field<string>("UpdateUser");
            t.UpdateTime = row.Field<DateTime?>("UpdateTime");
            return t;
        }

        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(DataTable dt) where T : Student, new()
        {
            // Converts row by row in table order; an empty table gives an empty list, and a
            // failing row aborts the call.
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; ++i)
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            return list;
        }

        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : Student
        {
            // The fifteen columns match DataRowToModel's names and types one for one, so the
            // result can be converted back without loss.
            DataTable dt = new DataTable();
            dt.Columns.Add("StudentId", typeof(Guid));
            dt.Columns.Add("ImpId", typeof(Guid));
            dt.Columns.Add("PeriodId", typeof(Guid));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("CompanyId", typeof(string));
            dt.Columns.Add("Job", typeof(string));
            dt.Columns.Add("Result", typeof(int));
            dt.Columns.Add("CountClassHour", typeof(decimal));
            dt.Columns.Add("IsAssess", typeof(int));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            // UpdateTime is the only value-type column that can end up DBNull; the string columns
            // get DBNull whenever their property is null.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            foreach (var t in list)
            {
                var dr = dt.NewRow();
                dr.SetField<Guid>("StudentId", t.StudentId);
                dr.SetField<Guid>("ImpId", t.ImpId);
                dr.SetField<Guid>("PeriodId", t.PeriodId);
                dr.SetField<string>("Username", t.Username);
                dr.SetField<string>("CompanyId", t.CompanyId);
                dr.SetField<string>("Job", t.Job);
                dr.SetField<int>("Result", t.Result);
                dr.SetField<decimal>("CountClassHour", t.CountClassHour);
                dr.SetField<int>("IsAssess", t.IsAssess);
                dr.SetField<string>("Remark", t.Remark);
                dr.SetField<int>("DeleteSign", t.DeleteSign);
                dr.SetField<string>("Creator", t.Creator);
                dr.SetField<DateTime>("CreateTime", t.CreateTime);
                dr.SetField<string>("UpdateUser", t.UpdateUser);
                dr.SetField<DateTime?>("UpdateTime", t.UpdateTime);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion
    }

    /// <summary>
    /// Records one grade against an exam, keyed by ExamScoreID and linked by ImpId, PeriodId,
    /// StudentId and ExamId, with the same three converters as the other classes.
    /// </summary>
    [Serializable]
    public class ExamScore
    {
        #region Constructor
        public ExamScore()
        { }
        #endregion

        #region Model

        public Guid ExamScoreID { get; set; }

        public Guid ImpId { get; set; }

        public Guid PeriodId { get; set; }

        public Guid StudentId { get; set; }

        public Guid ExamId { get; set; }

        /// <summary>
        /// Grade is decimal, so the source column must store decimal values; a float or int column
        /// throws InvalidCastException on read.
        /// </summary>
        public decimal Grade { get; set; }

        public int DeleteSign { get; set; }

        public string Creator { get; set; }

        public DateTime CreateTime { get; set; }

        public string UpdateUser { get; set; }

        public DateTime? UpdateTime { get; set; }
        #endregion

        /// <summary>
        /// Every Guid, Grade, DeleteSign and CreateTime must be present and non-DBNull; only
        /// UpdateTime and the strings may be DBNull, and they read as null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : ExamScore, new()
        {
            T t = new T();
            t.ExamScoreID = row.Field<Guid>("ExamScoreID");
            t.ImpId = row.Field<Guid>("ImpId");
            t.PeriodId = row.Field<Guid>("PeriodId");
            t.StudentId = row.Field<Guid>("StudentId");
            t.ExamId = row.Field<Guid>("ExamId");
            t.Grade = row.Field<decimal>("Grade");
            t.DeleteSign = row.Field<int>("DeleteSign");
            t.Creator = row.Field<string>("Creator");
            t.CreateTime = row.Field<DateTime>("CreateTime");
            t.UpdateUser = row.Field<string>("UpdateUser");
            t.UpdateTime = row.Field<DateTime?>("UpdateTime");
            return t;
        }

        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(DataTable dt) where T : ExamScore, new()
        {
            // Same ordered row-by-row conversion; a null table throws, and an empty one gives an
            // empty list.
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; ++i)
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            return list;
        }

        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : ExamScore
        {
            // Eleven columns, matching DataRowToModel name for name and type for type, so this
            // table round-trips through DataTableToList.
            DataTable dt = new DataTable();
            dt.Columns.Add("ExamScoreID", typeof(Guid));
            dt.Columns.Add("ImpId", typeof(Guid));
            dt.Columns.Add("PeriodId", typeof(Guid));
            dt.Columns.Add("StudentId", typeof(Guid));
            dt.Columns.Add("ExamId", typeof(Guid));
            dt.Columns.Add("Grade", typeof(decimal));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            foreach (var t in list)
            {
                var dr = dt.NewRow();
                dr.SetField<Guid>("ExamScoreID", t.ExamScoreID);
                dr.SetField<Guid>("ImpId", t.ImpId);
                dr.SetField<Guid>("PeriodId", t.PeriodId);
                dr.SetField<Guid>("StudentId", t.StudentId);
                dr.SetField<Guid>("ExamId", t.ExamId);
                dr.SetField<decimal>("Grade", t.Grade);
                dr.SetField<int>("DeleteSign", t.DeleteSign);
                dr.SetField<string>("Creator", t.Creator);
                dr.SetField<DateTime>("CreateTime", t.CreateTime);
                dr.SetField<string>("UpdateUser", t.UpdateUser);
                dr.SetField<DateTime?>("UpdateTime", t.UpdateTime);
                dt.Rows.Add(dr);
            }
            return dt;
        }
    }

    /// <summary>
    /// Pairs one plan period, by ImpPeriodID and ImpPeriodNum, with a period of a study class. It
    /// has no audit fields and no nullable members.
    /// </summary>
    [Serializable]
    public class ReceiveClassData
    {
        #region 构造函数
        public ReceiveClassData()
        {
        }
        #endregion

        #region 属性
        public Guid RelationID { get; set; }

        /// <summary>
        /// Spelled ImpID here, not ImpId as in the other classes; the column names used below
        /// follow this spelling.
        /// </summary>
        public Guid ImpID { get; set; }

        public Guid ImpPeriodID { get; set; }

        public int ImpPeriodNum { get; set; }

        /// <summary>
        /// Unlike Period.StudyClassID, this is non-nullable, so a row whose StudyClassID cell is
        /// DBNull cannot be read into this class.
        /// </summary>
        public Guid StudyClassID { get; set; }

        public int StudyClassPeriodNum { get; set; }

        #endregion

        #region 静态方法
        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : ReceiveClassData, new()
        {
            // All six columns are non-nullable Guid or int, so any DBNull cell or any missing
            // column makes this conversion throw.
            T t = new T();
            t.RelationID = row.Field<Guid>("RelationID");
            t.ImpID = row.Field<Guid>("ImpID");
            t.ImpPeriodID = row.Field<Guid>("ImpPeriodID");
            t.ImpPeriodNum = row.Field<int>("ImpPeriodNum");
            t.StudyClassID = row.Field<Guid>("StudyClassID");
            t.StudyClassPeriodNum = row.Field<int>("StudyClassPeriodNum");
            return t;
        }

        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(DataTable dt) where T : ReceiveClassData, new()
        {
            // Preserves row order; the first row that cannot be converted aborts the whole list.
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; ++i)
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            return list;
        }

        /// <summary>
        /// 03-数据模型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : ReceiveClassData
        {
            // Matches DataRowToModel's schema, and since no property is nullable, no cell written
            // below is ever DBNull.
            DataTable dt = new DataTable();
            dt.Columns.Add("RelationID", typeof(Guid));
            dt.Columns.Add("ImpID", typeof(Guid));
            dt.Columns.Add("ImpPeriodID", typeof(Guid));
            dt.Columns.Add("ImpPeriodNum", typeof(int));
            dt.Columns.Add("StudyClassID", typeof(Guid));
            dt.Columns.Add("StudyClassPeriodNum", typeof(int));
            foreach (var t in list)
            {
                var dr = dt.NewRow();
                dr.SetField<Guid>("RelationID", t.RelationID);
                dr.SetField<Guid>("ImpID", t.ImpID);
                dr.SetField<Guid>("ImpPeriodID", t.ImpPeriodID);
                dr.SetField<int>("ImpPeriodNum", t.ImpPeriodNum);
                dr.SetField<Guid>("StudyClassID", t.StudyClassID);
                dr.SetField<int>("StudyClassPeriodNum", t.StudyClassPeriodNum);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion
    }

}
