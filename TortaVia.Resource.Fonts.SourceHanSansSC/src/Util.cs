/*
 * Extracts embedded font resources to disk and caches the resulting path per file name. SaveFile
 * picks the first manifest resource whose name contains the file name, and GetNewName tags the
 * name with a short SHA-1 prefix of its content. The bytes are written to the temp directory, or
 * to a fonts folder under the app base directory if that write throws. The shared dictionary lets
 * later calls reuse the stored path.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace TortaVia.Resource.Fonts.SourceHanSansSC
{
    static class Util
    {
        static ConcurrentDictionary<string, string> FilePathCollection = new ConcurrentDictionary<string, string>();

        internal static string GetNewName(string oldname, Stream stream)
        {
            var sha1 = SHA1.Create();
            stream.Position = 0;
            var hash = sha1.ComputeHash(stream);
            // Rewinds the stream after hashing so the caller's CopyTo writes the whole resource
            // rather than nothing.
            stream.Position = 0;
            // Keeps the first eight lowercase hex digits, e.g. a hash starting 3FA2C91B gives
            // "SourceHanSansSC-Bold.3fa2c91b.otf" after the next line.
            var hashname = BitConverter.ToString(hash).Replace("-", string.Empty).Remove(8).ToLower();
            return Path.ChangeExtension(oldname, "." + hashname + Path.GetExtension(oldname));
        }

        internal static string SaveFile(string filename)
        {
            return FilePathCollection.GetOrAdd(filename, (a) =>
            {
                var assm = Assembly.GetExecutingAssembly();
                var name = assm.GetManifestResourceNames().First(r => r.IndexOf(a) > -1);
                using (var resource = assm.GetManifestResourceStream(name))
                {
                    var newname = GetNewName(a, resource);
                    var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fonts", newname);
                    var tmppath = Path.Combine(Path.GetTempPath(), newname);
                    var fi = new FileInfo(path);
                    // An existing copy in the fonts folder with the same byte length is reused
                    // without writing anything; only that folder is checked, not the temp path.
                    if (fi.Exists && fi.Length == resource.Length) return path;
                    try
                    {
                        var tmpstream = File.OpenWrite(tmppath);
                        resource.CopyTo(tmpstream);
                        tmpstream.Flush();
                        tmpstream.Close();
                        return tmppath;
                    }
                    catch
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        using (var filestream = File.OpenWrite(path))
                        {
                            resource.CopyTo(filestream);
                            filestream.Flush();
                            filestream.Close();
                        }
                        return path;
                    }
                }
            });
        }
    }
}
