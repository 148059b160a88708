/*
 * Turns a list of custom-form records into an Excel table. PrepareData first settles which form's
 * field rules apply to each record: the target's view form for all records, or else each record's
 * own form. It adds one column per distinct field title. It then fills one row per record by
 * reading each rule's field from the record's merged JSON through ValueOf. Last, it hands control
 * to WriteExtendData, whose result becomes the export result.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.Utility.Process;

namespace TortaVia.NetTrmp.CustomerForm.BLL
{
    /// <summary>
    /// 按自定义表单导出数据到 Excel：每个表单字段一列（列名为字段标题），每条数据一行，顺序与数据列表一致。
    /// 给了目标（target）时用该目标对用户可用规则的查看表单，否则用每条数据自己的查看表单（没有时用编辑表单）。
    /// 子类在 WriteExtendData 中向 TableValue 追加列或改写单元格。
    /// </summary>
    public abstract class ExportFormData<T> : TortaVia.Office.Excel.Export where T : CustomerFormBase
    {
        private readonly string target;
        private readonly string username;
        private readonly string companyId;
        private readonly List<T> data;

        protected ExportFormData(string target, string username, string companyId, List<T> data)
        {
            this.target = target;
            this.username = username;
            this.companyId = companyId;
            // With no data and no target, no columns or rows are built; with a target, the header
            // row still comes from the target's form.
            this.data = data ?? new List<T>();
        }

        /// <summary>
        /// 表格填好之后追加的内容；返回 false 时导出停止。
        /// </summary>
        protected virtual bool WriteExtendData()
        {
            return true;
        }

        protected override bool PrepareData()
        {
            Guid? targetFormId = null;
            if (!string.IsNullOrWhiteSpace(target))
            {
                var use = UseInfo.GetModelForTarget(target, username, companyId);
                if (use == null)
                {
                    Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = "未找到【" + target + "】可用的自定义表单！" });
                    return false;
                }
                targetFormId = use.ViewFormId;
            }

            // 每张表单只读一次；列按表单及字段首次出现的顺序，标题相同的字段共用一列
            var forms = new Dictionary<Guid, List<FormRule>>();
            // Results are cached per form id, including null for a missing form, so each id is
            // fetched at most once; Guid.Empty maps to null without a query.
            List<FormRule> RulesOf(Guid id)
            {
                if (!forms.TryGetValue(id, out var list))
                {
                    var form = id == Guid.Empty ? null : FormInfo.GetModel(id);
                    forms[id] = list = form == null ? null : FormRule.Parse(form.Content);
                }
                return list;
            }
            // Without a target, a record whose view form is missing or empty falls back to its
            // edit form's rules.
            var itemRules = data.Select(item => targetFormId.HasValue ? RulesOf(targetFormId.Value) : (RulesOf(item.ViewFormId) ?? RulesOf(item.EditFormId))).ToList();
            // && binds tighter than ||, so this fails when the target's form is missing, even with
            // no data, or when any record has no usable form.
            if (targetFormId.HasValue && RulesOf(targetFormId.Value) == null || itemRules.Any(r => r == null))
            {
                Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = "未找到导出数据所用的自定义表单！" });
                return false;
            }
            // Distinct compares list references, and RulesOf returns one cached list per form, so
            // records sharing a form add its columns once.
            foreach (var rule in (targetFormId.HasValue ? new[] { RulesOf(targetFormId.Value) } : itemRules.Distinct()).SelectMany(r => r))
            {
                if (!TableValue.Columns.Contains(rule.Title)) TableValue.Columns.Add(rule.Title);
            }

            for (int i = 0; i < data.Count; i++)
            {
                JObject merged = data[i].ToMergedObject();
                DataRow row = TableValue.NewRow();
                // Only the record's own rules fill cells, so columns contributed by other forms
                // stay empty in this row.
                foreach (var rule in itemRules[i])
                {
                    row[rule.Title] = rule.ToText(ValueOf(merged, rule.Field));
                }
                TableValue.Rows.Add(row);
            }
            return WriteExtendData();
        }

        /// <summary>
        /// 与 CustomerFormBase.GetValueByXmlNodeName 相同的取值：数组以“|”连接，没有时为空串。
        /// </summary>
        private static string ValueOf(JObject merged, string field)
        {
            // The field is used as a JSON path; an array such as ["a","b"] becomes "a|b".
            var token = merged.SelectToken(field);
            if (token == null) return string.Empty;
            if (token.Type == JTokenType.Array) return string.Join("|", token.Children());
            return (string)token;
        }
    }
}
