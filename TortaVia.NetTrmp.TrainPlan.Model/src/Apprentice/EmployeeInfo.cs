/*
 * Holds an employee record with apprenticeship and exam markers, a year and a month, and maps it
 * to and from ADO.NET data. DataRowToModel reads each property from the column of the same name,
 * and DataTableToList applies it row by row. ListToTable builds a new table with exactly those 14
 * columns, so its output reads back through DataTableToList. The integer fields are stored as
 * given, and nothing here limits IsApprenticed, IsExam or MonthInfo to any range.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
 
namespace TortaVia.NetTrmp.TrainPlan.Model.Apprentice
{
    /// <summary>
    /// 员工信息
    /// </summary>
    [Serializable]
    public class EmployeeInfo
    {
        public EmployeeInfo()
        {
            // Explicitly set to zero, which matches the int default. DataRowToModel overwrites it
            // from the row, so this value only shows on objects that are built and filled by hand.
            IsApprenticed = 0;
        }

        /// <summary>
        /// 员工编号
        /// </summary>
        public Guid EmployeeId { get; set; }


        /// <summary>
        /// 用户名
        /// </summary>
        public string Username { get; set; }


        /// <summary>
        /// 是否拜师
        /// </summary>
        public int IsApprenticed { get; set; }


        /// <summary>
        /// 师带徒编号
        /// </summary>
        public Guid? ApprenticeId { get; set; }


        /// <summary>
        /// 姓名
        /// </summary>
        public string RealName { get; set; }


        /// <summary>
        /// 岗位序列
        /// </summary>
        public string CompanyId { get; set; }


        /// <summary>
        /// 年度
        /// </summary>
        public int YearInfo { get; set; }


        /// <summary>
        /// 月份
        /// </summary>
        public int MonthInfo { get; set; }

        /// <summary>
        /// 是否监考参加
        /// </summary>
        public int IsExam { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }


        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdatePerson { get; set; }

        /// <summary>
        /// 删除标志
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// 将DataRow对象转换为模型对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : EmployeeInfo, new()
        {
            // Columns are read by name, so their order in the source table does not matter.
            // ApprenticeId and UpdateTime are nullable and accept DBNull. EmployeeId,
            // IsApprenticed, IsExam, YearInfo, MonthInfo, AddTime and DelSign are non-nullable, so
            // DBNull or a differently typed value throws InvalidCastException. For example, a
            // YearInfo column holding 64-bit integers will not unbox to int.
            var model = new T();
            model.EmployeeId = row.Field<Guid>("EmployeeId");
            model.Username = row.Field<string>("Username");
            model.IsApprenticed = row.Field<int>("IsApprenticed");
            model.IsExam = row.Field<int>("IsExam");
            model.ApprenticeId = row.Field<Guid?>("ApprenticeId");
            model.RealName = row.Field<string>("RealName");
            model.CompanyId = row.Field<string>("CompanyId");
            model.YearInfo = row.Field<int>("YearInfo");
            model.MonthInfo = row.Field<int>("MonthInfo");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            return model;
        }

        /// <summary>
        /// 将DataTable对象转换为对象集合
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : EmployeeInfo, new()
        {
            // Produces one model per row in index order, and an empty table gives an empty list. A
            // failing row aborts the whole call.
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; ++i)
            {
                var model = DataRowToModel<T>(dt.Rows[i]);
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// 模型集合转换为DataTable对象
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : EmployeeInfo
        {
            // A new table is created on each call. ApprenticeId gets a Guid column and UpdateTime
            // a DateTime column because columns cannot have nullable types, and SetField writes
            // their null values as DBNull.
            var dt = new DataTable();
            dt.Columns.Add("EmployeeId", typeof(Guid));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("IsApprenticed", typeof(int));
            dt.Columns.Add("IsExam", typeof(int));
            dt.Columns.Add("ApprenticeId", typeof(Guid));
            dt.Columns.Add("RealName", typeof(string));
            dt.Columns.Add("CompanyId", typeof(string));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("MonthInfo", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            // A null sequence throws at the foreach, and an empty one returns the 14 columns with
            // no rows.
            foreach (var item in list)
            {
                // Values are set on the detached row before Rows.Add attaches it. The table
                // defines no primary key, so a repeated EmployeeId is added as another row.
                var row = dt.NewRow();
                row.SetField("EmployeeId", item.EmployeeId);
                row.SetField("Username", item.Username);
                row.SetField("IsApprenticed", item.IsApprenticed);
                row.SetField("IsExam", item.IsExam);
                row.SetField("ApprenticeId", item.ApprenticeId);
                row.SetField("RealName", item.RealName);
                row.SetField("CompanyId", item.CompanyId);
                row.SetField("YearInfo", item.YearInfo);
                row.SetField("MonthInfo", item.MonthInfo);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("DelSign", item.DelSign);
                dt.Rows.Add(row);
            }
            return dt;
        }
    }
}
