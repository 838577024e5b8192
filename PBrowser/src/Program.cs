using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PBrowser.Properties;

namespace PBrowser
{
    public static class Program
    {
        /// <summary>
        /// The UI strings of the current UI language, or of the first language in the file.
        /// </summary>
        public static AppTexts Texts { get; set; }

        [STAThread]
        private static void Main()
        {
            var languages = Languages.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages.xml"));
            var language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

            Texts = languages.AppTextTranslations.FirstOrDefault(texts => texts.Language == language) ?? languages.AppTextTranslations.First();

            Application.Run(new MainWindow(Settings.Default));
        }
    }
}
