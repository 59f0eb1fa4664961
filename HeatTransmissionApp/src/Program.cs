/*
 * Starts the report window for the wall file named by the first argument, after reading saved
 * report settings from settings.xml next to the executable when that file exists. Any failure
 * while loading settings or the wall shows a message and ends the program before the window opens.
 */
using System;
using System.IO;
using System.Windows.Forms;
using HeatTransmissionCore;

namespace HeatTransmissionApp
{
    static class Program
    {
        /// <summary>
        /// Запуск: HeatTransmissionApp.exe файл_стенки.xml
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Настройки хранятся рядом с программой
            string settingsFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "settings.xml");
            Wall wall = new Wall();
            try
            {
                // Settings are loaded before the wall is checked, so a missing argument still
                // leaves the loaded settings in memory, though they are never used or saved on
                // that path.
                if (File.Exists(settingsFile))
                    SETTINGS.CurrentSettings = SETTINGS.LoadData(settingsFile);
                if (args.Length == 0)
                    throw new ArgumentException("Не указан файл с данными о стенке");
                wall.LoadFromXML(args[0]);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Ошибка при загрузке", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here skips the save at the end, so a settings file that failed to load
                // is not overwritten.
                return;
            }

            // Run blocks until the report form closes, so the save below happens only after the
            // window has been used and closed.
            Application.Run(new Report_form(wall));

            // Выбранное содержание отчета сохраняется до следующего запуска
            SETTINGS.CurrentSettings.Save(settingsFile);
        }
    }
}
