/*
 * Carries one numbered item of a plan under an ApplicationID, with a start and end time, content
 * and standard text, scores and appraisals, submit counters and a delete sign. It also converts
 * that item to and from ADO.NET DataRow and DataTable form. DataTableToList hands each row to
 * DataRowToModel, which reads 25 named columns into a new T. ListToTable declares the same 25
 * columns with matching types and writes one row per model, so its output can be read back through
 * DataTableToList. Properties outside those 25 are carried by neither method.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.Apprentice
{
    /// <summary>
    /// @doc 实体模型
    /// @Name PlanInfo（实体模型）
    /// @Code TortaVia.NetTrmp.TrainPlan.Model
    /// @Generate 2021年8月25日 16:49:26
    /// @Table PlanInfo（）
    /// <returns></returns>
    /// </summary>
    [Serializable]
    public class PlanInfo
    {
        /// <summary>
        /// DelayState starts false, which is also the bool default. DataRowToModel does not read it
        /// and ListToTable does not write it.
        /// </summary>
        public bool DelayState { get; set; } = false;

        /// <summary>
        /// Does nothing; the new() constraint on DataRowToModel and DataTableToList calls this
        /// public parameterless constructor.
        /// </summary>
        public PlanInfo()//构造函数初始化
        {


        }
        #region Model
        /// <summary>
        /// ID
        /// </summary>
        /// <value></value>  
        public Guid ID { get; set; }


        /// <summary>
        /// 申请ID
        /// </summary>
        /// <value></value>  
        public Guid ApplicationID { get; set; }


        /// <summary>
        /// 序号
        /// </summary>
        /// <value></value>  
        public int Number { get; set; }


        /// <summary>
        /// 申请时间开始时间
        /// </summary>
        /// <value></value>  
        public DateTime TimeStart { get; set; }


        /// <summary>
        /// 申请时间结束时间
        /// </summary>
        /// <value></value>  
        public DateTime TimeEnd { get; set; }


        /// <summary>
        /// 学习（培训）内容
        /// </summary>
        /// <value></value>  
        public string Content { get; set; }


        /// <summary>
        /// 完成标准
        /// </summary>
        /// <value></value>  
        public string Standard { get; set; }


        /// <summary>
        /// 师傅考核
        /// </summary>
        /// <value></value>  
        public string Examining { get; set; }


        /// <summary>
        /// 师傅评分
        /// </summary>
        /// <value></value>  
        public decimal? ExaminingScore { get; set; }


        /// <summary>
        /// 是否合格
        /// </summary>
        /// <value></value>  
        public int? IFQualified { get; set; }


        /// <summary>
        /// 师傅评语
        /// </summary>
        /// <value></value>  
        public string MasterAppraise { get; set; }


        /// <summary>
        /// 师傅评分分数
        /// </summary>
        /// <value></value>  
        public decimal? MasterAppraiseScore { get; set; }


        /// <summary>
        /// 徒弟评语
        /// </summary>
        /// <value></value>  
        public string AppernticeAppraise { get; set; }


        /// <summary>
        /// 徒弟评语分数
        /// </summary>
        /// <value></value>  
        public decimal? AppernticeAppraiseScore { get; set; }


        /// <summary>
        /// 设备操作规范
        /// </summary>
        /// <value></value>  
        public string AppernticeingScore { get; set; }


        /// <summary>
        /// 备注
        /// </summary>
        /// <value></value>  
        public string Remark { get; set; }


        /// <summary>
        /// 创建人
        /// </summary>
        /// <value></value>  
        public string Creator { get; set; }


        /// <summary>
        /// 创建时间
        /// </summary>
        /// <value></value>  
        public DateTime AddTime { get; set; }


        /// <summary>
        /// 修改时间
        /// </summary>
        /// <value></value>  
        public DateTime? UpdateTime { get; set; }


        /// <summary>
        /// 修改人
        /// </summary>
        /// <value></value>  
        public string UpdatePerson { get; set; }


        /// <summary>
        /// 状态
        /// </summary>
        /// <value></value>  
        public int DelSign { get; set; }


        /// <summary>
        /// 提交师傅已通过次数
        /// </summary>
        /// <value></value>  
        public int? MasterSubmitNum { get; set; }


        /// <summary>
        /// 提交师傅是否已通过
        /// </summary>
        /// <value></value>  
        public int? MasterIsSubmit { get; set; }


        /// <summary>
        /// 提交徒弟已通过次数
        /// </summary>
        /// <value></value>  
        public int? ApprenticeSubmitNum { get; set; }


        /// <summary>
        /// 提交徒弟是否已通过
        /// </summary>
        /// <value></value>  
        public int? ApprenticeIsSubmit { get; set; }
        /// <summary>
        /// The three file fields here and the three file-name fields after them are plain strings
        /// that neither conversion touches, so after a table round trip they are null.
        /// </summary>
        public string AssessmentFile { get; set; }

        public string MasterCommentFile { get; set; }

        public string ApprenticeCommentFile { get; set; }

        public string AssessmentFileName { get; set; }
        public string MasterCommentFileName { get; set; }
        public string ApprenticeCommentFileName { get; set; }

        /// <summary>
        /// The five numbered apprentice scores are non-nullable decimals, separate from the
        /// nullable AppernticeAppraiseScore. They start at 0 and are not in any column mapping.
        /// </summary>
        public decimal AppernticeAppraiseScore1 { get; set; }
        public decimal AppernticeAppraiseScore2 { get; set; }
        public decimal AppernticeAppraiseScore3 { get; set; }
        public decimal AppernticeAppraiseScore4 { get; set; }
        public decimal AppernticeAppraiseScore5 { get; set; }
        /// <summary>
        /// CurrentStage starts at 0 and DelayDate is kept as text, not as a DateTime; both are also
        /// left out of the conversions.
        /// </summary>
        public int CurrentStage { get; set; }
        public string DelayDate { get; set; }

        /// <summary>
        /// 数据表行转换成实体类
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>  
        public static T DataRowToModel<T>(DataRow row) where T : PlanInfo, new()
        {
            // Creates the requested T. Members outside the 25 columns below keep their initial
            // values, so DelayState comes back false and the five numbered scores come back 0.
            T model = new T();
            // Non-nullable reads throw InvalidCastException on a DBNull cell and ArgumentException
            // on a missing column. This applies to ID, ApplicationID, Number, TimeStart, TimeEnd,
            // AddTime and DelSign.
            model.ID = row.Field<Guid>("ID");
            model.ApplicationID = row.Field<Guid>("ApplicationID");
            model.Number = row.Field<int>("Number");
            model.TimeStart = row.Field<DateTime>("TimeStart");
            model.TimeEnd = row.Field<DateTime>("TimeEnd");
            model.Content = row.Field<string>("Content");
            model.Standard = row.Field<string>("Standard");
            model.Examining = row.Field<string>("Examining");
            // Field casts rather than converts, so this cell must hold a decimal or DBNull. DBNull
            // becomes null, and a double or int value throws InvalidCastException; the decimal
            // columns made by ListToTable satisfy this.
            model.ExaminingScore = row.Field<decimal?>("ExaminingScore");
            model.IFQualified = row.Field<int?>("IFQualified");
            model.MasterAppraise = row.Field<string>("MasterAppraise");
            model.MasterAppraiseScore = row.Field<decimal?>("MasterAppraiseScore");
            model.AppernticeAppraise = row.Field<string>("AppernticeAppraise");
            model.AppernticeAppraiseScore = row.Field<decimal?>("AppernticeAppraiseScore");
            // AppernticeingScore is read as text, not as a number, unlike the score fields around
            // it.
            model.AppernticeingScore = row.Field<string>("AppernticeingScore");
            model.Remark = row.Field<string>("Remark");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            // The four submit fields are nullable ints, so DBNull cells come back as null rather
            // than 0, and any numeric comparison must handle null.
            model.MasterSubmitNum = row.Field<int?>("MasterSubmitNum");
            model.MasterIsSubmit = row.Field<int?>("MasterIsSubmit");
            model.ApprenticeSubmitNum = row.Field<int?>("ApprenticeSubmitNum");
            model.ApprenticeIsSubmit = row.Field<int?>("ApprenticeIsSubmit");
            return model;
        }

        /// <summary>
        /// 数据表转换成实体列表
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>  
        public static List<T> DataTableToList<T>(DataTable dt) where T : PlanInfo, new()
        {
            // Sized to the row count. An empty table yields an empty list, and a null table throws
            // NullReferenceException.
            List<T> modelList = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Conversion follows table order and stops at the first row whose typed read
                // throws, so no partial list is returned.
                modelList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return modelList;
        }

        /// <summary>
        /// 实体列表转换成数据表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>  
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : PlanInfo
        {
            // The schema is declared before the loop, so an empty list still returns a table with
            // all 25 columns and no rows.
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("ApplicationID", typeof(Guid));
            dt.Columns.Add("Number", typeof(int));
            dt.Columns.Add("TimeStart", typeof(DateTime));
            dt.Columns.Add("TimeEnd", typeof(DateTime));
            dt.Columns.Add("Content", typeof(string));
            dt.Columns.Add("Standard", typeof(string));
            dt.Columns.Add("Examining", typeof(string));
            // Nullable properties map to plain value-type columns, which allow DBNull by default,
            // so null scores, flags and UpdateTime become empty cells.
            dt.Columns.Add("ExaminingScore", typeof(decimal));
            dt.Columns.Add("IFQualified", typeof(int));
            dt.Columns.Add("MasterAppraise", typeof(string));
            dt.Columns.Add("MasterAppraiseScore", typeof(decimal));
            dt.Columns.Add("AppernticeAppraise", typeof(string));
            dt.Columns.Add("AppernticeAppraiseScore", typeof(decimal));
            dt.Columns.Add("AppernticeingScore", typeof(string));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("MasterSubmitNum", typeof(int));
            dt.Columns.Add("MasterIsSubmit", typeof(int));
            dt.Columns.Add("ApprenticeSubmitNum", typeof(int));
            dt.Columns.Add("ApprenticeIsSubmit", typeof(int));

            foreach (T model in list)
            {
                // NewRow only shapes the row to the schema; the row belongs to the table after the
                // Add below.
                DataRow row = dt.NewRow();
                row.SetField("ID", model.ID);
                row.SetField("ApplicationID", model.ApplicationID);
                row.SetField("Number", model.Number);
                row.SetField("TimeStart", model.TimeStart);
                row.SetField("TimeEnd", model.TimeEnd);
                row.SetField("Content", model.Content);
                row.SetField("Standard", model.Standard);
                row.SetField("Examining", model.Examining);
                // SetField writes DBNull for a null decimal?. For example, ExaminingScore null
                // becomes an empty cell, and DataRowToModel reads that cell back as null.
                row.SetField("ExaminingScore", model.ExaminingScore);
                row.SetField("IFQualified", model.IFQualified);
                row.SetField("MasterAppraise", model.MasterAppraise);
                row.SetField("MasterAppraiseScore", model.MasterAppraiseScore);
                row.SetField("AppernticeAppraise", model.AppernticeAppraise);
                row.SetField("AppernticeAppraiseScore", model.AppernticeAppraiseScore);
                row.SetField("AppernticeingScore", model.AppernticeingScore);
                row.SetField("Remark", model.Remark);
                row.SetField("Creator", model.Creator);
                // AddTime is non-nullable, so a model whose AddTime was never set writes
                // DateTime.MinValue here rather than an empty cell; TimeStart, TimeEnd and ID
                // behave the same way with their defaults.
                row.SetField("AddTime", model.AddTime);
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("UpdatePerson", model.UpdatePerson);
                row.SetField("DelSign", model.DelSign);
                row.SetField("MasterSubmitNum", model.MasterSubmitNum);
                row.SetField("MasterIsSubmit", model.MasterIsSubmit);
                row.SetField("ApprenticeSubmitNum", model.ApprenticeSubmitNum);
                row.SetField("ApprenticeIsSubmit", model.ApprenticeIsSubmit);
                // Skipping this Add would drop the row. Rows are appended in enumeration order and
                // left in the Added state.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion Model
    }
}
