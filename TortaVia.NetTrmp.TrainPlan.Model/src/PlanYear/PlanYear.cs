/*
 * Holds one annual plan record, converts it between ADO.NET rows and objects, and tells the audit
 * side which page and parameters to open for it. DataRowToModel reads sixteen named columns,
 * DataTableToList maps each table row through it in order, and ListToTable writes the same sixteen
 * columns, so its output can be read back. View and VueViewData both branch on SumPublishState
 * through GetUrl and GetViewData, so the page path and its parameters always change together.
 * MessageTypeId exposes the type's full name as a fixed static string.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TortaVia.NetTrmp.Audit.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanYear
{
    /// <summary>
    /// 年度计划表
    /// </summary>
    [Serializable]
    public class PlanYear : IAuditBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PlanYear()
        {
            // Both states start at 0; with SumPublishState 0, View resolves to the add page until
            // the state is set to 1.
            AuditState = 0;
            SumPublishState = 0;
        }

        #region 获取/设置 字段值

        /// <summary>
        /// 编号
        /// </summary>
        public Guid PlanYearId { get; set; }

        /// <summary>
        /// 流程实例id
        /// </summary>
        public Guid LevelFlowId { get; set; }

        /// <summary>
        /// 计划编号
        /// </summary>
        public Guid LevelPlanId { get; set; }

        /// <summary>
        /// 计划名称
        /// </summary>
        public String LevelPlan { get; set; }

        /// <summary>
        /// 模块代码
        /// <para>OffCompany：司局层面、CollegeCompany：二级公司层面</para>
        /// </summary>
        public String MoudleCode { get; set; }

        /// <summary>
        /// 年度
        /// </summary>
        public int YearInfo { get; set; }
     
        /// <summary>
        /// 经办单位(如果是司局年度计划，为中心或培训中心)
        /// </summary>
        public String CompanyID { get; set; }

        /// <summary>
        /// 审核人Id
        /// </summary>
        public String AccountNumber { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        public int AuditState { get; set; }

        /// <summary>
        /// 发布状态
        /// </summary>
        public int SumPublishState { get; set; }

        /// <summary>
        /// 发布人
        /// </summary>
        public String PublishPerson { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public String Creator { get; set; }

        /// <summary>
        /// 新增时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public String UpdatePerson { get; set; }

        /// <summary>
        /// 删除标记，是否删除
        /// </summary>
        public int DelSign { get; set; }
        #endregion

        #region DataRow 和 DataTable 和 List 转换关键方法

        /// <summary>
        /// 将 DataRow 转化为model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row)
            where T : PlanYear, new()
        {
            // The new() constraint lets a caller build a subclass; only the sixteen base columns
            // are filled from the row.
            T model = new T();

            // Guid, int and DateTime reads throw InvalidCastException on DBNull, so PlanYearId,
            // the flow and plan ids, YearInfo, both state columns, AddTime and DelSign must hold
            // values.
            model.PlanYearId = row.Field<Guid>("PlanYearId");
            model.LevelFlowId = row.Field<Guid>("LevelFlowId");
            model.LevelPlanId = row.Field<Guid>("LevelPlanId");
            model.LevelPlan = row.Field<String>("LevelPlan");
            model.MoudleCode = row.Field<String>("MoudleCode");
            model.YearInfo = row.Field<int>("YearInfo");
            model.CompanyID = row.Field<String>("CompanyID");
            // String columns such as AccountNumber and PublishPerson come back null when the cell
            // is DBNull.
            model.AccountNumber = row.Field<String>("AccountNumber");
            model.AuditState = row.Field<int>("AuditState");
            model.SumPublishState = row.Field<int>("SumPublishState");
            model.PublishPerson = row.Field<String>("PublishPerson");
            model.Creator = row.Field<String>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            // UpdateTime is read as DateTime?, turning DBNull into null rather than throwing.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<String>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");

            return model;
        }

        /// <summary>
        /// 将 DataTable 转化为model列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : PlanYear, new()
        {
            // An empty table yields an empty list; a null table throws NullReferenceException.
            var view = new List<T>(dt.Rows.Count);

            // List order follows row order, and the first row that fails conversion aborts the
            // call.
            for (int i = 0; i < dt.Rows.Count; i++)
                view.Add(DataRowToModel<T>(dt.Rows[i]));

            return view;
        }

        /// <summary>
        /// 将 model列表 转化为DataTable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
            where T : PlanYear
        {
            // The new table has no TableName; its column names and order mirror DataRowToModel so
            // the round trip holds.
            var dt = new DataTable();

            dt.Columns.Add("PlanYearId", typeof(Guid));
            dt.Columns.Add("LevelFlowId", typeof(Guid));
            dt.Columns.Add("LevelPlanId", typeof(Guid));
            dt.Columns.Add("LevelPlan", typeof(String));
            dt.Columns.Add("MoudleCode", typeof(String));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("CompanyID", typeof(String));
            dt.Columns.Add("AccountNumber", typeof(String));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("SumPublishState", typeof(int));
            dt.Columns.Add("PublishPerson", typeof(String));
            dt.Columns.Add("Creator", typeof(String));
            dt.Columns.Add("AddTime", typeof(DateTime));
            // A plain DateTime column still accepts DBNull by default, which is how a null
            // UpdateTime is kept.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(String));
            dt.Columns.Add("DelSign", typeof(int));

            // An empty sequence yields the full schema with no rows; a null sequence throws
            // NullReferenceException.
            foreach (var model in list)
            {
                // The row is detached until Rows.Add runs at the end of the loop body.
                var row = dt.NewRow();

                row.SetField("PlanYearId", model.PlanYearId);
                row.SetField("LevelFlowId", model.LevelFlowId);
                row.SetField("LevelPlanId", model.LevelPlanId);
                row.SetField("LevelPlan", model.LevelPlan);
                row.SetField("MoudleCode", model.MoudleCode);
                row.SetField("YearInfo", model.YearInfo);
                row.SetField("CompanyID", model.CompanyID);
                row.SetField("AccountNumber", model.AccountNumber);
                row.SetField("AuditState", model.AuditState);
                row.SetField("SumPublishState", model.SumPublishState);
                row.SetField("PublishPerson", model.PublishPerson);
                row.SetField("Creator", model.Creator);
                row.SetField("AddTime", model.AddTime);
                // SetField stores an UpdateTime without a value as DBNull.Value, and null strings
                // are stored as DBNull as well.
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("UpdatePerson", model.UpdatePerson);
                row.SetField("DelSign", model.DelSign);

                dt.Rows.Add(row);
            }

            return dt;
        }
        #endregion

        #region IAuditBase 成员

        /// <summary>
        /// 视图地址
        /// </summary>
        public String View
        {
            // Evaluated on each read, so changing SumPublishState changes the returned path
            // immediately.
            get { return this.GetUrl(); }
        }

        /// <summary>
        /// 视图参数
        /// </summary>
        public Object VueViewData
        {
            // A new anonymous object is built on every read, matching the branch taken by View.
            get { return this.GetViewData(); }
        }

        /// <summary>
        /// 待审核派工单，获取警报文件
        /// </summary>
        public String WarningUrl
        {
            get { return ""; }
        }




        /// <summary>
        /// Picks the page for this plan from SumPublishState alone.
        /// </summary>
        public string GetUrl()
        {
            // Only the value 1 takes the summary branch; 0, 2, negative values or any other number
            // fall to the add page.
            switch (SumPublishState)
            {
                case 1:
                    return "/trainplan/planyear/summary/list.vue";

                default:
                    return "/trainplan/planyear/add/ListNew.vue";
            }
        }


        /// <summary>
        /// Builds the parameters for the page GetUrl returns; both methods must keep the same
        /// branching or View and VueViewData would disagree.
        /// </summary>
        public object GetViewData()
        {
            switch (SumPublishState)
            {
                case 1:
                    // The summary page gets only Id, for example { Id = PlanYearId } when
                    // SumPublishState is 1.
                    return new { Id = this.PlanYearId };

                default:
                    // Every other state adds TaskType 1, so a fresh instance with SumPublishState
                    // 0 gives { TaskType = 1, Id = PlanYearId }.
                    return new { TaskType = 1, Id = this.PlanYearId };
            }
        }
        #endregion

        /// <summary>
        /// Initialized once per process from typeof(PlanYear), so it stays the base type's full
        /// name even when reached through a subclass.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(PlanYear).FullName;
    }
}
