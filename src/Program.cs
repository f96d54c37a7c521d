/*
 * Starts the Windows Forms app and opens the main window in German when the only command-line
 * argument is a German shortcut, otherwise in English.
 */
using System;
using System.Windows.Forms;
using System.Linq;

namespace RiftCombatLogParser
{
    public enum Language { English, German };

    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Language requestLanguage = Language.English;
            string[] germanShortcuts = { "de", "deu", "deutsch", "ger", "german" };
            // Matching ignores case, so "DE" selects German; any other argument count keeps
            // English.
            if ((args.Length == 1) && germanShortcuts.Contains(args[0].ToLower()))
            {
                requestLanguage = Language.German;
            }

            Application.EnableVisualStyles();
            // This must run before any window is created, or Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainWindow(requestLanguage));
        }
    }
}
