/*
 * Produces absolute, backslash-separated directory paths, including a fixed folder under the
 * common program files location.
 */
using System;
using System.IO;

namespace CLUViz.NET
{
    public class Path
    {
        public static String SharedBinary
        {
            get
            {
                return Path.Normalize(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + @"\Raytrix Shared");
            }
        }

        public static String Normalize(string sPath)
        {
            if (string.IsNullOrEmpty(sPath)) return "";

            sPath = sPath.Replace(@"/", @"\");
            // Drops one trailing backslash, so C:/a/b/ becomes C:\a\b before DirectoryInfo
            // resolves it; relative input resolves against the current directory.
            if (sPath.LastIndexOf(@"\") == sPath.Length - 1) sPath = sPath.Substring(0, sPath.Length - 1);
            return new DirectoryInfo(sPath).FullName;
        }
    }
}
