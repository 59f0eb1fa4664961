/*
 * Builds a ReportViewer report for one Wall and handles the menu actions on it. UpdateReport puts
 * the input parameters enabled in SETTINGS.CurrentSettings into one list and the computed results
 * into another, and binds them as DataSet1 and DataSet2. It also draws the temperature profile
 * into a PNG at c:\Temp\image.png, which the embedded report may load as an external image, and
 * then starts a refresh. RenderingBegin sets fLoading and may show a picture over the viewer;
 * RenderingComplete removes it and reports errors or warnings. Export and print do nothing while
 * fLoading is set, and closing the form disposes the viewer and deletes the image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using HeatTransmissionCore;
using Microsoft.Reporting.WinForms;

namespace HeatTransmissionApp
{
    public partial class Report_form : Form
    {
        /// <summary>
        /// Created anew at each rendering start; when its picture_box is set, that box is the
        /// overlay that RenderingComplete removes and disposes.
        /// </summary>
        private ImageDisplayer img;
        Wall wall;
        /// <summary>
        /// True from RenderingBegin until RenderingComplete, so that export and print are not run
        /// on a report that is still being built.
        /// </summary>
        private bool fLoading;

        #region Формирование отчета
        /// <summary>
        /// Обновление отчета
        /// </summary>
        public void UpdateReport()
        {
            // With no wall nothing is rebound, and the viewer keeps whatever data sources it had
            // before.
            if (wall == null) return;

            // ----------------------------
            // формируем данные для отчета:
            // Данные о стенке
            List<PARAMETER> slist;
            // Each PARAMETER is a name/value row of DataSet1; the capacity of 2 is only a starting
            // size, and the list grows with each enabled option.
            slist = new List<PARAMETER>(2);

            // температура рабочего пространства печи
            if (SETTINGS.CurrentSettings.ReportIncludeInnerTemp)
                slist.Add(new PARAMETER("Температура в рабочем пространстве, °С", wall.InnerTemperature.ToString()));

            // коэффициент теплоотдачи от внутренней стенки
            if (SETTINGS.CurrentSettings.ReportIncludeInnerAlpha)
                slist.Add(new PARAMETER("Коэффициент теплоотдачи от внутренней стенки, Вт/(м2*К)", wall.InnerAlpha.ToString()));

            // температуры окружающей среды
            if (SETTINGS.CurrentSettings.ReportIncludeEnvTemp)
                slist.Add(new PARAMETER("Температура окружающей среды, °С", wall.EnvTemperature.ToString()));

            // степень черноты поверхности
            if (SETTINGS.CurrentSettings.ReportIncludeE)
                slist.Add(new PARAMETER("Степень черноты внешей поверхности", wall.E.ToString()));

            // размер поверхности
            if (SETTINGS.CurrentSettings.ReportIncludeS)
                slist.Add(new PARAMETER("Площадь поверхности, м2", wall.S.ToString()));

            // расположение стенки
            if (SETTINGS.CurrentSettings.ReportIncludePosition)
            {
                string str;
                // Any element type not listed here is shown as "Другое".
                switch (wall.ElementType)
                {
                    case FurnaceElementType.Upper: str = "Свод"; break;
                    case FurnaceElementType.Lower: str = "Под"; break;
                    case FurnaceElementType.Wall: str = "Вертикальная стенка"; break;
                    default: str = "Другое"; break;
                }
                slist.Add(new PARAMETER("Положение поверхности", str));
            }

            // слои
            if (SETTINGS.CurrentSettings.ReportIncludeLayers)
            {
                slist.Add(new PARAMETER("Число слоев", wall.CountOfLayers.ToString()));
                // Each layer adds five rows (name, width, A, B, C) after the count row, so three
                // layers give 16 rows in total.
                for (int i = 0; i < wall.CountOfLayers; i++)
                {
                    slist.Add(new PARAMETER("Слой №" + (i + 1).ToString(), wall.GetLayer(i).Name));
                    slist.Add(new PARAMETER("Толщина, м", wall.GetLayer(i).Width.ToString()));
                    slist.Add(new PARAMETER("Коэффициент А", wall.GetLayer(i).A.ToString()));
                    slist.Add(new PARAMETER("Коэффициент B", wall.GetLayer(i).B.ToString()));
                    slist.Add(new PARAMETER("Коэффициент C", wall.GetLayer(i).C.ToString()));
                }
            }
            
            // результаты
            List<PARAMETER> flist = new List<PARAMETER>(2);
            // GetQ runs before wall.results and wall.Temperatures are read. If any step in the
            // block throws, the rows already added stay and an "#ERR" heat-loss row is appended.
            double v;
            try
            {
                v = wall.GetQ();

                // теплопоток
                if (SETTINGS.CurrentSettings.ReportIncludeQ)
                    flist.Add(new PARAMETER("Величина тепловых потерь, Вт", Math.Round(v, 2).ToString()));

                // плотность теплопотока
                if (SETTINGS.CurrentSettings.ReportIncludeHeatFlow)
                    flist.Add(new PARAMETER("Плотность теплового потока, Вт/м2", Math.Round(wall.results.q, 2).ToString()));

                // коэффициент теплоотдачи снаружи
                if (SETTINGS.CurrentSettings.ReportIncludeOuterAlpha)
                    flist.Add(new PARAMETER("Коэффициент теплоотдачи от внешней поверхности, Вт/(м2*К)", Math.Round(wall.results.outer_alpha, 2).ToString()));

                // температура внешней стенки
                if (SETTINGS.CurrentSettings.ReportIncludeOuterTemp)
                    flist.Add(new PARAMETER("Температура внешней стенки, °C", Math.Round(wall.Temperatures[wall.Temperatures.Length - 1]).ToString()));

            }
            catch (Exception e)
            {
                // тепловые потери
                flist.Add(new PARAMETER("Величина тепловых потерь, Вт", "#ERR"));
                // A failed calculation is only reported here; the report is still bound and
                // rendered with whatever rows exist.
                MessageBox.Show(this, e.Message, "Ошибка при расчете", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // данные в LocalReport
            ReportDataSource rds1 = new ReportDataSource("DataSet1", slist);
            // These names must match the data sets that Report1.rdlc expects, or the report cannot
            // find its data.
            ReportDataSource rds2 = new ReportDataSource("DataSet2", flist);
            // Clearing first keeps repeated UpdateReport calls from adding a second pair of
            // sources with the same names.
            reportViewer1.LocalReport.DataSources.Clear();
            reportViewer1.LocalReport.DataSources.Add(rds1);
            reportViewer1.LocalReport.DataSources.Add(rds2);

            // ----------------------------
            // Формируем график
            GraphicsEngine.Diagram d = new GraphicsEngine.Diagram(
                (float)wall.Width + 0.4f,
                (float)(wall.Temperatures == null ? 0 : wall.Temperatures.Max()) + 275.0f,
                GraphicsEngine.DiagramStyle.POINTS);
            // The axes span the wall thickness plus 0.4 and the highest temperature plus 275 (0 +
            // 275 when there are no temperatures). For example, a 0.5 m wall peaking at 1200 °C
            // gives axes up to 0.9 and 1475.
            d.X_text = "Толщина, м";
            d.Y_text = "Температура, °C";
            d.IntervalInPixels = false;
            d.X_Interval = 0.2f;
            d.Y_Interval = 250.0f;
            d.AxisWidth = 2;

            // для графика распределения темрператур
            // Без слоев расчета нет и температур: вместо графика пишется пустая картинка
            if (SETTINGS.CurrentSettings.ReportIncludeDiagram && wall.Temperatures != null)
            {
                float width = 0.0f;
                // The width is added after each point, so point i sits at the sum of the first i
                // layer widths. For example, layers of 0.2 and 0.3 m place the points at 0, 0.2
                // and 0.5.
                for (int i = 0; i < wall.Temperatures.Length; i++)
                {
                    d.AddPoint(width, (float)Math.Round(wall.Temperatures[i]));
                    width += (float)wall.GetLayerWidth(i);
                }

                // рисуем график
                float textMargin = 30.0f;

                // размеры изображения
                int diagramWidth = 577;
                // A 577x250 image with a 30-pixel title strip at the top leaves a 577x220 plot
                // area.
                int diagramHeight = 250;
                // размеры диаграммы
                int myTop = (int)textMargin;
                int myWidth = diagramWidth;
                int myHeight = diagramHeight - myTop;

                // The white fill keeps the saved PNG from having a transparent background.
                Image bmp = new Bitmap(diagramWidth, diagramHeight); // Создаем объект изображения
                Graphics gr = Graphics.FromImage(bmp);
                gr.FillRectangle(Brushes.White, 0, 0, bmp.Width, bmp.Height);
                FontFamily MyFontFamily = new FontFamily("Arial");
                Font MyFont = new Font(MyFontFamily, 12, FontStyle.Bold);
                Rectangle MyRect = new Rectangle(0, 0, myWidth, myTop);
                StringFormat MyStringFormat = new StringFormat(StringFormat.GenericDefault);
                //задание вырванивания по центру наименования компонента
                MyStringFormat.Alignment = StringAlignment.Center;
                // The title is centred inside the top strip, which is myTop pixels high.
                gr.DrawString("График распределения температур по толщине стенки", MyFont,Brushes.Black, MyRect, MyStringFormat);
                //смещение начала координат
                gr.TranslateTransform(0, textMargin);
                //задание размеров диаграммы
                MyRect.Height = bmp.Height - myTop;
                // With the origin shifted down by textMargin, the rectangle at (0,0) with height
                // 220 covers exactly the area below the title.
                d.Draw(gr, MyRect);

                // The drawing objects are released once drawing is done; the bitmap is kept until
                // it has been saved.
                gr.Dispose();
                MyFont.Dispose();
                MyFontFamily.Dispose();
                MyStringFormat.Dispose();

                //сохраняем изображение в файл
                try
                {
                    // Errors from creating the folder are swallowed; if the folder is still
                    // missing, the Save below throws out of UpdateReport.
                    Directory.CreateDirectory(@"c:\Temp\");
                }
                catch (Exception)
                {
                }
                // The file is overwritten on every update and deleted in Report_form_FormClosed.
                bmp.Save(@"c:\Temp\image.png", System.Drawing.Imaging.ImageFormat.Png);
                bmp.Dispose();
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(@"c:\Temp\");
                }
                catch (Exception)
                {
                }
                // A 1x1 placeholder is written so the image file exists even when the diagram is
                // off or the wall has no temperatures.
                Image bmp = new Bitmap(1, 1);
                bmp.Save(@"c:\Temp\image.png", System.Drawing.Imaging.ImageFormat.Png);
                bmp.Dispose();
            }

            // Укзаываем отчету местонахождение rdlc файла
            reportViewer1.LocalReport.ReportEmbeddedResource = "HeatTransmissionApp.Report1.rdlc";
            // для изображения
            reportViewer1.LocalReport.EnableExternalImages = true;
            // Обновляем отчет
            reportViewer1.LocalReport.Refresh();
            // RefreshReport starts rendering, which raises RenderingBegin and RenderingComplete.
            reportViewer1.RefreshReport();
        }
        #endregion

        #region Создание и удаление формы
        /// <summary>
        /// Создание формы
        /// </summary>
        public Report_form(Wall wall)
        {
            // The designer controls must exist before reportViewer1 is placed and configured
            // below.
            InitializeComponent();

            img = null;
            fLoading = false;

            // The viewer lives in groupBox1, the same container that receives the overlay picture
            // box during rendering.
            this.groupBox1.Controls.Add(reportViewer1);

            // The handlers are attached before the first UpdateReport, so the first render already
            // drives the status text and fLoading.
            this.reportViewer1.RenderingBegin += new CancelEventHandler(this.reportViewer1_RenderingBegin);
            this.reportViewer1.RenderingComplete += new RenderingCompleteEventHandler(this.reportViewer1_RenderingComplete);

            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Size = new System.Drawing.Size(200, 200);
            this.reportViewer1.Visible = true;
            this.reportViewer1.Enabled = true;
            this.reportViewer1.Show();

            // The viewer starts in normal display mode.
            reportViewer1.SetDisplayMode(Microsoft.Reporting.WinForms.DisplayMode.Normal);

            // wall must be set before UpdateReport, which returns at once when it is null.
            this.wall = wall;
            UpdateReport();
        }

        /// <summary>
        /// Удаление формы
        /// </summary>
        private void Report_form_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The local report and the viewer are disposed when the form closes.
            reportViewer1.LocalReport.Dispose();
            this.reportViewer1.Dispose();

            // Removes the image that UpdateReport wrote.
            File.Delete(@"c:\Temp\image.png");

            // Resets the working directory to the executable's folder, which the relative images
            // path in RenderingBegin depends on.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
        }
        #endregion

        #region Обработка пунктов меню формы
        /// <summary>
        /// Экспорт
        /// </summary>
        private void miExport_Click(object sender, EventArgs e)
        {
            // Export is ignored while the report is still rendering.
            if (fLoading) return;

            DialogResult MyRes;
            MyRes = sfExportReport.ShowDialog(this);
            if (MyRes == DialogResult.Cancel) return;

            string MyType;
            // FilterIndex is 1-based: entries 1-3 of the dialog filter map to Word, Excel and PDF,
            // and any other entry maps to Image. The filter order must stay in step with this
            // switch.
            switch (sfExportReport.FilterIndex)
            {
                case 1:
                    MyType = "Word";
                    break;
                case 2:
                    MyType = "Excel";
                    break;
                case 3:
                    MyType = "PDF";
                    break;
                default:
                    MyType = "Image";
                    break;
            }

            // Device info passed to Render for every format; it sets SimplePageHeaders to True.
            String deviceInfo = "<DeviceInfo>" + "<SimplePageHeaders>True</SimplePageHeaders>" + "</DeviceInfo>";

            //попробуем экспорт
            try
            {
                Microsoft.Reporting.WinForms.Warning[] warnings;
                String[] streamids;
                String mimeType;
                String encoding;
                String extension;

                // Render builds the whole report in the chosen format at once; the mime type,
                // extension, streams and warnings are not used.
                byte[] bytes = reportViewer1.LocalReport.Render(
    MyType, deviceInfo, out mimeType, out encoding, out extension,
    out streamids, out warnings);

                // создаем пустой файл
                using (FileStream fs = new FileStream(sfExportReport.FileName, FileMode.Create))
                {
                    //записываем данные в файл
                    fs.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception ex)
            {
                // An error from rendering or writing the file is shown in a message box, and the
                // form stays open.
                MessageBox.Show(this, ex.Message, "Ошибка сохранения отчета", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Печать
        /// </summary>
        private void miPrintReport_Click(object sender, EventArgs e)
        {
            // Printing is ignored while the report is still rendering.
            if (fLoading) return;

            try
            {
                // The working directory is saved and restored around the print dialog, so that the
                // relative images path still resolves afterwards.
                string currentDirectory = Directory.GetCurrentDirectory();
                
                //Стандартное окно печати отчета
                this.reportViewer1.PrintDialog();

                Directory.SetCurrentDirectory(currentDirectory);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Ошибка печати отчета", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Содержание отчета
        /// </summary>
        private void miReportContents_Click(object sender, EventArgs e)
        {
            // UpdateReport runs after the dialog closes, whatever its result, so the report
            // follows the SETTINGS include flags as they stand then.
            ReportContents_form frm = new ReportContents_form();
            frm.ShowDialog(this);

            UpdateReport();
        }

        /// <summary>
        /// Событие запуска построения отчета
        /// </summary>
        protected void reportViewer1_RenderingBegin(object sender, CancelEventArgs e)
        {
            // Выводим текст в статус бар
            tbStatus.Text = "Идет формирование отчета...";

            // Указываем что идет процесс создания
            fLoading = true;

            //показываем картинку, если таковая имеется
            img = new ImageDisplayer(@".\images\");
            // A non-empty name is loaded as the overlay image; an empty string means no overlay,
            // and the viewer stays visible.
            string last = img.GetNextFile();
            if (last != "")
            {
                // прячем превьюер отчета
                reportViewer1.Visible = false;
                // устанавливаем курсор
                this.Cursor = Cursors.WaitCursor;
                // показываем сообщение
                sWait.Visible = true;
                // создаем picturebox
                PictureBox pb = new PictureBox();

                // The box fills groupBox1 and centres the picture while the hidden viewer is
                // rendering.
                pb.Dock = DockStyle.Fill;
                pb.BackColor = Color.Transparent;
                pb.SizeMode = PictureBoxSizeMode.CenterImage;
                groupBox1.Controls.Add(pb);
                pb.Visible = true;
                pb.Load(last);

                // Kept on img so that RenderingComplete can find, remove and dispose the box.
                img.picture_box = pb;
            }
        }

        /// <summary>
        /// Отчет готов
        /// </summary>
        protected void reportViewer1_RenderingComplete(object sender, RenderingCompleteEventArgs e)
        {
            // Построение отчета окончено
            fLoading = false;

            // убираем special картинку, если она была
            if ((img != null) && (img.picture_box != null))
            {
                // The box is removed, disposed and set to null, so a later completion does not
                // touch it again.
                img.picture_box.Visible = false;
                this.groupBox1.Controls.Remove(img.picture_box);
                img.picture_box.Dispose();
                img.picture_box = null;
            }

            // стираем сообщения
            this.Cursor = Cursors.Arrow;
            // The cursor, wait label and viewer are restored before the error check, so they
            // return even when rendering fails.
            this.sWait.Visible = false;
            this.reportViewer1.Visible = true;

            // проверяем на ошибки
            string s = "В ходе формирования отчета возникли ошибки:\n";
            // On an error the status shows the message and the method returns, skipping the
            // warning box and the success text.
            if ((e.Exception != null) && (e.Exception.Message != ""))
            {
                tbStatus.Text = "Произошла ошибка: " + e.Exception.Message;
                return;
            }

            // проверяем на предупрежения
            if ((e.Warnings != null) && (e.Warnings.Count != 0))
            {
                // Each warning is added on its own line below the header text already in s.
                for (int i = 0; i < e.Warnings.Count; i++)
                    s += e.Warnings[i].Message + Environment.NewLine;
                MessageBox.Show(this, s, "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // все прошло успешно?
            tbStatus.Text = "Формирование отчета завершено";
        }
        #endregion

        #region Обработка пунктов меню формы
        /// <summary>
        /// Closing triggers Report_form_FormClosed, which cleans up the viewer and the image file.
        /// </summary>
        private void miClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Errors from the page setup dialog are shown in a message box.
        /// </summary>
        private void miPageSetup_Click(object sender, EventArgs e)
        {
            try
            {
                //Стандартное окно параметров страницы
                reportViewer1.PageSetupDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Closes the form the same way miClose does.
        /// </summary>
        private void bClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Re-renders with the data sources already bound; the lists and the image are not rebuilt,
        /// so changes to the wall show only after UpdateReport.
        /// </summary>
        private void miRefresh_Click(object sender, EventArgs e)
        {
            // Обновляем отчет
            reportViewer1.LocalReport.Refresh();
            reportViewer1.RefreshReport();
            reportViewer1.Refresh();
        }

        /// <summary>
        /// Fits one whole page in the viewer.
        /// </summary>
        private void miZoomFullPage_Click(object sender, EventArgs e)
        {
            reportViewer1.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.FullPage;
        }

        /// <summary>
        /// Fits the page width to the viewer.
        /// </summary>
        private void miZoomWidth_Click(object sender, EventArgs e)
        {
            reportViewer1.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.PageWidth;
        }

        /// <summary>
        /// Switches to percent zoom so that ZoomPercent takes effect, then sets it to 100.
        /// </summary>
        private void miZoomNormal_Click(object sender, EventArgs e)
        {
            reportViewer1.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.Percent;
            reportViewer1.ZoomPercent = 100;
        }

        /// <summary>
        /// Uses percent zoom at 150 percent.
        /// </summary>
        private void miZoomX2_Click(object sender, EventArgs e)
        {
            reportViewer1.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.Percent;
            reportViewer1.ZoomPercent = 150;
        }
        #endregion
    }
}
