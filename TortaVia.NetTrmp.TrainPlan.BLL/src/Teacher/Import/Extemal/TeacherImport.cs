/*
 * Imports external teachers from a form sheet. CheckData reads the rows into extemalTeachers and
 * enriches each teacher with sex and age derived from the ID card number. It also expands the
 * company node in the teacher's extended XML into id and name nodes. SavaData then stamps each
 * teacher with a new ID, year, creator and time and adds them one at a time, recording a single
 * error if any add fails. The other methods are validators that return bool; IsNullResult also
 * records an error.
 */
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.IDAL;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.Evaluation.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using TortaVia.Office.Excel;
using TortaVia.Utility.Process;
using System;
using System.Collections.Generic;
using static TortaVia.NetTrmp.TrainPlan.BLL.Common.CostType;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Import.Extemal
{
    public class TeacherImport : FormImportBase
    {
        public string CustomerToken { get; set; }
        public string CurUsername { get; set; }
        public string PeopleRange { get; set; }
        public int YearInfo { get; set; }

        /// <summary>
        /// Filled by CheckData and read by SavaData; until CheckData runs it is empty, so SavaData
        /// would save nothing.
        /// </summary>
        public List<Model.Teacher.Extemal> extemalTeachers = new List<Model.Teacher.Extemal>();
        /// <summary>
        /// The first four arguments go to the base import; the username, range, token and year are
        /// kept for saving.
        /// </summary>
        public TeacherImport(string target, string username, string companyId, string peopleRange, string customerToken, int yearInfo)
            : base(target, username, companyId, peopleRange)
        {
            CurUsername = username;
            PeopleRange = peopleRange;
            CustomerToken = customerToken;
            YearInfo = yearInfo;
        }

        protected override bool CheckData()
        {
            extemalTeachers = GetData<Model.Teacher.Extemal>();
            var costType = Common.CostType.Search<Model.Common.CostType>(CustomerToken, null, (int)Model.Enums.MoudleId.Qualifications_Type, null, null, null, null, null, false, null, false, null, 0);
            extemalTeachers?.ForEach(teacher =>
            {
                var birthdayAgeSex = GetBirthdayAgeSex(teacher.IDCard);
                var companyId = teacher.GetValueByXmlNodeName("CompanyIder");
                var companyName = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(companyId)?.Name;
                // The id and name are escaped with SecurityElement.Escape so that characters such
                // as < or & cannot break the XML.
                string companyXml = "<CompanyIder>\r\n                                 <id>" + System.Security.SecurityElement.Escape(companyId) + "</id>\r\n                                 <name>" + System.Security.SecurityElement.Escape(companyName) + "</name>\r\n                                 </CompanyIder> \r\n                                 <CompanyIdInfo>" + System.Security.SecurityElement.Escape(companyId) + "</CompanyIdInfo>\r\n                                 <CompanyNameInfo>" + System.Security.SecurityElement.Escape(companyName) + "</CompanyNameInfo>\r\n                                 <CompanyId>" + System.Security.SecurityElement.Escape(companyId) + "</CompanyId>";
                // CompanyIder is blanked first so that the Replace below, which matches only the
                // literal empty element, can swap it for the expanded company XML. Age is null
                // when no birthday data was derived.
                var nodeValues = new Dictionary<string, string>() { { "CompanyIder", "" } };
                nodeValues.Add("Age", birthdayAgeSex?.Age.ToString());
                teacher.addOrUpdateNodeValue<Model.Teacher.Extemal>(nodeValues);
                teacher.Sex = birthdayAgeSex.Sex;
                teacher.ExtendData = teacher.ExtendData.Replace("<CompanyIder></CompanyIder>", companyXml);
            });


            return Errors.Count == 0;



        }


        private bool IsNullResult(string val, int line, string lineName)
        {
            // Records an error and returns true for a blank value; index 0 is reported as 第2行.
            if (string.IsNullOrWhiteSpace(val))
            {
                Errors.Add(new TortaVia.Utility.Process.ErrorInfo()
                {
                    ErrorCode = -1,
                    IntValue = -2,
                    ShowMessage = "第" + (line + 2) + "行【" + lineName + "】列不能为空！"
                });
            }
            return string.IsNullOrWhiteSpace(val);
        }
        public bool IsTelephone(string str_telephone)
        {
            // An optional 3- or 4-digit prefix with a hyphen, then 6 to 8 digits: "010-12345678"
            // and "1234567" match, but "12345" does not.
            string pattern = @"^(\d{3,4}-)?\d{6,8}$";

            return System.Text.RegularExpressions.Regex.IsMatch(str_telephone, pattern);
        }
        public bool IsMobile(string str_handset)
        {
            string pattern = @"^1[3456789]\d{9}$";

            return System.Text.RegularExpressions.Regex.IsMatch(str_handset, pattern);
        }
        public bool IsEmail(string inputData)
        {
            System.Text.RegularExpressions.Regex emailRegex = new System.Text.RegularExpressions.Regex(@"^[\w-]+@[\w-]+\.(com|net|org|edu|mil|tv|biz|info)$");//匹配正确的Email地址的正则表达式
            System.Text.RegularExpressions.Match m = emailRegex.Match(inputData);
            return m.Success;

        }
        private bool CheckIDCard18(string idNumber)
        {
            long n = 0;
            // The first 17 characters must form a number of at least 10^16, so the first digit
            // cannot be 0. The whole number must also parse once x or X is replaced by 0.
            if (long.TryParse(idNumber.Remove(17), out n) == false
                || n < Math.Pow(10, 16) || long.TryParse(idNumber.Replace('x', '0').Replace('X', '0'), out n) == false)
            {
                return false;//数字验证
            }
            string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
            if (address.IndexOf(idNumber.Remove(2)) == -1)
            {
                return false;//省份验证
            }
            // Dashes are inserted from the right so that the earlier index stays valid: "19900101"
            // becomes "199001-01", then "1990-01-01".
            string birth = idNumber.Substring(6, 8).Insert(6, "-").Insert(4, "-");
            DateTime time = new DateTime();
            if (DateTime.TryParse(birth, out time) == false)
            {
                return false;//生日验证
            }
            string[] arrVarifyCode = ("1,0,x,9,8,7,6,5,4,3,2").Split(',');
            string[] Wi = ("7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2").Split(',');
            char[] Ai = idNumber.Remove(17).ToCharArray();
            int sum = 0;
            // The first 17 digits are weighted by Wi and summed. The remainder mod 11 indexes
            // arrVarifyCode, so remainder 0 expects "1" and remainder 2 expects "x", compared with
            // the lowercased last character.
            for (int i = 0; i < 17; i++)
            {
                sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString());
            }
            int y = -1;
            Math.DivRem(sum, 11, out y);
            if (arrVarifyCode[y] != idNumber.Substring(17, 1).ToLower())
            {
                return false;//校验码验证
            }
            return true;//符合GB11643-1999标准
        }

        private static bool CheckIDCard15(string idNumber)
        {
            long n = 0;
            // The 15-digit form checks the digits, the same code list and a yymmdd date such as
            // "900101" read as "90-01-01", and has no check digit.
            if (long.TryParse(idNumber, out n) == false || n < Math.Pow(10, 14))
            {
                return false;//数字验证
            }
            string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
            if (address.IndexOf(idNumber.Remove(2)) == -1)
            {
                return false;//省份验证
            }
            string birth = idNumber.Substring(6, 6).Insert(4, "-").Insert(2, "-");
            DateTime time = new DateTime();
            if (DateTime.TryParse(birth, out time) == false)
            {
                return false;//生日验证
            }
            return true;//符合15位身份证标准
        }

        protected override bool SavaData()
        {
            bool Rtn = true;
            // Saving stops at the first failed Add. Teachers added before it are not removed here,
            // and later ones are never attempted.
            foreach (var teacher in extemalTeachers)
            {
                teacher.ExTeacherID = Guid.NewGuid();
                teacher.YearInfo = YearInfo;
                teacher.DeleteSign = 0;
                teacher.CreateTime = DateTime.Now;
                teacher.Creator = CurUsername;
                var r = Teacher.Extemal.Add(CustomerToken, teacher);
                if (!r)
                {
                    Rtn = false;
                    break;
                }
            }
            if (Rtn) return true;
            else
            {
                // The error is generic and does not say which teacher failed.
                Errors.Add(new TortaVia.Utility.Process.ErrorInfo()
                {
                    ErrorCode = -1,
                    IntValue = -2,
                    ShowMessage = "数据保存失败"
                });
                return false;
            }
        }


    }
}
