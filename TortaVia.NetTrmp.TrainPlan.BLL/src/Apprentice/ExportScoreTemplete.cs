/*
 * Builds an Excel export with no rows, whose columns are the exam-score template columns for the
 * customer token; ImportEmployeeScore reads the same column list, so the output serves as a blank
 * import template.
 */
using TortaVia.Logger;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.Office.Excel;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    public class ExportScoreTemplete : Office.Excel.Export
    {
        private string _customerToken;

        public ExportScoreTemplete(string customerToken)
        {
            this._customerToken = customerToken;
        }
        protected override bool PrepareData()
        {
            var header = ExamScoreUtility.GetExamScoreTempleteColumns(_customerToken);
            foreach (var colName in header)
            {
                this.TableValue.Columns.Add(colName);
            }
            return true;
        }
    }
}
