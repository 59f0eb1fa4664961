/*
 * Solves an n×n linear system a·x = b by Gaussian elimination with row pivoting, then measures how
 * well the solution satisfies the original equations. Callers fill a and b after construction and
 * then call Gauss. Gauss overwrites a and b with the reduced triangular form, so it first saves
 * the originals in a0 and b0, and CountErrors reads only those. Sort chooses the pivot row for
 * each column.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalculatorCoreModule
{
    public class LinearSystem
    {
        public double[] x; //Корни уравнения
        public double[] dx; //Ошибка
        public double[,] a; //Матрица коэффициентов
        public double[,] a0; //Вспомогательная матрица коэффициентов
        public double[] b; //Столбец свободных членов
        public double[] b0; //Вспомогательный столбец свободных членов
        public int n; //Раземр системы

        //Инициализация заданного числа полей
        public LinearSystem(int n)
        {
            this.n = n;
            x = new double[n];
            a = new double[n, n];
            a0 = new double[n, n];
            b = new double[n];
            b0 = new double[n];
            dx = new double[n];
        }

        public void CopyArray(double[,] from, double[,] to, int n)
        {
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++) to[i, j] = from[i, j];
        }

        //Подсчет ошибки
        public void CountErrors()
        {
            int i;
            int j;
            double t;
            for (i = 0; i < n; i++)
            {
                t = 0;
                for (j = 0; j < n; j++)
                {
                    t += a0[i, j] * x[j];
                }
                // Absolute residual of equation i, computed from the saved original coefficients.
                dx[i] = Math.Abs(b0[i] - t);
            }
        }

        //Перестановка строк матрицы
        public void Sort(int k)
        {
            double t;
            int y = k;
            // Picks the row at or below k with the largest |a[j,k]|, which keeps the divisor as
            // large as possible.
            for (int j = k + 1; j < n; j++)
                if (Math.Abs(a[j, k]) > Math.Abs(a[y, k])) y = j;
            if (y == k) return;
            // Swapping can start at column k because the columns to its left are already zero in
            // every row from k down.
            for (int j = k; j < n; j++)
            {
                t = a[k, j];
                a[k, j] = a[y, j];
                a[y, j] = t;
            }
            t = b[k]; b[k] = b[y]; b[y] = t;
        }

        //Решение системы методом Гаусса, возвращает истину, если решение найдено,
        //в противном случае - ложь.
        public bool Gauss()
        {
            // The originals are saved before elimination rewrites a and b in place. A second Gauss
            // call on the same object would start from the reduced system.
            b.CopyTo(b0, 0); CopyArray(a, a0, n);
            int i;
            int j;
            int k;
            double t;

            for (k = 0; k < n; k++)
            {
                Sort(k);
                t = a[k, k];
                // A pivot that is exactly zero, even after choosing the largest candidate, means
                // the column has no usable entry. The system is then singular and no x is
                // produced.
                if (t == 0) return false;
                // Row k is scaled so its pivot becomes 1, then t times that row is subtracted from
                // each lower row to zero its column k.
                for (i = k; i < n; i++) a[k, i] = a[k, i] / t;
                b[k] /= t;
                for (j = k + 1; j < n; j++)
                {
                    t = a[j, k];
                    for (i = k; i < n; i++)
                        a[j, i] = a[j, i] - a[k, i] * t;
                    b[j] = b[j] - b[k] * t;
                }
            }
                  
            // Back substitution runs from the last row up; the diagonal entries are 1 after
            // scaling.
            x[n - 1] = b[n - 1] / a[n - 1, n - 1];
            for (i = n - 2; i >= 0; i--)
            {
                t = 0;
                for (j = i + 1; j < n; j++)
                    t += a[i, j] * x[j];
                x[i] = (b[i] - t) / a[i, i];
            }
            CountErrors();

            return true;
        }
    }
}
