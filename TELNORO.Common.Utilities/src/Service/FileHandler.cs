using System;
using System.IO;

namespace TELNORO.Common.Utilities.Service
{
    /// <summary>
    /// 
    /// </summary>
    public static class FileHandler
    {
        /// <summary>
        /// Gives a path that no file holds yet: the path itself when it is free, else the name
        /// (without extension) renamed by the format with a running number from 1, e.g. "ship.db"
        /// with (fn, num) => $"{fn}({num})" gives "ship(1).db", then "ship(2).db".
        /// </summary>
        public static string CreateUFNameByRunningNumber(string path, Func<string, int, string> format)
        {
            var directory = Path.GetDirectoryName(path);
            var name = Path.GetFileNameWithoutExtension(path);
            var extension = Path.GetExtension(path);
            var output = path;

            for (int num = 1; File.Exists(output); num++)
            {
                output = Path.Combine(directory, format(name, num) + extension);
            }

            return output;
        }
    }
}
