/*
 * Returns the folder of the executing assembly's file, with no trailing separator, found by
 * turning its CodeBase URI into a local path.
 */
using System;
using System.IO;
using System.Reflection;

namespace TortaVia.NetTrmp.WindowsService
{
    class Util
    {
        public static string GetExceFloder()
        {
            var codeBaseUrl = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            var strPath = new FileInfo(codeBaseUrl.LocalPath).Directory.FullName;

            return strPath.TrimEnd(Path.DirectorySeparatorChar);
        }
    }
}
