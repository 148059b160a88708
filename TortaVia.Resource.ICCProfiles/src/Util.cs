/*
 * Extracts an embedded profile resource to a file and caches the resulting path per file name. The
 * file name gets an eight-hex-digit content hash. An existing copy under the application's
 * iccprofiles folder is reused when its size matches; otherwise the profile is written to the temp
 * folder, falling back to iccprofiles if that write throws.
 */
using System;
using System.IO;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Linq;
using System.Reflection;

namespace TortaVia.Resource.ICCProfiles
{
    internal static class Util
    {
        internal static string GetNewName(string oldname, Stream stream)
        {
            var sha = SHA1.Create();
            stream.Position = 0;
            var hash = sha.ComputeHash(stream);
            stream.Position = 0;
            // For example, hash bytes 1A-2B-3C-4D-… become "1A2B3C4D…", which is cut to
            // "1a2b3c4d", so "AppleRGB.icc" becomes "AppleRGB.1a2b3c4d.icc".
            var hashName = BitConverter.ToString(hash).Replace("-", string.Empty).Remove(8).ToLower();
            return Path.ChangeExtension(oldname, "." + hashName + Path.GetExtension(oldname));
        }

        private static ConcurrentDictionary<string, string> FilePathCollection = new ConcurrentDictionary<string, string>();
        
        internal static string SaveFile(string filename)
        {
            return FilePathCollection.GetOrAdd(filename, (a) =>
            {
                var ass = Assembly.GetExecutingAssembly();
                // Takes the first resource name that contains the file name. With no match, First
                // throws, and because GetOrAdd stores nothing on an exception, the next read
                // retries.
                var rsman = ass.GetManifestResourceNames().First(r => r.IndexOf(a) > -1);
                using(var s = ass.GetManifestResourceStream(rsman) ) 
                {
                    var newName = GetNewName(a, s);
                    var newPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "iccprofiles", newName);
                    var tmpPath = Path.Combine(Path.GetTempPath(), newName);
                    var fileInfo = new FileInfo(newPath);
                    if (fileInfo.Exists && fileInfo.Length == s.Length)
                    {
                        return newPath;
                    }
                    else
                    {
                        try
                        {
                            var tmpStream = File.OpenWrite(tmpPath);
                            s.CopyTo(tmpStream);
                            tmpStream.Flush();
                            tmpStream.Close();
                            return tmpPath;
                        }
                        catch
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(newPath));
                            // The failed temp write may have advanced the stream, so it is rewound
                            // before copying again.
                            s.Position = 0;
                            var fs = File.OpenWrite(newPath);
                            s.CopyTo(fs);
                            fs.Flush();
                            fs.Close();
                            return newPath;
                        }
                    }
                }
            });
        }
    }
}
