/*
 * Creates a new zip archive at the given path and adds each listed file at its root under its bare
 * file name, with optimal compression.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

public static class FileArchiver
{
    public static void ZipFiles(string destinationArchivePath, IEnumerable<string> pathandFilesNeedingZip)
    {
        var archive = ZipFile.Open(destinationArchivePath, ZipArchiveMode.Create);

        foreach (string filename in pathandFilesNeedingZip)
        {
            //only files....
            archive.CreateEntryFromFile(filename, Path.GetFileName(filename), CompressionLevel.Optimal);
        }

        archive.Dispose();
    }
}
