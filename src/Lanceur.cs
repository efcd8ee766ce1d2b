/*
 * Opens a bundled HTML page in the default browser, finding it from the executable's own folder.
 * Main checks that the page exists; if it is missing, it shows extraction guidance and exits with
 * 1. Otherwise it hands the file to the Windows shell and exits with 0, or shows the exception
 * message and exits with 2. A helper can look for a Python interpreter on PATH, then in fixed
 * locations, then in versioned install folders.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

// =====================================================================
//  LANCEUR WINDOWS — Multiplix
// ---------------------------------------------------------------------
//  Double-cliquer le .exe ouvre Multiplix.html dans le navigateur
//  par défaut (Chrome, Edge, Firefox…) après avoir vérifié :
//    - que les fichiers sont bien extraits (pas dans le .zip),
//    - qu'il ne manque rien.
// =====================================================================
internal static class Lanceur
{
    const string NOM   = "Multiplix";
    const string MODE  = "html";
    const string CIBLE = "app\\Multiplix.html";
    const string ARGS  = "";
    const string ARG_FICHIER = "";
    const bool   ATTENDRE    = false;

    /// <summary>
    /// Wraps s in double quotes and backslash-escapes inner quotes, so a path such as a b becomes
    /// "a b" and stays one argument.
    /// </summary>
    static string Q(string s) { return "\"" + s.Replace("\"", "\\\"") + "\""; }

    static void Info(string msg, MessageBoxIcon icon)
    {
        MessageBox.Show(msg, NOM, MessageBoxButtons.OK, icon);
    }

    // Python : d'abord ce qui est sur le PATH (évite le stub Microsoft
    // « appexecalias » du dossier WindowsApps), puis emplacements usuels.
    static string Python(bool fenetre)
    {
        // When fenetre is true, the console interpreters are searched; otherwise the windowless
        // pyw.exe and pythonw.exe are.
        string[] noms = fenetre
            ? new string[] { "py.exe", "python.exe" }
            : new string[] { "pyw.exe", "pythonw.exe" };

        // 1) PATH
        foreach (string n in noms)
        {
            string pathEnv = Environment.GetEnvironmentVariable("PATH") ?? "";
            foreach (string rep in pathEnv.Split(';'))
            {
                try
                {
                    string c = Path.Combine(rep.Trim(), n);
                    // Empty entries are skipped, since combining them would test a path in the
                    // current directory. Path.Combine throws on invalid characters, and the catch
                    // then moves on to the next entry.
                    if (rep.Trim() != "" && File.Exists(c) && !c.Contains("WindowsApps"))
                        return c;
                }
                catch { }
            }
        }
        // 2) Emplacements fixes
        string local = Environment.GetEnvironmentVariable("LOCALAPPDATA") ?? "";
        string win = Environment.GetEnvironmentVariable("WINDIR") ?? "C:\\Windows";
        foreach (string n in noms)
        {
            string c = Path.Combine(local, "Programs\\Python\\Launcher\\" + n);
            if (File.Exists(c)) return c;
            c = Path.Combine(win, n);
            if (File.Exists(c)) return c;
        }
        // 3) Toute version installée sous LocalAppData
        try
        {
            // Throws if Programs\Python is absent; the catch turns that into a null result.
            foreach (string d in Directory.GetDirectories(Path.Combine(local, "Programs\\Python"), "Python3*"))
            {
                string c = Path.Combine(d, fenetre ? "python.exe" : "pythonw.exe");
                if (File.Exists(c)) return c;
            }
        }
        catch { }
        return null;
    }

    [STAThread]
    static int Main(string[] args)
    {
        // BaseDirectory is the executable's folder, so launching from any working directory still
        // finds the page.
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        string cible = Path.Combine(dir, CIBLE);

        if (!File.Exists(cible))
        {
            Info("Multiplix ne trouve pas ses fichiers (dossier « app »).\n\n" +
                 "Le zip a sans doute été ouvert sans être extrait.\n" +
                 "Clic droit sur le zip > « Extraire tout… », puis lancez\n" +
                 "« Multiplix » depuis le dossier extrait.",
                 MessageBoxIcon.Information);
            return 1;
        }

        try
        {
            // UseShellExecute makes Windows open the .html with the program associated with that
            // extension.
            var psi = new ProcessStartInfo(cible) { UseShellExecute = true };
            Process.Start(psi);
            return 0;
        }
        catch (Exception ex)
        {
            Info("Impossible de lancer Multiplix :\n" + ex.Message, MessageBoxIcon.Error);
            return 2;
        }
    }
}
