/*
 * Holds one trainee's enrolment in a training program, with identity, company, job and source
 * fields, and converts it to and from DataRow/DataTable form. DataTableToList maps rows in order
 * through DataRowToModel, and ListToTable builds a sixteen-column table with one row per item.
 * PositionLevel and PositionRank are declared on the object but are neither read by DataRowToModel
 * nor written by ListToTable. They therefore stay null after a read and are left out of a written
 * table.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    /// <summary>
    /// 培训人员管理
    /// 新的人员管理只保存证书班内容
    /// </summary>
    [Serializable]
    public class TrainingStudent
    {
        public TrainingStudent() { }

        ///<summary>
        ///培训人员Id
        ///</summary>
        public Guid TrainingStudentId { get; set; }

        ///<summary>
        ///培训计划Id
        ///</summary>
        public Guid TrainingProgramId { get; set; }

        ///<summary>
        ///学员信息ID
        ///</summary>
        public string StudentId { get; set; }

        ///<summary>
        ///学员名称
        ///</summary>
        public string StudentName { get; set; }

        ///<summary>
        ///单位ID
        ///</summary>
        public string Company { get; set; }

        ///<summary>
        ///单位名称
        ///</summary>
        public string CompanyName { get; set; }

        ///<summary>
        ///身份证号
        ///</summary>
        public string RealIDCard { get; set; }

        ///<summary>
        ///性别
        ///</summary>
        public string Sex { get; set; }

        ///<summary>
        ///岗位
        ///</summary>
        public string Job { get; set; }

        ///<summary>
        ///工种
        ///</summary>
        public string WorkType { get; set; }

        ///<summary>
        ///人员来源,1.同步学员信息:同步按钮;  2.同步UAC:同步按钮;  3.同步复训人员:生成复训按钮;  4.手动新增:新增按钮;
        ///</summary>
        public int Source { get; set; }

        ///<summary>
        ///创建人
        ///</summary>
        public string Creator { get; set; }

        ///<summary>
        ///创建时间
        ///</summary>
        public DateTime AddTime { get; set; }

        ///<summary>
        ///最后更新人
        ///</summary>
        public string UpdatePerson { get; set; }

        ///<summary>
        ///最后更新时间
        ///</summary>
        public DateTime? UpdateTime { get; set; }

        ///<summary>
        ///删除标识
        ///</summary>
        public int DelSign { get; set; }

        /// <summary>
        /// 职位等级
        /// </summary>
        public string PositionLevel { get; set; }

        /// <summary>
        /// 职位序列
        /// </summary>
        public string PositionRank { get; set; }
        /// <summary>
        /// Reads sixteen columns by name, and each must exist or an ArgumentException is thrown.
        /// TrainingStudentId, TrainingProgramId, Source, AddTime and DelSign are non-nullable and
        /// throw on DBNull, while UpdateTime and every string field come back as null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingStudent, new()
        {
            var model = new T();
            model.TrainingStudentId = row.Field<Guid>("TrainingStudentId");
            model.TrainingProgramId = row.Field<Guid>("TrainingProgramId");
            model.StudentId = row.Field<string>("StudentId");
            model.StudentName = row.Field<string>("StudentName");
            model.Company = row.Field<string>("Company");
            model.CompanyName = row.Field<string>("CompanyName");
            model.RealIDCard = row.Field<string>("RealIDCard");
            model.Sex = row.Field<string>("Sex");
            model.Job = row.Field<string>("Job");
            model.WorkType = row.Field<string>("WorkType");
            // Source is kept as the raw int from the row and is not limited to the four documented
            // values.
            model.Source = row.Field<int>("Source");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<int>("DelSign");
            return model;
        }

        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingStudent,new()
        {
            // Capacity is the row count and rows are mapped in index order, so list index n
            // matches row n; an empty table gives an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return list;
        }



        /// <summary>
        /// Generic so that a list of a subclass can be passed, but only the base columns are
        /// emitted.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingStudent
        {
            var table = new DataTable();
            // Column names match the ones DataRowToModel reads, so the resulting table can be read
            // back with DataTableToList.
            table.Columns.Add("TrainingStudentId", typeof(System.Guid));
            table.Columns.Add("TrainingProgramId", typeof(System.Guid));
            table.Columns.Add("StudentId", typeof(System.String));
            table.Columns.Add("StudentName", typeof(System.String));
            table.Columns.Add("Company", typeof(System.String));
            table.Columns.Add("CompanyName", typeof(System.String));
            table.Columns.Add("RealIDCard", typeof(System.String));
            table.Columns.Add("Sex", typeof(System.String));
            table.Columns.Add("Job", typeof(System.String));
            table.Columns.Add("WorkType", typeof(System.String));
            // Source is 0 on a new object and is written as 0 unless it has been set.
            table.Columns.Add("Source", typeof(int));
            table.Columns.Add("Creator", typeof(System.String));
            table.Columns.Add("AddTime", typeof(DateTime));
            table.Columns.Add("UpdatePerson", typeof(System.String));
            // UpdateTime is nullable, and SetField stores DBNull when it is null.
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DelSign", typeof(int));

            // A null list throws at enumeration; an empty list returns the sixteen-column table
            // with no rows.
            foreach (var item in list)
            {
                var row = table.NewRow();
                row.SetField("TrainingStudentId", item.TrainingStudentId);
                row.SetField("TrainingProgramId", item.TrainingProgramId);
                row.SetField("StudentId", item.StudentId);
                row.SetField("StudentName", item.StudentName);
                row.SetField("Company", item.Company);
                row.SetField("CompanyName", item.CompanyName);
                row.SetField("RealIDCard", item.RealIDCard);
                row.SetField("Sex", item.Sex);
                row.SetField("Job", item.Job);
                row.SetField("WorkType", item.WorkType);
                row.SetField("Source", item.Source);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);
                // Each row is added in the Added state, in the list's enumeration order.
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
