/*
 * Validates each row of an uploaded room sheet and, if all rows pass, writes the rooms to storage.
 * CheckData fills addRoomList with one Room per passing row, and SavaData only adds what is
 * already in that list, so CheckData must run first. Companies, room types and form data are
 * loaded once before the row loop and reused for every row. Errors go through ShowError with a
 * zero-based data row index, or -2 for sheet-wide problems.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom.Import
{
    public class RoomImport : TraMSImportBase
    {
        /// <summary>
        /// Rooms built by CheckData from rows that passed every check; SavaData reads it. Nothing
        /// here clears it, so running CheckData twice on one instance appends to the earlier
        /// entries.
        /// </summary>
        public List<Model.ComputerRoom.Room> addRoomList = new List<Model.ComputerRoom.Room>();

        public string CustomerToken { get; set; }

        public string CurUsername { get; set; }

        public string CompanyIdAt { get; set; }

        /// <summary>
        /// Company ID that bounds where rows may be imported: a row's company ID must equal it or
        /// start with it followed by ':'.
        /// </summary>
        public string PeopleRange { get; set; }

        public string ExtendDataName { get; set; }

        /// <summary>
        /// Header names the sheet must provide; CheckData reads each row's cells by these exact
        /// names.
        /// </summary>
        protected override string[] GetColomns()
        {
            return new string[] { "教室名称", "所属单位", "所属单位名称", "教室地址", "管理员", "管理员姓名", "座位数", "教室类型", "开始时间", "截至时间" };
        }

        protected override bool CheckData()
        {
            if (!base.CheckData()) return false;
            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }

            // Starts at 1 and is incremented before each row, so the first data row reports as
            // sheet row 2 (below the header) and ShowError gets rowIndex - 2 = 0 as its data
            // index.
            int rowIndex = 1;
            bool success = true;
            // All companies are loaded once, unfiltered; each row starts from this full list and
            // narrows its own reference, so no per-row company query is needed.
            List<TortaVia.NetTrmp.Common.Model.Company> companyList = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>(null, null, null, null, null, null, null, null, null);
            // Supplies the view and edit form IDs copied onto every new room. If it is null, rows
            // are still validated but none are built, and one sheet-wide error is added after the
            // loop.
            TortaVia.NetTrmp.CustomerForm.Model.UseInfo userInfo = TortaVia.NetTrmp.CustomerForm.BLL.UseInfo.GetModelForTarget(ExtendDataName, CurUsername, CompanyIdAt);

            // Only enabled, undeleted room types are considered; ordering by OrderNum decides
            // which match is taken when two types share a name.
            var roomTypeList = RoomType.Search<Model.ComputerRoom.RoomType>(CustomerToken, IsEnable: 1, DeleteSign: 0).OrderBy(p => p.OrderNum);

            foreach (DataRow dr in DataInExcel.Rows)
            {
                rowIndex++;

                List<TortaVia.NetTrmp.Common.Model.Company> existsCompanies = companyList;
                string roomName = dr["教室名称"].ToString().Trim();
                string companyIds = dr["所属单位"].ToString().Trim();
                string companyName = dr["所属单位名称"].ToString().Trim();
                string address = dr["教室地址"].ToString().Trim();
                string manager = dr["管理员"].ToString().Trim();
                string manager_name = dr["管理员姓名"].ToString().Trim();
                string ColumnNum = dr["座位数"].ToString().Trim();
                string roomTypes = dr["教室类型"].ToString().Trim();
                string startTime = dr["开始时间"].ToString().Trim();
                string endTime = dr["截至时间"].ToString().Trim();

                // Checks do not stop at the first failure: every check on the row runs and each
                // failure adds its own error, so one row can report several problems.
                if (string.IsNullOrWhiteSpace(roomName))
                {
                    ShowError(rowIndex - 2, "第" + rowIndex + "行【教室名称】不可为空！");
                    success = false;
                }
                if (string.IsNullOrWhiteSpace(companyIds) || string.IsNullOrWhiteSpace(companyName))
                {
                    ShowError(rowIndex - 2, "第" + rowIndex + "行【所属单位】或【所属单位名称】列不能为空！");
                    success = false;
                }
                else
                {
                    // Keeps only the company whose ID exactly equals the cell value, so a count of
                    // 0 means the ID is unknown.
                    existsCompanies = existsCompanies.Where(p => p.ID == companyIds).ToList();
                    if (existsCompanies.Count == 0)
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【" + companyName + "】的部门信息不存在！");
                        success = false;
                    }
                    else
                    {
                        // For this one customer token the PeopleRange scope check is skipped; the
                        // name and duplicate checks still run in the else branch.
                        if (CustomerToken != "nettrmp.app.customer.miralix")
                        {
                            // The trimmed name cell must equal the stored name of the company
                            // found by ID, character for character.
                            if (existsCompanies[0].Name == companyName)
                            {
                                // Scope check: with PeopleRange "A:B", companies "A:B" and "A:B:C"
                                // pass and "A:X" fails; the appended ':' keeps "A:BC" from
                                // matching.
                                existsCompanies = existsCompanies.Where(p => p.ID.StartsWith(PeopleRange + ":") || p.ID == PeopleRange).ToList();

                                if (existsCompanies.Count == 0)
                                {
                                    ShowError(rowIndex - 2, string.Format("第" + rowIndex + "行教室【{0}】未在当前人员的管辖范围，不可导入！", roomName));
                                    success = false;
                                }
                                else
                                {
                                    // Any stored room with this name under this company makes the
                                    // row a duplicate.
                                    List<Model.ComputerRoom.Room> existRoomList = Room.Search<Model.ComputerRoom.Room>(CustomerToken, null, roomName, companyIds, null, null, null, null, null, null, null, null, null, 0, null, null, null, null, null, null, null);
                                    if (existRoomList.Count > 0)
                                    {
                                        ShowError(rowIndex - 2, string.Format("第" + rowIndex + "行教室【{0}】已在【{1}】中，不可重复添加！", roomName, companyName));
                                        success = false;
                                    }
                                }
                            }
                            else
                            {
                                ShowError(rowIndex - 2, "第" + rowIndex + "行所属单位【" + companyIds + "】的部门名称错误，正确名称为【" + existsCompanies[0].Name + "】！");
                                success = false;
                            }
                        }
                        else
                        {
                            if (existsCompanies[0].Name == companyName)
                            {
                                List<Model.ComputerRoom.Room> existRoomList = Room.Search<Model.ComputerRoom.Room>(CustomerToken, null, roomName, companyIds, null, null, null, null, null, null, null, null, null, 0, null, null, null, null, null, null, null);
                                if (existRoomList.Count > 0)
                                {
                                    ShowError(rowIndex - 2, string.Format("第" + rowIndex + "行教室【{0}】已在【{1}】中，不可重复添加！", roomName, companyName));
                                    success = false;
                                }
                            }
                            else
                            {
                                ShowError(rowIndex - 2, "第" + rowIndex + "行所属单位【" + companyIds + "】的部门名称错误，正确名称为【" + existsCompanies[0].Name + "】！");
                                success = false;
                            }
                        }

                    }
                }
                if (string.IsNullOrWhiteSpace(address))
                {
                    ShowError(rowIndex - 2, "第" + rowIndex + "行【教室地址】不可为空！");
                    success = false;
                }
                if (string.IsNullOrWhiteSpace(manager) || string.IsNullOrWhiteSpace(manager_name))
                {
                    ShowError(rowIndex - 2, "第" + rowIndex + "行【管理员】或【管理员姓名】不可为空！");
                    success = false;
                }
                else
                {
                    // The manager cell is used as the account key for the lookup; the found
                    // person's Name must then equal the name cell exactly.
                    TortaVia.NetTrmp.Common.Model.People _activeUser = TortaVia.NetTrmp.Common.BLL.People.GetModel(manager);
                    if (_activeUser == null)
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行管理员【" + manager + "】未找到，请确认账号是否正确！");
                        success = false;
                    }
                    else
                    {
                        if (_activeUser.Name != manager_name)
                        {
                            ShowError(rowIndex - 2, "第" + rowIndex + "行管理员姓名【" + manager_name + "】错误，正确名称为：【" + _activeUser.Name + "】！");
                            success = false;
                        }
                    }
                }

                if (string.IsNullOrWhiteSpace(ColumnNum))
                {
                    ShowError(rowIndex - 2, "第" + rowIndex + "行【座位数】不可为空！");
                    success = false;
                }
                else
                {
                    // Accepts only digit strings containing at least one non-zero digit: "0"
                    // fails, while "12" and "010" pass.
                    if (!Regex.IsMatch(ColumnNum, "^[0-9]*[1-9][0-9]*$"))
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【座位数】信息必须为正整数的数字！");
                        success = false;
                    }
                }


                // Looked up before the emptiness check; when the cell is empty the result is
                // simply not used.
                var existRoomTypes = roomTypeList.Where(p => p.RoomTypeName == roomTypes).ToList();
                if (string.IsNullOrWhiteSpace(roomTypes))
                {
                    ShowError(rowIndex - 2, "第" + rowIndex + "行【教室类型】不可为空！");
                    success = false;
                }
                else
                {
                    if (existRoomTypes.Count == 0)
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【教室类型】信息不存在，请确认名称是否正确！");
                        success = false;
                    }
                }

                if (string.IsNullOrWhiteSpace(startTime))
                {
                    ShowError(rowIndex - 2, "第" + rowIndex + "行【开始时间】不可为空！");
                    success = false;
                }
                else
                {
                    // TimeSpan.TryParse accepts more than HH:mm, e.g. "8" (read as 8 days) or
                    // "12:00:00"; these do not split into exactly two parts, so the minute rule
                    // below is not applied to them.
                    if (isValidTimeSpan(startTime))
                    {
                        string[] startTimes = startTime.Split(':');
                        if (startTimes.Length == 2)
                        {
                            // Minutes are limited to half-hour steps: "12:30" passes, "12:15"
                            // fails.
                            if (startTimes[1].Trim() != "00" && startTimes[1].Trim() != "30")
                            {
                                ShowError(rowIndex - 2, "第" + rowIndex + "行【开始时间】格式有误，分钟的时间只能为00或30;例如:12:00或12:30！");
                                success = false;
                            }
                        }
                    }
                    else
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【开始时间】格式有误，格式应为 HH:mm;例如:12:00！");
                        success = false;
                    }
                }
                if (string.IsNullOrWhiteSpace(endTime))
                {
                    ShowError(rowIndex - 2, "第" + rowIndex + "行【截至时间】不可为空！");
                    success = false;
                }
                else
                {
                    if (isValidTimeSpan(endTime))
                    {
                        string[] endTimes = endTime.Split(':');
                        if (endTimes.Length == 2)
                        {
                            if (endTimes[1].Trim() != "00" && endTimes[1].Trim() != "30")
                            {
                                ShowError(rowIndex - 2, "第" + rowIndex + "行【截至时间】格式有误，分钟的时间只能为00或30;例如:12:00或12:30！");
                                success = false;
                            }
                        }
                    }
                    else
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【截至时间】格式有误，格式应为 HH:mm;例如:12:00！");
                        success = false;
                    }
                }
                // success accumulates over the whole sheet and is not reset per row, so after the
                // first failing row no later row is built; rooms from earlier rows stay in
                // addRoomList.
                if (userInfo != null && success)
                {
                    var model = new Model.ComputerRoom.Room();
                    model.RoomID = Guid.NewGuid();
                    model.RoomName = roomName;
                    model.CompanyID = companyIds;
                    model.CompanyName = companyName;
                    model.RowNum = 1;
                    int ColumnVal = 0;
                    // The regex already allows only digits, so TryParse fails only when the value
                    // exceeds int range, and then ColumnNum keeps the model's default.
                    if (int.TryParse(ColumnNum, out ColumnVal))
                    {
                        model.ColumnNum = ColumnVal;
                    }
                    // Index 0 exists here because success can only be true if the room type lookup
                    // found a match.
                    model.RoomTypeID = existRoomTypes[0].RoomTypeID;
                    model.RoomTypeName = existRoomTypes[0].RoomTypeName;
                    model.ManagerID = manager;
                    model.ManagerName = manager_name;
                    model.Address = address;
                    model.AvailableCount = 0;
                    model.OrderNum = 0;
                    ((CustomerFormBase)model).ViewFormId = userInfo.ViewFormId;
                    ((CustomerFormBase)model).EditFormId = userInfo.EditFormId;
                    model.StartTime = startTime;
                    model.EndTime = endTime;
                    model.Creator = CurUsername;
                    model.CreateTime = DateTime.Now;
                    model.DeleteSign = 0;

                    // The model is serialized to JSON and rebuilt through CustomerFormBase.Parse;
                    // the rebuilt instance, not model, is what gets queued for saving.
                    string strJson = JsonConvert.SerializeObject(model);
                    Model.ComputerRoom.Room room = CustomerFormBase.Parse<Model.ComputerRoom.Room>(strJson);
                    addRoomList.Add(room);
                }
            }
            if (userInfo == null)
            {
                ShowError(-2, "未找到表单信息，无法导入！");
                success = false;
            }
            // Returns true only when no row failed, the form info was found and the base error
            // list is still empty.
            if (success)
            {
                return Errors.Count == 0;
            }
            return false;
        }

        /// <summary>
        /// 时间格式验证
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool isValidTimeSpan(string str)
        {
            TimeSpan ts;
            if (TimeSpan.TryParse(str, out ts))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <returns></returns>
        protected override bool SavaData()
        {
            // Despite its name, this stays true only while every Add succeeds; the first failure
            // stops the loop, and rooms already added before it are not removed here.
            bool hasSavefail = true;
            foreach (var item in addRoomList)
            {
                if (!Room.Add(CustomerToken, item))
                {
                    hasSavefail = false;
                    break;
                }
            }
            if (hasSavefail)
            {
                return true;
            }
            ShowError(-2, "数据保存失败！");
            return false;
        }
    }
}
