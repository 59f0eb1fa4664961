using System;
using NUnit.Framework;

namespace CalculatorCoreModule
{
    [TestFixture]
    public class CalculatorCoreModule_Test
    {
        // Среднеквадратичная ошибка считается по числу точек, а не по десяти
        [Test]
        public void ParabolaErrorIsRootMeanSquare()
        {
            Approx a = new Approx(5);
            double[] y = { 1.2, 1.9, 5.3, 9.8, 17.1 };
            for (int i = 0; i < 5; i++)
            {
                a.x[i] = i;
                a.y[i] = y[i];
            }
            a.GetParab();

            double squares = 0;
            for (int i = 0; i < 5; i++)
                squares += Math.Pow(a.Value(i) - y[i], 2);
            Assert.Greater(squares, 0.01);
            Assert.AreEqual(Math.Sqrt(squares / 5), a.er, 1e-9);
        }
    }
}
