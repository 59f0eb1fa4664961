/*
 * Fits a quadratic y = c + b·x + a·x² to the points in x and y by least squares, then reports the
 * root-mean-square error and a coefficient of determination. The caller sizes the arrays through
 * the constructor, fills x and y, and then calls GetParab. Only after that do a, b and c hold the
 * fit that Value, Deriv and Root evaluate. GetParab builds the 3×3 normal equations and has
 * LinearSystem.Gauss solve them.
 */
using System;
using System.Linq;

namespace CalculatorCoreModule
{
    public class Approx
    {
        /// <summary>
        /// Point coordinates; both arrays have CountPoints entries and must be filled before
        /// GetParab.
        /// </summary>
        public double[] x, y;
        public int CountPoints;
        /// <summary>
        /// Fitted coefficients: a multiplies t², b multiplies t and c is the constant term.
        /// </summary>
        public double a,b,c;
        public double er;
        public double k; //Коэффициент детерминации

        //Инициализация аппроксимации, задание количества точек
        public Approx(int c)
        {
            this.CountPoints = c;
            this.x = new double[c];
            this.y = new double[c];
        }

        //Аппроксимация квадратичной функцией
        public void GetParab()
        {
            double sx = 0;
            double sx2 = 0;
            double sx3 = 0;
            double sx4 = 0;
            double sy = 0;
            double syx = 0;
            double syx2 = 0;

            double y_av, sr, s1;

            LinearSystem l = new LinearSystem(3);

            for (int i = 0; i < this.CountPoints; i++)
            {
                sx += x[i];
                sx2 += Math.Pow(x[i], 2);
                sx3 += Math.Pow(x[i], 3);
                sx4 += Math.Pow(x[i], 4);

                sy += y[i];
                syx += y[i] * x[i];
                syx2 += y[i] * x[i] * x[i];
            }

            // Normal equations for the unknowns (c, b, a): row i is the sum over the points of
            // x^i·(c + b·x + a·x²) = sum of y·x^i. For points (0,1), (1,2), (2,5) this gives [3 3
            // 5; 3 5 9; 5 9 17]·(c,b,a) = (8,12,22), which solves to c=1, b=0, a=1.
            l.a[0, 0] = this.CountPoints;
            l.a[0, 1] = sx;
            l.a[0, 2] = sx2;

            l.a[1, 0] = sx;
            l.a[1, 1] = sx2;
            l.a[1, 2] = sx3;

            l.a[2, 0] = sx2;
            l.a[2, 1] = sx3;
            l.a[2, 2] = sx4;

            l.b[0] = sy;
            l.b[1] = syx;
            l.b[2] = syx2;

            // Менее трех различных значений x дают вырожденную систему - решения нет
            if (!l.Gauss())
                throw new Exception("Не удалось выполнить аппроксимацию: нужно не менее трех различных значений x");
            // The solution follows the column order of the matrix, so x[2] is the t² coefficient
            // and x[0] is the constant.
            this.a = l.x[2];
            this.b = l.x[1];
            this.c = l.x[0];

            sx = 0;
            for (int i = 0; i < this.CountPoints; i++)
            {
                sx += Math.Pow(Value(x[i]) - y[i], 2);
            }
            // Root-mean-square error: the sum of squares is divided by the number of points.
            sx /= CountPoints;

            er = Math.Sqrt(sx);

            //Подсчет коэффициента детерминации
            y_av = y.Average();
            sr = 0;
            s1 = 0;
            for (int i = 0; i < CountPoints; i++)
            {
                sr += Math.Pow((Value(x[i])) - y_av, 2);
                s1 += Math.Pow((y[i] - y_av), 2);
            }
            
            // Ratio of the spread of the fitted values to the spread of the data around the mean
            // y. An exact fit, such as the three-point example above, gives 1.
            k = sr / s1;
            
        }

        //Получение расчетного значения
        public double Value(double t)
        {
            return this.c + this.b * t + this.a * t * t;
        }

        //Получение расчетного значения производной
        public double Deriv(double t)
        {
            return 2 * this.a * t + this.b;
        }

        //Поиск корней уравнения, равного u
        public double Root(double u, ref double r2)
        {
            double d = 0;
            // Solves a·t² + b·t + c = u with the quadratic formula. It returns the root taken with
            // +√d and puts the root taken with −√d into r2. For a=1, b=0, c=1, u=5: d=16, the
            // result is 2 and r2 is −2.
            d = this.b * this.b - 4 * a * (c - u);
            r2 = (-1 *this.b - Math.Sqrt(d)) / (2* this.a);
            return (-1 * this.b + Math.Sqrt(d)) / (2 * this.a);
        }
    }
}
