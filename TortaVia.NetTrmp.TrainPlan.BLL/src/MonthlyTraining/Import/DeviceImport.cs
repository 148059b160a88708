/*
 * Imports devices from an uploaded sheet in two steps. CheckData checks every row and stages a new
 * TrainingDevice for each row it can match to a department. SavaData then writes the staged
 * records, so it saves nothing unless CheckData has already filled addDeviceList. For a row to
 * pass, its device name must be present, its department ID must exist in the company list and fall
 * inside PeopleRange, and no device of that name may already exist there for YearInfo.
 * CustomerToken, YearInfo, CurUsername and PeopleRange must be set before checking, since the
 * lookups and the new records read them.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining.Import
{
    /// <summary>
    /// 装置人数导入
    /// </summary>
    public class DeviceImport : TraMSImportBase
    {
        /// <summary>
        /// CheckData fills this list and SavaData reads it. Nothing here clears it, so running
        /// CheckData twice on one instance stages every row twice.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice> addDeviceList = new List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice>();
        public int YearInfo { get; set; }
        public string CustomerToken { get; set; }
        public string CurUsername { get; set; }
        /// <summary>
        /// Rows pass the scope check only when the department ID equals this value or starts with
        /// this value followed by a colon.
        /// </summary>
        public string PeopleRange { get; set; } /*当前用户的管辖范围*/
        protected override string[] GetColomns()
        {
            return new string[] {
                    "装置名称",
                    "所属部门Id",
                    "所属部门"
                };
        }

        protected override bool CheckData()
        {
            if (!base.CheckData())
                return false;
            // A sheet with only a header row fails here and is reported as a general error (-2),
            // not against a row.
            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }
            // The counter is incremented before each row is read, so the first data row shows as
            // row 2 in messages and is passed to ShowError as index 0.
            int rowMunber = 1;
            // The company list is loaded once, before the loop, and each row filters it in memory
            // instead of querying again.
            List<NetTrmp.Common.Model.Company> companyList = TortaVia.NetTrmp.Common.BLL.Company.Search<NetTrmp.Common.Model.Company>();//企业信息
            foreach (DataRow row in DataInExcel.Rows)
            {
                rowMunber += 1;
                // Each row starts again from the full company list, so the filtering for one row
                // does not affect the next.
                var curCompanyList = companyList;//公司信息

                var deviceName = row["装置名称"].ToString().Trim();
                var company = row["所属部门Id"].ToString().Trim();
                var companyName = row["所属部门"].ToString().Trim();
                // A blank name is reported but does not skip the row, so later checks still run
                // and further errors for the same row can be added.
                if (string.IsNullOrWhiteSpace(deviceName))
                {
                    ShowError(rowMunber - 2, "【装置名称】或【所属部门】列不能为空！");
                }
                if (string.IsNullOrWhiteSpace(company) || string.IsNullOrWhiteSpace(companyName))
                {
                    ShowError(rowMunber - 2, "【所属部门Id】或【所属部门】列不能为空！");
                }
                else
                {
                    curCompanyList = curCompanyList.Where(p => p.ID == company).ToList();
                    if (curCompanyList.Count == 0)
                    {
                        ShowError(rowMunber - 2, $"第{rowMunber}行【{companyName}】的部门信息不存在！");
                    }
                    else
                    {
                        //先验证要添加的司信息是否都在PeopleRange范围内
                        curCompanyList = curCompanyList.Where(p => p.ID.StartsWith(PeopleRange + ":") || p.ID == PeopleRange).ToList();
                        if (curCompanyList.Count == 0)
                        {
                            ShowError(rowMunber - 2, $"第{rowMunber}行装置【{deviceName}】未在当前人员的管辖范围，不可导入！");
                        }
                        else 
                        {
                            // Looks up any existing device with this name under the matched
                            // department for YearInfo. Any match counts as a duplicate.
                            List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice> strExists = TrainingDevice.Search<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice>(CustomerToken, null, deviceName, curCompanyList[0].ID, false, null, null, YearInfo, null, null, null, null, 0, null);
                            if (strExists.Count > 0)
                            {
                                ShowError(rowMunber - 2, $"第{rowMunber}行装置【{deviceName}】已在【{curCompanyList[0].Name}】中，不可重复添加！");
                            }
                        }
                    }
                }

                // The device is staged even when the row already has an error. The staged list is
                // only used when no errors are recorded.
                if (curCompanyList.Count > 0)
                {
                    TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice device = new TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice();
                    device.DeviceId = Guid.NewGuid();
                    device.DeviceName = deviceName;
                    device.Company = curCompanyList[0].ID;
                    device.CompanyName = curCompanyList[0].Name;
                    device.IsTurnOn = 1;
                    device.YearInfo = YearInfo;
                    device.Creator = CurUsername;
                    device.AddTime = DateTime.Now;
                    device.DelSign = 0;
                    addDeviceList.Add(device);
                }
            }

            // Returns true only if no row and no earlier base check added an error.
            return Errors.Count == 0;
        }

        protected override bool SavaData()
        {
            bool success = true;
            foreach (var device in addDeviceList)
            {
                // Devices are added one at a time. Once one fails the loop stops, and devices
                // added before it remain saved.
                if (!TrainingDevice.Add(CustomerToken, device))
                {
                    success = false;
                    break;
                }
            }
            if (!success)
            {
                ShowError(-2, "数据保存失败！");
                return false;
            }

            return true;
        }
    }
}
