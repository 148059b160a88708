/*
 * Holds one training implementation record and converts it to and from DataRow/DataTable form by
 * column name. DataRowToModel reads one row, DataTableToList applies it to each row in order, and
 * ListToTable builds a 27-column table whose names match those read back. The class also
 * implements IAuditBase and exposes a fixed view path and a small anonymous object holding its
 * four key ids, which View and VueViewData recompute on each read. MessageTypeId gives the type's
 * full name as a fixed identifier.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainImplement
{
    /// <summary>
    /// <para>培训实施或教育方案表</para>
    /// </summary>
    [Serializable] //序列化标记
    [SupportAuditionAttribute]
    public class TrainImplement : IAuditBase
    {
        #region 字段属性
        /// <summary>
        /// <para>Model属性【ImpId】</para>
        /// <para>ImpId</para>
        /// <para>NOT NULL、PK</para>
        /// </summary>
        public Guid ImpId { get; set; }

        /// <summary>
        /// <para>Model属性【TrainProgramId】</para>
        /// <para>培训方案ID</para>
        /// </summary>
        public Guid TrainProgramId { get; set; }

        /// <summary>
        /// <para>Model属性【PlanDetailId】</para>
        /// <para>培训计划详情ID</para>
        /// </summary>
        public Guid PlanDetailId { get; set; }

        /// <summary>
        /// <para>Model属性【ResolveDetailId】</para>
        /// <para>方案课程计划安排ID</para>
        /// </summary>
        public Guid ResolveDetailId { get; set; }

        /// <summary>
        /// <para>Model属性【CompanyId】</para>
        /// <para>单位ID</para>
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// <para>Model属性【LevelPlanId】</para>
        /// <para>课程内容ID</para>
        /// </summary>
        public Guid LevelPlanId { get; set; }

        /// <summary>
        /// <para>Model属性【MoudleCode】</para>
        /// <para>专题分类编码(TCCourseCategory的编码)</para>
        /// </summary>
        public string MoudleCode { get; set; }

        /// <summary>
        /// <para>Model属性【Cost】</para>
        /// <para>课程费用</para>
        /// </summary>
        public decimal Cost { get; set; }

        /// <summary>
        /// 总学时
        /// </summary>
        public decimal CountClassHour { get; set; }

        /// <summary>
        /// <para>Model属性【ScorePercentage】</para>
        /// <para>成绩比例</para>
        /// </summary>
        public decimal? ScorePercentage { get; set; }

        /// <summary>
        /// <para>Model属性【SatifyTableId】</para>
        /// <para>满意度调查表ID</para>
        /// </summary>
        public Guid? SatifyTableId { get; set; }

        /// <summary>
        /// 是否启用评价  0：不启用 1：启用
        /// </summary>
        public int AssessSwitch { get; set; }

        /// <summary>
        /// <para>Model属性【EvaluationId】</para>
        /// <para>综合评价表ID</para>
        /// </summary>
        public Guid? EvaluationId { get; set; }

        /// <summary>
        /// the state of report, 0:non report 1:report
        /// </summary>
        public int? IsEvaluation { get; set; }

        /// <summary>
        /// 审核标志
        /// </summary>
        public int AuditState
        {
            // Plain auto-property; DataRowToModel reads it as a non-nullable int, so a DBNull
            // AuditState column throws.
            get; set;
        }    

        /// <summary>
        /// <para>Model属性【BeginTime】</para>
        /// <para>开始时间</para>
        /// </summary>
        public DateTime? BeginTime { get; set; }

        /// <summary>
        /// <para>Model属性【EndTime】</para>
        /// <para>结束时间</para>
        /// </summary>
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// <para>Model属性【DeleteSign】</para>
        /// <para>删除标志</para>
        /// </summary>
        public int DeleteSign { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// <para>Model属性【CreateTime】</para>
        /// <para>创建时间</para>
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// <para>Model属性【UpdateUser】</para>
        /// <para>修改人</para>
        /// </summary>
        public string UpdateUser { get; set; }
        /// <summary>
        /// <para>Model属性【UpdateTime】</para>
        /// <para>修改时间</para>
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 满意度调查表提交时间
        /// </summary>
        public DateTime? SatifyTableTime { get; set; }

        /// <summary>
        /// 班级ID
        /// </summary>
        public Guid? TrainingClassId { get; set; }

        /// <summary>
        /// 班级名称
        /// </summary>
        public string TrainingClassName { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// Nullable, so a missing offline score becomes null in DataRowToModel and DBNull in
        /// ListToTable.
        /// </summary>
        public decimal? OfflineScore { get; set; }

        /// <summary>
        /// Not read by DataRowToModel or written by ListToTable, so it holds only values set
        /// directly in code.
        /// </summary>
        public int MarkCourseFees { get; set; }

        /// <summary>
        /// Evaluated on every access by calling GetUrl, so it always equals that method's result.
        /// </summary>
        public string View => GetUrl();

        /// <summary>
        /// Rebuilt on each access, so it reflects the id properties at that moment rather than when
        /// the object was created.
        /// </summary>
        public object VueViewData => GetViewData();
        
        public string GetUrl()
        {
            // The interpolated string has no placeholders, so every instance returns the same
            // path.
            return $"/trainplan/implementProcess/trainImplement/view.vue";
        }
        public object GetViewData()
        {
            // An anonymous object whose member names come from the four properties ImpId,
            // TrainProgramId, ResolveDetailId and PlanDetailId. Its members are read-only copies
            // of the current Guid values.
            return new
            {
                ImpId,
                TrainProgramId,
                ResolveDetailId,
                PlanDetailId
            };
        }
        #region 自定义字段
        /// <summary>
        /// 警告连接 默认是空
        /// </summary>
        public string WarningUrl
        {
            get
            {
                // Always the empty string; no instance state affects it.
                return "";
            }
        }
        #endregion
        #endregion

        #region 数据处理
        /// <summary>
        /// 将指定的行数据赋值给类实进体中
        /// </summary>
        /// <typeparam name="T">返回实例类型</typeparam>
        /// <param name="row">行数据</param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainImplement,new()
        {
            // Requires a parameterless constructor; the result is a T, so a derived type can be
            // filled with just the base columns.
            T model = new T() ;

            // Each Field<T> call looks up the column by name. A missing column throws, and DBNull
            // in a non-nullable Guid, decimal, int or DateTime column throws.
            model.ImpId = row.Field<Guid>("ImpId");
            model.TrainProgramId = row.Field<Guid>("TrainProgramId");
            model.ResolveDetailId = row.Field<Guid>("ResolveDetailId");
            model.PlanDetailId = row.Field<Guid>("PlanDetailId");
            model.CompanyId = row.Field<string>("CompanyId");
            model.LevelPlanId = row.Field<Guid>("LevelPlanId");
            model.MoudleCode = row.Field<string>("MoudleCode");
            // Cost and CountClassHour are read as plain decimal, so both must be present in every
            // row. For example, a row with Cost 50 and CountClassHour 10 yields those values, but
            // DBNull in either column throws.
            model.Cost = row.Field<decimal>("Cost");
            model.CountClassHour = row.Field<decimal>("CountClassHour");
            // ScorePercentage, SatifyTableId, EvaluationId, IsEvaluation and the begin and end
            // times are nullable reads, so DBNull in them becomes null.
            model.ScorePercentage = row.Field<decimal?>("ScorePercentage");
            model.SatifyTableId = row.Field<Guid?>("SatifyTableId");
            model.AssessSwitch = row.Field<int>("AssessSwitch");
            model.EvaluationId = row.Field<Guid?>("EvaluationId");
            model.IsEvaluation = row.Field<int?>("IsEvaluation");
            model.BeginTime = row.Field<DateTime?>("BeginTime");
            model.EndTime = row.Field<DateTime?>("EndTime");
            model.DeleteSign = row.Field<int>("DeleteSign");
            // AuditState is read after DeleteSign even though ListToTable declares it earlier; the
            // order does not matter because lookup is by name.
            model.AuditState = row.Field<int>("AuditState");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.Address = row.Field<string>("Address");
            model.SatifyTableTime = row.Field<DateTime?>("SatifyTableTime");
            model.TrainingClassId = row.Field<Guid?>("TrainingClassId");
            model.TrainingClassName = row.Field<string>("TrainingClassName");
            model.OfflineScore = row.Field<decimal?>("OfflineScore");
            return model;
        }

        /// <summary>
        /// 读取表为实体列表
        /// </summary>
        /// <typeparam name="T">要返回的model类型</typeparam>
        /// <param name="dt">指定的行</param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainImplement, new()
        {
            // Preallocates for the row count, and an empty table gives an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (var n = 0; n < dt.Rows.Count; n++)
            {
                // Rows keep their order, so index n in the list is row n; an exception in any row
                // aborts the whole conversion.
                var t = DataRowToModel<T>(dt.Rows[n]);
                list.Add(t);
            }

            return list;
        }

        /// <summary>
        /// 将指定的列表进行转换为指定的表格数据
        /// </summary>
        /// <typeparam name="T">进行转换的实体类型</typeparam>
        /// <param name="list">指定的列表</param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainImplement
        {
            // The 27 columns are added before any row so that NewRow produces rows with this
            // schema; an empty list still gives a table with every column and no rows.
            var dt = new DataTable();
            dt.Columns.Add("ImpId", typeof(Guid));
            dt.Columns.Add("TrainProgramId", typeof(Guid));
            dt.Columns.Add("ResolveDetailId", typeof(Guid));
            dt.Columns.Add("PlanDetailId", typeof(Guid));
            dt.Columns.Add("CompanyId", typeof(string));
            dt.Columns.Add("LevelPlanId", typeof(Guid));
            dt.Columns.Add("MoudleCode", typeof(string));
            dt.Columns.Add("Cost", typeof(decimal));
            dt.Columns.Add("CountClassHour", typeof(decimal));
            // Nullable model properties get columns typed by their underlying type; DataColumn
            // allows DBNull by default, so null values fit.
            dt.Columns.Add("ScorePercentage", typeof(decimal));
            dt.Columns.Add("SatifyTableId", typeof(Guid));
            dt.Columns.Add("AssessSwitch", typeof(int));
            dt.Columns.Add("EvaluationId", typeof(Guid));
            dt.Columns.Add("IsEvaluation", typeof(int));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("BeginTime", typeof(DateTime));
            dt.Columns.Add("EndTime", typeof(DateTime));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("Address", typeof(string));
            dt.Columns.Add("SatifyTableTime", typeof(DateTime));
            dt.Columns.Add("TrainingClassId", typeof(Guid));
            dt.Columns.Add("TrainingClassName", typeof(string));
            dt.Columns.Add("OfflineScore", typeof(decimal));
            // One row per model in enumeration order; a null entry throws at the first property
            // access.
            foreach (var model in list)
            {
                // The row is detached until Rows.Add, so a failure partway through leaves no
                // half-filled row in the table.
                var dr = dt.NewRow();
                dr.SetField("ImpId", model.ImpId);
                dr.SetField("TrainProgramId", model.TrainProgramId);
                dr.SetField("ResolveDetailId", model.ResolveDetailId);
                dr.SetField("PlanDetailId", model.PlanDetailId);
                dr.SetField("CompanyId", model.CompanyId);
                dr.SetField("LevelPlanId", model.LevelPlanId);
                dr.SetField("MoudleCode", model.MoudleCode);
                dr.SetField("Cost", model.Cost);
                dr.SetField("CountClassHour", model.CountClassHour);
                // SetField writes DBNull for a null nullable value; for example, a null
                // ScorePercentage leaves the cell as DBNull.
                dr.SetField("ScorePercentage", model.ScorePercentage);
                dr.SetField("SatifyTableId", model.SatifyTableId);
                dr.SetField("AssessSwitch", model.AssessSwitch);
                dr.SetField("EvaluationId", model.EvaluationId);
                dr.SetField("IsEvaluation", model.IsEvaluation);
                dr.SetField("AuditState", model.AuditState);
                // BeginTime and EndTime are set before DeleteSign here, unlike the column order;
                // SetField matches by name, so the order has no effect.
                dr.SetField("BeginTime", model.BeginTime);
                dr.SetField("EndTime", model.EndTime);
                dr.SetField("DeleteSign", model.DeleteSign);
                dr.SetField("Creator", model.Creator);
                dr.SetField("CreateTime", model.CreateTime);
                dr.SetField("UpdateUser", model.UpdateUser);
                dr.SetField("UpdateTime", model.UpdateTime);
                dr.SetField("Address", model.Address);
                dr.SetField("SatifyTableTime", model.SatifyTableTime);
                dr.SetField("TrainingClassId", model.TrainingClassId);
                dr.SetField("TrainingClassName", model.TrainingClassName);
                dr.SetField("OfflineScore", model.OfflineScore);
                dt.Rows.Add(dr);
            }

            return dt;
        }
        #endregion


        /// <summary>
        /// Initialized once when the type is first used; because it is static on this class, it
        /// names TrainImplement even when a derived type is in use.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(TrainImplement).FullName;
    }
}
