/*
 * Extends the skill-level form export with one headcount column per work type. Each row is filled
 * with the summed Num of the RequireSkillPeople records linked to that row's skill.
 */
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TortaVia.Utility;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp;
using TortaVia.Office.Excel.NPOI;
using TortaVia.Office.Excel;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement.Export
{
    public class SkillLevelExport : ExportFormData<Model.Requirement.RequireSkillLevel>
    {
        private List<Model.Requirement.RequireSkillLevel> _data;
        string CustomerToken;
        public SkillLevelExport(string target, string username, string companyId, List<Model.Requirement.RequireSkillLevel> data, string customerToken) : base(target, username, companyId, data)
        {
            _data = data;
            CustomerToken = customerToken;
        }
        protected override bool WriteExtendData()
        {
            // Each work type from the Type column becomes a column named with the type plus a
            // fixed suffix.
            var require = RequireSkillPeople.GetWorkType(CustomerToken).AsEnumerable().Select(a => a.Field<string>("Type"));
            foreach (var type in require)
            {
                this.TableValue.Columns.Add(type + "人数");
            }
            for (int j = 0; j < this.TableValue.Rows.Count; j++)
            {
                DataRow dr = this.TableValue.Rows[j];
                // Row j is paired with _data[j], so the table rows must match the data list in
                // order and count.
                var source = _data[j];
                var list = RequireSkillPeople.Search<Model.Requirement.RequireSkillPeople>(CustomerToken, SkillID: source.ID);
                foreach (var type in require)
                {
                    int num = 0;
                    num = list.Where(a => a.Type == type).Sum(a => a.Num);
                    // A type with no people sums to 0, and its cell is left empty rather than
                    // showing zero. For example, Num values 2 and 3 for one type write 5.
                    if (num > 0)
                    {
                        dr.SetField(type + "人数", num);
                    }
                }
            }
            return true;
        }
    }
}
