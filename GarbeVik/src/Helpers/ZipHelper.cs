using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace GarbeVik.Helpers
{
    public static class ZipHelper
    {
        private const long MaxZipSizeBytes = 32505856;
        /// <summary>
        /// 30 MiB (30 × 1024 × 1024). It is checked only every 10 files, so an archive can go past
        /// it by up to ten entries.
        /// </summary>
        private const long ThresholdBytes = 31457280;

        private const string baseZipName = "PGLogs";

        /// <summary>
        /// Packs the top-level files of sourceFolder into PGLogs_001.zip, PGLogs_002.zip and so on.
        /// Returns false when there are no files, the destination can't be created, or any step
        /// throws.
        /// </summary>
        public static bool CreateZip(string sourceFolder, string outputFolder)
        {
            LogHelper.Trace("CreateZip - Iniciando criação de arquivo(S) zip...");
            LogHelper.Trace("CreateZip - Pasta fonte: " + sourceFolder);
            LogHelper.Trace("CreateZip - Pasta destino: " + outputFolder);

            // Obtém a lista de arquivos da pasta de origem
            string[] filePaths = Directory.GetFiles(sourceFolder);
            if (filePaths.Count() < 1)
            {
                LogHelper.Trace("CreateZip - Não foram encontrados arquivos para compactar!");
                return false;
            }

            // Garante que a pasta de destino exista
            if (!FolderFileHelper.CheckAndCreateFolder(outputFolder))
            {
                LogHelper.Trace("CreateZip - Não foi possível criar/acessar a pasta de destino.");
                return false;
            }

            // Inicializa o contador para os nomes dos arquivos zip
            int zipCounter = 1;
            // D3 pads the counter: 1 becomes PGLogs_001.zip.
            string currentZipPath = Path.Combine(outputFolder, $"{baseZipName}_{zipCounter:D3}.zip");

            // Verifica para deletar um arquivo zip anterior, caso exista no diretório
            if (!FolderFileHelper.CheckAndDeleteFile(currentZipPath))
            {
                LogHelper.Trace("CreateZip - Não foi possível deletar/acessar um arquivo criado anteriormente pela aplicação.");
                return false;
            }

            ZipArchive archive = ZipFile.Open(currentZipPath, ZipArchiveMode.Create);
            try
            {
                int filesAdded = 0;
                foreach (var filePath in filePaths)
                {
                    var fileName = Path.GetFileName(filePath);
                    LogHelper.Trace("CreateZip - Adicionando arquivo: " + fileName);

                    // Adiciona o arquivo ao zip atual
                    archive.CreateEntryFromFile(filePath, fileName, CompressionLevel.Optimal);
                    filesAdded++;

                    // The zip's length is only final after Dispose writes it out, so the size
                    // check costs a close and reopen and runs once per 10 files.
                    if (filesAdded >= 10)
                    {
                        // Zera a contagem de arquivos
                        filesAdded = 0;

                        // Fecha o archive atual para forçar o flush no disco
                        archive.Dispose();

                        var currentZipInfo = new FileInfo(currentZipPath);
                        if (currentZipInfo.Length >= ThresholdBytes)
                        {
                            // Se ultrapassou o limite definido, inicia um novo arquivo zip
                            zipCounter++;
                            currentZipPath = Path.Combine(outputFolder, $"{baseZipName}_{zipCounter:D3}.zip");
                            FolderFileHelper.CheckAndDeleteFile(currentZipPath);
                        }

                        // Reabre o archive no modo de atualização para continuar adicionando arquivos
                        archive = ZipFile.Open(currentZipPath, ZipArchiveMode.Update);
                    }
                }

                archive?.Dispose();
            }
            catch (Exception ex)
            {
                LogHelper.Error("CreateZip: ", ex);
                LogHelper.Trace("CreateZip - Erro ao criar arquivo zip: " + ex.Message);
                return false;
            }

            LogHelper.Trace("CreateZip - Arquivo(s) criado(s)!");
            LogHelper.Trace($"CreateZip - Número de arquivos zip criados: {zipCounter}");
            return true;
        }
    }
}
