using System.IO;

namespace Tests
{
    internal static class Firmware
    {
        /// <summary>
        /// A new temporary folder holding the given files, each named with its relative path.
        /// </summary>
        internal static string Folder(params string[] files)
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            foreach (var file in files)
            {
                var path = Path.Combine(folder, file);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, file);
            }
            return folder;
        }
    }
}
