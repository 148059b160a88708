/*
 * Imports Excel rows through the edit form that a target's use rule gives the current user,
 * matching form field titles to sheet column names. LoadForm chooses the rule and parses the
 * form's field rules once, and both GetColomns and GetData<T> depend on it. GetData reads the
 * sheet into DataInExcel, which must happen before GetData<T> converts, checks and parses each
 * row.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.Utility.Process;

namespace TortaVia.NetTrmp.CustomerForm.BLL
{
    using UseModel = TortaVia.NetTrmp.CustomerForm.Model.UseInfo;

    /// <summary>
    /// 按自定义表单导入 Excel：目标（target）对当前用户可用的规则给出编辑表单，表单字段的标题即 Excel 列名。
    /// 子类在 CheckData 中用 GetData&lt;T&gt;() 取得按表单校验、转换后的行，在 SavaData 中保存。
    /// </summary>
    public abstract class FormImportBase : TortaVia.Office.Excel.Import
    {
        private readonly string companyId;
        private readonly string templeteName;
        private UseModel use;
        private List<FormRule> rules;
        /// <summary>
        /// This is set on the first attempt, so a failed lookup is not retried and its error is
        /// recorded only once.
        /// </summary>
        private bool formLoaded;

        /// <summary>当前用户</summary>
        public string CurUsername { get; set; }

        /// <summary>当前用户可管理的人员范围</summary>
        public string PeopleRange { get; set; }

        /// <summary>表单使用规则的目标名</summary>
        public string TargetNameInfo { get; set; }

        protected FormImportBase(string target, string username, string companyId, string peopleRange)
        {
            TargetNameInfo = target;
            CurUsername = username;
            PeopleRange = peopleRange;
            this.companyId = companyId;
        }

        /// <summary>
        /// 计划类导入：templeteName 为所用表单名，目标下有多条可用规则时取编辑表单名与之相同的一条；其余参数由子类使用。
        /// </summary>
        protected FormImportBase(string target, string username, string companyId, string peopleRange, string modelCodes, Guid levelTypeIds, int year, int planType, string templeteName)
            : this(target, username, companyId, peopleRange)
        {
            // Only templeteName is kept here; the other planning arguments are not stored by this
            // class.
            this.templeteName = templeteName;
        }

        /// <summary>
        /// 记录一条错误；index 为数据行的序号（从 0 起），-2 表示整个文件。
        /// </summary>
        protected void ShowError(int index, string message)
        {
            Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = index, ShowMessage = message, Exception = null });
        }

        /// <summary>
        /// 必填字段的标题即必须有的列。
        /// </summary>
        protected override string[] GetColomns()
        {
            // If no form is found, no columns are required, and LoadForm has already recorded the
            // error.
            return LoadForm() ? rules.Where(r => r.Required).Select(r => r.Title).ToArray() : new string[0];
        }

        protected override bool GetData()
        {
            DataInExcel = Helper.GetSheetData(true);
            return DataInExcel != null;
        }

        /// <summary>
        /// 将 DataInExcel 的每一行按表单转为 T（全部字段同时存入 ExtendData），并带上表单的编辑/查看表单ID。
        /// 校验不通过的行不返回，错误记入 Errors（行号按 Excel 计，标题行为第 1 行）；全空的行跳过。
        /// </summary>
        protected List<T> GetData<T>() where T : CustomerFormBase
        {
            var result = new List<T>();
            // An empty list also means a failed load or base check, so callers should look at
            // Errors.
            if (DataInExcel == null || !LoadForm() || !base.CheckData()) return result;

            for (int i = 0; i < DataInExcel.Rows.Count; i++)
            {
                DataRow row = DataInExcel.Rows[i];
                // A row whose cells are all blank is skipped with no error.
                if (row.ItemArray.All(v => string.IsNullOrWhiteSpace(v?.ToString()))) continue;
                var obj = new JObject();
                bool ok = true;
                foreach (var rule in rules)
                {
                    // A column headed by the rule's Title is preferred, with one headed by its
                    // Field name as the fallback; rules with neither are skipped.
                    string column = DataInExcel.Columns.Contains(rule.Title) ? rule.Title : DataInExcel.Columns.Contains(rule.Field) ? rule.Field : null;
                    if (column == null) continue;
                    // An empty cell holds DBNull, whose ToString gives an empty string, so text is
                    // empty rather than null.
                    string text = row[column]?.ToString().Trim();
                    string value = text;
                    string error = rule.Check(text);
                    // A failed conversion of non-empty text to a stored value is reported as not
                    // among the options.
                    if (error == null && !string.IsNullOrEmpty(text) && !rule.TryToValue(text, out value)) error = "不在可选项中";
                    if (error != null)
                    {
                        // i counts data rows from 0 and the header is row 1, so i = 3 is reported
                        // as row 5.
                        ShowError(i, "第" + (i + 2) + "行【" + rule.Title + "】" + error);
                        ok = false;
                    }
                    else if (!string.IsNullOrEmpty(value))
                    {
                        // Empty values are left out of the JSON rather than stored as empty
                        // strings.
                        obj[rule.Field] = value;
                    }
                }
                // All fields are checked before the row is dropped, so every error in a row gets
                // reported.
                if (!ok) continue;
                try
                {
                    // Only JsonException is caught and reported per row; any other exception from
                    // Parse propagates.
                    T item = CustomerFormBase.Parse<T>(obj.ToString(Formatting.None));
                    item.EditFormId = use.EditFormId;
                    item.ViewFormId = use.ViewFormId;
                    result.Add(item);
                }
                catch (JsonException ex)
                {
                    ShowError(i, "第" + (i + 2) + "行数据格式不正确：" + ex.Message);
                }
            }
            return result;
        }

        /// <summary>
        /// 取目标对当前用户可用的规则及其编辑表单的字段；找不到时记错误并返回 false。
        /// </summary>
        private bool LoadForm()
        {
            if (formLoaded) return rules != null;
            formLoaded = true;
            // The first rule whose edit form exists wins. With templeteName set, the scan
            // continues until a form with that name is found, else the first one stays. For [A
            // missing, B named X, C named T] with templeteName T, B is taken, then C replaces it.
            var uses = UseInfo.SearchForTarget(TargetNameInfo, CurUsername, companyId);
            use = uses.FirstOrDefault();
            Model.FormInfo form = null;
            foreach (var u in uses)
            {
                var f = FormInfo.GetModel(u.EditFormId);
                if (f == null) continue;
                if (form == null || (!string.IsNullOrWhiteSpace(templeteName) && f.Name == templeteName))
                {
                    form = f;
                    use = u;
                }
                if (string.IsNullOrWhiteSpace(templeteName) || f.Name == templeteName) break;
            }
            if (form == null)
            {
                ShowError(-2, "未找到【" + TargetNameInfo + "】可用的自定义表单！");
                return false;
            }
            rules = FormRule.Parse(form.Content);
            return true;
        }
    }
}
