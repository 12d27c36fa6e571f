/*
 * Copies a file by reading it through a Java input stream and writing it with a .NET file stream
 * in 1024-byte chunks. CopyAsync runs the same copy on the thread pool.
 */
using Java.IO;
using System.IO;
using System.Threading.Tasks;

namespace Android.Framework.Core.Application
{
    public class IOFile
    {
        public static void Copy(string source, string destination)
        {
            using (var input = new FileInputStream(new Java.IO.File(source)))
            {
                using (var output = System.IO.File.Create(destination))
                {
                    byte[] buffer = new byte[1024];
                    int length;
                    // A read that returns 0 or -1 at end of stream ends the loop. File.Create
                    // overwrites an existing destination.
                    while ((length = input.Read(buffer)) > 0)
                    {
                        output.Write(buffer, 0, length);
                    }

                    input.Close();
                }
            }
        }

        public static Task CopyAsync(string source, string destination)
        {
            return Task.Run(new System.Action(() =>
            {
                Copy(source, destination);
            }));
        }
    }
}
