/*
 * Plots a list of data points into a rectangle with GDI+, either as a connected line or as dots,
 * over coordinate axes, an optional grid and value labels. Points are collected through AddPoint,
 * and Draw scales them from the data range MinX..MaxX, MinY..MaxY onto the rectangle, with y
 * growing upward. The constructors set the range and style, then call DefParams to set the look,
 * which is exposed as designer properties. Draw works in two passes: first data and axes under a
 * flipped transform, then grid and text in screen coordinates.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Collections;
namespace GraphicsEngine
{
    public class Diagram
    {
        /// <summary>
        /// Holds boxed PointF values in insertion order; Draw unboxes them and joins them in that
        /// order, so points are not sorted by X.
        /// </summary>
        protected ArrayList points;

        protected int _line_width;
        protected Color _line_color;
        protected DashStyle _line_style;
        
        protected int _axis_width;
        protected Color _axis_color;

        /// <summary>
        /// Numeric format for axis labels, a G specifier such as "G4"; CountDigits reads and writes
        /// the digit count inside it.
        /// </summary>
        protected String _fmt;
        protected Font _font;
        protected bool _own_font; // шрифт создан в DefParams, а не передан через TextFont
        protected Color _text_color;
        protected bool _draw_text;

        protected bool _draw_grid;
        protected Color _grid_color;
        protected DashStyle _grid_style;
        /// <summary>
        /// Grid and label spacing along each axis, in pixels when _interval_in_pix is set,
        /// otherwise in data units that Draw converts to pixels.
        /// </summary>
        protected float _x_interval;
        protected float _y_interval;
        protected bool _interval_in_pix;

        [Description("Цвет линии графика"), Category("График"), DisplayName("Цвет графика")]
        public Color LineColor
        {
            get { return _line_color; }
            set { _line_color = value; }
        }

        [DisplayName("Тип линии"), Category("График"), Description("Тип линии графика: стплошная, пунктирная, точечная...")]
        public DashStyle LineStyle
        {
            get { return _line_style; }
            set { _line_style = value; }
        }

        [DisplayName("Толщина линии"), Category("График"), Description("Тощина линии графика в точках")]
        public int LineWidth
        {
            get { return _line_width; }
            set { _line_width = value; }
        }

        [DisplayName("Цвет осей"), Description("Цвет оси координат"), Category("Оси координат")]
        public Color AxisColor
        {
            get { return _axis_color; }
            set { _axis_color = value; }
        }

        [DisplayName("Толщина осей"), Description("Толщина оси координат в точках"), Category("Оси координат")]
        public int AxisWidth
        {
            get { return _axis_width; }
            set { _axis_width = value; }
        }
        [Category("Сетка"), DisplayName("Тип линии сетки"), Description("Тип линии сетки: сплошная, пунктирная, точечная...")]
        public DashStyle GridStyle
        {
            get { return _grid_style; }
            set { _grid_style = value; }
        }
        [Description("Цвет линии сетки"), Category("Сетка"), DisplayName("Цвет сетки")]
        public Color GridColor
        {
            get { return _grid_color; }
            set { _grid_color = value; }
        }

        [DisplayName("Отображать сетку"), Category("Сетка"), Description("Указывает, что сетка будет отображаться")]
        public bool DrawGrid
        {
            get { return _draw_grid; }
            set { _draw_grid = value; }
        }
        [DisplayName("Отображать надписи"), Description("Указывает, что надписи со значениями вдоль осей координат будет отображаться"), Category("Надписи")]
        public bool DrawText
        {
            get { return _draw_text; }
            set { _draw_text = value; }
        }

        [Category("Надписи"), DisplayName("Число цифр"), Description("Число значащих цифр в надписях")]
        public UInt32 CountDigits
        {
            get { 
                // Drops the leading format letter, so "G4" yields 4, and a bare "G" yields 0.
                string res=_fmt.Trim();
                res = res.Substring(1);
                if (res == "") return 0;
                return UInt32.Parse(res); 
            }
            set
            {
                // Zero is raised to one, so setting 0 stores "G1" and reads back as 1.
                if (value == 0)
                    value = 1;
                _fmt = "G" + value.ToString();
            }
        }


        [Description("Цвет текста надписей вдоль осей координат"), Category("Надписи"), DisplayName("Цвет надписей")]
        public Color TextColor
        {
            get { return _text_color; }
            set { _text_color = value; }
        }

        [Category("Сетка"),Description("Указывает, что интервалы заданы в точках, а не в единицах построения графика"),DisplayName("Интервал в точках")]
        public bool IntervalInPixels
        {
            get { return _interval_in_pix; }
            set { _interval_in_pix = value; }
        }
        [DisplayName("Ось Х - интервал"), Description("Интервал сетки и отображаемых надписей вдоль оси абсцисс"), Category("Сетка")]
        public float X_Interval
        {
            get { return _x_interval; }
            set { _x_interval = value; }
        }
        [DisplayName("Ось У - интервал"), Category("Сетка"), Description("Интервал сетки и отображаемых надписей вдоль оси ординат")]
        public float Y_Interval
        {
            get { return _y_interval; }
            set { _y_interval = value; }
        }
        [Description("Шрифт, используемый для отображения текста"), Category("Надписи"), DisplayName("Шрифт")]
        public Font TextFont
        {
            get { return _font; }
            set
            {
                // Свой шрифт освобождается при замене, переданный извне остается вызывающему
                if (value != _font)
                {
                    if (_own_font) _font.Dispose();
                    _own_font = false;
                }
                // Assigning the font already held leaves _own_font unchanged, so a font made by
                // DefParams that is set again to itself is still released later.
                _font = value;
            }
        }

        /// <summary>
        /// Resets every style field to its default and the lower range bounds to zero, leaving
        /// MaxX, MaxY, style and points as they were. A font it made earlier is disposed before a
        /// new one is created, so repeated calls do not pile up fonts.
        /// </summary>
        public void DefParams()
        {
            MinX = 0;
            MinY = 0;
            _fmt = "G4";
            if (_own_font) _font.Dispose();
            _font = new Font(new FontFamily("Times New Roman"), 12);
            _own_font = true;
            _text_color = Color.Black;
            _draw_grid = true;
            _draw_text = true;
            _grid_color = Color.Gray;
            _grid_style = DashStyle.Dash;
            _x_interval = 50;
            _y_interval = 50;
            _interval_in_pix = true;
            _line_width = 3;
            _line_color = Color.Red;
            _line_style=DashStyle.Solid;
            _axis_width=1;
            _axis_color=Color.Black;
            X_text = "";
            Y_text = "";
            x_min_flag = false;
        }
        /// <summary>
        /// Starts with a 0..10 range on both axes and connected lines; DefParams then supplies
        /// MinX, MinY and the look.
        /// </summary>
        public Diagram() { 
            points = new ArrayList();
            style = DiagramStyle.POLYGON;
            MaxY = 10;
            MaxX = 10;
            DefParams();          
        }
        public Diagram(float _MaxX, float _MaxY,DiagramStyle s)
        {
            MaxY = _MaxY;
            MaxX = _MaxX;
            style = s;
            points = new ArrayList();
            DefParams();
        }
        public void Clear()
        {
            points.Clear();
        }
        public void AddPoint(float x,float y)
        {
            points.Add(new PointF(x,y));
        }
        public void Draw(Graphics g,Rectangle rc)
        {
            int w = rc.Width;
            int h = rc.Height;
            float x, y;
            PointF p;
            PointF prev_p=new PointF(0,0);

            int i = 0;

            Pen linePen = new System.Drawing.Pen(_line_color);
            linePen.Width = _line_width;
            linePen.DashStyle = _line_style;

            // Create solid brush.
            Brush myFontBrush = new System.Drawing.SolidBrush(_text_color);
            Brush pointBrush = new System.Drawing.SolidBrush(_line_color);

            // Moves the origin to the bottom-left corner and flips y, so data y grows upward; the
            // matching steps after the point loop undo this in reverse order, which restores
            // whatever transform g had before.
            g.TranslateTransform(0, h);
            g.ScaleTransform(1, -1);

            bool first = true;

            // An empty vertical range would divide by zero below, so it is widened around MinY: if
            // both are 3, MinY becomes -2 and MaxY becomes 8. The change stays in the public
            // fields after Draw returns.
            if (MaxY == MinY)
            {
                MinY -= 5.0f;
                MaxY = MinY + 10.0f;
            }
            // In the same way, a zero-width X range is made one unit wide; if both are 4, the
            // range becomes 4..5.
            if (MinX == MaxX)
            {
                MaxX = MinX + 1.0f;
            }
   
            Pen p1=new Pen(_axis_color);
            p1.Width=_axis_width;
            // The x axis sits at data y = 0: with MinY -2, MaxY 8 and h 500, it is 100 pixels
            // above the bottom. A range that does not contain zero puts it outside the rectangle.
            g.DrawLine(p1,0,-MinY * h/ (MaxY - MinY),w,-MinY*h/(MaxY-MinY));
            // The y axis sits at data x = 0, using the same mapping along the width.
            g.DrawLine(p1,-MinX*w/(MaxX-MinX),0,-MinX*w/(MaxX - MinX),h);
            p1.Dispose();


            for (; i < points.Count; ++i)
            {
                PointF fp = (PointF)points[i];
                // Linear map from data to pixels: with MinX 0, MaxX 10 and w 500, x = 2 maps to
                // 100.
                y = ((fp.Y - MinY) / (MaxY - MinY) * h);                 
                x = (fp.X -MinX) / (MaxX-MinX) * w;
                // The first point starts from itself, so POLYGON draws a zero-length segment there
                // rather than a line from the corner.
                if (first)
                { 
                    prev_p = new PointF(x,y);
                    first = false; 
                }
                p = new PointF(x,y);
                switch (style)
                {
                    case DiagramStyle.POLYGON: g.DrawLine(linePen, prev_p, p);
                        break;
                    case DiagramStyle.POINTS:
                        // The dot's corner is at the point, so under the flipped transform it
                        // extends 4 pixels right and up from it.
                        g.FillEllipse(pointBrush, x, y, 4, 4);
                        break;
                }
                prev_p.X = x;
                prev_p.Y = y;
            }
            g.ScaleTransform(1, -1);
            g.TranslateTransform(0, -h);

            // With neither grid nor text, nothing below is needed, so the drawing objects are
            // released here before returning.
            if (!_draw_text && !_draw_grid)
            {
                myFontBrush.Dispose();
                linePen.Dispose();
                pointBrush.Dispose();
                return;
            }

            Pen GridPen = new Pen(_grid_color);
            GridPen.DashStyle = _grid_style;
            Font f = _font;
            float x0, y0,x_int,y_int,y_min;
            x0=-MinX*w/(MaxX-MinX);
            y0 = -MinY * h / (MaxY - MinY);
            if (_interval_in_pix)
            {
                x_int = _x_interval;
                y_int = _y_interval;
            }
            else
            {
                // Convert intervals from data units to pixels, e.g. an interval of 2 over a 0..10
                // range on a 500 pixel width gives 100 pixels.
                x_int = _x_interval*w/(MaxX-MinX);
                y_int = _y_interval*h/(MaxY-MinY);
            }
            if (!x_min_flag)
            {
                // Places the x labels so they end on the x axis line, which is y0 pixels up from
                // the bottom; with x_min_flag set, they sit at the bottom edge instead.
                y_min = (h - f.Height) - -MinY * h / (MaxY - MinY);
            }
            else
            {
                y_min = (h - f.Height);
            }

            // Grid lines run outward from the origin, first to the right edge, then down to the
            // left edge, so one line always passes through the origin. A zero or negative
            // interval draws no lines or labels along that axis, since the step would never
            // advance.
            for (x = x0 + x_int; x_int > 0 && x < w; x+=x_int)
            {
                if(_draw_grid)
                    g.DrawLine(GridPen,x,0,x,h);
                // Each label shows the data value of its pixel column: x 100 with w 500 over 0..10
                // shows 2.
                if(_draw_text)
                    g.DrawString((x/w*(MaxX-MinX)+MinX).ToString(_fmt), f, myFontBrush, x, y_min);
            }
            // Steps left from the origin; x >= 0 keeps a line on the left edge, while x < w in the
            // previous loop stops before the right edge.
            for (x = x0 - x_int; x_int > 0 && x >= 0; x -= x_int)
            {
                if(_draw_grid)
                    g.DrawLine(GridPen, x, 0, x, h);
                if(_draw_text)
                    g.DrawString((x/w*(MaxX-MinX)+MinX).ToString(_fmt), f, myFontBrush, x, y_min);
            }
            // y counts pixels upward from the bottom, but the transform is back to screen space,
            // so lines and labels are placed at h - y.
            for (y = y0 + y_int; y_int > 0 && y < h; y += y_int)
            {
                if(_draw_grid)
                    g.DrawLine(GridPen, 0, h - y, w, h - y);
                // Y labels are drawn to the right of the y axis at x0, with their top on the grid
                // line.
                if(_draw_text)
                    g.DrawString((y / h * (MaxY - MinY) + MinY).ToString(_fmt), 
                        f, myFontBrush,-MinX*w/(MaxX-MinX),h-y);
            }
            for (y = y0-y_int; y_int > 0 && y >= 0; y -= y_int)
            {
                if(_draw_grid)
                    g.DrawLine(GridPen, 0, h - y, w, h - y);
                if(_draw_text)
                    g.DrawString((y / h * (MaxY - MinY) + MinY).ToString(_fmt), f, myFontBrush,-MinX*w/(MaxX-MinX),h-y);
            }

            // axis text
            if (Y_text != "")
            {
                // The Y caption goes at the top of the y axis on a white box at least 35 by 12
                // pixels, which covers any grid lines under it.
                PointF YPos = new PointF(-MinX * w / (MaxX - MinX), 0);
                SizeF size = g.MeasureString(Y_text, f);
                if (size.Width < 35) size.Width = 35;
                if (size.Height < 12) size.Height = 12;
                g.FillRectangle(Brushes.White, new RectangleF(YPos,size));
                g.DrawString(Y_text, f, myFontBrush, YPos);
            }
            if (X_text != "")
            {
                // The X caption is right-aligned to the right edge on the row used by the x
                // labels.
                PointF XPos = new PointF(w, y_min);
                SizeF size = g.MeasureString(X_text, f);
                if (size.Width < 35) size.Width = 35;
                if (size.Height < 12) size.Height = 12;
                XPos.X -= size.Width;
                g.FillRectangle(Brushes.White, new RectangleF(XPos, size));
                g.DrawString(X_text, f, myFontBrush, XPos);
            }
            GridPen.Dispose();
            myFontBrush.Dispose();
            linePen.Dispose();
            pointBrush.Dispose();
        }
        /// <summary>
        /// Data range mapped onto the rectangle; Draw may widen an empty range in place.
        /// </summary>
        public float MaxY;
        public float MaxX;
        public float MinX;
        public float MinY;
        /// <summary>
        /// Axis captions; an empty string draws no caption, and DefParams sets both to empty.
        /// </summary>
        public string Y_text;
        public string X_text;
        /// <summary>
        /// When true, x labels stay at the bottom edge instead of following the x axis.
        /// </summary>
        public bool x_min_flag;
        /// <summary>
        /// Selects connected lines or separate dots in Draw.
        /// </summary>
        public DiagramStyle style;
        /// <summary>
        /// Releases the font that DefParams created; a font handed in through TextFont is left to
        /// its owner.
        /// </summary>
        ~Diagram()
        {
            Clear();
            if (_own_font) _font.Dispose();
        }
    }
    /// <summary>
    /// POLYGON joins the points in order with the line pen; POINTS fills a small dot in the line
    /// color at each point.
    /// </summary>
    public enum DiagramStyle
    {
        POLYGON,POINTS
    }
}
