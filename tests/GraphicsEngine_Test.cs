/*
 * Renders diagrams and wall pictures into in-memory bitmaps, then reads single pixels back, so
 * each assertion checks where colour did or did not land. Diagram tests draw a two-point diagram
 * on a 10 x 10 field. They check its line, its point markers, non-positive grid steps and that it
 * keeps its hands off a font it was given. WallGUIControl tests use a three-layer wall of each
 * element type to map screen points to layers and to check that drawn temperatures run from hot to
 * cold.
 */
using System;
using System.Drawing;
using System.Threading;
using HeatTransmissionCore;
using NUnit.Framework;

namespace GraphicsEngine
{
    [TestFixture]
    public class GraphicsEngine_Test
    {
        /// <summary>
        /// Grid and text are off, so only the blue points and line reach the white bitmap. In the
        /// 100 x 100 square, y = 5 falls on pixel row 50, and x = 2 and 8 fall on columns 20 and
        /// 80.
        /// </summary>
        private static Bitmap Drawn(DiagramStyle style)
        {
            // Точки (2, 5) и (8, 5) на поле 10 x 10, нарисованном в квадрате 100 x 100 точек
            Diagram d = new Diagram(10, 10, style);
            d.LineColor = Color.Blue;
            d.DrawGrid = false;
            d.DrawText = false;
            d.AddPoint(2, 5);
            d.AddPoint(8, 5);
            Bitmap bmp = new Bitmap(100, 100);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                d.Draw(g, new Rectangle(0, 0, 100, 100));
            }
            return bmp;
        }

        [Test]
        public void DiagramDrawsItsPoints()
        {
            using (Bitmap line = Drawn(DiagramStyle.POLYGON))
            {
                // Column 50 is halfway between the two points, so blue there shows that the
                // polygon joins them.
                Assert.AreEqual(Color.Blue.ToArgb(), line.GetPixel(20, 50).ToArgb());
                Assert.AreEqual(Color.Blue.ToArgb(), line.GetPixel(50, 50).ToArgb());
            }
            // Точки рисуются без линии между ними
            using (Bitmap points = Drawn(DiagramStyle.POINTS))
            {
                // (81, 48) sits next to the point drawn at (80, 50), so the point's marker covers
                // it, while column 50 between the points stays white.
                Assert.AreEqual(Color.Blue.ToArgb(), points.GetPixel(81, 48).ToArgb());
                Assert.AreEqual(Color.White.ToArgb(), points.GetPixel(50, 48).ToArgb());
            }
        }

        /// <summary>
        /// The timeout turns a grid loop that never advances with a zero or negative step into a
        /// failure instead of a hung run.
        /// </summary>
        [Test, Timeout(10000)]
        public void DiagramWithoutPositiveIntervalDrawsNoGrid()
        {
            Diagram d = new Diagram(10, 10, DiagramStyle.POLYGON);
            d.X_Interval = 0;
            d.Y_Interval = -50;
            d.AddPoint(2, 5);
            d.AddPoint(8, 5);
            using (Bitmap bmp = new Bitmap(100, 100))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                d.Draw(g, new Rectangle(0, 0, 100, 100));
                // LineColor is left unset here, so red is the colour the diagram draws with by
                // default. Red at (50, 50) shows that the points were still drawn.
                Assert.AreEqual(Color.Red.ToArgb(), bmp.GetPixel(50, 50).ToArgb());
            }
        }

        [Test]
        public void DiagramLeavesHandedInFontToItsOwner()
        {
            using (Font f = new Font(FontFamily.GenericSansSerif, 10))
            {
                // Диаграмма с чужим шрифтом собирается сборщиком мусора
                Thread t = new Thread(() => { new Diagram().TextFont = f; });
                t.Start();
                t.Join();
                // The diagram was made and dropped on another thread, so nothing in this method
                // keeps it reachable. Collecting and waiting runs any finalizer it has before the
                // font is used again.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // GetHeight fails on a disposed Font, so a positive height shows that the font
                // outlived the diagram.
                Assert.Greater(f.GetHeight(), 0);
            }
        }

        /// <summary>
        /// The fire side is at 1395 °C and the surroundings at 30 °C. The layers are 0.6, 0.4 and
        /// 0.4 m, 1.4 m in all.
        /// </summary>
        private static Wall ThreeLayers(FurnaceElementType type)
        {
            Wall t = new Wall();
            t.ElementType = type;
            t.InnerTemperature = 1395;
            t.EnvTemperature = 30;
            t.InnerAlpha = 20;
            t.E = 0.8;
            t.AddLayer(new Layer(0.6));
            t.AddLayer(new Layer(0.4));
            t.AddLayer(new Layer(0.4));
            return t;
        }

        // Поле 400 x 300 без полей под огонь и размеры - 320 x 230; слои 0.6, 0.4 и 0.4 м
        // занимают 137, 91 и 91 точку по ширине или 98, 65 и 65 по высоте
        [TestCase(FurnaceElementType.Wall, 31, 100, 200, 100, 300, 100, 10, 100)]
        [TestCase(FurnaceElementType.Upper, 100, 21, 100, 150, 100, 200, 100, 10)]
        [TestCase(FurnaceElementType.Lower, 100, 200, 100, 100, 100, 50, 100, 280)]
        public void LayerUnderPoint(FurnaceElementType type, int x0, int y0, int x1, int y1, int x2, int y2, int fireX, int fireY)
        {
            WallGUIControl control = new WallGUIControl(ThreeLayers(type));
            Rectangle rc = new Rectangle(0, 0, 400, 300);
            // The chosen points put layer 0 next to the fire: on the left for Wall, at the top for
            // Upper and at the bottom for Lower. The fire point itself gives -1.
            Assert.AreEqual(0, control.LayerFromPoint(new Point(x0, y0), rc));
            Assert.AreEqual(1, control.LayerFromPoint(new Point(x1, y1), rc));
            Assert.AreEqual(2, control.LayerFromPoint(new Point(x2, y2), rc));
            Assert.AreEqual(-1, control.LayerFromPoint(new Point(fireX, fireY), rc));
        }

        // Горячая сторона - у огня, холодная - снаружи
        [TestCase(FurnaceElementType.Wall, 32, 30, 346, 30)]
        [TestCase(FurnaceElementType.Upper, 300, 22, 300, 245)]
        [TestCase(FurnaceElementType.Lower, 300, 247, 300, 24)]
        public void TemperaturesRunFromHotToCold(FurnaceElementType type, int hotX, int hotY, int coldX, int coldY)
        {
            Wall t = ThreeLayers(type);
            // GetQ runs before t.Temperatures is read, so DrawTemperatures receives the computed
            // profile.
            t.GetQ();
            WallGUIControl control = new WallGUIControl(t);
            using (Bitmap bmp = new Bitmap(400, 300))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    control.DrawTemperatures(g, new Rectangle(0, 0, 400, 300), t.Temperatures);
                // The Graphics was disposed when the using statement above ended, so drawing is
                // finished before any pixel is read.
                Color hot = bmp.GetPixel(hotX, hotY);
                Color cold = bmp.GetPixel(coldX, coldY);
                // Hot means strong red with little blue, and cold means the reverse.
                Assert.Greater(hot.R, 200);
                Assert.Less(hot.B, 50);
                Assert.Greater(cold.B, 200);
                Assert.Less(cold.R, 50);
            }
        }
    }
}
