/*
 * NUnit tests for Wall and Layer. They cover width bookkeeping when layers are added and removed,
 * and the direction in which the conduction flux and the outer heat-transfer coefficient change.
 * One fixed configuration has its computed flux and outer-surface temperature checked against
 * expected values. Several tests draw random layer widths, so they assert only relations, such as
 * greater-than, that hold for any width drawn.
 */
using System;
using NUnit.Framework;


namespace HeatTransmissionCore
{
    [TestFixture]
    public class Wall_Test
    {
        [Test]
        public void AddingLayer()
        {
            Wall t = new Wall();
            Layer l = new Layer(2.0);
            l.A = 1;l.B = 0;l.C = 0;

            t.AddLayer(l);
            // With A = 1 and B = C = 0 the conductivity is 1, so the resistance equals the width
            // of 2.0 at any temperature.
            Assert.AreEqual(2.0, l.GetHeatResistance(300), 0.001);
            Assert.AreEqual(l.Width, t.Width, 0.001);

            double tmp = t.Width;

            l = new Layer(0.5);
            l.A = 3.4;l.B = 0;l.C=0;
            // 0.5 / 3.4 written as a scaled fraction and compared without a tolerance.
            Assert.AreEqual((2*0.5)/(2*3.4),l.GetHeatResistance(650));
            t.AddLayer(l);
            Assert.AreEqual(tmp + l.Width, t.Width, 0.001);
        }

        [Test]
        public void DeletingLayer()
        {
            Wall t = new Wall();
            Random r = new Random();

            // Widths are random and rounded to three decimals; the test checks only that deleting
            // the middle layer removes exactly its width.
            Layer l = new Layer(0.3+Math.Round(r.NextDouble(), 3));
            t.AddLayer(l);

            l = new Layer(0.7 + Math.Round(r.NextDouble(), 3));
            t.AddLayer(l);

            l = new Layer(0.1+Math.Round(r.NextDouble(), 3));
            t.AddLayer(l);

            double tmp = t.Width;
            double tmp2 = t.GetLayer(1).Width;
            t.DeleteLayer(1);
            Assert.AreEqual(tmp - tmp2, t.Width, 0.001);
            t.Clear();
            Assert.AreEqual(0, t.CountOfLayers,0.001);
        }

        [Test]
        public void TestingHeatFlow()
        {
            Wall t = new Wall();
            t.EnvTemperature = 30;
            t.InnerTemperature = 1400;

            Random r = new Random();

            Layer l = new Layer(0.6 + Math.Round(r.NextDouble(), 3));
            l.A = 1;
            t.AddLayer(l);

            l = new Layer(0.2 + Math.Round(r.NextDouble(), 3));
            l.A = 0.4;
            t.AddLayer(l);

            l = new Layer(0.2 + Math.Round(r.NextDouble(), 3));
            l.A = 0.05;
            t.AddLayer(l);

            double[] tt = new double[t.CountOfLayers+1];
            for(int i=0;i<tt.Length;i++)
            {
                // Boundary temperatures fall linearly from 10 degrees below the inner temperature.
                // With four points, an inner temperature of 1400 and an environment of 30, they
                // are 1390, 1047.5, 705 and 362.5.
                tt[i] = t.InnerTemperature - 10-(t.InnerTemperature-t.EnvTemperature)*((double)i/tt.Length);
            }

            double q = t.GetTransmittionFlow(tt);
            l = t.GetLayer(0);
            // GetLayer returned the stored layer, so the width change already applies to the wall.
            // Tripling the width raises the resistance and must lower the conduction flux for the
            // same temperatures.
            l.Width *= 3; t.SetLayer(0,l);
            double q2 = t.GetTransmittionFlow(tt);

            Assert.Greater(q, q2);
        }

       [Test]
       public void TestingOuterAlpha()
        {
            Wall t = new Wall();
            Random r = new Random();

            Layer l = new Layer(0.4 + Math.Round(r.NextDouble(), 3));
            t.AddLayer(l);

            l = new Layer(0.15 + Math.Round(r.NextDouble(), 3));
            t.AddLayer(l);

            l = new Layer(0.12 + Math.Round(r.NextDouble(), 3));
            t.AddLayer(l);

            // Environment temperature and emissivity are left at 0, so only the convective part
            // counts and a hotter surface must give a larger coefficient.
            double a1 = t.GetOuterAlpha(28);
            double a2 = t.GetOuterAlpha(700);
            Assert.Greater(a2,a1);

            // At the same surface temperature, a higher emissivity enlarges the radiative part.
            t.E = 0.3;
            a1 = t.GetOuterAlpha(50);
            t.E = 0.9;
            a2 = t.GetOuterAlpha(50);
            Assert.Greater(a2, a1);
        }
        

       [Test]
       public void MainTest()
       {
           Wall t = new Wall();
           t.InnerAlpha = 20;
           t.InnerTemperature = 1395;
           t.EnvTemperature = 30;
           t.E = 0.8;
           t.S = 12;
           t.ElementType = FurnaceElementType.Wall;

           Layer l = new Layer(0.6);
           l.A = 0.84; l.B = 0.58; l.C = 0;
           t.AddLayer(l);

           l = new Layer(0.4);
           l.A = 0.16; l.B = 0.14; l.C = 0;
           t.AddLayer(l);

           l = new Layer(0.4);
           l.A = 0.04; l.B = 0.302; l.C = 0;
           t.AddLayer(l);

           // Fixed side-wall configuration with regression values: a total flow of about 3963.46,
           // an outer surface of about 59 degrees and a flux of about 330.29.
           double q = Math.Round(t.GetQ(),2);
           Assert.AreEqual(3963.46, q, 0.01);
           Assert.AreEqual(Math.Round(t.Temperatures[t.Temperatures.Length - 1]), 59, 1);
           Assert.AreEqual(Math.Round(t.results.q, 2), 330.29, 0.01);
       }

       //Тест на неправильность распределения температур.
       [Test]
       public void TestTemperature()
       {
           Wall t = new Wall();
           t.EnvTemperature = 30;
           t.InnerTemperature = 1400;
           t.E = 0.6;
           t.S = 10;
           t.InnerAlpha = 585;
           t.ElementType = FurnaceElementType.Upper;

           Random r = new Random();

           Layer l = new Layer(0.8 + Math.Round(r.NextDouble(), 3));
           l.A = 1;
           t.AddLayer(l);

           l = new Layer(0.1 + Math.Round(r.NextDouble(), 3));
           l.A = 0.4;
           t.AddLayer(l);

           l = new Layer(0.1 + Math.Round(r.NextDouble(), 3));
           l.A = 0.05;
           t.AddLayer(l);

           t.GetQ();

           double t1 = t.Temperatures[t.Temperatures.Length - 1];
           l = t.GetLayer(1);
           // Tripling the less conductive middle layer adds resistance, so the converged
           // outer-surface temperature has to drop.
           l.Width *= 3; t.SetLayer(1, l);
           t.GetQ();
           double t2 = t.Temperatures[t.Temperatures.Length - 1];
           Assert.Greater(t1, t2);
       }
    }
}
