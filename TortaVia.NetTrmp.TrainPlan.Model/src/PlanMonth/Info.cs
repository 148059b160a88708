/*
 * Holds one plan row, converts it to and from ADO.NET data, and picks the front-end page and
 * parameters used to open it. DataRowToModel reads seventeen columns by name, and DataTableToArray
 * applies it to every row in order. ListToTable builds a table with the same names and types, so
 * the two directions round-trip. View and VueViewData call GetUrl and GetViewData on every read,
 * so both follow the current SumPublishState rather than its value at load time. MessageTypeId is
 * taken from typeof(Info), so it stays the same even for derived types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Audit.Model;
namespace TortaVia.NetTrmp.TrainPlan.Model.PlanMonth
{
    /// <summary>
    /// 实体类PlanMonthInfo 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class Info : IAuditBase
    {
        /// <summary>
        /// Required by the new() constraint on the reader methods; a fresh Info has SumPublishState
        /// 0, so GetUrl picks the non-summary page until the state is set.
        /// </summary>
        public Info() { }
        #region Model

        /// <summary>
        /// 计划ID
        /// </summary>
        public Guid PlanMonthID { get; set; }

        /// <summary>
        /// 计划流程ID
        /// </summary>
        public Guid LevelFlowID { get; set; }
        /// <summary>
        /// 计划层级ID
        /// </summary>
        public Guid LevelPlanID { get; set; }
        /// <summary>
        /// 计划层级
        /// </summary>
        public string LevelPlan { get; set; }
        /// <summary>
        /// 模块编号，1-短期(月度)教育训练；2-综合(季度)教育训练；3-长期(年度)教育训练
        /// </summary>
        public string MoudleCode { get; set; }
        /// <summary>
        /// 计划年份
        /// </summary>
        public int YearInfo { get; set; }
        /// <summary>
        /// 计划月份
        /// </summary>
        public int MonthInfo { get; set; }
        /// <summary>
        /// 计划单位
        /// </summary>
        public string CompanyID { get; set; }
        /// <summary>
        /// 计划发布者
        /// </summary>
        public string AccountNumber { get; set; }
        /// <summary>
        /// 审核状态
        /// </summary>
        public int AuditState { get; set; }
        /// <summary>
        /// 汇总发布状态
        /// </summary>
        public int SumPublishState { get; set; }
        /// <summary>
        /// 计划发布人
        /// </summary>
        public string PublishPerson { get; set; }
        /// <summary>
        /// 计划制定人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 该计划的添加时间
        /// </summary>
        public DateTime AddTime { get; set; }
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 最后修改人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 是否删除
        /// </summary>
        public int DelSign { get; set; }


        #endregion Model


        #region

        /// <summary>
        /// T may derive from Info, but only Info's seventeen columns are filled; a missing column
        /// name throws ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Info, new()
        {
            T model = new T();

            // The three ids, YearInfo, MonthInfo, AuditState, SumPublishState, AddTime and DelSign
            // are non-nullable. A DBNull in any of them throws InvalidCastException, as does a
            // stored type other than the one asked for.
            model.PlanMonthID = row.Field<Guid>("PlanMonthID");
            model.LevelFlowID = row.Field<Guid>("LevelFlowID");
            model.LevelPlanID = row.Field<Guid>("LevelPlanID");
            model.LevelPlan = row.Field<string>("LevelPlan");
            // MoudleCode is read as string, so a numeric column under that name throws
            // InvalidCastException instead of being converted.
            model.MoudleCode = row.Field<string>("MoudleCode");
            model.YearInfo = row.Field<int>("YearInfo");
            model.MonthInfo = row.Field<int>("MonthInfo");
            model.CompanyID = row.Field<string>("CompanyID");
            model.AccountNumber = row.Field<string>("AccountNumber");
            model.AuditState = row.Field<int>("AuditState");
            model.SumPublishState = row.Field<int>("SumPublishState");
            model.PublishPerson = row.Field<string>("PublishPerson");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            // Only UpdateTime is read as nullable, so it is the one date that may hold DBNull.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");

            return model;
        }

        public static T[] DataTableToArray<T>(DataTable dt) where T : Info, new()
        {
            // Sized from the row count up front, so the loop fills every slot exactly once; zero
            // rows give a zero-length array, and a null table throws NullReferenceException.
            T[] ts = new T[dt.Rows.Count];
            for (int i = 0; i < ts.Length; i++)
            {
                ts[i] = DataRowToModel<T>(dt.Rows[i]);
            }

            return ts;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Info
        {
            // SetField finds columns by name, so all seventeen are declared before the loop, or
            // the writes throw ArgumentException; an empty sequence returns the columns alone.
            DataTable dt = new DataTable();
            dt.Columns.Add("PlanMonthID", typeof(Guid));
            dt.Columns.Add("LevelFlowID", typeof(Guid));
            dt.Columns.Add("LevelPlanID", typeof(Guid));
            dt.Columns.Add("LevelPlan", typeof(string));
            dt.Columns.Add("MoudleCode", typeof(string));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("MonthInfo", typeof(int));
            dt.Columns.Add("CompanyID", typeof(string));
            dt.Columns.Add("AccountNumber", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("SumPublishState", typeof(int));
            dt.Columns.Add("PublishPerson", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            foreach (var model in list)
            {
                var row = dt.NewRow();
                row.SetField("PlanMonthID", model.PlanMonthID);
                row.SetField("LevelFlowID", model.LevelFlowID);
                row.SetField("LevelPlanID", model.LevelPlanID);
                row.SetField("LevelPlan", model.LevelPlan);
                row.SetField("MoudleCode", model.MoudleCode);
                row.SetField("YearInfo", model.YearInfo);
                row.SetField("MonthInfo", model.MonthInfo);
                row.SetField("CompanyID", model.CompanyID);
                row.SetField("AccountNumber", model.AccountNumber);
                row.SetField("AuditState", model.AuditState);
                row.SetField("SumPublishState", model.SumPublishState);
                row.SetField("PublishPerson", model.PublishPerson);
                row.SetField("Creator", model.Creator);
                row.SetField("AddTime", model.AddTime);
                // The column is plain DateTime; SetField stores a null UpdateTime as DBNull, which
                // DataRowToModel reads back as null.
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("UpdatePerson", model.UpdatePerson);
                row.SetField("DelSign", model.DelSign);

                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion
        #region IMessageT

        /// <summary>
        /// 消息ID
        /// </summary>
        public static string MessageTypeId { get; } = typeof(Info).FullName;


        /// <summary>
        /// 判断页面地址
        /// </summary>
        public string View { get => GetUrl(); }
        /// <summary>
        /// 页面所需
        /// </summary>
        public object VueViewData { get => GetViewData(); }

        /// <summary>
        /// 消息页链接
        /// </summary>
        public string WarningUrl { get => ""; }
        /// <summary>
        /// 得到页面路由别名
        /// </summary>
        /// <returns></returns>
        public string GetUrl()
        {
            // Only SumPublishState 1 routes to the summary list page; every other value, including
            // the default 0, goes to the add list page.
            switch (this.SumPublishState)
            {
                case 1:
                    return "/trainplan/planMonth/summary/list.vue";
                default:
                    return "/trainplan/planMonth/add/listNew.vue";
            }

        }
        /// <summary>
        /// 返回页面需要的参数
        /// </summary>
        /// <returns></returns>
        public object GetViewData()
        {
            // Uses the same switch as GetUrl, so the parameters always pair with the page chosen
            // there: state 1 gives only the plan id, and any other value gives an object with
            // eight members.
            switch (this.SumPublishState)
            {
                case 1:
                    // For example, a plan with SumPublishState 1 yields { id = PlanMonthID }, and
                    // View is the summary list path.
                    return new { id = this.PlanMonthID };
                default:
                    // A fixed state of 1 is sent whatever the plan's own states are, along with
                    // the plan id, month, year, level, level id, module code and company. For
                    // example, SumPublishState 0 with MonthInfo 5 gives state = 1 and MonthInfo =
                    // 5.
                    return new
                    {
                        state = 1,
                        PlanMonthID = this.PlanMonthID,
                        MonthInfo = this.MonthInfo,
                        LevelPlan = this.LevelPlan,
                        LevelPlanID = this.LevelPlanID,
                        MoudleCode = this.MoudleCode,
                        YearInfo = this.YearInfo,
                        CompanyID = this.CompanyID
                    };
            }
        }
        #endregion


    }
}
