/*
 * Wraps file-system and shell operations so that most of them report failure as false instead of
 * throwing, and callers branch on the result. CheckAndCreateFolder and CheckAndDeleteFile are the
 * building blocks: CreateDesktpFolder uses them, and the zip creation uses them to clear a
 * previous archive before it writes. CreateDesktpFolder prepares a GarbeVik folder on the desktop
 * and moves any files already in it into an _old subfolder. The two path fields name fixed log
 * folders under ProgramData.
 */
using Microsoft.Win32;
using GarbeVik.ValueObjects;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace GarbeVik.Helpers
{
    public static class FolderFileHelper
    {
        public static readonly string PGWinAppLogsPath = @"C:\ProgramData\QuadaNex\Log";
        public static readonly string PGWinDllLogsPath = @"C:\ProgramData\QuadaNex\PGWebLib\Log";

        public static bool CheckAndCreateFolder(string fullPath)
        {
            // A folder that already exists counts as success and is not touched; only a failed
            // creation gives false.
            if (!Directory.Exists(fullPath))
            {
                try
                {
                    Directory.CreateDirectory(fullPath);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        public static bool CheckAndDeleteFile(string filePath)
        {
            try
            {
                // A missing file also counts as success, so callers can use this to make sure a
                // path is free.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static bool CopyFilesFromFolder(string sourceFolder, string destinyFolder)
        {
            try
            {
                // Only top-level files are copied. File.Copy does not overwrite, so a name that
                // already exists at the destination ends the loop with false, and files copied
                // before that point stay in place.
                var filesPath = Directory.GetFiles(sourceFolder);

                foreach (var filePath in filesPath)
                {
                    var fileName = Path.GetFileName(filePath);
                    var sourcePath = Path.Combine(sourceFolder, fileName);
                    var destPath = Path.Combine(destinyFolder, fileName);

                    File.Copy(sourcePath, destPath);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static bool CreateDesktpFolder(out string path)
        {
            // path is set before any check, so the caller receives it even when the method returns
            // false.
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "GarbeVik");

            if (!CheckAndCreateFolder(path))
                return false;

            var dir = new DirectoryInfo(path);
            // Only files are moved aside; subfolders, including _old itself, stay where they are.
            var files = dir.GetFiles();

            if (files.Count() > 0)
            {
                var oldPath = Path.Combine(path, "_old");
                if (!CheckAndCreateFolder(oldPath))
                    return false;

                var i = 1;
                // The index i keeps names distinct within one run, e.g. stamp_2_PGLogs_001.zip.
                var timeStamp = DateTime.Now.ToString("yyyyMMdd-HHmmss");

                foreach (var file in files)
                {
                    try
                    {
                        var oldFilePath = Path.Combine(oldPath, timeStamp + "_" + i + "_" + file.Name);
                        // A file that cannot be moved is skipped, and the method still returns
                        // true.
                        File.Move(file.FullName, oldFilePath);
                    }
                    catch (Exception)
                    {

                    }

                    // i advances even after a failed move, so each index matches the file's
                    // position in the list.
                    i++;
                }
            }

            return true;
        }

        public static bool DeleteFolder(string fullPath, bool recursive = false)
        {
            try
            {
                if (Directory.Exists(fullPath))
                {
                    // With recursive false, a folder that still has entries makes Delete throw,
                    // and that is reported as false.
                    Directory.Delete(fullPath, recursive);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static bool OpenWinExplorer(string path)
        {
            try
            {
                var psi = new ProcessStartInfo
                {
                    FileName = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\explorer.exe",
                    Arguments = path,
                    Verb = "open"
                };

                // Returns as soon as Explorer starts and does not wait for it.
                Process.Start(psi);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static string SelectFolder()
        {
            OpenFolderDialog folderDialog = new()
            {
                Title = "Selecione uma pasta"
            };

            // ShowDialog returns a nullable bool, so both cancel and close give null to the
            // caller.
            return folderDialog.ShowDialog() == true ? folderDialog.FolderName : null;
        }
    }
}
