/*
 * Declares a static class of private file-provider and configuration fields; the Obsolete
 * attribute with error set to true makes any reference to the class a compile-time error.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.FileProviders.Physical;
using Microsoft.Extensions.FileSystemGlobbing;
using System;

namespace TortaVia.NetTrmp.HelperClass
{
    /// <summary>
    /// 程序集引用辅助类连接TortaVia的程序集.
    /// </summary>
    [Obsolete("不可使用", true)]
    internal static class AssemblyLinkHelper
    {
        private static NotFoundFileInfo notFoundFileInfo;

        private static PhysicalFileInfo physicalFileInfo;

        private static FileConfigurationProvider fileConfigurationProvider;

        private static InMemoryDirectoryInfo inMemoryDirectoryInfo;
    }
}
