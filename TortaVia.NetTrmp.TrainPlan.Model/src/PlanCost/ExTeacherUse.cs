/*
 * Converts teacher-usage records between DataTable rows and typed objects; each record ties a
 * teacher to a project and year, with optional training dates, class hours, fee and pay type.
 * DataTableToList loops over the rows and delegates each one to DataRowToModel, which pulls every
 * column by name via DataRow.Field. ListToTable builds a twenty-column schema and writes one row
 * per object through SetField. That schema uses the same names and CLR types DataRowToModel
 * expects, so its output converts back with nulls preserved. Nullable properties tolerate DBNull,
 * while the non-nullable ones need a value in every row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanCost
{
    [Serializable]
    public class ExTeacherUse
    {
        #region 属性

        /// <summary>
        /// Read and written under the column name Id as a non-nullable Guid, so a row with DBNull
        /// there cannot be converted.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// 年份
        /// </summary>	
        public int Year { get; set; }

        /// <summary>
        /// 项目类型0计划1商务
        /// </summary>	
        public int ProjType { get; set; }

        /// <summary>
        /// 项目ID
        /// </summary>	
        public Guid ProjId { get; set; }

        /// <summary>
        /// 教师ID
        /// </summary>	
        public Guid TeacherId { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>	
        public string TeacherName { get; set; }

        /// <summary>
        /// 工作室Id
        /// </summary>	
        public string CompanyId { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>	
        public DateTime? TrainTimeB { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>	
        public DateTime? TrainTimeE { get; set; }

        /// <summary>
        /// 课时
        /// </summary>	
        public decimal? ClassHour { get; set; }

        /// <summary>
        /// 课时费
        /// </summary>	
        public decimal? ClassCost { get; set; }

        /// <summary>
        /// 课时费支付方式
        /// </summary>	
        public int? PayType { get; set; }

        /// <summary>
        /// 是否已统计
        /// </summary>	
        public int IsCopy { get; set; }

        /// <summary>
        /// 审核状态1未提交2审核中3审核失败4审核完成
        /// </summary>	
        public int AuditState { get; set; }

        /// <summary>
        /// 备注
        /// </summary>	
        public string Remark { get; set; }

        /// <summary>
        /// 是否删除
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
        #endregion

        #region 工具方法

        /// <summary>
        /// 将DataRow转换为MODEL
        /// 适用于字段和属性名称一致的情况，不一致的情况请复制代码修改
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : ExTeacherUse, new()
        {
            // T is built through its parameterless constructor; only the properties declared on
            // this class are filled, and any subclass additions stay at their defaults.
            var m = new T();
            m.Id = row.Field<Guid>("Id");
            // Year, ProjType, IsCopy, AuditState and DeleteSign are read as non-nullable int. The
            // column must be Int32 exactly, since Field unboxes rather than converts, and DBNull
            // throws InvalidCastException.
            m.Year = row.Field<int>("Year");
            m.ProjType = row.Field<int>("ProjType");
            m.ProjId = row.Field<Guid>("ProjId");
            // TeacherId is a Guid here, whereas Teacher in the same namespace stores its TeacherId
            // as a string, so values cannot move between the two without conversion.
            m.TeacherId = row.Field<Guid>("TeacherId");
            m.TeacherName = row.Field<string>("TeacherName");
            m.CompanyId = row.Field<string>("CompanyId");
            // Both training-time bounds are nullable, so a row may carry neither, either or both
            // dates; nothing here checks that the start comes before the end.
            m.TrainTimeB = row.Field<DateTime?>("TrainTimeB");
            m.TrainTimeE = row.Field<DateTime?>("TrainTimeE");
            // Reading as decimal? maps DBNull to null; the column must hold System.Decimal values
            // for the unbox to succeed.
            m.ClassHour = row.Field<decimal?>("ClassHour");
            m.ClassCost = row.Field<decimal?>("ClassCost");
            // PayType is the only nullable int, so an unset payment method stays null rather than
            // becoming 0.
            m.PayType = row.Field<int?>("PayType");
            m.IsCopy = row.Field<int>("IsCopy");
            m.AuditState = row.Field<int>("AuditState");
            m.Remark = row.Field<string>("Remark");
            m.DeleteSign = row.Field<int>("DeleteSign");
            m.Creator = row.Field<string>("Creator");
            m.CreateTime = row.Field<DateTime>("CreateTime");
            m.UpdateUser = row.Field<string>("UpdateUser");
            m.UpdateTime = row.Field<DateTime?>("UpdateTime");
            return m;
        }

        /// <summary>
        /// 将DataTable转换为List列表，重量级方法，注意性能
        /// 适用于字段和属性名称一致的情况，不一致的情况请复制代码修改
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : ExTeacherUse, new()
        {
            // Capacity equals the row count. An empty table returns an empty list, and the first
            // row that cannot be converted aborts the whole conversion.
            List<T> ls = new List<T>(dt.Rows.Count);
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                ls.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return ls;
        }

        /// <summary>
        /// 将IEnumerable{T}转换为DataTable，重量级方法，注意性能
        /// 适用于字段和属性名称一致的情况，不一致的情况请复制代码修改
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : ExTeacherUse
        {
            var dt = new DataTable();

            // The twenty columns below must keep the names and types DataRowToModel reads; a
            // renamed or retyped column here breaks the round trip.
            dt.Columns.Add("Id", typeof(System.Guid));
            dt.Columns.Add("Year", typeof(System.Int32));
            dt.Columns.Add("ProjType", typeof(System.Int32));
            dt.Columns.Add("ProjId", typeof(System.Guid));
            dt.Columns.Add("TeacherId", typeof(System.Guid));
            dt.Columns.Add("TeacherName", typeof(System.String));
            dt.Columns.Add("CompanyId", typeof(System.String));
            // Nullable properties get plain value-type columns, and nulls end up as DBNull, which
            // DataColumn allows by default.
            dt.Columns.Add("TrainTimeB", typeof(System.DateTime));
            dt.Columns.Add("TrainTimeE", typeof(System.DateTime));
            dt.Columns.Add("ClassHour", typeof(System.Decimal));
            dt.Columns.Add("ClassCost", typeof(System.Decimal));
            dt.Columns.Add("PayType", typeof(System.Int32));
            dt.Columns.Add("IsCopy", typeof(System.Int32));
            dt.Columns.Add("AuditState", typeof(System.Int32));
            dt.Columns.Add("Remark", typeof(System.String));
            dt.Columns.Add("DeleteSign", typeof(System.Int32));
            dt.Columns.Add("Creator", typeof(System.String));
            dt.Columns.Add("CreateTime", typeof(System.DateTime));
            dt.Columns.Add("UpdateUser", typeof(System.String));
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));

            // One row is added per item, in enumeration order; a null sequence throws at the
            // foreach.
            foreach (var m in list)
            {
                var row = dt.NewRow();

                row.SetField<Guid>("Id", m.Id);
                row.SetField<int>("Year", m.Year);
                row.SetField<int>("ProjType", m.ProjType);
                row.SetField<Guid>("ProjId", m.ProjId);
                row.SetField<Guid>("TeacherId", m.TeacherId);
                row.SetField<string>("TeacherName", m.TeacherName);
                row.SetField<string>("CompanyId", m.CompanyId);
                row.SetField<DateTime?>("TrainTimeB", m.TrainTimeB);
                row.SetField<DateTime?>("TrainTimeE", m.TrainTimeE);
                // Null hours or fee are stored as DBNull.Value rather than 0, which keeps "not
                // set" distinct from zero.
                row.SetField<decimal?>("ClassHour", m.ClassHour);
                row.SetField<decimal?>("ClassCost", m.ClassCost);
                row.SetField<int?>("PayType", m.PayType);
                row.SetField<int>("IsCopy", m.IsCopy);
                row.SetField<int>("AuditState", m.AuditState);
                row.SetField<string>("Remark", m.Remark);
                row.SetField<int>("DeleteSign", m.DeleteSign);
                row.SetField<string>("Creator", m.Creator);
                row.SetField<DateTime>("CreateTime", m.CreateTime);
                row.SetField<string>("UpdateUser", m.UpdateUser);
                row.SetField<DateTime?>("UpdateTime", m.UpdateTime);

                // The row built by NewRow stays detached until this Add attaches it to the table.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion


    }
}
