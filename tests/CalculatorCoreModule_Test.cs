/*
 * NUnit tests for the least-squares parabola fit in Approx and the Gauss elimination in
 * LinearSystem. Each test fills the public input arrays, calls the solver, and checks its public
 * result fields against values worked out by hand.
 */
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
            // These values are close to a parabola but not on one, so the fit leaves a nonzero
            // error to check.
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
            // This guard keeps the check below from passing as a trivial 0 = 0.
            Assert.Greater(squares, 0.01);
            // The expected error divides by 5, the number of points, so a fit that divided by any
            // other count would fail here.
            Assert.AreEqual(Math.Sqrt(squares / 5), a.er, 1e-9);
        }
    
        [Test]
        public void ExactParabolaIsFittedBack()
        {
            // t(x) = 2x^2 - 3x + 1
            Approx a = new Approx(5);
            for (int i = 0; i < 5; i++)
            {
                a.x[i] = i;
                // For x = 0..4 this gives y = 1, 0, 3, 10, 21, which lie exactly on the parabola,
                // so the fit must recover it with zero error.
                a.y[i] = 2 * i * i - 3 * i + 1;
            }
            a.GetParab();
            Assert.AreEqual(2, a.a, 1e-9);
            Assert.AreEqual(-3, a.b, 1e-9);
            Assert.AreEqual(1, a.c, 1e-9);
            Assert.AreEqual(0, a.er, 1e-9);
            Assert.AreEqual(1, a.k, 1e-9);
            // Value(3) = 2·9 − 3·3 + 1 = 10 and Deriv(3) = 4·3 − 3 = 9.
            Assert.AreEqual(10, a.Value(3), 1e-9);
            Assert.AreEqual(9, a.Deriv(3), 1e-9);

            // 2x^2 - 3x + 1 = 1 при x = 1.5 и x = 0
            double r2 = 0;
            // Setting the parabola equal to 1 gives 2x² − 3x = 0. Root returns one solution, 1.5,
            // and passes the other, 0, through the ref argument.
            Assert.AreEqual(1.5, a.Root(1, ref r2), 1e-9);
            Assert.AreEqual(0, r2, 1e-9);
        }

        [Test]
        public void GaussSolvesWithRowSwapAndRefusesSingular()
        {
            // Первый ведущий элемент равен нулю - без перестановки строк система не решается
            LinearSystem l = new LinearSystem(3);
            double[,] a = { { 0, 2, 1 }, { 1, 1, 1 }, { 2, 1, 3 } };
            double[] x = { 1, -2, 3 };
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    l.a[i, j] = a[i, j];
                    // b is built as A·x, so b = (0·1 + 2·(−2) + 1·3, 1 − 2 + 3, 2 − 2 + 9) = (−1,
                    // 2, 9), and the known x is the exact solution.
                    l.b[i] += a[i, j] * x[j];
                }
            }
            Assert.IsTrue(l.Gauss());
            for (int i = 0; i < 3; i++)
            {
                Assert.AreEqual(x[i], l.x[i], 1e-9);
                // For this exact system dx is expected to be zero in every component.
                Assert.AreEqual(0, l.dx[i], 1e-9);
            }

            LinearSystem singular = new LinearSystem(2);
            singular.a[0, 0] = 1; singular.a[0, 1] = 2;
            // The second row is twice the first, so the determinant is 1·4 − 2·2 = 0 and Gauss
            // must report failure with false.
            singular.a[1, 0] = 2; singular.a[1, 1] = 4;
            singular.b[0] = 3; singular.b[1] = 6;
            Assert.IsFalse(singular.Gauss());
        }
    }
}
