/*
 * Carries a project-linked record that inherits from CustomerFormBase and implements IAuditBase,
 * so it can appear in the audit flow. View and VueViewData are computed on each read from
 * ApplyType and the ids, which selects one of four Vue pages and the data that page receives. The
 * static DataRowToModel, DataTableToList and ListToTable methods map the twelve properties
 * declared here to and from DataRow/DataTable form. Members inherited from CustomerFormBase are
 * not part of that mapping.
 */
using System;
using System.Collections.Generic;
using System.Data;


using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    /// <summary>
    /// 毕业生管理表
    /// </summary>
    [Serializable]
    public class GQCertificateImp : CustomerFormBase, IAuditBase
    {
        public GQCertificateImp() { }

        ///<summary>
        ///毕业生UUID
        ///</summary>
        public Guid ImpId { get; set; }

        ///<summary>
        ///项目Id
        ///</summary>
        public Guid ProjectID { get; set; }
        ///<summary>
        ///毕业生数量
        ///</summary>
        public string Remark { get; set; }

        ///<summary>
        ///单位Id
        ///</summary>
        public string CompanyId { get; set; }

        ///<summary>
        ///审批结果
        ///10指审核状态为空;11-申请中,12-作废,13-通过
        ///</summary>
        public int? AuditState { get; set; }

        ///<summary>
        ///创建用户
        ///</summary>
        public string Creator { get; set; }

        ///<summary>
        ///创建时间
        ///</summary>
        public DateTime CreateTime { get; set; }

        ///<summary>
        ///更新用户
        ///</summary>
        public string UpdateUser { get; set; }

        ///<summary>
        ///更新时间
        ///</summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 毕业类型 1.脱岗取证 2.上岗取证 3.技能等级取证 4.三项费用
        /// </summary>
        public int ApplyType { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjectName { get; set; }

        ///<summary>
        ///删除标识
        ///</summary>
        public int DeleteSign { get; set; }

        /// <summary>
        /// Recomputed on each read, so it follows the current ApplyType.
        /// </summary>
        public string View => GetUrl();

        public object VueViewData => GetViewData();

        /// <summary>
        /// Always an empty string for this type.
        /// </summary>
        public string WarningUrl => "";
        /// <summary>
        /// Maps ApplyType 1 to 4 onto four page paths, and values outside 1 to 4, including the
        /// default 0, return an empty string. Case 2 points at a page directly under the graduation
        /// folder, while the other cases sit in their own subfolders.
        /// </summary>
        public string GetUrl()
        {
            var url = string.Empty;
            // 申请类型 1-取证,2-专项,3-技能等级
            if (ApplyType == 1)
            {
                url = "/trainplan/certificateTrain/graduation/takeRe/index.vue";
            }
            else if (ApplyType == 2)
            {
                url = "/trainplan/certificateTrain/graduation/view.vue";
            }
            else if (ApplyType == 3)
            {
                url = "/trainplan/certificateTrain/graduation/skillLevel/index.vue";
            }
            else if (ApplyType == 4)
            {
                url = "/trainplan/certificateTrain/graduation/three/index.vue";
            }
            return url;
        }
        /// <summary>
        /// Builds a new anonymous object of ImpId, ApplyType, ProjectName and ProjectID each time
        /// VueViewData is read.
        /// </summary>
        public object GetViewData()
        {

            return new
            {
                ImpId,
                ApplyType,
                ProjectName,
                ProjectID
            };

        }

        /// <summary>
        /// Reads twelve columns by name, and each one must exist. ImpId, ProjectID, CreateTime,
        /// DeleteSign and ApplyType are non-nullable, so a DBNull in any of them throws; AuditState
        /// and UpdateTime become null, and the string fields become null strings.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : GQCertificateImp, new()
        {
            var model = new T();
            model.ImpId = row.Field<Guid>("ImpId");
            model.ProjectID = row.Field<Guid>("ProjectID");
            model.Remark = row.Field<string>("Remark");
            model.CompanyId = row.Field<string>("CompanyId");
            model.AuditState = row.Field<int?>("AuditState");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.ApplyType = row.Field<int>("ApplyType");
            model.ProjectName = row.Field<string>("ProjectName");
            return model;
        }

        public static List<T> DataTableToList<T>(DataTable dt) where T : GQCertificateImp, new()
        {
            // Keeps the table's row order; an empty table gives an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return list;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : GQCertificateImp
        {
            var table = new DataTable();
            table.Columns.Add("ImpId", typeof(System.Guid));
            table.Columns.Add("ProjectID", typeof(System.Guid));
            table.Columns.Add("Remark", typeof(System.String)); 
            table.Columns.Add("CompanyId", typeof(System.String));
            // AuditState is int? on the object, and a null is written as DBNull into this int
            // column by SetField.
            table.Columns.Add("AuditState", typeof(int));
            table.Columns.Add("Creator", typeof(System.String));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(System.String));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DeleteSign", typeof(int));
            table.Columns.Add("ApplyType", typeof(int));
            table.Columns.Add("ProjectName", typeof(System.String));

            // A null list throws here; an empty list returns the schema with no rows.
            foreach (var item in list)
            {
                var row = table.NewRow();
                row.SetField("ImpId", item.ImpId);
                row.SetField("ProjectID", item.ProjectID);
                row.SetField("Remark", item.Remark);
                row.SetField("CompanyId", item.CompanyId);
                row.SetField("AuditState", item.AuditState);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("ApplyType", item.ApplyType);
                row.SetField("ProjectName", item.ProjectName);
                table.Rows.Add(row);
            }
            return table;
        }
        /// <summary>
        /// Evaluated once to the full type name, for example
        /// "TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateImp".
        /// </summary>
        public static string MessageTypeId { get; } = typeof(GQCertificateImp).FullName;
    }
}
