/*
 * Renders a layered furnace wall into a GDI+ rectangle in one of three ways: shaded layers with a
 * fire gradient, a temperature colour map, or a black-outline technical drawing with dimension
 * lines. It also maps a mouse point back to a layer index. Draw, DrawTemperatures and
 * LayerFromPoint all rebuild the same layout from the constructor's margins. Each layer's
 * thickness is its share of the wall width, stacked downward for Upper, upward for Lower and left
 * to right otherwise. Per-layer painting goes to DrawLayer or DrawLayerWithTemperatures, while
 * DrawDimension and DrawArrow add measurements in drawing mode. GetTempertureColor feeds both the
 * layer map and the legend.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using HeatTransmissionCore;
using System.ComponentModel;

namespace GraphicsEngine
{
    /// <summary>
    /// Holds no cached geometry: every public call recomputes rectangles from _wall and the
    /// rectangle it is given, so a change to the wall or to a property shows on the next paint
    /// call.
    /// </summary>
    public class WallGUIControl
    {
        //Элемент печь с которым работает этот элемент
        protected Wall _wall;

        //интревалы для расчета мест рисования
        protected int _left_interval;
        /// <summary>
        /// Margins in pixels between the control rectangle and the layer area. The fire strip is
        /// painted inside the left, upper or lower margin, and the right and lower margins leave
        /// room for dimension lines placed 40 px outside the layers.
        /// </summary>
        protected int _right_interval;
        protected int _upper_interval;
        protected int _lower_interval;

        //минимальная ширина rect-ов для текста
        protected int _min_text_width;

        //Выбранный слой
        protected int _selected_layer;

        //Для рисования размеров
        protected bool _fDrawingMode; //режим рисования - if false - рисуем в обычном режиме
        /// <summary>
        /// Half-angle of an arrowhead; each barb lies this far from the reversed shaft, so 30
        /// degrees gives a 60-degree head.
        /// </summary>
        protected float _delta; //угол между линией размета и линией стрелки
        /// <summary>
        /// Pixel length of each arrowhead barb measured from the tip.
        /// </summary>
        protected float _d_arrow; //длина стрелки
        /// <summary>
        /// Offset of a dimension line from the measured edge: to the right for vertical dimensions,
        /// below for horizontal ones.
        /// </summary>
        protected int _iSizeLineInterval; //расстояние от размерной линии до элемента

        /// <summary>
        /// Anchor colours for the temperature scale: hot for the first entry of the temperature
        /// array, cold for the last, intermediate for the midpoint.
        /// </summary>
        protected Color _hot_color;
        protected Color _cold_color;
        protected Color _intermediate_color;

        /// <summary>
        /// Hidden from a PropertyGrid; setting it does not repaint, so the caller must redraw.
        /// </summary>
        [Browsable(false)]
        public Wall CurrentWall
        {
            get { return _wall; }
            set { _wall = value; }
        }

        /// <summary>
        /// Compared only in DrawLayer against each layer index; it is not range-checked, so -1 (as
        /// returned by LayerFromPoint on a miss) highlights nothing, and DrawTemperatures never
        /// shows a highlight.
        /// </summary>
        [Browsable(false)]
        public int SelectedLayer
        {
            get { return _selected_layer; }
            set { _selected_layer = value; }
        }

        /// <summary>
        /// When true, Draw and DrawTemperatures paint a white background and use thick black
        /// outlines instead of fills, labels and fire, and DrawDimension starts drawing. When
        /// false, DrawDimension returns at once.
        /// </summary>
        [
            Category("Внешний вид"),
            DisplayName("Режим чертежа включен"),
            Description("Определяет отображение элемента в виде чертежа")
        ]
        public bool DrawingMode
        {
            get { return _fDrawingMode; }
            set { _fDrawingMode = value; }
        }

        //Конструктор
        public WallGUIControl(Wall w)
        {
            // The wall is stored as given, without a null check; all layout constants below are
            // fixed here and are reachable afterwards only through the protected fields.
            _wall = w;

            _left_interval = 30;
            _right_interval = 50;
            _upper_interval = 20;
            _lower_interval = 50;
            _min_text_width = 40;
            _fDrawingMode = false;
            _d_arrow = 8.0f;
            // 30 degrees converted to radians, about 0.5236.
            _delta = (float)(30 * Math.PI / 180);
            _iSizeLineInterval = 40;

            _hot_color = Color.Red;
            _intermediate_color = Color.Yellow;
            _cold_color = Color.Blue;
        }

        //Рисует линию со стрелкой
        protected void DrawArrow(Graphics g, float x0, float y0, //координаты начала
                                    float x, float y, //координаты конца
                                    Pen pen)//карандаш
        {
            //Первый этап - вычислим угол линии относительно Х
            if ((x - x0 == 0) && (y - y0 == 0))
                return;
            // Zero-length lines have already returned above, since they have no direction for a
            // head; a becomes the shaft direction in screen coordinates, where y grows downward.
            float a = 0;
            if (y - y0 > 0)
            {
                if (x - x0 == 0)
                    a = (float)(Math.PI / 2);
                else
                    a = (float)Math.Atan2(y - y0, x - x0);
            }
            else if (y - y0 < 0)
            {
                if (x - x0 == 0)
                    a = (float)(-Math.PI / 2);
                else
                    a = (float)Math.Atan2(y - y0, x - x0);

            }
            else
            {
                if (x - x0 < 0)
                    a = (float)Math.PI;
                else
                    a = 0;
            }
            // Adding pi turns the direction back from the tip toward the start, so barbs at plus
            // and minus _delta land behind the tip. For (0,0) to (100,0): a is pi, dx is
            // 8·cos(pi+0.524) ≈ -6.93 and dy ≈ -4, giving barbs (93.07,-4) and (93.07,4).
            a += (float)Math.PI;
            //Вычислили угол 
            float b = a + _delta;
            //рассчитать линию стрелки 1
            float dx = _d_arrow * (float)Math.Cos(b);
            float dy = _d_arrow * (float)Math.Sin(b);
            float xArr1 = x + dx;
            float yArr1 = y + dy;
            //линия один просчитана

            g.DrawLine(pen, x0, y0, x, y);


            b = a - _delta;
            dx = _d_arrow * (float)Math.Cos(b);
            dy = _d_arrow * (float)Math.Sin(b);
            float xArr2 = x + dx;
            float yArr2 = y + dy;

            // The head is filled with the pen's colour so it matches the shaft; the brush is
            // created and disposed per call.
            Brush b1 = new SolidBrush(pen.Color);

            PointF[] p = new PointF[3];
            p[0] = new PointF(x, y);
            p[1] = new PointF(xArr1, yArr1);
            p[2] = new PointF(xArr2, yArr2);

            // Triangle of tip plus two barb ends, filled after the shaft so it covers the line's
            // end.
            g.FillPolygon(b1, p);
            b1.Dispose();
        }
        //Рисует линию с размерами
        protected void DrawDimension(Graphics g,
                                    PointF p1, PointF p2,
                                    double size, //размер
                                    bool fVert, //если true - вертикальный размер
                                    Pen pen, //ручка
                                    Font f//шрифт
                                   )
        {
            // Callers invoke this for every layer regardless of mode; the early return is what
            // keeps dimensions out of the normal view.
            if (!_fDrawingMode)
                return;

            Brush br = new SolidBrush(pen.Color);
            StringFormat sf = new StringFormat(StringFormat.GenericDefault);

            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // Scaled by 1000 before formatting, so a size of 0.25 prints as 250. ToString uses the
            // current culture, so fractional results show that culture's decimal separator.
            size *= 1000;

            if (fVert)
            {
                // The vertical dimension line runs parallel to the measured edge, 40 px to its
                // right; two arrows drawn in opposite directions make it double-headed.
                PointF p1_dim = new PointF(p1.X + _iSizeLineInterval, p1.Y);
                PointF p2_dim = new PointF(p2.X + _iSizeLineInterval, p2.Y);
                DrawArrow(g, p1_dim.X, p1_dim.Y, p2_dim.X, p2_dim.Y, pen);
                DrawArrow(g, p2_dim.X, p2_dim.Y, p1_dim.X, p1_dim.Y, pen);

                SizeF str_size = g.MeasureString(size.ToString(), f);
                //Вычислим точку для рисования текста - размер.
                float y = Math.Min(p1.Y, p2.Y);//верхняя координата строки for MeasureStr

                // The text box ends at the dimension line, is as wide as the text and spans the
                // full measured height, so the number sits in the gap beside the line, centred
                // between the arrows.
                RectangleF r = new RectangleF(p2_dim.X - str_size.Width,
                            y, str_size.Width, Math.Abs(p1.Y - p2.Y));

                g.DrawString(size.ToString(), f, br, r, sf);

                //Рисуем линии размерных цифр
                g.DrawLine(pen, p1.X, p1.Y, p1_dim.X + 10, p1.Y);
                // With the line above, extension lines run from each measured point horizontally
                // to 10 px past the dimension line.
                g.DrawLine(pen, p2.X, p2.Y, p2_dim.X + 10, p2.Y);
            }
            else
            {
                // The horizontal dimension is placed 40 px below the measured edge.
                PointF p1_dim = new PointF(p1.X, p1.Y + _iSizeLineInterval);
                PointF p2_dim = new PointF(p2.X, p2.Y + _iSizeLineInterval);
                DrawArrow(g, p1_dim.X, p1_dim.Y, p2_dim.X, p2_dim.Y, pen);
                DrawArrow(g, p2_dim.X, p2_dim.Y, p1_dim.X, p1_dim.Y, pen);
                SizeF str_size = g.MeasureString(size.ToString(), f);
                //Вычислим точку для рисования текста - размер.
                float x = Math.Min(p1.X, p2.X);//левая координата строки for MeasureStr

                // The text box spans the measured width with its bottom on the dimension line, so
                // the number is centred just above the line.
                RectangleF r = new RectangleF(x,
                            p1_dim.Y - str_size.Height, Math.Abs(p1.X - p2.X), str_size.Height);

                g.DrawString(size.ToString(), f, br, r, sf);

                //Рисуем линии размерных цифр
                g.DrawLine(pen, p1.X, p1.Y, p1.X, p1_dim.Y + 10);
                // Vertical extension lines reach 10 px below the dimension line.
                g.DrawLine(pen, p2.X, p2.Y, p2.X, p2_dim.Y + 10);

            }

            // Only the locally created brush and format are disposed; the pen and font belong to
            // the caller.
            br.Dispose();
            sf.Dispose();
        }
        //Рисует огонь
        protected void DrawFire(Rectangle rect, // Прямоугольник, где происходит рисование огня
                                Graphics g)
        {
            // Paints a red-to-yellow gradient one 1-px line at a time, using a per-line colour
            // step computed once from the strip size. The direction depends on the wall: upward
            // from the bottom for Lower, downward from the top for Upper, and left to right
            // otherwise.
            int i;
            int step = 1; // Шаг рисования
            Color color, color1 = Color.Red, color2 = Color.Yellow;
            int d_r, d_g, d_b, R, G, B;
            Pen p = new Pen(color1);
            p.Width = step;

            color = color1;


            switch (CurrentWall.ElementType)
            {
                case FurnaceElementType.Lower:
                    // Each step is truncated to an int. For a 50 px high strip, red and blue steps
                    // are 0 and green is (int)(255/50) = 5, so green rises 5 per line to about
                    // 250. The clamps keep Color.FromArgb inside 0..255, where it would otherwise
                    // throw.
                    d_r = (int)((color2.R - color1.R) / ((float)rect.Height) * step);
                    d_b = (int)((color2.B - color1.B) / ((float)rect.Height) * step);
                    d_g = (int)((color2.G - color1.G) / ((float)rect.Height) * step);
                    // Runs from Bottom up to Top inclusive, so red is at the bottom edge of the
                    // control.
                    i = rect.Bottom;
                    while (i >= rect.Top)
                    {
                        g.DrawLine(p, rect.Left, i, rect.Right, i);

                        R = color.R + d_r;
                        if (R < 0) R = 0;
                        if (R > 255) R = 255;
                        G = color.G + d_g;
                        if (G < 0) G = 0;
                        if (G > 255) G = 255;
                        B = color.B + d_b;
                        if (B < 0) B = 0;
                        if (B > 255) B = 255;


                        color = Color.FromArgb(R, G, B);
                        p.Color = color;

                        i -= step;
                    }
                    break;
                case FurnaceElementType.Upper:
                    d_r = (int)((color2.R - color1.R) / ((float)rect.Height) * step);
                    d_b = (int)((color2.B - color1.B) / ((float)rect.Height) * step);
                    d_g = (int)((color2.G - color1.G) / ((float)rect.Height) * step);
                    // Runs from Top to Bottom exclusive, starting red at the top edge of the
                    // control.
                    i = rect.Top;
                    while (i < rect.Bottom)
                    {
                        g.DrawLine(p, rect.Left, i, rect.Right, i);

                        R = color.R + d_r;
                        if (R < 0) R = 0;
                        if (R > 255) R = 255;
                        G = color.G + d_g;
                        if (G < 0) G = 0;
                        if (G > 255) G = 255;
                        B = color.B + d_b;
                        if (B < 0) B = 0;
                        if (B > 255) B = 255;


                        color = Color.FromArgb(R, G, B);
                        p.Color = color;

                        i += step;
                    }

                    break;

                default:
                    // Side walls get vertical lines across the strip's width, red at the left
                    // edge.
                    d_r = (int)((color2.R - color1.R) / ((float)rect.Width) * step);
                    d_b = (int)((color2.B - color1.B) / ((float)rect.Width) * step);
                    d_g = (int)((color2.G - color1.G) / ((float)rect.Width) * step);
                    i = rect.Left;
                    while (i < rect.Right)
                    {
                        g.DrawLine(p, i, rect.Top, i, rect.Bottom);

                        R = color.R + d_r;
                        if (R < 0) R = 0;
                        if (R > 255) R = 255;
                        G = color.G + d_g;
                        if (G < 0) G = 0;
                        if (G > 255) G = 255;
                        B = color.B + d_b;
                        if (B < 0) B = 0;
                        if (B > 255) B = 255;


                        color = Color.FromArgb(R, G, B);
                        p.Color = color;

                        i += step;
                    }

                    break;
            }

            // Only the pen is owned here; the Graphics stays with the caller.
            p.Dispose();

        }
        //Рисует слой
        protected void DrawLayer(Rectangle rect, // Прямоугольник, где происходит рисование слоя
                        String str, //строка-надпись
                        int i, //номер слоя в стене
                        Brush br, //кисть для закраски прямоугольника
                        Font f, //шрифт для рисования
                        Graphics g)//рисовалка
        {
            //Сначала закрасим прямоугольник
            StringFormat sf = new StringFormat(StringFormat.GenericDefault);

            // Centring on both axes puts the label in the middle of the layer; drawing into a
            // rectangle wraps and clips the text to it.
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // In normal mode the layer is filled, outlined, and labelled only when it is at least
            // _min_text_width (40 px) wide, so narrow layers show no text.
            if (!_fDrawingMode)
            {
                g.FillRectangle(br, rect);
                //нарисуем границы
                g.DrawRectangle(Pens.Black, rect);

                //и теперь  - строку  - но только если ширина больше минимальной
                if (rect.Width >= _min_text_width)
                    g.DrawString(str, f, Brushes.Black, rect, sf);
            }
            else//рисуем чертеж
            {
                // Drawing mode ignores the brush and label and draws a 3 px black outline only.
                Pen p = new Pen(Color.Black);
                p.Width = 3;
                g.DrawRectangle(p, rect);
                p.Dispose();

            }

            //если элемент с индексом i - выделенный, то отрисуем цветом
            if (i == _selected_layer)
            {
                // Insets the highlight: the top moves down 2 px, while the bottom and right move
                // in 1 px, so the selection frame stays inside the thick border.
                rect.Width -= 1;
                rect.Y += 2;
                rect.Height -= 3;


                // A solid white 2 px frame is drawn first, then a blue dashed one on the same
                // path, so the blue/white dashes show over any fill.
                Pen p = new Pen(Color.White);
                p.Width = 2;

                g.DrawRectangle(p, rect);

                p.Color = Color.Blue;
                p.DashStyle = DashStyle.Dash;
                g.DrawRectangle(p, rect);

                p.Dispose();
            }

            // The pen above and this format are the only objects this method disposes.
            sf.Dispose();
        }

        /// <summary>
        /// Maps temp onto the first (hot) to last (cold) entries of t_array, blending
        /// hot/intermediate above the midpoint and intermediate/cold below. The array must be
        /// non-empty, and the clamps cover temperatures outside its range. With endpoints 1000 and
        /// 0, 750 gives (255,127,0) and 250 gives (127,127,127).
        /// </summary>
        public Color GetTempertureColor(double temp, double[] t_array)
        {
            // Normalised position: 1 at t_array[0], 0 at the last entry, so the array's order
            // decides which end is hot.
            double val = (temp - t_array[t_array.Length - 1]) / (t_array[0] - t_array[t_array.Length - 1]);

            double dR;
            Color from;
            Color to;
            // Exactly 0.5 takes the else branch with dR = 1, which yields the intermediate colour
            // itself.
            if (val > 0.5)
            {
                dR = (val - 0.5) * 2;
                from = _hot_color;
                to = _intermediate_color;
            }
            else
            {
                dR = val * 2;
                from = _intermediate_color;
                to = _cold_color;
            }

            // Linear blend from 'to' toward 'from' by dR. For 750 of 0..1000, dR is 0.5 between
            // red and yellow, so G = 255 + 0.5·(0−255) = 127.5, truncated to 127.
            int R = (int)(to.R + dR * (from.R - to.R));
            if (R < 0)
                R = 0;
            if (R > 255)
                R = 255;

            int g = (int)(to.G + dR * (from.G - to.G));
            if (g < 0)
                g = 0;
            if (g > 255)
                g = 255;

            int b = (int)(to.B + dR * (from.B - to.B));
            if (b < 0)
                b = 0;
            if (b > 255)
                b = 255;

            return Color.FromArgb(R, g, b);
        }


        //Рисует слой
        protected void DrawLayerWithTemperatures(Rectangle rect, // Прямоугольник, где происходит рисование слоя
                        String str, //строка-надпись
                        int i, //номер слоя в стене
                        Font f, //шрифт для рисования
                        Graphics g,//рисовалка
                        double[] t)
        {
            // Layer i spans the boundary temperatures t[i] to t[i+1], so t needs at least
            // CountOfLayers+1 entries. Every strip is coloured against the whole array, so colours
            // compare across layers.
            StringFormat sf = new StringFormat(StringFormat.GenericDefault);

            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            //Нарисуем прямоугольник цвета , соответствующего температуре

            int a;
            // Lines are 2 px wide and drawn centred on a half-step offset, so consecutive strips
            // meet without gaps.
            int step = 2; // Шаг рисования
            double t_begin = t[i];
            double t_end = t[i + 1];
            double temp;
            // Kept as doubles so the position ratios below divide in floating point rather than
            // integer arithmetic.
            double dL = rect.Width;
            double dU = rect.Height;
            Pen p = new Pen(Color.Wheat);
            p.Width = step;
            switch (CurrentWall.ElementType)
            {
                case FurnaceElementType.Lower:
                    a = rect.Bottom;
                    while (a >= rect.Top)
                    {
                        // At the bottom edge the ratio is 1, giving t_begin; at the top it is 0,
                        // giving t_end. With t_begin 800, t_end 600 and a line halfway up, the
                        // temperature is 800 − 0.5·200 = 700.
                        temp = t_begin - (1.0 - (a - rect.Top) / dU) * (t_begin - t_end);
                        p.Color = GetTempertureColor(temp, t);
                        g.DrawLine(p, rect.Left, (int)(a - step / 2.0), rect.Right, (int)(a - step / 2.0));

                        a -= step;
                    }
                    break;
                case FurnaceElementType.Upper:
                    a = rect.Top;
                    while (a < rect.Bottom)
                    {
                        // Upper walls run the other way: t_begin at the top edge, falling to t_end
                        // at the bottom.
                        temp = t_begin - ((a - rect.Top) / dU) *
                            (t_begin - t_end);
                        p.Color = GetTempertureColor(temp, t);
                        g.DrawLine(p, rect.Left, (int)(a + step / 2.0), rect.Right, (int)(a + step / 2.0));

                        a += step;
                    }

                    break;
                default: // боковые стены
                    a = rect.Left;
                    while (a < rect.Right)
                    {
                        // Side walls go from t_begin at the left edge to t_end at the right.
                        temp = t_begin - ((a - rect.Left) / dL) *
                   (t_begin - t_end);
                        p.Color = GetTempertureColor(temp, t);
                        g.DrawLine(p, (int)(a + step / 2.0), rect.Top, (int)(a + step / 2.0), rect.Bottom);

                        a += step;
                    }

                    break;
            }

            p.Dispose();
            //Теперь - напишем температурку

            string str_temp = "";
            // Chosen so the label is always the boundary temperature at the rectangle's
            // bottom-left corner: t[i+1] at the bottom of an Upper layer, and t[i] at the bottom
            // of a Lower layer or the left of a side layer.
            if (_wall.ElementType == FurnaceElementType.Upper)
                str_temp = t[i + 1].ToString("F1");
            else
                str_temp = t[i].ToString("F1");

            // Placed inside the layer, raised by the measured text height so it sits on the bottom
            // edge.
            g.DrawString(str_temp, f, Brushes.Black, new PointF(rect.Left, rect.Bottom - g.MeasureString(str_temp, f).Height));


            // The outline and label are drawn over the gradient; no selection highlight is drawn
            // in this method.
            if (!_fDrawingMode)
            {
                g.DrawRectangle(Pens.Black, rect);
                if (rect.Width >= _min_text_width)
                    g.DrawString(str, f, Brushes.Black, rect, sf);
            }
            else
            {
                Pen p1 = new Pen(Color.Black);
                p1.Width = 3;
                g.DrawRectangle(p1, rect);
                p1.Dispose();

            }
            sf.Dispose();
        }

        //Рисует всё
        public void Draw(Graphics g, Rectangle rc)
        {
            // Layer area after margins. For a 480×300 control this is 400×230; a layer with 40% of
            // the wall width then gets (int)(0.4·400) = 160 px on a side wall.
            int total_width = rc.Width - _left_interval - _right_interval;
            int total_height = rc.Height - _upper_interval - _lower_interval;
            int cur_width, cur_height, i;
            int cur_left_top = 0;

            Rectangle rect = new Rectangle();

            Brush br;

            // The font is created per call and disposed at the end, or before the early return
            // when _wall is null.
            Font f = new Font(new FontFamily("Arial"), 10);


            //Если не задана стена - нечего рисовать

            if (_wall == null)
            {
                f.Dispose();
                return;
            }

            // Only drawing mode clears to white; otherwise whatever the caller painted stays under
            // the fire and layers.
            if (_fDrawingMode)
                g.FillRectangle(Brushes.White, rc);


            //Если задан элемент огнем - то рисуем огонь!! :-/
            string st;
            // The fire strip fills the margin next to the first layer: the top margin for Upper,
            // the bottom margin for Lower, and the left margin for side walls, each matching the
            // layer area's extent.
            if (!_fDrawingMode)
                switch (_wall.ElementType)
                {
                    case FurnaceElementType.Upper:
                        rect.X = _left_interval;
                        rect.Y = 0;
                        rect.Width = rc.Width - _right_interval - _left_interval;
                        rect.Height = _upper_interval;

                        DrawFire(rect, g);
                        break;
                    case FurnaceElementType.Lower:
                        rect.X = _left_interval;
                        rect.Y = rc.Height - _lower_interval;
                        rect.Width = rc.Width - _right_interval - _left_interval;
                        rect.Height = _lower_interval;

                        DrawFire(rect, g);
                        break;
                    default:
                        rect.X = 0;
                        rect.Y = _upper_interval;
                        rect.Width = _left_interval;
                        rect.Height = rc.Height - _lower_interval - _upper_interval;

                        DrawFire(rect, g);
                        break;
                }
            //Пошли рисовать слои - начиная с левого
            for (i = 0; i < _wall.CountOfLayers; i++)
            {
                // Alternating shades tell adjacent layers apart.
                if (i % 2 == 0)
                    br = Brushes.DarkGray;
                else
                    br = Brushes.LightGray;
                // Label such as "#1 - " followed by the layer's own ToString text.
                st = "#" + (i + 1).ToString() + " - " + _wall.GetLayer(i).ToString();

                switch (_wall.ElementType)
                {
                    case FurnaceElementType.Upper:
                        cur_width = total_width;
                        // Truncation means layer thicknesses may add up to a few pixels less than
                        // total_height, leaving a gap at the far end.
                        cur_height = (int)(_wall.GetLayerWidth(i) / _wall.Width * total_height);
                        rect.X = _left_interval;//X
                        // Upper layers stack downward from the top margin, first layer nearest the
                        // fire.
                        rect.Y = cur_left_top + _upper_interval;//Y
                        rect.Width = cur_width;//Width
                        rect.Height = cur_height;//Height
                        //Что отрисовать? Прямоугольник с заливкой + надпись
                        DrawLayer(rect, st, i, br, f, g);


                        // Vertical dimension along the right edge, showing this layer's own width
                        // value.
                        DrawDimension(g, new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom), _wall.GetLayerWidth(i), true, Pens.Black, f);

                        cur_left_top += cur_height;
                        break;
                    case FurnaceElementType.Lower:
                        cur_width = total_width;

                        cur_height = (int)(_wall.GetLayerWidth(i) / _wall.Width * total_height);

                        rect.X = _left_interval;//X
                        // Lower layers stack upward: the first layer's bottom sits on the lower
                        // margin, next to the fire.
                        rect.Y = rc.Height - (cur_left_top + _lower_interval + cur_height);//Y
                        rect.Width = cur_width;//Width
                        rect.Height = cur_height;//Height

                        //Что отрисовать? Прямоугольник с заливкой + надпись
                        DrawLayer(rect, st, i, br, f, g);
                        DrawDimension(g, new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom), _wall.GetLayerWidth(i), true, Pens.Black, f);


                        cur_left_top += cur_height;
                        break;
                    default:
                        // Side walls use the same proportion across the width, placed left to
                        // right after the left margin.
                        cur_width = (int)(_wall.GetLayerWidth(i) / _wall.Width * total_width);
                        cur_height = total_height;
                        rect.X = cur_left_top + _left_interval;
                        rect.Y = _upper_interval;
                        rect.Width = cur_width;
                        rect.Height = cur_height;

                        //Что отрисовать? Прямоугольник с заливкой + надпись
                        DrawLayer(rect, st, i, br, f, g);
                        // Horizontal dimension under the layer's bottom edge.
                        DrawDimension(g, new PointF(rect.Left, rect.Bottom), new PointF(rect.Right, rect.Bottom), _wall.GetLayerWidth(i), false, Pens.Black, f);
                        cur_left_top += cur_width;
                        break;
                }
            }

            f.Dispose();
        }
        /// <summary>
        /// Same layout as Draw, but each layer shows a temperature gradient instead of a grey fill,
        /// with no fire strip and no selection frame. t_array holds boundary temperatures and needs
        /// CountOfLayers+1 entries.
        /// </summary>
        public void DrawTemperatures(Graphics g, Rectangle rc, double[] t_array)
        {
            int total_width = rc.Width - _left_interval - _right_interval;
            int total_height = rc.Height - _upper_interval - _lower_interval;
            int cur_width, cur_height, i;
            int cur_left_top = 0;

            Rectangle rect = new Rectangle();

            Font f = new Font(new FontFamily("Arial"), 10);


            //Если не задана стена - нечего рисовать

            if (_wall == null)
            {
                f.Dispose();
                return;
            }

            if (_fDrawingMode)
                g.FillRectangle(Brushes.White, rc);
            //Пошли рисовать слои - начиная с левого
            for (i = 0; i < _wall.CountOfLayers; i++)
            {
                String st = "#" + (i + 1).ToString() + " - " + _wall.GetLayer(i).ToString();
                switch (_wall.ElementType)
                {
                    case FurnaceElementType.Upper:
                        cur_width = total_width;
                        cur_height = (int)(_wall.GetLayerWidth(i) / _wall.Width * total_height);
                        rect.X = _left_interval;//X
                        rect.Y = cur_left_top + _upper_interval;//Y
                        rect.Width = cur_width;//Width
                        rect.Height = cur_height;//Height
                        //Что отрисовать? Прямоугольник с заливкой + надпись
                        DrawLayerWithTemperatures(rect, st, i, f, g, t_array);
                        DrawDimension(g, new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom), _wall.GetLayerWidth(i), true, Pens.Black, f);



                        cur_left_top += cur_height;
                        break;
                    case FurnaceElementType.Lower:
                        cur_width = total_width;
                        cur_height = (int)(_wall.GetLayerWidth(i) / _wall.Width * total_height);

                        rect.X = _left_interval;//X
                        rect.Y = rc.Height - (cur_left_top + _lower_interval + cur_height);//Y
                        rect.Width = cur_width;//Width
                        rect.Height = cur_height;//Height

                        //Что отрисовать? Прямоугольник с заливкой + надпись
                        DrawLayerWithTemperatures(rect, st, i, f, g, t_array);
                        DrawDimension(g, new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom), _wall.GetLayerWidth(i), true, Pens.Black, f);


                        cur_left_top += cur_height;
                        break;
                    default:
                        cur_width = (int)(_wall.GetLayerWidth(i) / _wall.Width * total_width);
                        cur_height = total_height;
                        rect.X = cur_left_top + _left_interval;
                        rect.Y = _upper_interval;
                        rect.Width = cur_width;
                        rect.Height = cur_height;

                        //Что отрисовать? Прямоугольник с заливкой + надпись
                        DrawLayerWithTemperatures(rect, st, i, f, g, t_array);
                        DrawDimension(g, new PointF(rect.Left, rect.Bottom), new PointF(rect.Right, rect.Bottom), _wall.GetLayerWidth(i), false, Pens.Black, f);

                        cur_left_top += cur_width;
                        break;
                }
            }

            f.Dispose();

        }
        /// <summary>
        /// Rebuilds exactly the layer rectangles that Draw and DrawTemperatures use, so any change
        /// to their layout must be repeated here, or clicks will select the wrong layer.
        /// </summary>
        public int LayerFromPoint(Point p, Rectangle rc)
        {
            int total_width = rc.Width - _left_interval - _right_interval;
            int total_height = rc.Height - _upper_interval - _lower_interval;
            int cur_width, cur_height, i;
            int cur_left_top = 0;

            Rectangle rect = new Rectangle();

            if (_wall == null)
                return -1;

            // With no layers there is nothing to hit, so -1 is returned the same way as for a
            // missed point.
            if (_wall.CountOfLayers == 0)
                return -1;


            //Пошли искать слои - начиная с левого
            for (i = 0; i < _wall.CountOfLayers; i++)
            {
                switch (_wall.ElementType)
                {
                    case FurnaceElementType.Upper:
                        cur_width = total_width;
                        cur_height = (int)(_wall.GetLayerWidth(i) / _wall.Width * total_height);
                        rect.X = _left_interval;//X
                        rect.Y = cur_left_top + _upper_interval;//Y
                        rect.Width = cur_width;//Width
                        rect.Height = cur_height;//Height

                        // Advancing the offset before the hit test is harmless because rect is
                        // already set. Rectangle.Contains includes the left and top edges but not
                        // the right and bottom, so a shared boundary belongs to the next layer;
                        // margins, fire and truncation gaps return -1.
                        cur_left_top += cur_height;

                        //Нашли!!?
                        if (rect.Contains(p))
                            return i;
                        break;
                    case FurnaceElementType.Lower:
                        cur_width = total_width;
                        cur_height = (int)(_wall.GetLayerWidth(i) / _wall.Width * total_height);

                        rect.X = _left_interval;//X
                        rect.Y = rc.Height - (cur_left_top + _lower_interval + cur_height);//Y
                        rect.Width = cur_width;//Width
                        rect.Height = cur_height;//Height


                        cur_left_top += cur_height;

                        //Нашли!!?
                        if (rect.Contains(p))
                            return i;
                        break;
                    default:
                        cur_width = (int)(_wall.GetLayerWidth(i) / _wall.Width * total_width);
                        cur_height = total_height;
                        rect.X = cur_left_top + _left_interval;
                        rect.Y = _upper_interval;
                        rect.Width = cur_width;
                        rect.Height = cur_height;

                        cur_left_top += cur_width;

                        //Нашли !!?
                        if (rect.Contains(p))
                            return i;
                        break;

                }
            }
            return -1;
        }

        //Рисует легенду - где показаны основные температуры
        public void DrawTemperatureLegenda(Graphics g, Rectangle rc, double[] t_array)
        {
            //Возьмем максимальное и минимальное значения
            double max_t = t_array[0];
            // Takes the first and last entries as the scale ends, matching GetTempertureColor's
            // normalisation, so the array must be non-empty.
            double min_t = t_array[t_array.Length - 1];

            //Нарисуем крвасивой картинкой!!!???
            int width = 30;
            // Each swatch is 30×10 px, and rows are 30 px apart below the caption.
            int height = 10;
            int dHeight = 30;

            // Gap in pixels between a swatch and its number.
            int _interval = 10;
            Font f = new Font(new FontFamily("Arial"), 10);

            Brush br;

            Rectangle r = new Rectangle();
            r.Width = width;
            r.Height = height;

            //Комментарий
            g.DrawString("Опорные точки, °С",
                        f,
                        Brushes.Black, new Point(10, 5));
            //Горячая точка
            r.Location = new Point(10, 10 + dHeight);
            // The first swatch sits at (10,40) and uses the hot colour.
            br = new SolidBrush(GetTempertureColor(max_t, t_array));
            g.FillRectangle(br, r);
            br.Dispose();

            // Math.Round defaults to rounding halves to even, so 2.5 shows as 2.
            g.DrawString(Math.Round(max_t).ToString(),
                    f,
                    Brushes.Black, new PointF(r.Right + _interval, r.Top));


            //+    
            r.Location = new Point(r.Location.X, r.Location.Y + dHeight);
            // The midpoint normalises to exactly 0.5 and therefore shows the pure intermediate
            // colour.
            br = new SolidBrush(GetTempertureColor(0.5 * (max_t + min_t), t_array));
            g.FillRectangle(br, r);
            br.Dispose();


            g.DrawString(Math.Round(0.5 * (max_t + min_t)).ToString(),
                    f,
                    Brushes.Black, new PointF(r.Right + _interval, r.Top));

            //+    
            r.Location = new Point(r.Location.X, r.Location.Y + dHeight);
            // The bottom swatch at y = 100 uses the cold end; its brush is disposed only after the
            // text below.
            br = new SolidBrush(GetTempertureColor(min_t, t_array));
            g.FillRectangle(br, r);

            g.DrawString(Math.Round(min_t).ToString(),
                f,
                Brushes.Black, new PointF(r.Right + _interval, r.Top));

            //шрифт
            f.Dispose();
            // Disposes the third brush; the first two were released right after their fills.
            br.Dispose();
        }
    }
}
