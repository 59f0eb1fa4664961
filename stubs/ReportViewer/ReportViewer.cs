// Stand-in for Microsoft's ReportViewer (Microsoft.Reporting.WinForms), which no package registry here serves.
// It holds only what Report_form calls: it shows the page that its LocalReport renders, zoomed, and prints it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public enum DisplayMode
    {
        Normal,
        PrintLayout
    }

    public enum ZoomMode
    {
        FullPage,
        PageWidth,
        Percent
    }

    public class RenderingCompleteEventArgs : EventArgs
    {
        public RenderingCompleteEventArgs(Exception exception, IList<Warning> warnings)
        {
            Exception = exception;
            Warnings = warnings;
        }

        public Exception Exception { get; private set; }

        public IList<Warning> Warnings { get; private set; }
    }

    public delegate void RenderingCompleteEventHandler(object sender, RenderingCompleteEventArgs e);

    /// <summary>
    /// Only the rendered page is shown here. ReportViewer also has its own toolbar for paging,
    /// zoom, export and printing.
    /// </summary>
    public class ReportViewer : UserControl
    {
        private readonly LocalReport localReport = new LocalReport();
        private readonly PrintDocument document = new PrintDocument();
        private Bitmap page;
        private DisplayMode displayMode = DisplayMode.Normal;
        private ZoomMode zoomMode = ZoomMode.Percent;
        private int zoomPercent = 100;

        public event CancelEventHandler RenderingBegin;
        public event RenderingCompleteEventHandler RenderingComplete;

        public ReportViewer()
        {
            AutoScroll = true;
            BackColor = SystemColors.AppWorkspace;
            DoubleBuffered = true;
            ResizeRedraw = true;
            document.PrintPage += PrintPage;
        }

        public LocalReport LocalReport
        {
            get { return localReport; }
        }

        public ZoomMode ZoomMode
        {
            get { return zoomMode; }
            set
            {
                zoomMode = value;
                LayoutPage();
            }
        }

        public int ZoomPercent
        {
            get { return zoomPercent; }
            set
            {
                zoomPercent = value;
                LayoutPage();
            }
        }

        // Print layout frames the page as it is printed.
        public void SetDisplayMode(DisplayMode mode)
        {
            displayMode = mode;
            Invalidate();
        }

        /// <summary>
        /// Rendering runs synchronously here, so RenderingComplete is raised before RefreshReport
        /// returns. ReportViewer processes the report in the background and raises the event later.
        /// </summary>
        public void RefreshReport()
        {
            CancelEventArgs begin = new CancelEventArgs();
            if (RenderingBegin != null)
                RenderingBegin(this, begin);
            if (begin.Cancel)
                return;

            List<Warning> warnings = new List<Warning>();
            Exception error = null;
            try
            {
                Bitmap rendered = localReport.RenderPage(warnings);
                if (page != null)
                    page.Dispose();
                page = rendered;
            }
            catch (Exception ex)
            {
                error = ex;
            }
            LayoutPage();

            if (RenderingComplete != null)
                RenderingComplete(this, new RenderingCompleteEventArgs(error, warnings));
        }

        public DialogResult PrintDialog()
        {
            using (System.Windows.Forms.PrintDialog dialog = new System.Windows.Forms.PrintDialog())
            {
                dialog.Document = document;
                DialogResult result = dialog.ShowDialog(this);
                if (result == DialogResult.OK)
                    document.Print();
                return result;
            }
        }

        public DialogResult PageSetupDialog()
        {
            using (System.Windows.Forms.PageSetupDialog dialog = new System.Windows.Forms.PageSetupDialog())
            {
                dialog.Document = document;
                return dialog.ShowDialog(this);
            }
        }

        private float PageScale()
        {
            switch (zoomMode)
            {
                case ZoomMode.FullPage:
                    return Math.Min((float)ClientSize.Width / page.Width, (float)ClientSize.Height / page.Height);
                case ZoomMode.PageWidth:
                    return (float)ClientSize.Width / page.Width;
                default:
                    return zoomPercent / 100f;
            }
        }

        // Scrolling covers what the zoomed page shows beyond the control; a page that fits the width scrolls down only.
        private void LayoutPage()
        {
            if (page == null || zoomMode == ZoomMode.FullPage)
                AutoScrollMinSize = Size.Empty;
            else
                AutoScrollMinSize = new Size(zoomMode == ZoomMode.PageWidth ? 0 : (int)(page.Width * PageScale()),
                    (int)(page.Height * PageScale()));
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutPage();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (page == null)
                return;
            float scale = PageScale();
            RectangleF bounds = new RectangleF(AutoScrollPosition.X, AutoScrollPosition.Y, page.Width * scale, page.Height * scale);
            e.Graphics.DrawImage(page, bounds);
            // Print layout here only draws an outline around the single page. In that mode
            // ReportViewer shows the report split into the pages it will print.
            if (displayMode == DisplayMode.PrintLayout)
                e.Graphics.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            if (page == null)
                return;
            Rectangle area = e.MarginBounds;
            float scale = Math.Min((float)area.Width / page.Width, (float)area.Height / page.Height);
            e.Graphics.DrawImage(page, area.X, area.Y, page.Width * scale, page.Height * scale);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (page != null)
                    page.Dispose();
                document.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
