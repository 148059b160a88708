/*
 * Builds the template for the participant import. PrepareData loads the course's existing
 * participant records into a private list by TrainOutId and customer token, then sets TableValue
 * to a new table with five column headers and reports success.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using System.Collections.Generic;
using System.Data;


namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
    public class TrainOutImportTemplate : TraMSExportBase
    {
        public System.Guid TrainOutId { get; set; }
        public string CustomerToken { get; set; }
        private List<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo> trainOutEmpInfo;
        protected override bool PrepareData()
        {
            // Only TrainOutId is set as a filter; pageInfo is null, so the search is unpaged.
            this.trainOutEmpInfo = TortaVia.NetTrmp.TrainPlan.BLL.TrainOut.TrainOutEmpInfo.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo>(CustomerToken, null, TrainOutId, null, null, null, null, null, null, null, null, null, null, null, null, null);


            //定义表结构
            this.TableValue = new DataTable();
            // These headers carry the import columns (员工号, 姓名, 职务, 联系电话), so a filled
            // template can be re-imported as it is.
            this.TableValue.Columns.Add("员工号");
            this.TableValue.Columns.Add("姓名");
            this.TableValue.Columns.Add("参培人员单位");
            this.TableValue.Columns.Add("联系电话");
            this.TableValue.Columns.Add("职务");
            return true;
        }
    }
}
