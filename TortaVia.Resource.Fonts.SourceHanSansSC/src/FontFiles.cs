/*
 * Exposes each bundled font weight as a property whose getter returns a path on disk, obtained
 * through Util.SaveFile, which extracts the embedded resource on first request and then returns
 * the cached path.
 */
using System.Collections.Concurrent;

namespace TortaVia.Resource.Fonts.SourceHanSansSC
{
    public static class FontFiles
    {
        /// <summary>
        /// The file name passed in is both the cache key and the substring used to find the
        /// embedded resource.
        /// </summary>
        public static string Normal => Util.SaveFile("SourceHanSansSC-Normal.otf");
        public static string Bold => Util.SaveFile("SourceHanSansSC-Bold.otf");
        public static string ExtraLight => Util.SaveFile("SourceHanSansSC-ExtraLight.otf");
        public static string Heavy => Util.SaveFile("SourceHanSansSC-Heavy.otf");
        public static string Light => Util.SaveFile("SourceHanSansSC-Light.otf");
        public static string Medium => Util.SaveFile("SourceHanSansSC-Medium.otf");
        public static string Regular => Util.SaveFile("SourceHanSansSC-Regular.otf");
    }
}
