/*
 * Holds a certification application and lets it take part in the audit flow through IAuditBase.
 * View and VueViewData are recomputed on each read from ApplyType and the ids, which selects a Vue
 * page path and the data passed to that page. The static DataRowToModel, DataTableToList and
 * ListToTable methods convert between DataRow/DataTable form and this object using eleven named
 * columns. MessageTypeId exposes the class's full type name.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    /// <summary>
    /// 取证申请
    /// </summary>
    [Serializable]
    [SupportAuditionAttribute]
    public class GQCertificateApply : IAuditBase
    {
        public GQCertificateApply() { }

        ///<summary>
        ///取证申请UUID
        ///</summary>
        public Guid ApplyId { get; set; }

        ///<summary>
        ///项目Id
        ///</summary>
        public Guid? ProjectId { get; set; }

        ///<summary>
        ///申请类别,1-岗位取证/专项取证,3-技能等级申请
        ///</summary>
        public int ApplyType { get; set; }

        ///<summary>
        ///审核状态
        ///10指审核状态为空;11-申请中,12-作废,13-通过
        ///</summary>
        public int AuditState { get; set; }

        ///<summary>
        ///备注
        ///</summary>
        public string Remark { get; set; }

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

        ///<summary>
        ///删除标识
        ///</summary>
        public int DeleteSign { get; set; }

        ///<summary>
        ///单位Id
        ///</summary>
        public string CompanyId { get; set; }
        /// <summary>
        /// Recomputed on every access, so changing ApplyType changes the page returned.
        /// </summary>
        public string View => GetUrl();

        public object VueViewData => GetViewData();

        /// <summary>
        /// Always an empty string for this type.
        /// </summary>
        public string WarningUrl => "";
        /// <summary>
        /// Selects the view page by ApplyType: 1, 2 and 3 each map to their own page path, and any
        /// other value, such as 0 on a new object, returns an empty string.
        /// </summary>
        public string GetUrl()
        {
            var url = string.Empty;
            // 申请类型 1-取证,2-专项,3-技能等级
            if (ApplyType == 1)
            {
                url = "/trainplan/certificateTrain/apply/takeReApply/view.vue";
            }
            else if (ApplyType == 2)
            {
                url = "/trainplan/certificateTrain/apply/specialApply/view.vue";
            }
            else if (ApplyType == 3)
            {
                url = "/trainplan/certificateTrain/apply/skillLevel/view.vue";
            }
            return url;
        }
        /// <summary>
        /// Builds a fresh anonymous object with ApplyId, ApplyType and ProjectId; Func is the char
        /// literal '1', not a string or a number.
        /// </summary>
        public object GetViewData()
        {
            return new
            {
                ApplyId,
                ApplyType,
                ProjectId,
                Func = '1'
            };

        }

        /// <summary>
        /// Reads eleven columns by name. ApplyId, ApplyType, AuditState, CreateTime and DeleteSign
        /// are non-nullable and throw on DBNull, while ProjectId and UpdateTime come back as null
        /// and the string fields as null strings.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : GQCertificateApply, new()
        {
            var model = new T();
            model.ApplyId = row.Field<Guid>("ApplyId");
            model.ApplyType = row.Field<int>("ApplyType");
            model.ProjectId = row.Field<Guid?>("ProjectId");
            model.AuditState = row.Field<int>("AuditState");
            model.Remark = row.Field<string>("Remark");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.CompanyId = row.Field<string>("CompanyId");
            return model;
        }

        public static List<T> DataTableToList<T>(DataTable dt) where T : GQCertificateApply, new()
        {
            // Produces one model per row, in table order; an empty table gives an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return list;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : GQCertificateApply
        {
            var table = new DataTable();
            table.Columns.Add("ApplyId", typeof(System.Guid));
            table.Columns.Add("ProjectId", typeof(System.Guid));
            table.Columns.Add("ApplyType", typeof(int));
            table.Columns.Add("AuditState", typeof(int));
            table.Columns.Add("Remark", typeof(System.String));
            table.Columns.Add("Creator", typeof(System.String));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(System.String));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DeleteSign", typeof(int));
            table.Columns.Add("CompanyId", typeof(System.String));

            // A null list throws at the foreach; an empty list returns the eleven-column table
            // with no rows.
            foreach (var item in list)
            {
                var row = table.NewRow();
                row.SetField("ApplyId", item.ApplyId);
                // ProjectId and UpdateTime are nullable on the object; SetField writes DBNull for
                // their null values into the plain Guid and DateTime columns.
                row.SetField("ProjectId", item.ProjectId);
                row.SetField("ApplyType", item.ApplyType);
                row.SetField("AuditState", item.AuditState);
                row.SetField("Remark", item.Remark);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("CompanyId", item.CompanyId);
                table.Rows.Add(row);
            }
            return table;
        }
        /// <summary>
        /// Set once to the full type name, for example
        /// "TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateApply"; subclasses share
        /// this value rather than getting their own name.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(GQCertificateApply).FullName;
    }
}
