// Stand-in for Microsoft's ReportViewer (Microsoft.Reporting.WinForms), which no package registry here serves.
// It holds only what Report_form calls. A render reads the embedded report definition and lays out one page:
// the rows of every data set it declares, then each image that it takes from an external file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public class ReportDataSource
    {
        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class Warning
    {
        public Warning(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    public class LocalReport : IDisposable
    {
        // A4 at 96 dpi; a page grows longer when its rows and images need it.
        private const int PageWidth = 794, PageHeight = 1123, Margin = 40;

        private readonly List<ReportDataSource> dataSources = new List<ReportDataSource>();
        private string reportEmbeddedResource;
        private Assembly resourceAssembly;

        public IList<ReportDataSource> DataSources
        {
            get { return dataSources; }
        }

        // The definition is read from the assembly that names it.
        public string ReportEmbeddedResource
        {
            get { return reportEmbeddedResource; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                reportEmbeddedResource = value;
                resourceAssembly = Assembly.GetCallingAssembly();
            }
        }

        public bool EnableExternalImages { get; set; }

        // Every render reads the definition and the data anew, so nothing is cached to drop.
        public void Refresh()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Only the Image format is accepted here and deviceInfo is ignored. Microsoft's
        /// LocalReport also renders other formats such as PDF, and reads device info settings such
        /// as OutputFormat for images.
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding,
            out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            if (!string.Equals(format, "Image", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("The stand-in report viewer has no " + format + " renderer; only Image (TIFF) is supported.");

            List<Warning> list = new List<Warning>();
            using (Bitmap page = RenderPage(list))
            using (MemoryStream stream = new MemoryStream())
            {
                page.Save(stream, ImageFormat.Tiff);
                mimeType = "image/tiff";
                encoding = null;
                fileNameExtension = "tif";
                streams = new string[0];
                warnings = list.ToArray();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// This stub draws each data set's rows as plain text columns and then the external images,
        /// all on one page that grows to fit. ReportViewer instead lays out the report body as
        /// designed, with its formatting, and splits it into pages.
        /// </summary>
        internal Bitmap RenderPage(List<Warning> warnings)
        {
            XElement definition = LoadDefinition();

            List<List<string[]>> tables = new List<List<string[]>>();
            foreach (XElement dataSet in Descendants(definition, "DataSet"))
            {
                string name = (string)dataSet.Attribute("Name");
                ReportDataSource source = dataSources.FirstOrDefault(s => s.Name == name);
                if (source == null)
                    throw new InvalidOperationException("No data source was supplied for the data set '" + name + "'.");
                string[] fields = Descendants(dataSet, "DataField").Select(f => f.Value).ToArray();
                List<string[]> rows = new List<string[]>();
                foreach (object row in (IEnumerable)source.Value)
                    rows.Add(fields.Select(f => FieldValue(row, f)).ToArray());
                tables.Add(rows);
            }

            List<Image> images = new List<Image>();
            foreach (XElement image in Descendants(definition, "Image").Where(i => ChildValue(i, "Source") == "External"))
            {
                string path = new Uri(ChildValue(image, "Value")).LocalPath;
                if (!EnableExternalImages)
                    warnings.Add(new Warning("External images are disabled, so " + path + " is not shown."));
                else if (!File.Exists(path))
                    warnings.Add(new Warning("The image file " + path + " does not exist."));
                else
                    images.Add(Image.FromFile(path));
            }

            using (Font font = new Font("Arial", 9))
            {
                float line = font.GetHeight() + 6;
                float width = PageWidth - 2 * Margin;
                float height = 2 * Margin + tables.Sum(t => (t.Count + 1) * line)
                    + images.Sum(i => i.Height * Math.Min(1, width / i.Width) + line);
                Bitmap page = new Bitmap(PageWidth, Math.Max(PageHeight, (int)Math.Ceiling(height)));
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    float y = Margin;
                    foreach (List<string[]> rows in tables)
                    {
                        // Each column is as wide as its widest value.
                        int columns = rows.Count == 0 ? 0 : rows[0].Length;
                        float[] widths = new float[columns];
                        for (int j = 0; j < columns; j++)
                            widths[j] = rows.Max(r => g.MeasureString(r[j], font).Width) + 10;

                        foreach (string[] row in rows)
                        {
                            float x = Margin;
                            for (int j = 0; j < columns; j++)
                            {
                                g.DrawString(row[j], font, Brushes.Black, x, y + 3);
                                x += widths[j];
                            }
                            y += line;
                            g.DrawLine(Pens.Gray, Margin, y, PageWidth - Margin, y);
                        }
                        y += line;
                    }
                    foreach (Image image in images)
                    {
                        float scale = Math.Min(1, width / image.Width);
                        g.DrawImage(image, Margin, y, image.Width * scale, image.Height * scale);
                        y += image.Height * scale + line;
                        image.Dispose();
                    }
                }
                return page;
            }
        }

        private XElement LoadDefinition()
        {
            Stream stream = resourceAssembly == null ? null : resourceAssembly.GetManifestResourceStream(reportEmbeddedResource);
            if (stream == null)
                throw new InvalidOperationException("The report definition '" + reportEmbeddedResource + "' is not embedded in the assembly that names it.");
            using (stream)
                return XDocument.Load(stream).Root;
        }

        // The definition's namespace depends on its schema version, so elements are found by local name.
        private static IEnumerable<XElement> Descendants(XElement parent, string name)
        {
            return parent.Descendants().Where(e => e.Name.LocalName == name);
        }

        private static string ChildValue(XElement parent, string name)
        {
            XElement child = parent.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            return child == null ? "" : child.Value;
        }

        private static string FieldValue(object row, string dataField)
        {
            PropertyInfo property = row.GetType().GetProperty(dataField);
            return property == null ? "#Error" : Convert.ToString(property.GetValue(row, null));
        }
    }
}
