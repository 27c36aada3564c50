/*
 * Builds the desktop link by deleting any existing file of that name, then having the Windows
 * Script Host shell object write a new one whose target, working folder and icon come from special
 * folder paths.
 */
using System;
using System.IO;
using IWshRuntimeLibrary;

/// <summary>
/// Creates or replaces the GartaFen desktop shortcut pointing at the program folder under Program
/// Files (x86).
/// </summary>
public sealed class ShortcutInstaller
{
    public static void InstallShortcuts()
    {
        var desktopLnkName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "GartaFen.lnk");

        //Pasta de Arquivos
        var arquivosPrograma = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86); /*PROGRAM FILES*/

        if (File.Exists(desktopLnkName))
        {
            ApagaLnk(desktopLnkName);
        }
        // The target becomes "<Program Files (x86)>\GartaFen\GartaFen.exe", with that GartaFen
        // folder as the working directory.
        CriaLnk(desktopLnkName, "GartaFen.exe", arquivosPrograma + @"\GartaFen");
    }

    private static void CriaLnk(string caminhoNome, string executavel, string workingDirectory)
    {
        var caminhoIcon = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        var shell = new WshShell();
        var shortcut = (IWshShortcut)shell.CreateShortcut(caminhoNome);

        shortcut.Description = "Atalho do GartaFen";
        // The icon is taken from CommonApplicationData, a different root from the program folder
        // the link targets.
        shortcut.IconLocation = caminhoIcon + @"\GartaFen\assets\img\icon.ico";
        shortcut.TargetPath = Path.Combine(workingDirectory, executavel);
        shortcut.WorkingDirectory = workingDirectory;
        // Nothing is written to disk until Save creates the .lnk file at caminhoNome.
        shortcut.Save();
    }

    private static void ApagaLnk(string caminhoNome)
    {
        File.Delete(caminhoNome);
    }
}
