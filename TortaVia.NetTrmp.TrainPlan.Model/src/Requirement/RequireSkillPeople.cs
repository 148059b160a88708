/*
 * Holds one per-type count row linked to a skill record through SkillID, with a sort number, and
 * converts it to and from ADO.NET tables. DataTableToArray reads rows through DataRowToModel, and
 * ListToTable writes the same five columns, so each can read the other's table by column name.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Requirement
{
    /// <summary>
    /// 中间人数
    /// </summary>
	[Serializable]
    public class RequireSkillPeople
    {
        /// <summary>
        /// Required by the new() constraint on DataRowToModel.
        /// </summary>
        public RequireSkillPeople()
        { }
        #region Model
        /// <summary>
        /// 唯一ID
        /// </summary>		
        public System.Guid ID
        {
            get;
            set;
        }
        /// <summary>
        /// 技能主表ID
        /// </summary>		
        public System.Guid SkillID
        {
            get;
            set;
        }
        /// <summary>
        /// 类型
        /// </summary>		
        public string Type
        {
            get;
            set;
        }
        /// <summary>
        /// 数量
        /// </summary>		
        public int Num
        {
            get;
            set;
        }
        /// <summary>
        /// 排序号
        /// </summary>		
        public int OrderNum
        {
            get;
            set;
        }
        #endregion Model
        #region 扩展方法
        /// <summary>
        /// ID, SkillID, Num and OrderNum are all non-nullable, so a DBNull in any of them throws;
        /// only Type can be null. A missing column also throws.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : RequireSkillPeople, new()
        {
            T model = new T();
            model.ID = row.Field<System.Guid>("ID");
            model.SkillID = row.Field<System.Guid>("SkillID");
            model.Type = row.Field<string>("Type");
            model.Num = row.Field<int>("Num");
            model.OrderNum = row.Field<int>("OrderNum");
            return model;
        }
        public static T[] DataTableToArray<T>(DataTable dt) where T : RequireSkillPeople, new()
        {
            // An empty table gives an empty array, and entries keep the table's row order.
            T[] r = new T[dt.Rows.Count];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return r;
        }

        /// <summary>
        /// Rows are added in the list's enumeration order. No sorting by OrderNum happens here, so
        /// a table that must follow OrderNum has to be built from a list that is already sorted.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : RequireSkillPeople
        {
            var r = new DataTable();
            r.Columns.Add("ID", typeof(System.Guid));
            r.Columns.Add("SkillID", typeof(System.Guid));
            r.Columns.Add("Type", typeof(string));
            r.Columns.Add("Num", typeof(int));
            r.Columns.Add("OrderNum", typeof(int));
            foreach (var l in list)
            {
                var row = r.NewRow();
                row.SetField("ID", l.ID);
                row.SetField("SkillID", l.SkillID);
                row.SetField("Type", l.Type);
                row.SetField("Num", l.Num);
                row.SetField("OrderNum", l.OrderNum);
                r.Rows.Add(row);
            }
            return r;
        }
        #endregion
    }
}
