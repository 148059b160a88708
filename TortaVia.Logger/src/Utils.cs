/*
 * Picks the application's base folder from the executing assembly's code-base location and the
 * current process's main module path, with a separate rule for processes named w3wp.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace TortaVia.Logger
{
    /// <summary>
    /// 工具类
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// 获取Exe路径
        /// </summary>
        /// <returns></returns>
        public static string GetExceFloder()
        {
            Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            string appDomainFile = Process.GetCurrentProcess().MainModule.FileName;
            string currentDirectory = string.Empty;
            // For a w3wp host, the parent of the assembly's folder is used rather than the folder
            // itself.
            if ("w3wp".Equals(Path.GetFileNameWithoutExtension(appDomainFile), StringComparison.OrdinalIgnoreCase))
            {
                currentDirectory = new FileInfo(uri.LocalPath).Directory.Parent.FullName;
            }
            else
            {
                // When the process file's URI is a base of the assembly URI, the process module's
                // directory wins; otherwise the assembly's own directory does.
                if (new Uri(appDomainFile).IsBaseOf(uri))
                {
                    currentDirectory = Path.GetDirectoryName(appDomainFile);
                }
                else
                {
                    currentDirectory = new FileInfo(uri.LocalPath).Directory.FullName;
                }
            }
            // A trailing separator is dropped, so a root result such as C:\ comes back as C:.
            return currentDirectory.TrimEnd(Path.DirectorySeparatorChar);
        }
    }
}
