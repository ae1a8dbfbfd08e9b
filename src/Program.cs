using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Obsalin
{
    public static class Program
    {
        public static string SessionFile => Path.Combine(App.DataFolder, "Point2homesInternational.json");

        /// <summary>The session saved by the last run, or a new one with default settings.</summary>
        public static AppSession LoadSession()
        {
            // A saved session brings back its settings and data; defaults apply only when no file
            // exists.
            if (File.Exists(SessionFile))
                return JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile));
            return new AppSession("Point2homesInternational", "Point2homes International", new AppSettings());
        }

        /// <summary>
        /// WinForms windows and dialogs need a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmPoint2homesInternational(LoadSession()));
        }
    }
}
