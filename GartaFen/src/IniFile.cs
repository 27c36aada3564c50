/*
 * Reads and writes values in one INI file through the Win32 private-profile functions; the path
 * passed to the constructor is used for every call.
 */
using System.Runtime.InteropServices;
using System.Text;

public sealed class IniFile
{
    private string _fileKey { get; set; }

    [DllImport("kernel32", CharSet = CharSet.Unicode)]
    private static extern long WritePrivateProfileString(string section, string key, string value, string filePath);

    [DllImport("kernel32", CharSet = CharSet.Unicode)]
    private static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returnValue, int size, string filePath);

    public IniFile(string fileKey = null)
    {
        _fileKey = fileKey;
    }

    public string ReadValue(string key, string section)
    {
        StringBuilder temp = new StringBuilder(255);
        // Reads at most 255 characters, so longer values come back cut short; a missing key yields
        // the empty default.
        GetPrivateProfileString(section, key, string.Empty, temp, 255, _fileKey);

        return temp.ToString();
    }

    public void WriteValue(string key, string value, string section)
    {
        WritePrivateProfileString(section, key, value, _fileKey);
    }

    public void DeleteKey(string key, string section)
    {
        // A null value removes the key, and a null key (DeleteSection) removes the whole section.
        this.WriteValue(key, null, section);
    }

    public void DeleteSection(string section)
    {
        this.WriteValue(null, null, section);
    }

    public bool ValueExists(string key, string section)
    {
        return this.ReadValue(key, section).Length > 0;
    }
}
