/*
 * Extends the monthly plan detail with publish and change-request values, reusing Detail's row
 * mapping for the base columns. AMCTypeString turns the change-type code into a display label.
 * DataTableToArray drives this class's DataRowToModel over each row. ListToTable takes the table
 * Detail.ListToTable produces and adds six columns to it.
 */
namespace TortaVia.NetTrmp.TrainPlan.Model.PlanMonth
{
    using System;
    using System.Data;
    using System.Collections.Generic;
    
    [Serializable]
    public class DetailAllInfo : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail
    {
        
        public DetailAllInfo()
        {
        }
        public Guid? PubID { get; set; }
        public Guid? AMCID { get; set; }
        public String AMCType { get; set; }
        public int? AMCAuditState { get; set; }
        public String Reason { get; set; }
        public Guid OldPMDID { get; set; }
        public Guid? TrainProgramId { get; set; }


        public string AMCTypeString
        {
            get
            {
                // Each code is matched in every casing listed. For example, "a" and "A" both give
                // 新增计划 and "cS" gives the office label, while null or any unlisted code falls to
                // 未变更.
                switch (AMCType)
                {
                    case "A":
                    case "a":
                        return "新增计划";
                    case "C":
                    case "c":
                        return "取消计划";
                    case "M":
                    case "m":
                        return "修改计划";
                    case "Cs":
                    case "cs":
                    case "CS":
                    case "cS":  
                        return "机关处室月度计划";
                    default:
                        return "未变更";
                }
            }
        }
        public static T DataRowToModel<T>(DataRow row) where T : DetailAllInfo, new()
        {
            // The base mapper is called with T, so the instance is already the derived type before
            // the extra values are set. The extra values are read from columns named PublishID,
            // AddModifyCancelId and AddModifyCancelType, not the PubID, AMCID and AMCType names
            // ListToTable writes, so the input table needs these names. OldPMDID must also be
            // non-null.
            var model = TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail.DataRowToModel<T>(row);
            model.PubID = row.Field<Guid?>("PublishID");
            model.AMCID = row.Field<Guid?>("AddModifyCancelId");
            model.AMCType = row.Field<String>("AddModifyCancelType");
            model.AMCAuditState = row.Field<int?>("AMCAuditState");
            model.Reason = row.Field<String>("Reason");
            model.OldPMDID = row.Field<Guid>("OldPMDID");
            return model;
        }



        /// <summary>
        /// This binds to DetailAllInfo.DataRowToModel, so both the base columns and the extra
        /// columns are read for each row.
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : DetailAllInfo, new()
        {
            var list = new T[dt.Rows.Count];
            for (int i = 0; i < list.Length; i++)
                list[i] = DataRowToModel<T>(dt.Rows[i]);
            return list;
        }



        public static DataTable ListToTable<T>(IList<T> list) where T : DetailAllInfo
        {
            // The base call creates the 51 columns and one row per item, in list order. Columns
            // added afterwards start as DBNull in those rows until the loop fills them, matching
            // row to item by index; for example, list[1] fills Rows[1].
            DataTable table = TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail.ListToTable(list);
            table.Columns.Add("PubID", typeof (Guid));
            table.Columns.Add("AMCID", typeof (Guid));
            table.Columns.Add("AMCType", typeof (String));
            table.Columns.Add("AMCAuditState", typeof (int));
            table.Columns.Add("Reason", typeof (String));
            table.Columns.Add("OldPMDID", typeof (Guid));

            for (int i = 0; i < list.Count; i++)
            {
                var row = table.Rows[i];
                var model = list[i];
                row.SetField<Guid?>("PubID", model.PubID);
                row.SetField<Guid?>("AMCID", model.AMCID);
                row.SetField<String>("AMCType", model.AMCType);
                row.SetField<int?>("AMCAuditState", model.AMCAuditState);
                row.SetField<String>("Reason", model.Reason);
                row.SetField<Guid>("OldPMDID", model.OldPMDID);
            }
            return table;
        }
    }
}
