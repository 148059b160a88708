/*
 * Runs each SQL script in a folder against one database, file by file in case-insensitive name
 * order.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace TortaVia.Utility.DataBase
{
    /// <summary>
    /// 建库脚本：依文件名顺序执行目录中的每个 *.sql（T-SQL，以单独一行的 GO 分批），
    /// 用于新建客户数据库。脚本随程序发布在 Database 目录。
    /// </summary>
    public static class DatabaseScripts
    {
        /// <summary>程序目录下的 Database 目录</summary>
        public static string DefaultFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database");

        /// <summary>
        /// 对 connectionString 所指的数据库执行 folder（默认 DefaultFolder）中的全部脚本，返回执行的文件数
        /// </summary>
        public static int Run(string connectionString, string folder = null)
        {
            var helper = new SqlHelper(connectionString);
            string[] files = Directory.GetFiles(folder ?? DefaultFolder, "*.sql").OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray();
            foreach (string file in files)
            {
                // The split points are lines that hold only GO, in any case, with an optional
                // semicolon; blank batches are skipped below.
                foreach (string batch in Regex.Split(File.ReadAllText(file), @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    // Each batch runs on its own connection without a transaction, so a failure
                    // throws and leaves the earlier batches applied.
                    if (!string.IsNullOrWhiteSpace(batch)) helper.ExecuteNonQuery(batch);
                }
            }
            // The count includes files that held no batch.
            return files.Length;
        }
    }
}
