/*
 * Holds one certificate fill-in record as a serializable entity built on CustomerFormBase, and
 * converts it to and from ADO.NET DataRow and DataTable form. DataTableToArray walks a table row
 * by row and hands each row to DataRowToModel, which reads named, typed columns into a new T.
 * ListToTable goes the other way: it first declares a fixed set of typed columns and then adds one
 * row per model. Both directions depend on the column names written here matching the data source
 * exactly. The generic T, constrained to this class, lets callers read or export subclasses,
 * though only the members named in these methods are carried.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.Apply
{
    /// <summary>
    /// @doc 实体模型 
    /// @Name CertificateFillin_Info（实体模型）
    /// @Code TortaVia.NetTrmp.TrainPlan.Model
    /// @Generate 2023年8月17日 11:20:35
    /// @Table CertificateFillin_Info（）
    /// <returns></returns>
    /// </summary>
    [Serializable]
    public class CertificateFillin_Info : CustomerFormBase
    {
        /// <summary>
        /// 自定义消息类型:制取证管理
        /// </summary>
        public static string MessageTypeId { get; } = typeof(CertificateApply).FullName;

        /// <summary>
        /// Chains to the parameterless CustomerFormBase constructor and sets nothing itself, so the
        /// properties declared in this class start at their type defaults. The new() constraint on
        /// DataRowToModel and DataTableToArray calls this public parameterless constructor.
        /// </summary>
        public CertificateFillin_Info() : base()
        {

        }
        /// <summary>
        /// 证书填报ID
        /// </summary>
        /// <value></value>  
        public Guid FillinID { get; set; }

        /// <summary>
        /// 公司编码
        /// </summary>
        /// <value></value>  
        public string CompanyID { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        /// <value></value>  
        public string CompanyName { get; set; }

        /// <summary>
        /// 证书来源（原系统带的）
        /// </summary>
        /// <value></value>  
        public int Sources { get; set; }

        /// <summary>
        /// 证书编号
        /// </summary>
        /// <value></value>  
        public string CertificateNo { get; set; }

        /// <summary>
        /// 证书名称
        /// </summary>
        /// <value></value>  
        public string CertificeteName { get; set; }

        /// <summary>
        /// 发证机关
        /// </summary>
        /// <value></value>  
        public string Authority { get; set; }

        /// <summary>
        /// 取证类型
        /// </summary>
        /// <value></value>  
        public string ObtainType { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        /// <value></value>  
        public string Level { get; set; }

        /// <summary>
        /// 工种类型
        /// </summary>
        /// <value></value>  
        public string Category { get; set; }

        /// <summary>
        /// 分数
        /// </summary>
        /// <value></value>  
        public double? Score { get; set; }

        /// <summary>
        /// 证书标识
        /// </summary>
        /// <value></value>  
        public string CertificateID { get; set; }

        /// <summary>
        /// 颁发日期
        /// </summary>
        /// <value></value>  
        public DateTime? InitialDate { get; set; }

        /// <summary>
        /// 有效日期
        /// </summary>
        /// <value></value>  
        public DateTime DueDate { get; set; }

        /// <summary>
        /// 培训负责人
        /// </summary>
        /// <value></value>  
        public string ImpChargerID { get; set; }

        /// <summary>
        /// Read from and written to a column of the same name, next to ImpChargerID; ListToTable
        /// stores a null value as DBNull.
        /// </summary>
        public string ImpChargerPhone { get; set; }

        /// <summary>
        /// 计划填报人
        /// </summary>
        /// <value></value>  
        public string PlanChargerID { get; set; }

        /// <summary>
        /// 审批状态
        /// </summary>
        /// <value></value>  
        public int? AuditState { get; set; }

        /// <summary>
        /// 类型ID
        /// </summary>
        /// <value></value>  
        public Guid? TypeID { get; set; }

        /// <summary>
        /// These eight values are all held as strings, AppraisalDate and UpdateDate included.
        /// DataRowToModel reads none of them and ListToTable writes none of them, so after a table
        /// conversion they stay null.
        /// </summary>
        public string Code { get; set; }
        public string Type { get; set; }
        public string AppraisalDate { get; set; }
        public string Lscore { get; set; }
        public string SCscore { get; set; }
        public string UpdateDate { get; set; }
        public string LExam { get; set; }
        public string SCExam { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        /// <value></value>  
        public string Remark { get; set; }

        /// <summary>
        /// 删除标记
        /// </summary>
        /// <value></value>  
        public int DeleteSign { get; set; }

        /// <summary>
        /// 创建人编码
        /// </summary>
        /// <value></value>  
        public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        /// <value></value>  
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 更新人编码
        /// </summary>
        /// <value></value>  
        public string UpdateUser { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        /// <value></value>  
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// DataRowToModel fills Name and UserName from columns of the same names, but ListToTable
        /// adds no column for either, so exported tables do not carry them.
        /// </summary>
        public string Name { get; set; }//证书类型名称

        public string UserName { get; set; }//登录用户名

        /// <summary>
        /// 数据表行转换成实体类
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>  
        public static T DataRowToModel<T>(DataRow row) where T : CertificateFillin_Info, new()
        {
            // Creates the requested T, so a subclass instance comes back with its own extra
            // members at their defaults and only the columns read below filled in.
            T model = new T();
            // Field with a non-nullable value type throws InvalidCastException when the cell is
            // DBNull and ArgumentException when the column is missing. The same applies below to
            // Sources, DueDate, ViewFormId, EditFormId, DeleteSign and CreateTime, so those cells
            // must be present and non-null.
            model.FillinID = row.Field<Guid>("FillinID");
            // Field<string> returns null for a DBNull cell, so string reads fail only on a missing
            // column or a cell holding another type.
            model.CompanyID = row.Field<string>("CompanyID");
            model.CompanyName = row.Field<string>("CompanyName");
            model.Sources = row.Field<int>("Sources");

            model.CertificateNo = row.Field<string>("CertificateNo");
            model.CertificeteName = row.Field<string>("CertificeteName");
            model.Authority = row.Field<string>("Authority");

            model.ObtainType = row.Field<string>("ObtainType");
            model.Level = row.Field<string>("Level");
            model.Category = row.Field<string>("Category");

            // Nullable read: a DBNull cell yields null rather than an exception, as it also does
            // for InitialDate, AuditState, TypeID and UpdateTime.
            model.Score = row.Field<double?>("Score");
            model.CertificateID = row.Field<string>("CertificateID");
            model.InitialDate = row.Field<DateTime?>("InitialDate");

            // Unlike InitialDate, DueDate is read as a non-nullable DateTime, so a row without a
            // due date throws here even though a missing issue date is accepted.
            model.DueDate = row.Field<DateTime>("DueDate");
            model.ImpChargerID = row.Field<string>("ImpChargerID");
            model.ImpChargerPhone = row.Field<string>("ImpChargerPhone");

            model.PlanChargerID = row.Field<string>("PlanChargerID");
            model.AuditState = row.Field<int?>("AuditState");
            model.TypeID = row.Field<Guid?>("TypeID");

            // ViewFormId, EditFormId and ExtendData are not declared in this class and come from
            // CustomerFormBase; both conversions carry them alongside the certificate columns.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
            model.Remark = row.Field<string>("Remark");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.Name = row.Field<string>("Name");
            model.UserName = row.Field<string>("UserName");
            return model;
        }

        /// <summary>
        /// 数据表转换成实体列表
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>  
        public static List<T> DataTableToArray<T>(DataTable dt) where T : CertificateFillin_Info, new()
        {
            // The list is sized to the row count up front. An empty table gives an empty list, and
            // a null table throws NullReferenceException on the Rows access.
            List<T> modelList = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Rows are converted in table order, so list index i matches dt.Rows[i]. The first
                // row that fails a typed read stops the whole conversion with that exception.
                modelList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return modelList;
        }

        /// <summary>
        /// 实体列表转换成数据表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>  
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : CertificateFillin_Info
        {
            // The returned table is unnamed. Its schema is declared in full before any row exists,
            // so an empty list still yields all the columns and zero rows.
            DataTable dt = new DataTable();
            dt.Columns.Add("FillinID", typeof(Guid));
            dt.Columns.Add("CompanyID", typeof(string));
            dt.Columns.Add("CompanyName", typeof(string));
            dt.Columns.Add("Sources", typeof(int));
            dt.Columns.Add("CertificateNo", typeof(string));
            dt.Columns.Add("CertificeteName", typeof(string));
            dt.Columns.Add("Authority", typeof(string));
            dt.Columns.Add("ObtainType", typeof(string));
            dt.Columns.Add("Level", typeof(string));
            dt.Columns.Add("Category", typeof(string));
            dt.Columns.Add("Score", typeof(decimal));
            dt.Columns.Add("CertificateID", typeof(string));
            // Nullable properties such as InitialDate get an ordinary DateTime column, which
            // allows DBNull by default, so a null date becomes an empty cell.
            dt.Columns.Add("InitialDate", typeof(DateTime));
            dt.Columns.Add("DueDate", typeof(DateTime));
            dt.Columns.Add("ImpChargerID", typeof(string));
            dt.Columns.Add("ImpChargerPhone", typeof(string));
            dt.Columns.Add("PlanChargerID", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("TypeID", typeof(Guid));

            // The inherited form fields follow the certificate columns. Their position does not
            // matter to DataRowToModel, which looks columns up by name.
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            // The schema ends here with UpdateTime and has no Name or UserName column.
            dt.Columns.Add("UpdateTime", typeof(DateTime));

            foreach (T model in list)
            {
                // NewRow gives a row shaped by this table's columns but not yet part of it; the
                // row joins dt.Rows only at the Add call after all fields are set.
                DataRow row = dt.NewRow();
                row.SetField("FillinID", model.FillinID);
                row.SetField("CompanyID", model.CompanyID);
                row.SetField("CompanyName", model.CompanyName);
                row.SetField("Sources", model.Sources);
                row.SetField("CertificateNo", model.CertificateNo);
                row.SetField("CertificeteName", model.CertificeteName);
                row.SetField("Authority", model.Authority);
                row.SetField("ObtainType", model.ObtainType);
                row.SetField("Level", model.Level);
                row.SetField("Category", model.Category);
                // SetField stores DBNull for a null nullable value, so a model whose Score is null
                // produces an empty cell instead of 0.
                row.SetField("Score", model.Score);
                row.SetField("CertificateID", model.CertificateID);
                row.SetField("InitialDate", model.InitialDate);
                row.SetField("DueDate", model.DueDate);
                row.SetField("ImpChargerID", model.ImpChargerID);
                row.SetField("ImpChargerPhone", model.ImpChargerPhone);
                row.SetField("PlanChargerID", model.PlanChargerID);
                row.SetField("AuditState", model.AuditState);
                row.SetField("TypeID", model.TypeID);
                row.SetField("ViewFormId", model.ViewFormId);
                row.SetField("EditFormId", model.EditFormId);
                row.SetField("ExtendData", model.ExtendData);
                row.SetField("Remark", model.Remark);
                row.SetField("DeleteSign", model.DeleteSign);
                row.SetField("Creator", model.Creator);
                row.SetField("CreateTime", model.CreateTime);
                row.SetField("UpdateUser", model.UpdateUser);
                row.SetField("UpdateTime", model.UpdateTime);
                // Without this Add the filled row would be discarded. Rows keep the enumeration
                // order of list and are left in the Added state.
                dt.Rows.Add(row);
            }
            return dt;
        }
    }
}
