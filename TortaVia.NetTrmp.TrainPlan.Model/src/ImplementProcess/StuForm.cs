/*
 * Keeps a form record tied to a StuID, with audit state, application form, plan link and project
 * type. It converts this record to and from DataRows and supplies what an audit screen needs to
 * open it. The converters map only the 12 properties declared here, and ListToTable writes the
 * same 12 columns that DataRowToModel reads. GetUrl chooses a page path from ProjType and View
 * returns it, while GetViewData packs StuID and ID for that page. ResponseStu adds a count and a
 * creator name that the converters do not touch.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    [Serializable]
    [SupportAudition]
    public class StuForm: CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public StuForm()
        {
            // DataRowToModel overwrites both values after new T(), so these defaults only apply to
            // records built in code.
            AddTime = DateTime.Now;
            DelSign = (int)Model.Enums.DelSignValue.Normal;
        }
        /// <summary>
        /// 主键
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 学生申请表关联Id
        /// </summary>
        public Guid StuID { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        public int? AuditState { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public String Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 修改人修
        /// </summary>
        public String UpdatePerson { get; set; }

        /// <summary>
        /// 删除标记
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// 申请形式
        /// </summary>
        public int ApplyForm { get; set; }

        /// <summary>
        /// 培训计划 LevelPlan ID
        /// </summary>
        public Guid? LevelPlanId { get; set; }

        /// <summary>
        /// 项目 MoudleCode
        /// </summary>
        public String MoudleCode { get; set; }

        /// <summary>
        /// 项目类型
        /// </summary>
        public int? ProjType { get; set; }

        /// <summary>
        /// DataRow转Model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : StuForm, new()
        {
            // Only columns declared on StuForm are read. Members inherited from CustomerFormBase
            // and subclass extras such as ResponseStu.stuNum stay as new T() leaves them.
            T item = new T();
            item.ID = row.Field<Guid>("ID");
            item.StuID = row.Field<Guid>("StuID");
            // AuditState and ProjType are nullable, so DBNull becomes null. ApplyForm, DelSign and
            // the Guid keys are not, and DBNull there throws InvalidCastException.
            item.AuditState = row.Field<int?>("AuditState");
            item.Creator = row.Field<String>("Creator");
            item.AddTime = row.Field<DateTime>("AddTime");
            item.UpdateTime = row.Field<DateTime?>("UpdateTime");
            item.UpdatePerson = row.Field<String>("UpdatePerson");
            item.DelSign = row.Field<int>("DelSign");
            item.ApplyForm = row.Field<int>("ApplyForm");
            item.LevelPlanId = row.Field<Guid?>("LevelPlanId");
            item.MoudleCode = row.Field<String>("MoudleCode");
            item.ProjType = row.Field<int?>("ProjType");
            return item;
        }

        /// <summary>
        /// DataTable转Model数组
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : StuForm, new()
        {
            // Sized from Rows.Count, so an empty table yields an empty array.
            T[] ts = new T[dt.Rows.Count];
            for (int i = 0; i < ts.Length; i++)
                ts[i] = DataRowToModel<T>(dt.Rows[i]);
            return ts;
        }

        /// <summary>
        /// List转DataTable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : StuForm
        {
            // AuditState and ProjType use int columns because DataColumn cannot take int?.
            // SetField stores their nulls as DBNull.
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("StuID", typeof(Guid));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("ApplyForm", typeof(int));
            dt.Columns.Add("LevelPlanId", typeof(Guid));
            dt.Columns.Add("MoudleCode", typeof(string));
            dt.Columns.Add("ProjType", typeof(int));

            foreach (var item in list)
            {
                var row = dt.NewRow();
                row.SetField("ID", item.ID);
                row.SetField("StuID", item.StuID);
                row.SetField("AuditState", item.AuditState);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("DelSign", item.DelSign);
                row.SetField("ApplyForm", item.ApplyForm);
                row.SetField("LevelPlanId", item.LevelPlanId);
                row.SetField("MoudleCode", item.MoudleCode);
                row.SetField("ProjType", item.ProjType);
                dt.Rows.Add(row);
            }
            return dt;
        }
        #region 审核
        public string View
        {
            // Recomputed on every read, so the path follows the current ProjType.
            get { return GetUrl(); }
        }
        public object VueViewData
        {
            get { return GetViewData(); }

        }

        public string WarningUrl
        {
            get { return ""; }
        }

        public string GetUrl()
        {
            string url = "/trainplan/implementProcess/apply/apply.vue";
            // ProjType is int?, so null or any value other than 2, 3, 4 or 6 keeps the default
            // path. For example, ProjType 3 returns the specialApply page, and ProjType 5 or null
            // returns the implementProcess apply page.
            if (ProjType == 2)
            {
                url = "/trainplan/certificateTrain/apply/takeReApply/apply.vue";
            }
            else if (ProjType == 3)
            {
                url = "/trainplan/certificateTrain/apply/specialApply/apply.vue";
            } 
            else if (ProjType == 4)
            {
                url = "/trainplan/certificateTrain/apply/skillLevel/apply.vue";
            }
            else if (ProjType == 6)
            {
                url = "/trainplan/certificateTrain/apply/threeApply/apply.vue";
            }
            return url;
        }
        public object GetViewData()
        {
            // A new anonymous object on each call. id is fixed at 1 for every record, while sid
            // and fid carry this form's StuID and ID.
            return new { id = 1, sid = StuID, fid = ID };
        }
        /// <summary>
        /// Static and set once from typeof(StuForm), so it reads the StuForm full name even when
        /// reached through ResponseStu.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(StuForm).FullName;
        #endregion
    }
    /// <summary>
    /// The converters are inherited unchanged, so DataRowToModel&lt;ResponseStu&gt; fills only
    /// StuForm properties. stuNum stays 0 and CreatorName null until set some other way.
    /// </summary>
    public class ResponseStu : StuForm
    {
        /// <summary>
        /// 单位人数统计
        /// </summary>
        public int stuNum { get; set; }

        /// <summary>
        /// 申报单位
        /// </summary>
        public string CreatorName { get; set; }
    }
}
