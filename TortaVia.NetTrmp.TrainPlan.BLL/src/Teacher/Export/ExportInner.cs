/*
 * Exports internal teachers through the generic form-data export. WriteExtendData then adds an
 * employee-number column and fills several display columns by turning IDs held on each teacher
 * into names.
 */
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Train;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using TortaVia.NetTrmp.Evaluation.Model;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using static TortaVia.NetTrmp.TrainPlan.BLL.Common.CostType;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Export
{
    /// <summary>
    /// 内部教师数据导出
    /// </summary>
    public class ExportInner : TortaVia.NetTrmp.CustomerForm.BLL.ExportFormData<Model.Teacher.Inner>
    {
        private List<Model.Teacher.Inner> _data;
        private string _customerToken;
        /// <summary>
        /// The list is given to the base export and also kept here, because WriteExtendData reads
        /// it by row index.
        /// </summary>
        public ExportInner(List<Model.Teacher.Inner> data, string customerToken) : base(null, null, null, data)
        {
            _data = data;
            _customerToken = customerToken;
        }

        protected override bool WriteExtendData()
        {
            base.TableValue.Columns.Add("员工工号");

            // Row i is filled from _data[i], so the table rows must follow the list's order and be
            // no more numerous. Every column set here except 员工工号 must already exist in the table
            // built by the base export.
            for (int i = 0; i < base.TableValue.Rows.Count; i++)
            {
                DataRow row = base.TableValue.Rows[i];
                row.SetField<string>("员工工号", _data[i].Username);
                row.SetField<string>("所在单位", _data[i].CompanyName);
                var typeId = _data[i].GetValueByXmlNodeName("TypeId");
                // TypeId comes from the teacher's extended XML, and new Guid throws if it is not a
                // valid GUID.
                row.SetField<string>("教师类型", Common.CostType.GetModel(_customerToken, new System.Guid(typeId)).Name);
                row.SetField<string>("级别", LevelType.GetModel(_customerToken, _data[i].LevelTypeId).LevelTypeName);
                // A null or empty Degree writes an empty string instead of looking up a name.
                if (_data[i].Degree != null && _data[i].Degree != System.Guid.Empty)
                {
                    var degreeId = _data[i].Degree.ToString();
                    row.SetField<string>("现学历", Common.CostType.GetModel(_customerToken, new System.Guid(degreeId)).Name);
                }
                else
                {
                    row.SetField<string>("现学历", "");
                }

            }

            return true;
        }
    }
}
