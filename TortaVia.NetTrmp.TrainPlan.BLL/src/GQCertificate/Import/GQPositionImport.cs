/*
 * Imports production positions from a spreadsheet. CheckData checks each row's company against the
 * company list, PeopleRange and existing positions, then collects new GQPosition models in
 * addGQPosition. SavaData writes those models one by one. Set CustomerToken, CurUsername,
 * PeopleRange and Type before CheckData runs, and let CheckData run before SavaData, because
 * SavaData only reads the list that CheckData fills.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.NetTrmp40;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    public class GQPositionImport : TraMSImportBase
    {
        /// <summary>
        /// CheckData fills this list and SavaData reads it.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition> addGQPosition = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition>();
        public string CustomerToken { get; set; }
        public string CurUsername { get; set; }
        /// <summary>
        /// A company ID that limits the scope. A row's company passes if its ID equals this value
        /// or starts with it plus ":". For example, "A1" accepts "A1" and "A1:02" but not "A12".
        /// </summary>
        public string PeopleRange { get; set; }
        public int Type { get; set; }

        /// <summary>
        /// These header names are the keys CheckData uses to read each row.
        /// </summary>
        protected override string[] GetColomns()
        {
            return new string[]
            {
                "生产单位Id", "生产单位", "装置名称", "岗位名称"
            };
        }

        protected override bool CheckData()
        {
            if (!base.CheckData()) return false;
            if (!(DataInExcel.Rows.Count > 0))
            {
                // The error code -2 marks an error for the whole file rather than for one row.
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }

            // index matches the spreadsheet row number. It starts at 1 for the header and is
            // incremented before each row, so the first data row gets 2 in the "第…行" messages and
            // 0 as the ShowError code (index - 2).
            int index = 1; //表头

            // The company list is loaded once and shared by all rows.
            List<Company> companyList =
                TortaVia.NetTrmp.Common.BLL.Company.Search<Company>();
            foreach (DataRow row in DataInExcel.Rows)
            {
                index++;

                #region 获取列值

                // com starts from the full list on each row and is narrowed below. Whether a model
                // is built depends on its final count.
                var com = companyList;
                var companys = row["生产单位Id"].ToString().Trim();
                var company = row["生产单位"].ToString().Trim();
                var deviceName = row["装置名称"].ToString().Trim();
                var positionName = row["岗位名称"].ToString().Trim();

                #endregion

                #region 文件字段合法性校验

                // A blank name is only logged. The row still goes through the company checks.
                if (string.IsNullOrWhiteSpace(deviceName) ||
                    string.IsNullOrWhiteSpace(positionName))
                {
                    ShowError(index - 2, "【装置名称】或【岗位名称】列不能为空！");
                }

                if (string.IsNullOrWhiteSpace(companys) || string.IsNullOrWhiteSpace(company))
                {
                    ShowError(index - 2, "【生产单位Id】或【生产单位】列不能为空！");
                }
                else
                {
                    com = com.Where(p => p.ID == companys).ToList();
                    if (com.Count == 0)
                    {
                        ShowError(index - 2, "第" + index + "行【" + company + "】的部门信息不存在！");
                    }
                    else
                    {
                        // Keeps only companies inside PeopleRange. com[0] then supplies the
                        // company ID and name for the duplicate search and the model.
                        com = com.Where(p => p.ID.StartsWith(PeopleRange + ":") || p.ID == PeopleRange).ToList();
                        if (com.Count == 0)
                        {
                            ShowError(index - 2,
                                string.Format("第" + index + "行装置【{0}】未在当前人员的管辖范围，不可导入！", deviceName));
                        }
                        else
                        {
                            // Looks for an existing position with the same name under the same
                            // company and device. Any match is logged as a duplicate.
                            if (!string.IsNullOrWhiteSpace(deviceName) && !string.IsNullOrWhiteSpace(positionName))
                            {
                                var list =
                                    GQPosition.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition>(CustomerToken, null, positionName, null, null, null,
                                        null, null, null, 0, false, com[0].ID, null, deviceName);
                                if (list.Count > 0)
                                {
                                    ShowError(index - 2,
                                        string.Format("第" + index + "行岗位【{0}】已在【{1}】装置-【{2}】中，不可重复添加！", positionName,
                                            com[0].Name, deviceName));
                                }
                            }
                        }
                    }
                }

                #endregion

                // A model is built whenever com is non-empty, even if the row logged an error. The
                // Errors check at the end decides the result.
                if (com.Count > 0)
                {
                    //文件合法性校验通过
                    TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition positionModel = new TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition();
                    positionModel.PositionId = Guid.NewGuid();
                    positionModel.PositionName = positionName;
                    positionModel.PositionType = "默认";
                    // Validate, DeleteSign and PositionType get fixed defaults. Only the name,
                    // company and device come from the file.
                    positionModel.Validate = 0; // 直接向 GQPosition 对象赋值
                    positionModel.Company = com[0].ID;
                    positionModel.CompanyName = com[0].Name;
                    positionModel.DeviceName = deviceName;
                    positionModel.Creator = CurUsername;
                    positionModel.CreateTime = DateTime.Now;
                    positionModel.DeleteSign = 0;
                    positionModel.Type = Type;
                    addGQPosition.Add(positionModel);
                }
            }

            // Returns true only if no error was logged, either by base.CheckData or by any row.
            return Errors.Count == 0;
        }

        protected override bool SavaData()
        {
            bool allOk = true;
            // Stops at the first failed Add. Positions already added stay saved, because nothing
            // here removes them.
            foreach (var item in addGQPosition)
            {
                if (!GQPosition.Add(CustomerToken, item))
                {
                    allOk = false;
                    break;
                }
            }

            if (allOk)
            {
                return true;
            }
            else
            {
                ShowError(-2, "数据保存失败！");
                return false;
            }
        }
    }
}
