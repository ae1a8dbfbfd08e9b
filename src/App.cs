using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Obsalin
{
    public static class App
    {
        /// <summary>The open forms to translate.</summary>
        public static List<Form> TranslateForms { get; } = new List<Form>();

        /// <summary>The program's folder under the user's application data; made when missing.</summary>
        public static string DataFolder => Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Obsalin")).FullName;

        public static void Debug(string Message, string Category)
        {
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{Category}] {Message}");
        }
    }
}
