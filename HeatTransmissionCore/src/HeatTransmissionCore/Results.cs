namespace HeatTransmissionCore
{
    //Результаты расчета теплопередачи
    public class Results
    {
        /// <summary>
        /// Q = q * S, in W when q is per square metre.
        /// </summary>
        public double Q;//Общий поток тепла через поверхность
        public double q;//Удельный поток тепла
        public double outer_alpha;//Наружный коэффициент теплоотдачи

        public Results()
        {
        }
    }
}
