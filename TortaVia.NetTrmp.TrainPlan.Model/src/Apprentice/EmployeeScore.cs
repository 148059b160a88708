/*
 * Holds one employee exam score and converts it to and from ADO.NET data. DataRowToModel fills
 * properties from columns of the same name, DataTableToList repeats that for each row, and
 * ListToTable builds a new 9-column table from a sequence of models. ScoreSource and ScoreSourceId
 * are in neither mapping. After a row is read they keep their defaults, 0 and null, and they are
 * left out of built tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.Apprentice
{
    /// <summary>
    /// 员工考试成绩
    /// </summary>
    [Serializable]
    public class EmployeeScore
    {
        public EmployeeScore()
        { }
        /// <summary>
        /// 成绩Id
        /// </summary>
        public Guid ScoreId { get; set; }


        /// <summary>
        /// 用户名
        /// </summary>
        public string Username { get; set; }


        /// <summary>
        /// 考试类型Id
        /// </summary>
        public Guid ExamTypeId { get; set; }


        /// <summary>
        /// 分数
        /// </summary>
        public double Score { get; set; }

        /// <summary>
        /// 成绩来源（0：考试，1：手动录入）
        /// </summary>
        public int ScoreSource { get; set; }

        /// <summary>
        /// 成绩来源Id
        /// </summary>
        public Guid? ScoreSourceId { get; set; }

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
        /// 删除标记
        /// </summary>
        public int DelSign { get; set; }


        /// <summary>
        /// 将DataRow对象转换为模型对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : EmployeeScore, new()
        {
            // Score is read with Field<double>, which unboxes exactly, so the column must hold
            // double values. A decimal or single-precision column, or DBNull, throws
            // InvalidCastException. ScoreId, ExamTypeId, AddTime and DelSign likewise need
            // non-null values of their exact types.
            var model = new T();
            model.ScoreId = row.Field<Guid>("ScoreId");
            model.Username = row.Field<string>("Username");
            model.ExamTypeId = row.Field<Guid>("ExamTypeId");
            model.Score = row.Field<double>("Score");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            // UpdateTime is the only nullable value type read here, and DBNull in its column
            // becomes null.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            return model;
        }

        /// <summary>
        /// 将DataTable对象转换为对象集合
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : EmployeeScore, new()
        {
            // Capacity matches the row count, and a row that fails conversion aborts the whole
            // list.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : EmployeeScore
        {
            // The Score column is typed double, matching what DataRowToModel reads, so a table
            // built here converts back without a cast error. UpdateTime uses a plain DateTime
            // column, and a null value is stored as DBNull.
            var dt = new DataTable();
            dt.Columns.Add("ScoreId", typeof(Guid));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("ExamTypeId", typeof(Guid));
            dt.Columns.Add("Score", typeof(double));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            // A null sequence throws here, and an empty one yields the 9 columns with no rows.
            foreach (var item in list)
            {
                // The table has no key, so two models with the same ScoreId become two separate
                // rows.
                var row = dt.NewRow();
                row.SetField("ScoreId", item.ScoreId);
                row.SetField("Username", item.Username);
                row.SetField("ExamTypeId", item.ExamTypeId);
                row.SetField("Score", item.Score);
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
