namespace HeatTransmissionApp
{
    /// <summary>
    /// Строка отчета: наименование параметра и его значение
    /// </summary>
    public class PARAMETER
    {
        public PARAMETER(string caption, string value)
        {
            Caption = caption;
            Value = value;
        }

        // Имена свойств совпадают с полями наборов данных в Report1.rdlc
        public string Caption { get; set; }
        public string Value { get; set; }
    }
}
