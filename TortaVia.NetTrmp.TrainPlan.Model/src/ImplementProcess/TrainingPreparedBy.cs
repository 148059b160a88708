/*
 * Holds a preparation record for a training program, with an int IsComplete value, and maps it to
 * and from ADO.NET rows. Besides its own members it reads and writes ViewFormId, EditFormId and
 * ExtendData, which come from CustomerFormBase. DataTableToList feeds each row to DataRowToModel.
 * ListToTable writes the same eleven column names, so DataRowToModel can read its output back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    [Serializable]
    public class TrainingPreparedBy : CustomerFormBase
    {
        #region Model
        public TrainingPreparedBy() {

        }

        public Guid PreparedById { set; get; }

        public Guid TrainingProgramId { set; get; }

        public int IsComplete { set; get; }

        public string Creator { set; get; }

        public DateTime AddTime { set; get; }

        public string UpdatePerson { set; get; }

        public DateTime? UpdateTime { set; get; }

        public int DelSign { set; get; }
        /// <summary>
        /// 从数据行转换为实体集
        /// </summary>
        public static T DataRowToModel<T>(DataRow row)
             where T : TrainingPreparedBy, new()
        {
            var model = new T();
            model.PreparedById = row.Field<Guid>("PreparedById");

            model.TrainingProgramId = row.Field<Guid>("TrainingProgramId");

            // IsComplete is an int, not a bool, so the column must hold a value that unboxes to
            // int; a bit column would throw InvalidCastException.
            model.IsComplete = row.Field<int>("IsComplete");

            model.Creator = row.Field<string>("Creator");

            model.AddTime = row.Field<DateTime>("AddTime");

            model.UpdatePerson = row.Field<string>("UpdatePerson");

            model.UpdateTime = row.Field<DateTime?>("UpdateTime");

            model.DelSign = row.Field<int>("DelSign");

            // The inherited form ids are read as non-nullable Guid, so the source row must supply
            // both columns with values. A missing column throws ArgumentException, and DBNull
            // throws InvalidCastException.
            model.ViewFormId = row.Field<Guid>("ViewFormId");

            model.EditFormId = row.Field<Guid>("EditFormId");

            model.ExtendData = row.Field<string>("ExtendData");

            return model;
        }

        /// <summary>
        /// 从数据表转换为列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
              where T : TrainingPreparedBy, new()
        {
            var list = new List<T>(dt.Rows.Count);
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }


            return list;
        }

        /// <summary>
        /// 从实体序列转换为表
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
    where T : TrainingPreparedBy
        {
            var dt = new DataTable();
            dt.Columns.Add("PreparedById", typeof(Guid));
            dt.Columns.Add("TrainingProgramId", typeof(Guid));
            dt.Columns.Add("IsComplete", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));

            // The inherited columns come after the record's own, in the same order DataRowToModel
            // reads them. Reading is by name, so the order matters only to code that reads by
            // position.
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));

            foreach (T m in list)
            {
                var row = dt.NewRow();
                row.SetField<Guid>("PreparedById", m.PreparedById);
                row.SetField<Guid>("TrainingProgramId", m.TrainingProgramId);
                row.SetField<int>("IsComplete", m.IsComplete);
                row.SetField<string>("Creator", m.Creator);
                row.SetField<DateTime>("AddTime", m.AddTime);
                row.SetField<string>("UpdatePerson", m.UpdatePerson);
                // A null UpdateTime becomes DBNull in the non-nullable DateTime column.
                row.SetField<DateTime?>("UpdateTime", m.UpdateTime);
                row.SetField<int>("DelSign", m.DelSign);
                row.SetField<Guid>("ViewFormId", m.ViewFormId);
                row.SetField<Guid>("EditFormId", m.EditFormId);
                row.SetField<string>("ExtendData", m.ExtendData);
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
