using System.IO;

namespace Common.Extensions
{
    public static class DirectoryInfoExtensions
    {
        /// <summary>
        /// Copies the folder with its subfolders; files already in the target are overwritten.
        /// </summary>
        public static void CopyTo(this string origem, string destino)
        {
            Directory.CreateDirectory(destino);
            foreach (string arquivo in Directory.GetFiles(origem))
                File.Copy(arquivo, Path.Combine(destino, Path.GetFileName(arquivo)), true);
            foreach (string pasta in Directory.GetDirectories(origem))
                CopyTo(pasta, Path.Combine(destino, Path.GetFileName(pasta)));
        }
    }
}
