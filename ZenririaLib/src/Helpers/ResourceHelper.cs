using System;
using System.IO;
using System.Linq;

namespace Zenriria.Lib.Helpers
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Writes the embedded resource whose name ends with resource (searched in every loaded
        /// assembly) to path, creating its folder; throws FileNotFoundException when no assembly
        /// carries it.
        /// </summary>
        public static void SaveResourceToFile(string resource, string path)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                var nome = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(resource, StringComparison.OrdinalIgnoreCase));
                if (nome == null)
                    continue;

                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using (var origem = assembly.GetManifestResourceStream(nome))
                using (var destino = File.Create(path))
                {
                    origem.CopyTo(destino);
                }
                return;
            }

            throw new FileNotFoundException($"Recurso {resource} não encontrado", resource);
        }
    }
}
