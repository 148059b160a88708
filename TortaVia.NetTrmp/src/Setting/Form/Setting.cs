/*
 * Per-item form settings: formList binds the CategoryList section of the item's JSON file into
 * FormInfo objects anew on each access. The file is added with reload on change, so edits show on
 * the next read.
 */
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.Setting.Form
{
    public class FormInfo
    {
        /// <summary>
        /// 模式 0 普通模式 1科员模式.
        /// </summary>
        public int Category { get; set; }

        /// <summary>
        /// 表单项.
        /// </summary>
        public string Form { get; set; }
    }

    public class Setting : SameSettingItem
    {
        /// <summary>
        /// 表单模式.
        /// </summary>
        public List<FormInfo> formList => Configuration.GetSection("CategoryList").Get<List<FormInfo>>();

        protected override void BindingConfig(IConfigurationBuilder builder, string path, bool optional)
        {
            builder.AddJsonFile(path, optional, true);
        }
    }
}
