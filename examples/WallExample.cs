/*
 * A command-line example that loads a wall from XML, calculates its heat loss and boundary
 * temperatures, and fits a parabola to the temperature profile. It then draws a 600×700 PNG and
 * writes the wall back out as XML. The arguments are read by position: the input wall file, the
 * picture path and the output XML path.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using CalculatorCoreModule;
using GraphicsEngine;
using HeatTransmissionCore;

namespace WallExample
{
    /// <summary>
    /// Пример работы с библиотеками: mono WallExample.exe стенка.xml рисунок.png копия_стенки.xml
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            // Расчет стенки
            Wall wall = new Wall();
            wall.LoadFromXML(args[0]);
            wall.GetQ();
            Console.WriteLine("Q = {0:F2} Вт, q = {1:F2} Вт/м2, наружный коэффициент теплоотдачи = {2:F2} Вт/(м2*К)",
                wall.results.Q, wall.results.q, wall.results.outer_alpha);
            // Each temperature is printed with one decimal and joined with "; ", for example
            // "400.0; 250.3; 48.7".
            Console.WriteLine("Температуры на границах слоев, °С: " + string.Join("; ", wall.Temperatures.Select(t => t.ToString("F1"))));

            // Аппроксимация профиля температур: положение границы по толщине стенки -> ее температура
            Approx approx = new Approx(wall.Temperatures.Length);
            // Each point's x is the sum of the widths of the layers before it. With widths 0.2 and
            // 0.1, the first three points are at x = 0, 0.2 and 0.3, each paired with the
            // temperature at that boundary.
            double x = 0;
            for (int i = 0; i < wall.Temperatures.Length; i++)
            {
                approx.x[i] = x;
                approx.y[i] = wall.Temperatures[i];
                x += wall.GetLayerWidth(i);
            }
            // The fit fills a, b, c and er. The tests show that er is the root mean square error
            // over the points.
            approx.GetParab();
            Console.WriteLine("t(x) = a*x^2 + b*x + c: a = {0:F2}, b = {1:F2}, c = {2:F2}, er = {3:F3}, k = {4:F4}",
                approx.a, approx.b, approx.c, approx.er, approx.k);

            // Рисунок: сверху стенка в цветах температур и легенда, снизу чертеж стенки с размерами
            WallGUIControl control = new WallGUIControl(wall);
            control.SelectedLayer = -1;
            using (Bitmap bmp = new Bitmap(600, 700))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                control.DrawTemperatures(g, new Rectangle(0, 0, 440, 350), wall.Temperatures);
                // The translation moves the origin to x = 440, so the legend's rectangle at (0,0)
                // lands to the right of the 440-wide temperature picture.
                g.TranslateTransform(440, 0);
                control.DrawTemperatureLegenda(g, new Rectangle(0, 0, 160, 350), wall.Temperatures);
                // Resetting before the next shift puts the drawing at (0,350), under both upper
                // parts, rather than at (440,350).
                g.ResetTransform();
                g.TranslateTransform(0, 350);
                control.DrawingMode = true;
                control.Draw(g, new Rectangle(0, 0, 600, 350));
                // The save is inside the using blocks, because the bitmap is disposed when they
                // end.
                bmp.Save(args[1], ImageFormat.Png);
            }

            // Запись стенки
            File.WriteAllText(args[2], wall.ToXML());
        }
    }
}
