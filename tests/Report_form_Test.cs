/*
 * Drives the report window, its contents dialog, the settings store and the picture lister through
 * their controls and files. Report tests load the sample wall and build Report_form. They read
 * back the row lists given to the viewer's two data sources, the diagram image written to c:\Temp
 * and the status text. SETTINGS.CurrentSettings is replaced before every test, because report
 * content follows its Include switches and the tests change them. Other tests check that the
 * contents dialog writes switches only on OK, that settings survive saving and loading, and which
 * files the picture lister returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using HeatTransmissionCore;
using Microsoft.Reporting.WinForms;
using NUnit.Framework;

namespace HeatTransmissionApp
{
    [TestFixture]
    public class Report_form_Test
    {
        [SetUp]
        public void DefaultSettings()
        {
            // A fresh default object keeps switches changed by one test from reaching the next.
            SETTINGS.CurrentSettings = new SETTINGS();
        }

        public static Wall SampleWall()
        {
            Wall wall = new Wall();
            // The path climbs four folders from the test output directory to the examples folder.
            wall.LoadFromXML(Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../../examples/wall.xml"));
            return wall;
        }

        // Строки наборов данных отчета, как их отдал Report_form: DataSet1 - стенка, DataSet2 - результаты
        private static List<PARAMETER> Rows(Report_form form, int dataSet)
        {
            // Find with true also searches nested controls, and the first match is taken.
            ReportViewer viewer = (ReportViewer)form.Controls.Find("ReportViewer", true)[0];
            return (List<PARAMETER>)viewer.LocalReport.DataSources[dataSet].Value;
        }

        private static string Value(List<PARAMETER> rows, string caption)
        {
            // Single fails the test when the caption is missing or appears more than once.
            return rows.Single(p => p.Caption == caption).Value;
        }

        [Test]
        public void ReportOfSampleWall()
        {
            // Removing the old image first means the file read below must have been written by
            // this form.
            File.Delete(@"c:\Temp\image.png");
            using (Report_form form = new Report_form(SampleWall()))
            {
                List<PARAMETER> wall = Rows(form, 0);
                List<PARAMETER> results = Rows(form, 1);
                Assert.AreEqual("1395", Value(wall, "Температура в рабочем пространстве, °С"));
                Assert.AreEqual("Вертикальная стенка", Value(wall, "Положение поверхности"));
                Assert.AreEqual(6, wall.Count);
                // Going through ToString puts the expected text in the current culture's decimal
                // format.
                Assert.AreEqual(3963.46.ToString(), Value(results, "Величина тепловых потерь, Вт"));
                Assert.AreEqual("59", Value(results, "Температура внешней стенки, °C"));

                StatusStrip status = (StatusStrip)form.Controls.Find("statusStrip1", true)[0];
                Assert.AreEqual("Формирование отчета завершено", status.Items["tbStatus"].Text);
                using (Image diagram = Image.FromFile(@"c:\Temp\image.png"))
                    Assert.AreEqual(new Size(577, 250), diagram.Size);
                // Заголовок графика выравнивается по своей копии формата, общий формат остается прежним
                Assert.AreEqual(StringAlignment.Near, StringFormat.GenericDefault.Alignment);
            }
        }

        [Test]
        public void SwitchedItemsChangeRows()
        {
            Wall wall = SampleWall();
            int parameters, results;
            using (Report_form form = new Report_form(wall))
            {
                // Row counts with the default switches form the baseline. The first form is
                // disposed before the switches change.
                parameters = Rows(form, 0).Count;
                results = Rows(form, 1).Count;
            }

            SETTINGS.CurrentSettings.ReportIncludeLayers = true;
            SETTINGS.CurrentSettings.ReportIncludeQ = false;
            SETTINGS.CurrentSettings.ReportIncludeDiagram = false;
            using (Report_form form = new Report_form(wall))
            {
                // Turning layers on adds 1 + 5 * 3 = 16 rows for the sample wall. Turning Q off
                // removes only its heat-loss row from the results.
                Assert.AreEqual(parameters + 1 + 5 * 3, Rows(form, 0).Count);
                Assert.AreEqual(results - 1, Rows(form, 1).Count);
                Assert.IsFalse(Rows(form, 1).Any(p => p.Caption == "Величина тепловых потерь, Вт"));
                // With the diagram off, the form still writes an image, but only a 1 x 1 one.
                using (Image placeholder = Image.FromFile(@"c:\Temp\image.png"))
                    Assert.AreEqual(new Size(1, 1), placeholder.Size);
            }
        }

        // Окно сообщения модальное: таймер закрывает его из цикла сообщений этого окна
        private static T ClosingMessageBoxes<T>(Func<T> action)
        {
            // A Windows Forms timer ticks on the thread's message loop, which keeps running inside
            // a modal window. The timer is disposed once action returns, which stops further
            // ticks.
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // OpenForms is copied first because closing a form changes that collection
                    // while it is being walked.
                    foreach (Form open in new ArrayList(Application.OpenForms))
                        if (open.Modal) open.Close();
                };
                timer.Start();
                return action();
            }
        }

        [Test]
        public void WallWithoutLayersGivesErrorRow()
        {
            Wall wall = SampleWall();
            // Clear leaves the wall with no layers, which the form answers with a modal message
            // and an error row.
            wall.Clear();
            using (Report_form form = ClosingMessageBoxes(() => new Report_form(wall)))
            {
                List<PARAMETER> results = Rows(form, 1);
                Assert.AreEqual(1, results.Count);
                Assert.AreEqual("#ERR", Value(results, "Величина тепловых потерь, Вт"));
                // Showing the form afterwards checks that a failed calculation still leaves a
                // usable window.
                form.Show();
                Assert.IsTrue(form.Visible);
            }
        }

        [Test]
        public void ContentsDialogWritesSettingsOnOkOnly()
        {
            using (ReportContents_form dialog = new ReportContents_form())
            {
                // PerformClick raises Click only for a button that can be selected, so the dialog
                // must be shown first.
                dialog.Show();
                CheckBox layers = (CheckBox)dialog.Controls.Find("cbLayers", true)[0];
                CheckBox diagram = (CheckBox)dialog.Controls.Find("cbDiagram", true)[0];
                // The initial check states come from the defaults set before the test: layers off,
                // diagram on.
                Assert.IsFalse(layers.Checked);
                Assert.IsTrue(diagram.Checked);

                layers.Checked = true;
                diagram.Checked = false;
                ((Button)dialog.Controls.Find("bCancel", true)[0]).PerformClick();
                // Cancel leaves the settings at their defaults even though both boxes were
                // changed.
                Assert.IsFalse(SETTINGS.CurrentSettings.ReportIncludeLayers);
                Assert.IsTrue(SETTINGS.CurrentSettings.ReportIncludeDiagram);

                ((Button)dialog.Controls.Find("bOK", true)[0]).PerformClick();
                // OK copies the current check states into SETTINGS.CurrentSettings.
                Assert.IsTrue(SETTINGS.CurrentSettings.ReportIncludeLayers);
                Assert.IsFalse(SETTINGS.CurrentSettings.ReportIncludeDiagram);
            }
        }

        /// <summary>
        /// This serializable type has a field named like a settings switch, so it can write a file
        /// whose stored type is not SETTINGS.
        /// </summary>
        [Serializable]
        public class Foreign
        {
            public bool ReportIncludeLayers = true;
        }

        [Test]
        public void SettingsSavedAndLoaded()
        {
            string file = Path.GetTempFileName();
            SETTINGS settings = new SETTINGS();
            settings.ReportIncludeLayers = true;
            settings.ReportIncludeE = false;
            settings.DataSourceFile = "other.mdb";
            settings.Save(file);

            SETTINGS loaded = SETTINGS.LoadData(file);
            Assert.IsTrue(loaded.ReportIncludeLayers);
            Assert.IsFalse(loaded.ReportIncludeE);
            // ReportIncludeQ was never set, so it comes back with its default of true.
            Assert.IsTrue(loaded.ReportIncludeQ);
            Assert.AreEqual("other.mdb", loaded.DataSourceFile);

            // Файл, в котором записан чужой тип, не загружается
            using (FileStream stream = File.Create(file))
                new SoapFormatter().Serialize(stream, new Foreign());
            // File.Create truncated the temp file, so LoadData reads only the SOAP record of
            // Foreign.
            Assert.Throws<SerializationException>(() => SETTINGS.LoadData(file));
            File.Delete(file);
        }

        [Test]
        public void ImageDisplayerGivesPicturesOfFolder()
        {
            // A new GUID name gives a folder that does not exist yet, so the first lister sees a
            // missing folder.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Assert.AreEqual("", new ImageDisplayer(folder).GetNextFile());

            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "readme.txt"), "");
            // A folder that holds only a text file also gives an empty string.
            Assert.AreEqual("", new ImageDisplayer(folder).GetNextFile());

            using (Bitmap picture = new Bitmap(2, 2))
            {
                picture.Save(Path.Combine(folder, "a.png"));
                picture.Save(Path.Combine(folder, "b.PNG"));
            }
            string first = new ImageDisplayer(folder).GetNextFile();
            string second = new ImageDisplayer(folder).GetNextFile();
            // The case of the extension is ignored. Two separate listers must together return both
            // pictures, in either order.
            CollectionAssert.AreEquivalent(new[] { "a.png", "b.PNG" }, new[] { Path.GetFileName(first), Path.GetFileName(second) });
            Directory.Delete(folder, true);
        }
    }
}
