/*
 * Copies resources embedded in an assembly to a file on disk or reads them as text. Resources are
 * found by partial name: the first manifest resource name containing the given name after its
 * first character is used. The string reader checks for a loose file beside the assembly before
 * looking at embedded resources. Each overload without an Assembly argument uses the assembly of
 * its caller.
 */
using System.IO;
using System.Reflection;

namespace Common.Util
{
    public static class ResourceExtractor
    {
        /// <summary>
        /// Save Resource embedded file to local
        /// </summary>
        public static void ExtractResourceToFile(string resourceName, string filename)
        {
            ExtractResourceToFile(Assembly.GetCallingAssembly(), resourceName, filename);
        }

        public static void ExtractResourceToFile(Assembly assembly, string resourceName, string filename)
        {
            string directory = Path.GetDirectoryName(filename);

            // An existing target file is left untouched, so extraction writes a given path only
            // once and never refreshes its content.
            if (!File.Exists(filename))
            {
                foreach (string foundResource in assembly.GetManifestResourceNames())
                {
                    // LastIndexOf > 0 requires the text to occur after position 0, so "Data.cfg"
                    // matches "App.Data.cfg" but not a resource named exactly "Data.cfg". With no
                    // match, the name is used unchanged.
                    if (foundResource.LastIndexOf(resourceName) > 0)
                    {
                        resourceName = foundResource;
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                using (Stream file = new FileStream(filename, FileMode.Create))
                {
                    // The whole resource goes through one buffer sized from the stream length.
                    byte[] bytes = new byte[stream.Length];
                    stream.Read(bytes, 0, bytes.Length);
                    file.Write(bytes, 0, bytes.Length);
                }
            }
        }

        /// <summary>
        /// Get Resource embedded file to String
        /// </summary>
        public static string ExtractResourceToString(string resourceName)
        {
            return ExtractResourceToString(Assembly.GetCallingAssembly(), resourceName);
        }

        public static string ExtractResourceToString(Assembly assembly, string resourceName)
        {
            // A file of the same name in the assembly's directory, joined with a backslash, takes
            // precedence over the embedded copy.
            string externPath = string.Format(@"{0}\{1}", Path.GetDirectoryName(assembly.Location), resourceName);
            if (File.Exists(externPath))
            {
                using (StreamReader reader = new StreamReader(externPath))
                {
                    return reader.ReadToEnd();
                }
            }
            else
            {
                foreach (string foundResource in assembly.GetManifestResourceNames())
                {
                    if (foundResource.LastIndexOf(resourceName) > 0)
                    {
                        using (Stream manifest = assembly.GetManifestResourceStream(foundResource))
                        using (StreamReader reader = new StreamReader(manifest))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                }
            }

            // Null means neither a loose file nor a matching embedded resource was found.
            return null;
        }
    }
}
