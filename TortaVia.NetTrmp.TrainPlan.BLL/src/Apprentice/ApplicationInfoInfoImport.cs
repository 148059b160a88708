/*
 * Imports mentoring applications from an Excel workbook with two sheets and validates every row
 * before anything is saved: a basic-info sheet of master and apprentice pairs, and a training-info
 * sheet of staged training plans. CheckData drives the flow. ReadExcelFile loads each worksheet
 * into a DataTable, CheckColumnName confirms the required headers for the two known sheet names,
 * and CheckDataList validates the rows. While no error has been recorded, CheckDataList also
 * builds ApplicationInfo, Master, Apprentice and PlanInfo entities into pending lists, which
 * SavaData later writes. All messages gather in the shared formValidationInfo list, and the basic
 * sheet's requisition numbers and generated IDs are kept in fields so training rows can link to
 * them. CustomerToken switches between two templates that differ in headers, allowed type values
 * and permission checks.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using OfficeOpenXml.Style;
using OfficeOpenXml;
using OfficeOpenXml.Drawing;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    /// <summary>
    /// This class never clears its pending entity lists, its requisition lists or its error list,
    /// so one instance serves one workbook read followed by one save.
    /// </summary>
    public class ApplicationInfoInfoImport : TraMSImportBase
    {

        /// <summary>
        ///表示当前登录人
        /// </summary>
        public string CurUsername { get; set; }
        /// <summary>
        /// 客户端
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// Used only in the apprentice permission check of the non-special template, where it is
        /// compared with the apprentice's company.
        /// </summary>
        public string PeopleRange { get; set; }

        /// <summary>
        /// 年份
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// Returns no columns. The required headers are chosen per sheet instead, by
        /// CheckColumnName from GetColomnsOne and GetColomnsTwo.
        /// </summary>
        protected override string[] GetColomns()
        {

            return new string[] { };
        }

        /// <summary>
        /// Required headers of the basic-info sheet. The special-token list has 26 names, uses 工号
        /// for staff numbers and adds 师傅类型. The other list has 25 names and uses 编号. CheckDataList
        /// reads these same names with the same token test, so any change here must be matched
        /// there.
        /// </summary>
        public string[] GetColomnsOne()
        {
            if (CustomerToken == "nettrmp.app.customer.miralix")
                return new string[] {"申请单","师傅工号", "师傅姓名", "师傅性别", "师傅类型", "师傅出生年月",
            "师傅参加工作时间", "师傅政治面貌", "师傅文化程度", "师傅技能等级", "师傅职务/职称", "师傅岗位",
            "徒弟工号", "徒弟姓名", "徒弟性别", "徒弟出生年月", "徒弟参加工作时间", "徒弟政治面貌", "徒弟文化程度",
            "徒弟技能等级", "徒弟职务/职称", "徒弟岗位", "师带徒类型","协议开始时间", "协议结束时间", "培养目标"};
            else
                return new string[] {"申请单", "师傅编号", "师傅姓名", "师傅性别",  "师傅出生年月",
            "师傅参加工作时间", "师傅政治面貌", "师傅文化程度", "师傅技能等级", "师傅职务/职称", "师傅岗位",
            "徒弟编号", "徒弟姓名", "徒弟性别", "徒弟出生年月", "徒弟参加工作时间", "徒弟政治面貌", "徒弟文化程度",
            "徒弟技能等级", "徒弟职务/职称", "徒弟岗位", "师带徒类型","协议开始时间", "协议结束时间", "培养目标"};
        }
        /// <summary>
        /// Required headers of the training-info sheet, the same for every customer token.
        /// CheckDataList indexes each of these names on every row.
        /// </summary>
        public string[] GetColomnsTwo()
        {
            return new string[] { "申请单", "阶段", "培训开始时间", "培训结束时间", "学习内容", "培训目标" };
        }

        /// <summary>
        /// 读取excel文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>true false</returns>
        public bool ReadExcelFile(string path)
        {
            //Excel文件路径
            ExcelPackage package = new ExcelPackage(new System.IO.FileInfo(path));
            // Sheets are visited in workbook order. The training sheet's cross-checks read state
            // that the basic sheet fills, so the basic sheet has to come first in the workbook.
            ExcelWorkbook workbook = package.Workbook;
            // Becomes true once either expected sheet name is seen. Only when neither name appears
            // is the single naming error added below.
            bool correct = false;//没有异常为true
            //遍历excell中所有的表格获取单个sheet 
            foreach (var currentItemSheetName in workbook.Worksheets)
            {
                // Each sheet gets a fresh table. A sheet with no used cells (Dimension null)
                // leaves the table without columns, so a correctly named empty sheet is reported
                // as missing every required column.
                DataTable dt = new DataTable();
                var sheet = workbook.Worksheets[currentItemSheetName.ToString()];
                if (sheet.Dimension != null)
                {
                    var start = sheet.Dimension.Start;
                    var end = sheet.Dimension.End;
                    //注意：首行为表头
                    for (int col = start.Column; col <= end.Column; col++)
                    {
                        // Header text always comes from row 1, whatever row the used range starts
                        // on. A blank header cell falls back to its column number as text, so
                        // column 3 becomes "3" and can never match a required name. Two header
                        // cells with the same text make Columns.Add throw DuplicateNameException.
                        dt.Columns.Add(sheet.Cells[1, col].Value != null ? sheet.Cells[1, col].Value.ToString() : col.ToString());
                    }
                    // Data rows run from row 2 to the last used row. Values are placed by
                    // position, so the table's column order mirrors the sheet, and each cell is
                    // kept as its text form.
                    for (int row = 2; row <= end.Row; row++)
                    {
                        var newRow = dt.NewRow();
                        var colIndex = 0;
                        for (int col = start.Column; col <= end.Column; col++)
                        {
                            newRow[colIndex++] = sheet.Cells[row, col].Value?.ToString();
                        }
                        dt.Rows.Add(newRow);
                    }
                }

                // Only these two sheet names are checked. Any other sheet is loaded into a table
                // and then ignored.
                if (sheet.Name == "基础信息")
                {
                    correct = true;
                    CheckColumnName(sheet.Name, dt);
                }
                if (sheet.Name == "培训基本信息")
                {
                    correct = true;
                    CheckColumnName(sheet.Name, dt);
                }
            }
            if (correct == false)
            {
                this.formValidationInfo.Add(new { errorInfo = "对应表单命名错误，请使用下载的模板！" });
            }
            // The result is always true. Whether the file passed is judged by formValidationInfo,
            // which CheckData inspects afterwards.
            return true;
        }


        /// <summary>
        /// 检查列明是否存在
        /// </summary>
        /// <param name="nameText"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        private bool CheckColumnName(string nameText, DataTable dt)
        {
            // Gathers the sheet's actual headers for an exact, case-sensitive match against the
            // required list. Extra columns and column order do not matter.
            List<string> columnNameList = new List<string>();

            foreach (DataColumn dataColumn in dt.Columns)
            {
                columnNameList.Add(dataColumn.ColumnName);
            }
            List<string> colomns = new List<string>();
            // For any other sheet name the required list stays empty, no column can be missing,
            // and CheckDataList does nothing for that name.
            if (nameText == "基础信息")
            {
                colomns = GetColomnsOne().ToList();
            }
            if (nameText == "培训基本信息")
            {
                colomns = GetColomnsTwo().ToList();
            }
            // Holds the required names the sheet lacks. For example, a basic sheet without 培养目标
            // yields exactly one error naming that column.
            string[] difference = colomns.Where(c => !columnNameList.Contains(c)).ToArray();
            if (difference.Length != 0)
            {
                foreach (string dm in difference)
                {
                    this.formValidationInfo.Add(new { errorInfo = nameText + "工作表缺少必要列【" + dm + "】" });
                }
            }
            else
            {
                // Row data is checked only when no required column is missing, because
                // CheckDataList indexes every required column by name.
                CheckDataList(nameText, dt);
            }
            return true;
        }
        /// <summary>
        /// Pairs each generated ApplicationID with the requisition number of the basic-info row
        /// that produced it. It is filled only for rows that actually built entities, and training
        /// rows look up their ApplicationID here.
        /// </summary>
        public List<Requisitions> requisitionsOne = new List<Requisitions>();
        /// <summary>
        /// Every requisition number read from the basic sheet, in row order, blank and repeated
        /// values included. It is used for the duplicate test and for matching against the training
        /// sheet.
        /// </summary>
        private List<string> applicationNumberOne = new List<string>();
        /// <summary>
        /// Link between a generated application ID (Id) and the requisition number text from the
        /// sheet (Name).
        /// </summary>
        public class Requisitions
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
        }

        private List<Requisitions> requisitionsTwo = new List<Requisitions>();
        /// <summary>
        /// Every requisition number read from the training sheet. Each row's number is added before
        /// that row's checks run.
        /// </summary>
        private List<string> applicationNumberTwo = new List<string>();




        /// <summary>
        /// 校验数据
        /// </summary>
        /// <param name="nameText"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        private bool CheckDataList(string nameText, DataTable dt)
        {
            // Each basic-info row is read in full and then checked rule by rule. Every failed rule
            // adds its own message, so one row can produce several errors.
            if (nameText == "基础信息")
            {
                // Row number used in messages. The header is sheet row 1, so the first data row is
                // 2.
                int row = 2;
                foreach (DataRow dr in dt.Rows)
                {
                    var requisitionNumber = dr["申请单"].ToString().Trim();//申请单
                    // Added before the duplicate test so that the count below includes the current
                    // row.
                    applicationNumberOne.Add(requisitionNumber);
                    string masterNumber = null;
                    if (CustomerToken == "nettrmp.app.customer.miralix")
                        masterNumber = dr["师傅工号"].ToString().Trim();//师傅工号
                    else
                        masterNumber = dr["师傅编号"].ToString().Trim();//师傅编号
                    var masterName = dr["师傅姓名"].ToString().Trim();//师傅姓名
                    var masterSex = dr["师傅性别"].ToString().Trim();//师傅性别
                    var masterBornDateTime = dr["师傅出生年月"].ToString().Trim();//师傅出生年月
                    var masterJoinDateTime = dr["师傅参加工作时间"].ToString().Trim();//师傅参加工作时间
                    var masterPolitical = dr["师傅政治面貌"].ToString().Trim();//师傅政治面貌
                    var masterDegree = dr["师傅文化程度"].ToString().Trim(); //师傅文化程度
                    var masterJLV = dr["师傅技能等级"].ToString().Trim();//师傅技能等级
                    var masterJob = dr["师傅职务/职称"].ToString().Trim();//师傅职务/职称
                    var masterPost = dr["师傅岗位"].ToString().Trim();//师傅岗位
                    var masterType = dt.Columns.Contains("师傅类型") ? dr["师傅类型"].ToString().Trim() : null;//师傅类型（只有 miralix 的模板有此列）

                    string apprenticeNumber = null;
                    if (CustomerToken == "nettrmp.app.customer.miralix")
                        apprenticeNumber = dr["徒弟工号"].ToString().Trim();//徒弟工号
                    else
                        apprenticeNumber = dr["徒弟编号"].ToString().Trim();//徒弟编号
                    var apprenticeName = dr["徒弟姓名"].ToString().Trim();//徒弟姓名
                    var apprenticeSex = dr["徒弟性别"].ToString().Trim();//徒弟性别
                    var apprenticeBornDateTime = dr["徒弟出生年月"].ToString().Trim();//徒弟出生年月
                    var apprenticeJoinDateTime = dr["徒弟参加工作时间"].ToString().Trim();//徒弟参加工作时间
                    var apprenticePolitical = dr["徒弟政治面貌"].ToString().Trim();//徒弟政治面貌
                    var apprenticeDegree = dr["徒弟文化程度"].ToString().Trim(); //徒弟文化程度
                    var apprenticeJLV = dr["徒弟技能等级"].ToString().Trim();//徒弟技能等级
                    var apprenticeJob = dr["徒弟职务/职称"].ToString().Trim();//徒弟职务/职称
                    var apprenticePost = dr["徒弟岗位"].ToString().Trim();//徒弟岗位
                    var applicationInfoType = dr["师带徒类型"].ToString().Trim();//师带徒申请类型

                    var timeStart = dr["协议开始时间"].ToString().Trim();//协议开始时间
                    var timeEnd = dr["协议结束时间"].ToString().Trim();//协议结束时间
                    var purpose = dr["培养目标"].ToString().Trim();//培养目标

                    if (string.IsNullOrWhiteSpace(requisitionNumber))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【申请单】列不能为空！" });
                    }
                    else
                    {
                        // Counts this number among all rows read so far, including the current
                        // one. The first occurrence passes and each later one is flagged: numbers
                        // A, B, A flag only sheet row 4.
                        bool isEqual = applicationNumberOne.Count(n => n == requisitionNumber) > 1;
                        if (isEqual)
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【申请单】信息重复，重复信息" + requisitionNumber + "！" });

                        }
                    }
                    //学历设置数据
                    var list = new string[] { "小学", "初中", "高中", "技校", "中专", "专科", "本科", "硕士", "博士" };

                    // Stays empty unless the master is found in the cache. When the master is
                    // missing, the apprentice range check below is therefore skipped.
                    string companyRange = "";

                    if (string.IsNullOrWhiteSpace(masterNumber) || string.IsNullOrWhiteSpace(masterName))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师傅工号】列和【师傅姓名】列不能为空！" });

                    }
                    else
                    {
                        // Staff lookup by number; a null result means no such person. The name
                        // comparison that follows is ordinal and ignores case.
                        var master = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(masterNumber);
                        if (master == null)
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行列名【师傅工号】(" + masterNumber + ")的人员信息不存在！" });
                        }
                        else
                        {
                            // Ranges of the importing user and of the master. The master's range
                            // is set even when the names then fail to match, and it is reused
                            // later for the apprentice.
                            string rangA = TortaVia.NetTrmp.Common.BLL.Permission.PeopleRange.GetRange(this.CurUsername);
                            companyRange = TortaVia.NetTrmp.Common.BLL.Permission.PeopleRange.GetRange(masterNumber);


                            if (!String.Equals(masterName, master.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师傅工号】和【师傅姓名】不对应，系统中(" + masterNumber + ")的编码号对应的姓名为:" + master.Name + "！" });
                            }
                            else
                            {

                                // Permission checks run only for templates other than the special
                                // token.
                                if (CustomerToken != "nettrmp.app.customer.miralix")
                                {
                                    //管辖范围判断   导入人员不是系统管理员且 师傅的归属和当前用户人员不一致

                                    if (rangA != master.Company && rangA != "")
                                    {
                                        // Reached only when the user's range is non-empty and
                                        // differs from the master's company. If
                                        // ManagementAuthority returns false, the row is blocked.
                                        // An empty user range skips the whole check.
                                        var managers = TortaVia.NetTrmp.Common.BLL.Company.ManagementAuthority(rangA, master.Company);
                                        if (managers == false)
                                        {
                                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行师傅" + master.Name + "未在导入人员" + CurUsername + "的管辖范围，不可导入！！" });
                                        }
                                    }
                                }



                            }
                        }
                    }
                    if (string.IsNullOrWhiteSpace(masterSex))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师傅性别】列不能为空！" });
                    }
                    else
                    {
                        // After trimming, the value must be exactly 男 or 女. Any other text,
                        // including spelled-out variants, is rejected.
                        if (masterSex != "男" && masterSex != "女")
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师傅性别】列信息只可为男/女！" });
                        }
                    }

                    // Master type is required only by the special template and must be one of its
                    // two allowed values. In the other template masterType is null and is stored
                    // as null.
                    if (CustomerToken == "nettrmp.app.customer.miralix")
                    {
                        if (string.IsNullOrWhiteSpace(masterType))
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师傅类型】列不能为空！" });
                        }
                        else
                        {
                            if (masterType != "业务导师" && masterType != "思想导师")
                            {
                                formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师傅类型】列信息只可为业务导师/思想导师！" });
                            }

                        }

                    }
                    if (string.IsNullOrWhiteSpace(masterBornDateTime))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师傅出生年月】列不能为空！" });
                    }
                    else
                    {
                        // TimeTransform returns an empty string when the text does not parse. On
                        // success, the cell text is replaced by the normalized DateTime string,
                        // which Convert.ToDateTime later reads back when the entity is built.
                        var date = TimeTransform(masterBornDateTime, out DateTime Dtime);
                        if (string.IsNullOrWhiteSpace(date))
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师傅出生年月】列信息不是正确的日期格式类型！" });
                        }
                        else
                        {
                            masterBornDateTime = date;
                        }
                    }

                    if (string.IsNullOrWhiteSpace(masterJoinDateTime))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师傅参加工作时间】列不能为空！" });
                    }
                    else
                    {
                        var date = TimeTransform(masterJoinDateTime, out DateTime Dtime);
                        if (string.IsNullOrWhiteSpace(date))
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师傅参加工作时间】列信息不是正确的日期格式类型！" });
                        }
                        else
                        {
                            masterJoinDateTime = date;
                        }
                    }
                    // Education is optional. When present, it must equal one of the nine entries
                    // in list exactly.
                    if (!string.IsNullOrWhiteSpace(masterDegree))
                    {
                        List<string> masterDegreeList = list.Where(p => p == masterDegree).ToList(); //学历设置是否存在师傅文化程度

                        if (masterDegreeList.Count == 0)
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师傅文化程度】列填写的信息在学历设定中不存在！" });
                        }
                    }
                    if (string.IsNullOrWhiteSpace(apprenticeNumber) || string.IsNullOrWhiteSpace(apprenticeName))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【徒弟工号】列和【徒弟姓名】列不能为空！" });
                    }
                    else
                    {
                        // Same lookup and name comparison as for the master, this time keyed on
                        // the apprentice's staff number.
                        var apprentice = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(apprenticeNumber);
                        if (apprentice == null)
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行列名【徒弟工号】(" + apprenticeNumber + ")的人员信息不存在！" });
                        }
                        else
                        {

                            if (!String.Equals(apprenticeName, apprentice.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【徒弟工号】和【徒弟姓名】不对应，系统中(" + apprenticeNumber + ")的编码号对应的姓名为:" + apprentice.Name + "！" });
                            }
                            else
                            {
                                if (CustomerToken != "nettrmp.app.customer.miralix")
                                {
                                    //管辖范围判断   导入人员不是系统管理员且 徒弟的归属和当前用户人员不一致

                                    if (PeopleRange != apprentice.Company && companyRange != "")
                                    {
                                        // Runs when PeopleRange differs from the apprentice's
                                        // company and the master's range is non-empty. It is the
                                        // master's range, not the importing user's, that must
                                        // cover the apprentice's company.
                                        var managers = TortaVia.NetTrmp.Common.BLL.Company.ManagementAuthority(companyRange, apprentice.Company);
                                        if (managers == false)
                                        {
                                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行徒弟" + apprentice.Name + "未在师傅" + masterName + "的管辖范围，不可导入！！" });
                                        }
                                    }
                                }

                            }
                        }
                    }
                    if (string.IsNullOrWhiteSpace(apprenticeSex))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【徒弟性别】列不能为空！" });
                    }
                    else
                    {
                        if (apprenticeSex != "男" && apprenticeSex != "女")
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【徒弟性别】列信息只可为男/女！" });
                        }
                    }
                    if (string.IsNullOrWhiteSpace(apprenticeBornDateTime))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【徒弟出生年月】列不能为空！" });
                    }
                    else
                    {
                        var date = TimeTransform(apprenticeBornDateTime, out DateTime Dtime);
                        if (string.IsNullOrWhiteSpace(date))
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【徒弟出生年月】列信息不是正确的日期格式类型！" });
                        }
                        else
                        {
                            apprenticeBornDateTime = date;
                        }
                    }

                    if (string.IsNullOrWhiteSpace(apprenticeJoinDateTime))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【徒弟参加工作时间】列不能为空！" });
                    }
                    else
                    {
                        var date = TimeTransform(apprenticeJoinDateTime, out DateTime Dtime);
                        if (string.IsNullOrWhiteSpace(date))
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【徒弟参加工作时间】列信息不是正确的日期格式类型！" });
                        }
                        else
                        {
                            apprenticeJoinDateTime = date;
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(apprenticeDegree))
                    {
                        List<string> apprenticeDegreeList = list.Where(p => p == apprenticeDegree).ToList();//学历设置是否存在徒弟文化程度

                        if (apprenticeDegreeList.Count == 0)
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【徒弟文化程度】列填写的信息在学历设定中不存在！" });
                        }
                    }

                    // Defaults to 1 and changes only for a recognized type string. A row with a
                    // blank or invalid type already has an error, so the default is never saved
                    // for it.
                    int relationType = 1;
                    if (string.IsNullOrWhiteSpace(applicationInfoType))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师带徒类型】列不能为空！" });
                    }
                    else
                    {
                        if (CustomerToken == "nettrmp.app.customer.miralix")
                        {
                            // The split only decides which message is shown. "公司级壮苗" has one part
                            // and gets the separator hint, while "公司级-X" passes here and then
                            // fails the exact-value check.
                            string[] parts = applicationInfoType.Split('-');
                            if (parts.Length < 2)
                            {
                                formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师带徒类型】列信息需要用符号“-”进行分割，例如：公司级-壮苗！" });
                            }
                            else
                            {
                                if (applicationInfoType != "公司级-壮苗" && applicationInfoType != "部门级-幼苗" && applicationInfoType != "部门级-青苗")
                                {
                                    formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师带徒类型】信息有误，只可为(公司级-壮苗/部门级-幼苗/部门级-青苗)！" });
                                }
                                else
                                {
                                    // Special template mapping: 公司级-壮苗 gives 1, 部门级-幼苗 gives 2 and
                                    // 部门级-青苗 gives 3.
                                    switch (applicationInfoType)
                                    {
                                        case "公司级-壮苗":
                                            relationType = 1;
                                            break;
                                        case "部门级-幼苗":
                                            relationType = 2;
                                            break;
                                        case "部门级-青苗":
                                            relationType = 3;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (applicationInfoType != "新员工" && applicationInfoType != "转岗员工" && applicationInfoType != "基础型" && applicationInfoType != "提高型")
                            {
                                formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【师带徒类型】信息有误，只可为(新员工/转岗员工/基础型/提高型)！" });
                            }
                            else
                            {
                                // Other template mapping, from 新员工 through 提高型, gives 1 to 4; for
                                // example 基础型 is stored as 3.
                                switch (applicationInfoType)
                                {
                                    case "新员工":
                                        relationType = 1;
                                        break;
                                    case "转岗员工":
                                        relationType = 2;
                                        break;
                                    case "基础型":
                                        relationType = 3;
                                        break;
                                    case "提高型":
                                        relationType = 4;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }

                    if (string.IsNullOrWhiteSpace(timeStart))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【协议开始时间】列不能为空！" });
                    }
                    else
                    {
                        var date = TimeTransform(timeStart, out DateTime Dtime);
                        if (string.IsNullOrWhiteSpace(date))
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【协议开始时间】列信息不是正确的日期格式类型！" });
                        }
                        else
                        {
                            timeStart = date;
                        }
                    }
                    if (string.IsNullOrWhiteSpace(timeEnd))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【协议结束时间】列不能为空！" });
                    }
                    else
                    {
                        var date = TimeTransform(timeEnd, out DateTime Dtime);
                        if (string.IsNullOrWhiteSpace(date))
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【协议结束时间】列信息不是正确的日期格式类型！" });
                        }
                        else
                        {
                            timeEnd = date;
                        }
                    }
                    if (string.IsNullOrWhiteSpace(purpose))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【培养目标】列不能为空！" });
                    }
                    // Entities are built only while the shared error list is empty. That list
                    // counts errors from earlier rows and from the sheet checks, so after the
                    // first error anywhere no further entities are created.
                    if (formValidationInfo.Count == 0)
                    {
                        TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo application = new TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo();


                        // This new ID ties the application to its master, its apprentice and the
                        // later plan rows.
                        application.ApplicationID = Guid.NewGuid();
                        application.RelationType = relationType;
                        application.TimeStart = Convert.ToDateTime(timeStart);//开始时间
                        application.TimeEnd = Convert.ToDateTime(timeEnd);//结束时间
                        application.Purpose = purpose;//培养目标
                        // Imported applications start with Periods, AuditState and DelSign all at
                        // 0.
                        application.Periods = 0;
                        application.AuditState = 0;
                        application.Creator = CurUsername;
                        application.AddTime = DateTime.Now;
                        application.DelSign = 0;
                        ApplicationInfo.Add(application);

                        // Records the ID under the requisition number so that training rows can
                        // find their application.
                        Requisitions info = new Requisitions();
                        info.Id = application.ApplicationID;
                        info.Name = requisitionNumber;
                        requisitionsOne.Add(info);
                        TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master master = new TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master();
                        master.MasterID = Guid.NewGuid();
                        master.ApplicationID = application.ApplicationID;
                        master.UserName = masterNumber;
                        master.Name = masterName;
                        // Company is looked up from the staff number rather than read from the
                        // sheet.
                        master.CompanyID = TortaVia.NetTrmp.Common.BLL.People.GetCompanyIDByUsername(masterNumber);
                        master.Sex = masterSex;
                        master.BornTime = Convert.ToDateTime(masterBornDateTime);
                        master.JoinTime = Convert.ToDateTime(masterJoinDateTime);
                        master.Degree = masterDegree;
                        master.Political = masterPolitical;
                        master.Job = masterJob;
                        master.JLV = masterJLV;
                        master.Post = masterPost;

                        master.Creator = CurUsername;
                        master.AddTime = DateTime.Now;
                        master.DelSign = 0;
                        master.MasterType = masterType;



                        Master.Add(master);

                        // Apprentice entity built from the same row and linked to the same
                        // ApplicationID as the master.
                        TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice apprentice = new TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice();
                        apprentice.AppernticeID = Guid.NewGuid();
                        apprentice.ApplicationID = application.ApplicationID;
                        apprentice.UserName = apprenticeNumber;
                        apprentice.Name = apprenticeName;
                        apprentice.CompanyID = TortaVia.NetTrmp.Common.BLL.People.GetCompanyIDByUsername(apprenticeNumber);
                        apprentice.Sex = apprenticeSex;
                        apprentice.BornTime = Convert.ToDateTime(apprenticeBornDateTime);
                        apprentice.JoinTime = Convert.ToDateTime(apprenticeJoinDateTime);
                        apprentice.Degree = apprenticeDegree;
                        apprentice.Political = apprenticePolitical;
                        apprentice.Job = apprenticeJob;
                        apprentice.JLV = apprenticeJLV;
                        apprentice.Post = apprenticePost;

                        apprentice.Creator = CurUsername;
                        apprentice.AddTime = DateTime.Now;
                        apprentice.DelSign = 0;
                        Apprentice.Add(apprentice);
                    }

                    // Advances the message row number for every data row, whether it passed or
                    // not.
                    row++;
                }

            }

            // Training rows are grouped by requisition number. Consecutive rows with the same
            // number become the numbered stages of one application's plan.
            if (nameText == "培训基本信息")
            {
                int row = 2;
                // Holds the previous non-blank requisition number and the stage count within it.
                string requisitionNumberString = "";
                int stage = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    var requisitionNumber = dr["申请单"].ToString().Trim();//申请单
                    applicationNumberTwo.Add(requisitionNumber);
                    var stageString = dr["阶段"].ToString().Trim();//阶段
                    var timeStart = dr["培训开始时间"].ToString().Trim();//培训开始时间
                    var timeEnd = dr["培训结束时间"].ToString().Trim();//培训结束时间
                    var Content = dr["学习内容"].ToString().Trim();//学习内容
                    var Standard = dr["培训目标"].ToString().Trim();//培训目标

                    if (string.IsNullOrWhiteSpace(requisitionNumber))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【申请单】列不能为空！" });
                    }
                    else
                    {
                        // A changed number restarts numbering, so rows A, A, B, A get stages 1, 2,
                        // 1, 1. A blank number neither resets nor advances the count.
                        if (requisitionNumberString != requisitionNumber)
                        {
                            requisitionNumberString = requisitionNumber;
                            stage = 0;
                        }
                    }
                    // Stage text only has to be non-blank. The stored stage number comes from the
                    // counter, not from this column.
                    if (string.IsNullOrWhiteSpace(stageString))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【阶段】列不能为空！" });
                    }
                    if (string.IsNullOrWhiteSpace(timeStart))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【培训开始时间】列不能为空！" });
                    }
                    else
                    {
                        var date = TimeTransform(timeStart, out DateTime Dtime);
                        if (string.IsNullOrWhiteSpace(date))
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【培训开始时间】列信息不是正确的日期格式类型！" });
                        }
                        else
                        {
                            timeStart = date;
                        }
                    }
                    if (string.IsNullOrWhiteSpace(timeEnd))
                    {
                        formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【培训结束时间】列不能为空！" });
                    }
                    else
                    {
                        var date = TimeTransform(timeEnd, out DateTime Dtime);
                        if (string.IsNullOrWhiteSpace(date))
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【培训结束时间】列信息不是正确的日期格式类型！" });
                        }
                        else
                        {
                            timeEnd = date;
                        }
                    }
                    // As on the basic sheet, plan entities are built only while no error has been
                    // recorded anywhere.
                    if (formValidationInfo.Count == 0)
                    {

                        // applicationNumberTwo already holds the current number, so the
                        // intersection contains it exactly when the basic sheet listed it too.
                        var matchingStrings = applicationNumberOne.Intersect(applicationNumberTwo).ToList();
                        List<string> requisitions = matchingStrings.Where(p => p == requisitionNumber).ToList();



                        // requisitionsOne.Count > 0 requires that at least one application was
                        // built from the basic sheet.
                        if (requisitions.Count > 0 && requisitionsOne.Count > 0)
                        {
                            // Takes the first application with this requisition number. If none is
                            // found, the plan gets Guid.Empty and an error is recorded.
                            List<Requisitions> dataList = requisitionsOne.Where(p => p.Name == requisitionNumber).ToList();
                            TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo planInfo = new TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo();

                            planInfo.ID = Guid.NewGuid();

                            if (dataList.Count > 0)
                            {
                                planInfo.ApplicationID = dataList[0].Id;
                            }
                            else
                            {
                                planInfo.ApplicationID = Guid.Empty;
                                formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【申请单】编号未找到对应的基础信息！" });
                            }
                            // Stage advances only when a plan is actually built, so rows skipped
                            // for errors do not consume a stage number.
                            stage++;
                            planInfo.Number = stage;
                            planInfo.TimeStart = Convert.ToDateTime(timeStart);
                            planInfo.TimeEnd = Convert.ToDateTime(timeEnd);
                            planInfo.Content = Content;
                            planInfo.Standard = Standard;
                            planInfo.Creator = CurUsername;
                            planInfo.AddTime = DateTime.Now;
                            planInfo.DelSign = 0;
                            PlanInfo.Add(planInfo);
                        }
                        else
                        {
                            formValidationInfo.Add(new { errorInfo = nameText + "工作表第" + row + "行【申请单】编号未找到基础信息对应的申请单编号！" });
                        }

                    }
                    row++;
                }

                // After all training rows, every basic-sheet number without a training row gets an
                // error. A blank 申请单 cell on the basic sheet is counted as well and yields a
                // message with an empty number.
                List<string> different = applicationNumberOne.Where(c => !applicationNumberTwo.Contains(c)).ToList();
                if (different.Count > 0)
                {
                    foreach (string dm in different)
                    {
                        this.formValidationInfo.Add(new { errorInfo = nameText + "工作表与基础信息的申请单数量不对应，缺失申请单：" + dm + "！" });
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 时间格式
        /// </summary>
        /// <param name="time"></param>
        /// <param name="TimeInfo"></param>
        /// <returns></returns>
        private string TimeTransform(string time, out DateTime TimeInfo)
        {
            // DateTime.TryParse is tried first. If it fails, a number is read as an Excel serial
            // date through DateTime.FromOADate, so "45000.5" becomes day 45000 plus twelve hours.
            // The result is returned as DateTime.ToString() text in the current culture. On
            // failure the method returns an empty string and sets TimeInfo to DateTime.Now;
            // callers act only on the empty string. FromOADate throws ArgumentException for
            // numbers outside its range.
            string text;


            DateTime dTime;
            // 尝试将字符串转换为DateTime类型
            if (System.DateTime.TryParse(time, out dTime))
            {
                TimeInfo = dTime;
                text = dTime.ToString(); // 转换成功
            }
            else
            {
                double d;
                // 尝试将字符串转换为double类型
                bool converted = double.TryParse(time, out d);
                if (converted)
                {
                    TimeInfo = DateTime.FromOADate(d);
                    text = DateTime.FromOADate(d).ToString();  // 转换成功
                }
                else
                {
                    TimeInfo = DateTime.Now; // 解析失败
                    text = ""; // 解析失败
                }
            }
            return text;

        }



        /// <summary>
        /// Shared error list. Each entry is an anonymous object with a single errorInfo property;
        /// every check appends here, and CheckData reads the property back by reflection.
        /// </summary>
        List<object> formValidationInfo = new List<object>();
        /// <summary>
        /// Runs the whole read and validation pass on OpenFilePath, then forwards each message to
        /// ShowError. index starts at 1 and is incremented before use, so index - 2 passes 0 for
        /// the first message, 1 for the second, and so on. The result reports whether the Errors
        /// collection is empty after that.
        /// </summary>
        protected override bool CheckData()
        {
            ReadExcelFile(OpenFilePath);
            if (formValidationInfo.Count > 0)
            {
                int index = 1;
                for (int i = 0; i < formValidationInfo.Count; i++)
                {
                    index++;
                    // Reads the errorInfo property by reflection, since the entries are anonymous
                    // objects typed as object.
                    var errorInfo = formValidationInfo[i].GetType().GetProperty("errorInfo").GetValue(formValidationInfo[i], null).ToString();
                    //调用抽象方法
                    this.ShowError((index - 2), string.Format(errorInfo));
                }
            }

            return this.Errors.Count == 0;
        }

        /// <summary>
        /// Pending entities filled by CheckDataList and written by SavaData. Inside this class
        /// these field names hide the model and BLL type names, so unqualified calls such as
        /// Master.Add add to the lists, and the BLL and model types are written fully qualified.
        /// </summary>
        List<TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master> Master = new List<TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master>();
        List<TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice> Apprentice = new List<TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice>();
        List<TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo> ApplicationInfo = new List<TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo>();
        List<TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo> PlanInfo = new List<TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo>();
        /// <summary>
        /// Writes applications first, then masters, apprentices and plans. Masters, apprentices and
        /// plans carry ApplicationIDs of the applications written before them. The first Add that
        /// returns false stops the save and returns false, and later entities are not attempted.
        /// </summary>
        protected override bool SavaData()
        {

            string flag = "成功";
            foreach (var applicationInfo in ApplicationInfo)
            {
                bool AapplicationStatus = TortaVia.NetTrmp.TrainPlan.BLL.Apprentice.ApplicationInfo.Add(CustomerToken, applicationInfo);
                if (AapplicationStatus == true)
                {
                    flag = "成功";
                }
                else
                {
                    flag = "失败";
                    return false;
                }
            }

            foreach (var master in Master)
            {
                bool MasterStatus = TortaVia.NetTrmp.TrainPlan.BLL.Apprentice.Master.Add(CustomerToken, master);
                if (MasterStatus == true)
                {
                    flag = "成功";
                }
                else
                {
                    flag = "失败";
                    return false;
                }
            }
            foreach (var apprentice in Apprentice)
            {
                bool ApprenticeStatus = TortaVia.NetTrmp.TrainPlan.BLL.Apprentice.Apprentice.Add(CustomerToken, apprentice);
                if (ApprenticeStatus == true)
                {
                    flag = "成功";
                }
                else
                {
                    flag = "失败";
                    return false;
                }
            }

            foreach (var planInfo in PlanInfo)
            {
                bool PlanInfoStatus = TortaVia.NetTrmp.TrainPlan.BLL.Apprentice.PlanInfo.Add(CustomerToken, planInfo);
                if (PlanInfoStatus == true)
                {
                    flag = "成功";
                }
                else
                {
                    flag = "失败";
                    return false;
                }
            }


            // If all lists are empty, the loops do nothing and flag keeps its initial 成功, so an
            // import with no rows returns true.
            if (flag == "成功")
            {
                return true;
            }
            else
            {
                this.ShowError(-2, "数据保存失败！");
                return false;
            }

        }



    }
}
