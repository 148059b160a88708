/*
 * Maps the link between a training program and a sign-in record, with creator, update and
 * delete-flag fields, between DataRow/DataTable form and a serializable object. DataTableToList
 * sends each row in order through DataRowToModel, which reads eight columns by name. ListToTable
 * builds a table with those same eight columns and one row per item, so its output round-trips
 * through the other two methods.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.SignIn
{
    /// <summary>
    /// 培训组织_签到表
    /// </summary>
    [Serializable]
    public class TrainingSignIn
    {
        public TrainingSignIn() { }

        ///<summary>
        /// 培训组织签到表UUID
        ///</summary>
        public Guid TrainingSignInId { get; set; }

        ///<summary>
        /// 培训计划UUID
        ///</summary>
        public Guid TrainingProgramId { get; set; }

        ///<summary>
        /// 签到主表UUID
        ///</summary>
        public Guid SignInId { get; set; }

        ///<summary>
        /// 创建人
        ///</summary>
        public string Creator { get; set; }

        ///<summary>
        /// 创建时间
        ///</summary>
        public DateTime AddTime { get; set; }

        ///<summary>
        /// 最后更新人
        ///</summary>
        public string UpdatePerson { get; set; }

        ///<summary>
        /// 最后更新时间
        ///</summary>
        public DateTime? UpdateTime { get; set; }

        ///<summary>
        /// 删除标识
        ///</summary>
        public int DelSign { get; set; }

        /// <summary>
        /// All three ids, AddTime and DelSign are non-nullable and throw on DBNull. UpdateTime maps
        /// DBNull to null, and Creator and UpdatePerson map it to null strings. A missing column
        /// throws an ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingSignIn, new()
        {
            var model = new T();
            model.TrainingSignInId = row.Field<Guid>("TrainingSignInId");
            model.TrainingProgramId = row.Field<Guid>("TrainingProgramId");
            model.SignInId = row.Field<Guid>("SignInId");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<int>("DelSign");
            return model;
        }

        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingSignIn, new()
        {
            // Capacity is set to the row count, and an empty table returns an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return list;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingSignIn
        {
            var table = new DataTable();
            table.Columns.Add("TrainingSignInId", typeof(System.Guid));
            table.Columns.Add("TrainingProgramId", typeof(System.Guid));
            table.Columns.Add("SignInId", typeof(System.Guid));
            table.Columns.Add("Creator", typeof(System.String));
            table.Columns.Add("AddTime", typeof(DateTime));
            table.Columns.Add("UpdatePerson", typeof(System.String));
            // A null UpdateTime is stored as DBNull; AddTime on a new object that was never set is
            // DateTime.MinValue and is written as that value.
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DelSign", typeof(int));

            // A null list throws on enumeration; an empty list gives the eight-column table with
            // no rows.
            foreach (var item in list)
            {
                var row = table.NewRow();
                row.SetField("TrainingSignInId", item.TrainingSignInId);
                row.SetField("TrainingProgramId", item.TrainingProgramId);
                row.SetField("SignInId", item.SignInId);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);
                // The new row stays in the Added state until AcceptChanges is called on the table.
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
