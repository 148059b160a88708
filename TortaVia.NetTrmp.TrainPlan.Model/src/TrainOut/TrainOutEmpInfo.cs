/*
 * Holds one out-posted employee entry under a plan (TrainOutId), whose own TrainOutEmpInfoId is
 * the key the cost, course, conversion and result models carry. DataRowToModel maps a DataRow onto
 * a new model, including three members inherited from CustomerFormBase. DataTableToList repeats
 * that for each row in order. ListToTable writes the same fifteen columns back into a new table.
 * Usernameing and CompanyName take part in neither direction, so the mapping leaves them null.
 */
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOut
{
    /// <summary>
    /// Inherits ViewFormId, EditFormId and ExtendData from CustomerFormBase, and the converters
    /// below read and write them next to this class's own columns.
    /// </summary>
    [Serializable]
    public class TrainOutEmpInfo : CustomerFormBase
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public TrainOutEmpInfo()
        {
        }

        /// <summary>
        /// 外派人员信息Id
        /// </summary>
        public System.Guid TrainOutEmpInfoId { get; set; }
        /// <summary>
        /// 外派计划Id
        /// </summary>
        public System.Guid TrainOutId { get; set; }
        /// <summary>
        /// 外派人员姓名
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 外派人员公司编码
        /// </summary>
        public string CompanyId { get; set; }
        /// <summary>
        /// 外派人员职业职务
        /// </summary>
        public string JobTitle { get; set; }
        /// <summary>
        /// 外派人员手机号
        /// </summary>
        public string Phone { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public System.DateTime AddTime { get; set; }
        /// <summary>
        /// 更新人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public Nullable<System.DateTime> UpdateTime { get; set; }
        /// <summary>
        /// 删除标记
        /// </summary>
        public int DelSign { get; set; }


        /// <summary>
        /// 人员状态，在职  0 已离职 1
        /// </summary>
        public Nullable<int> PersonnelStatus { get; set; }

        /// <summary>
        /// 申请人姓名
        /// </summary>
        public string Usernameing { get; set; }
        /// <summary>
        /// 申请人公司名称
        /// </summary>
        public string CompanyName { get; set; }


        /// <summary>
        /// 将 DataRow 转换为模型对象
        /// </summary>
        /// <typeparam name="T">需要转换成为的模型类型</typeparam>
        /// <param name="row">输入 DataRow</param>
        /// <returns>模型对象</returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOutEmpInfo, new()
        {
            // Every listed column must exist, or Field throws. The non-nullable value columns (the
            // Guids, AddTime and DelSign) also throw on DBNull.
            T module = new T();
            module.TrainOutEmpInfoId = row.Field<System.Guid>("TrainOutEmpInfoId");
            module.TrainOutId = row.Field<System.Guid>("TrainOutId");
            module.Username = row.Field<string>("Username");
            module.CompanyId = row.Field<string>("CompanyId");
            module.JobTitle = row.Field<string>("JobTitle");
            module.Phone = row.Field<string>("Phone");
            module.Creator = row.Field<string>("Creator");
            module.AddTime = row.Field<System.DateTime>("AddTime");
            module.UpdatePerson = row.Field<string>("UpdatePerson");
            module.UpdateTime = row.Field<Nullable<System.DateTime>>("UpdateTime");
            module.DelSign = row.Field<int>("DelSign");
            // The only nullable int here, so DBNull gives null instead of a status code.
            module.PersonnelStatus = row.Field<Nullable<int>>("PersonnelStatus");
            // These three members are inherited, and ViewFormId and EditFormId are read as
            // non-nullable Guids, so DBNull in either column throws.
            module.ViewFormId = row.Field<System.Guid>("ViewFormId");
            module.EditFormId = row.Field<System.Guid>("EditFormId");
            // Read as a string, so DBNull simply becomes null.
            module.ExtendData = row.Field<string>("ExtendData");
            return module;
        }

        /// <summary>
        /// 将 DataTable 转换为模型列表
        /// </summary>
        /// <typeparam name="T">需要转换成为的模型类型</typeparam>
        /// <param name="dt">输入 DataTable</param>
        /// <returns>模型列表</returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainOutEmpInfo, new()
        {
            // Presized to the row count and filled in row order, so list index i matches table row
            // i.
            List<T> list = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(TrainOutEmpInfo.DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }


        /// <summary>
        /// 将 IEnumerable 转换为 DataTable
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="list">类型集合</param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainOutEmpInfo
        {
            DataTable dt = new System.Data.DataTable();
            // Fifteen columns, named and typed to match what DataRowToModel reads, so the table
            // can be converted back.
            dt.Columns.Add("TrainOutEmpInfoId", typeof(System.Guid));
            dt.Columns.Add("TrainOutId", typeof(System.Guid));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("CompanyId", typeof(string));
            dt.Columns.Add("JobTitle", typeof(string));
            dt.Columns.Add("Phone", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(System.DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            // PersonnelStatus is nullable on the model but is a plain int column here, since
            // DataTable columns can't be typed Nullable.
            dt.Columns.Add("PersonnelStatus", typeof(int));
            // The inherited form ids and ExtendData are written too, so a round trip keeps them.
            dt.Columns.Add("ViewFormId", typeof(System.Guid));
            dt.Columns.Add("EditFormId", typeof(System.Guid));
            dt.Columns.Add("ExtendData", typeof(string));

            // A null list throws here. An empty list gives a table with columns but no rows.
            foreach (var item in list)
            {
                DataRow row = dt.NewRow();

                row.SetField("TrainOutEmpInfoId", item.TrainOutEmpInfoId);
                row.SetField("TrainOutId", item.TrainOutId);
                row.SetField("Username", item.Username);
                row.SetField("CompanyId", item.CompanyId);
                row.SetField("JobTitle", item.JobTitle);
                row.SetField("Phone", item.Phone);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);
                // A null PersonnelStatus is stored as DBNull and is read back as null.
                row.SetField("PersonnelStatus", item.PersonnelStatus);
                row.SetField("ViewFormId", item.ViewFormId);
                row.SetField("EditFormId", item.EditFormId);
                row.SetField("ExtendData", item.ExtendData);

                dt.Rows.Add(row);
            }

            return dt;
        }


    }
}
