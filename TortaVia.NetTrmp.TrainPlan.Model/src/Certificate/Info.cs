 /*
  * Converts the certificate record, holding holder, issuer, level, category, score and validity
  * dates, between DataRow/DataTable form and typed objects. DataRowToModel fills a new object from
  * one row, including ViewFormId, EditFormId and ExtendData, which belong to the base form class.
  * DataTableToList repeats that for each row in order. ListToTable builds a fresh typed table with
  * one row per object, including the same three form columns. Score is the only field read through
  * a numeric conversion instead of direct unboxing, and CategoryName takes part in neither
  * conversion.
  */
 using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.Certificate
{
    /// <summary>
    /// t_certificate实体类
    /// </summary>
    [Serializable]
    public class Info : CustomerForm.Model.CustomerFormBase
    {
        /// <summary>
        /// An int already defaults to 0, so this only makes the starting value of Sources explicit.
        /// </summary>
        public Info()
        { Sources = 0;
        }

        /// <summary>
        /// Key of the record, read as a non-nullable Guid, so DBNull in the ID column throws.
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// 身份证号
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string RealName { get; set; }
        /// <summary>
        /// 单位id
        /// </summary>
        public string CompanyID { get; set; }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 1.证书管理系统2证书管理系统已删除3.个人自己添加
        /// </summary>
        public int Sources { get; set; }
        /// <summary>
        /// 证书编号
        /// </summary>
        public string CertificateNo { get; set; }
        /// <summary>
        /// 证书名称
        /// </summary>
        public string CertificeteName { get; set; }
        /// <summary>
        /// 颁证机关
        /// </summary>
        public string Authority { get; set; }
        /// <summary>
        /// 获得方式
        /// </summary>
        public string ObtainType { get; set; }
        /// <summary>
        /// 等级
        /// </summary>
        public string Level { get; set; }
        /// <summary>
        /// 证书类别
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// 分数
        /// </summary>
        public double? Score { get; set; }
        /// <summary>
        /// 证书编号
        /// </summary>
        public string CertificateID { get; set; }
        /// <summary>
        /// 发证日期
        /// </summary>
        public DateTime? InitialDate { get; set; }
        /// <summary>
        /// 失效日期
        /// </summary>
        public DateTime? DueDate { get; set; }
      
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 1可用0已删
        /// </summary>
        public int DeleteSign { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 更新人
        /// </summary>
        public string UpdateUser { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        #region 扩展

        /// <summary>
        /// 获取实体数据
        /// </summary>
        /// <param name="row">要转换的数据行</param> 
        public static T DataRowToModel<T>(DataRow row) where T : Info, new()
        {
            // Only the members of Info and its base class are set, so extra members of a subclass
            // T keep their defaults.
            T model = new T();
            // Field<T> unboxes directly. A missing column throws ArgumentException, and DBNull for
            // the non-nullable ID, Sources, DeleteSign or CreateTime throws InvalidCastException.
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
            model.Category = row.Field<string>("Category");
            model.Score = row.IsNull("Score") ? (double?)null : Convert.ToDouble(row["Score"]);
            model.CertificateID = row.Field<string>("CertificateID");
            // The dates are nullable, so DBNull gives null, but a value that is present must be a
            // DateTime.
            model.InitialDate = row.Field<DateTime?>("InitialDate");
            model.DueDate = row.Field<DateTime?>("DueDate");

            // These three members are assigned here but declared on the base class. The row must
            // hold Guids in ViewFormId and EditFormId, because Field<Guid> throws on DBNull, while
            // ExtendData may be DBNull.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");

            model.Remark = row.Field<string>("Remark");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            return model;
        }
        /// <summary>
        /// DataTable转List
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : Info, new()
        {
            // Capacity matches the row count, and an empty table gives an empty list.
            List<T> userList = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Rows are converted in table order. Any row that throws ends the call without a
                // result.
                userList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return userList;
        }
   
        /// <summary>
        /// list转datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Info
        {
            // Each call builds a new table, and the order of the Add calls fixes the column
            // ordinals.
            DataTable dt = new DataTable();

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
            dt.Columns.Add("Category", typeof(string));
            dt.Columns.Add("Score", typeof(decimal));
            dt.Columns.Add("CertificateID", typeof(string));
            dt.Columns.Add("InitialDate", typeof(DateTime));
            dt.Columns.Add("DueDate", typeof(DateTime));

            // The base-class form columns are included so the table carries every column
            // DataRowToModel reads.
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));

            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));

            // A null list throws NullReferenceException here. An empty list gives a table with
            // columns and no rows.
            foreach (var item in list)
            {
                var row = dt.NewRow();

                row.SetField("ID", item.ID);
                row.SetField("UserName", item.UserName);
                row.SetField("RealName", item.RealName);
                row.SetField("CompanyID", item.CompanyID);
                row.SetField("CompanyName", item.CompanyName);
                row.SetField("Sources", item.Sources);
                row.SetField("CertificateNo", item.CertificateNo);
                row.SetField("CertificeteName", item.CertificeteName);
                row.SetField("Authority", item.Authority);
                row.SetField("ObtainType", item.ObtainType);
                row.SetField("Level", item.Level);
                row.SetField("Category", item.Category);
                // SetField writes a null Score, InitialDate, DueDate or UpdateTime as
                // DBNull.Value.
                row.SetField("Score", item.Score);
                row.SetField("CertificateID", item.CertificateID);
                row.SetField("InitialDate", item.InitialDate);
                row.SetField("DueDate", item.DueDate);

                row.SetField("ViewFormId", item.ViewFormId);
                row.SetField("EditFormId", item.EditFormId);
                row.SetField("ExtendData", item.ExtendData);

                row.SetField("Remark", item.Remark);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                row.SetField("UpdateTime", item.UpdateTime);
                // NewRow only creates a detached row, and Add attaches it in input order.
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// Neither conversion touches this member, so an object built by DataRowToModel has it
        /// null.
        /// </summary>
        public string CategoryName { get; set; }
        #endregion
    }
}
