/*
 * Tests the log-collection steps and the start-up folder routine against a fresh temporary folder
 * per test. The collection path copies the Log folder into a LogFiles work folder, zips it into
 * the collect folder, and deletes the work folder only if the zip succeeds. The start-up test
 * points HOME and XDG_CONFIG_HOME at the temporary root, checks that earlier files were moved to
 * _old, and polls the log file until the traced line appears.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using GarbeVik.Helpers;
using Xunit;

namespace Tests
{
    // The start changes HOME (the desktop folder comes from it), so this class runs alone.
    [CollectionDefinition("GarbeVik", DisableParallelization = true)]
    public class GarbeVikCollection { }

    [Collection("GarbeVik")]
    public class GarbeVikTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own root, which Dispose
        /// deletes recursively.
        /// </summary>
        private readonly string raiz = Directory.CreateTempSubdirectory("garbevik").FullName;

        public void Dispose() => Directory.Delete(raiz, true);

        // The steps of ExtractPGWebLibLogs_Click after the folder check, as it calls them.
        private static bool ColetaDll(string pastaAutomacao, string pastaColeta, out bool copiou)
        {
            var workFolderPath = Path.Combine(pastaColeta, "LogFiles");
            // The && chain stops at the first failure, so copiou is true only when both folders
            // exist and the copy succeeded.
            copiou = FolderFileHelper.CheckAndCreateFolder(pastaColeta)
                && FolderFileHelper.CheckAndCreateFolder(workFolderPath)
                && FolderFileHelper.CopyFilesFromFolder(Path.Combine(pastaAutomacao, "Log"), workFolderPath);
            // An empty Log folder copies fine but gives nothing to zip, so this can return false
            // while copiou is true.
            if (!copiou || !ZipHelper.CreateZip(workFolderPath, pastaColeta))
                return false;
            // The work folder is removed only after a successful zip, and the result is whether
            // that delete succeeded.
            return FolderFileHelper.DeleteFolder(workFolderPath, true);
        }

        // Eleven logs of just over 3 MiB: the first ten pass 30 MiB, so the eleventh opens PGLogs_002.zip,
        // replacing one an earlier run left behind.
        [Fact]
        public void DllLogsAreZippedIntoTheCollectFolderAndSplitPastTheSizeLimit()
        {
            var log = Directory.CreateDirectory(Path.Combine(raiz, "AC", "Log")).FullName;
            // Each file is 3,162,112 bytes. Nine files make 28,459,008 bytes, under 30 MiB
            // (31,457,280), but ten make 31,621,120, which passes it.
            var dados = new byte[3 * 1024 * 1024 + 16 * 1024];
            for (var i = 0; i < 11; i++)
            {
                // The buffer is refilled for each file, so it ends up holding the last file's
                // bytes, whose length is checked at the end.
                Random.Shared.NextBytes(dados);
                File.WriteAllBytes(Path.Combine(log, $"log{i:D2}.txt"), dados);
            }
            var coleta = Path.Combine(raiz, "GarbeVik");
            // The stale archive holds one entry, so a single entry in PGLogs_002.zip afterwards
            // shows it was replaced, not added to.
            using (var antigo = ZipFile.Open(Path.Combine(Directory.CreateDirectory(coleta).FullName, "PGLogs_002.zip"), ZipArchiveMode.Create))
                antigo.CreateEntry("antigo.txt");

            Assert.True(ColetaDll(Path.Combine(raiz, "AC"), coleta, out _));

            Assert.False(Directory.Exists(Path.Combine(coleta, "LogFiles")));
            using var zip1 = ZipFile.OpenRead(Path.Combine(coleta, "PGLogs_001.zip"));
            using var zip2 = ZipFile.OpenRead(Path.Combine(coleta, "PGLogs_002.zip"));
            Assert.Equal(10, zip1.Entries.Count);
            Assert.Single(zip2.Entries);
            // Comparing the sorted names of both zips with the source files shows that no log was
            // lost or zipped twice.
            Assert.Equal(Directory.GetFiles(log).Select(Path.GetFileName).OrderBy(n => n),
                zip1.Entries.Concat(zip2.Entries).Select(e => e.Name).OrderBy(n => n));
            Assert.Equal(dados.Length, zip2.Entries[0].Length);
        }

        // No Log folder: the copy fails. An empty one: there is nothing to zip. Neither leaves a zip.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DllLogsWithoutLogFilesGiveNoZip(bool pastaLogVazia)
        {
            if (pastaLogVazia)
                Directory.CreateDirectory(Path.Combine(raiz, "AC", "Log"));
            var coleta = Path.Combine(raiz, "GarbeVik");

            Assert.False(ColetaDll(Path.Combine(raiz, "AC"), coleta, out var copiou));

            // With no Log folder the copy fails (false). With an empty one the copy succeeds and
            // the zip fails (true).
            Assert.Equal(pastaLogVazia, copiou);
            Assert.Empty(Directory.GetFiles(coleta));
        }

        // At start the desktop folder's earlier files go to _old (folders stay), then the log starts in _appFiles.
        [Fact]
        public void StartMovesEarlierFilesToOldAndStartsTheLog()
        {
            // Both variables are saved so the finally block can restore them for later tests.
            var home = Environment.GetEnvironmentVariable("HOME");
            var xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            var anterior = Directory.CreateDirectory(Path.Combine(raiz, "Desktop", "GarbeVik", "LogFiles")).Parent.FullName;
            File.WriteAllText(Path.Combine(anterior, "PGLogs_001.zip"), "z");
            File.WriteAllText(Path.Combine(anterior, "nota.txt"), "n");
            string pasta;
            try
            {
                Environment.SetEnvironmentVariable("HOME", raiz);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(raiz, ".config"));
                Assert.True(FolderFileHelper.CreateDesktpFolder(out pasta));
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdg);
            }

            Assert.Equal(anterior, pasta);
            Assert.Empty(Directory.GetFiles(pasta));
            Assert.True(Directory.Exists(Path.Combine(pasta, "LogFiles")));
            // Split with a limit of 3 keeps everything after the second underscore intact, so
            // "PGLogs_001.zip" survives its added prefix. Ordinal order puts 'P' before 'n'.
            Assert.Equal(new[] { "PGLogs_001.zip", "nota.txt" },
                Directory.GetFiles(Path.Combine(pasta, "_old")).Select(f => Path.GetFileName(f).Split('_', 3)[2]).OrderBy(n => n, StringComparer.Ordinal));

            LogHelper.InitLogger(Path.Combine(pasta, "_appFiles"));
            LogHelper.Trace("GarbeVik iniciado");
            var texto = string.Empty;
            // Polls up to 50 times at 100 ms each, about 5 seconds, until the traced line appears.
            for (var i = 0; i < 50 && !texto.Contains("GarbeVik iniciado"); i++, Thread.Sleep(100))
            {
                var arquivo = Directory.GetFiles(Path.Combine(pasta, "_appFiles"), "*_PGLC.txt").Single();
                // Sharing ReadWrite and Delete lets this read open the file while the logger still
                // has it open.
                using var leitor = new StreamReader(new FileStream(arquivo, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete));
                texto = leitor.ReadToEnd();
            }
            Assert.Contains("[VRB] GarbeVik iniciado", texto);
        }
    }
}
