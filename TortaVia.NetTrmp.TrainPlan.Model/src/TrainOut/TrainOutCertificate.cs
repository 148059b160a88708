/*
 * Describes one certificate record, tied to another record by ProjId and ProjType, and maps it
 * between ADO.NET rows and objects. DataRowToModel reads eleven named columns into a new instance,
 * DataTableToList applies it to each row of a table, and ListToTable builds a typed table with the
 * same names and types, so its output reads back through DataTableToList. Apart from the strings,
 * UpdateTime is the only member that accepts a database null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOut
{
	/// <summary>
	/// 功能描述：培训课程证书
	/// </summary>
	[Serializable]
    public class TrainOutCertificate
    {
         #region 构造函数 
           /// <summary>
           /// The new() constraint on DataRowToModel and DataTableToList needs this public
           /// parameterless constructor when they are called with TrainOutCertificate itself.
           /// </summary>
           public TrainOutCertificate() 
            {
            }
        #endregion
            #region 属性
        /// <summary>
     	/// 培训证书的ID
     	///</summary>
        public System.Guid TrainOutCertificateId { get; set; } 
        /// <summary>
     	/// 关联业务表ID
     	///</summary>
        public System.Guid ProjId { get; set; } 
        /// <summary>
     	/// 关联培训类型
     	///</summary>
        public System.Int32 ProjType { get; set; } 
        /// <summary>
     	/// 证书类型
     	///</summary>
        public System.Guid CertificateTypeId { get; set; } 
        /// <summary>
     	/// 证书名称
     	///</summary>
        public System.String CertificateName { get; set; } 
        /// <summary>
     	/// 备注
     	///</summary>
        public System.String Remark { get; set; } 
        /// <summary>
     	/// 创建人
     	///</summary>
        public System.String Creator { get; set; } 
        /// <summary>
     	/// 添加时间
     	///</summary>
        public System.DateTime AddTime { get; set; } 
        /// <summary>
     	/// 修改人
     	///</summary>
        public System.String UpdatePerson { get; set; } 
        /// <summary>
     	/// 修改时间
     	///</summary>
        public System.Nullable<System.DateTime> UpdateTime { get; set; } 
        /// <summary>
     	/// 删除标记
     	///</summary>
        public System.Int32 DelSign { get; set; } 
        	
        #endregion
        #region 填充方法
        
        /// <summary>
        /// 为Model赋值
        /// </summary>
        /// <param name="row">数据行</param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOutCertificate, new()
        {
            // Field<T> casts strictly. A DBNull in TrainOutCertificateId, ProjId, ProjType,
            // CertificateTypeId, AddTime or DelSign throws InvalidCastException, a column missing
            // from the row throws ArgumentException, and string columns return null for DBNull.
            var model = new T();
            model.TrainOutCertificateId = row.Field<System.Guid>("TrainOutCertificateId");
            model.ProjId = row.Field<System.Guid>("ProjId");
            model.ProjType = row.Field<System.Int32>("ProjType");
            model.CertificateTypeId = row.Field<System.Guid>("CertificateTypeId");
            model.CertificateName = row.Field<System.String>("CertificateName");
            model.Remark = row.Field<System.String>("Remark");
            model.Creator = row.Field<System.String>("Creator");
            model.AddTime = row.Field<System.DateTime>("AddTime");
            model.UpdatePerson = row.Field<System.String>("UpdatePerson");
            // Read as DateTime?, so a row whose UpdateTime cell is DBNull gives null rather than
            // an exception.
            model.UpdateTime = row.Field<System.DateTime?>("UpdateTime");
            model.DelSign = row.Field<System.Int32>("DelSign");
            return model;
        }
        
        /// <summary>
        /// Fills a presized list in row order. An empty table gives an empty list, and any row that
        /// fails conversion throws out of the whole call.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainOutCertificate, new()
        {
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }
        
        /// <summary>
        /// Needs no new() because it only reads properties. A null list or element throws
        /// NullReferenceException, and an empty list gives a table with the eleven columns and no
        /// rows.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainOutCertificate
        {
             DataTable dt = new DataTable();
            dt.Columns.Add("TrainOutCertificateId",typeof(System.Guid));
			dt.Columns.Add("ProjId",typeof(System.Guid));
			dt.Columns.Add("ProjType",typeof(System.Int32));
			dt.Columns.Add("CertificateTypeId",typeof(System.Guid));
			dt.Columns.Add("CertificateName",typeof(System.String));
			dt.Columns.Add("Remark",typeof(System.String));
			dt.Columns.Add("Creator",typeof(System.String));
			dt.Columns.Add("AddTime",typeof(System.DateTime));
			dt.Columns.Add("UpdatePerson",typeof(System.String));
			// Non-nullable DateTime column, yet SetField turns a null UpdateTime into DBNull,
			// which DataRowToModel reads back as null.
			dt.Columns.Add("UpdateTime",typeof(System.DateTime));
			dt.Columns.Add("DelSign",typeof(System.Int32));
            foreach(var item in list)
            {
                // The new row carries this table's schema but joins dt only when Rows.Add runs,
                // after all eleven fields are set.
                DataRow row = dt.NewRow();
                row.SetField("TrainOutCertificateId" , item.TrainOutCertificateId);
				row.SetField("ProjId" , item.ProjId);
				row.SetField("ProjType" , item.ProjType);
				row.SetField("CertificateTypeId" , item.CertificateTypeId);
				row.SetField("CertificateName" , item.CertificateName);
				row.SetField("Remark" , item.Remark);
				row.SetField("Creator" , item.Creator);
				row.SetField("AddTime" , item.AddTime);
				row.SetField("UpdatePerson" , item.UpdatePerson);
				row.SetField("UpdateTime" , item.UpdateTime);
				row.SetField("DelSign" , item.DelSign);
                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion
    }
}
