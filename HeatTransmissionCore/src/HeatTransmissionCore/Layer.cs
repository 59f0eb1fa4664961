/*
 * Describes one lining layer: its thickness and a conductivity that varies with temperature, from
 * which GetHeatResistance derives the layer's thermal resistance. ToXML writes a layer as a
 * root-less fragment of sibling elements, and FromXML rebuilds it; Wall nests these fragments in
 * its own document. Copy produces an independent layer with the same values, which Wall uses when
 * it reorders or clones layers.
 */
using System;
using System.Xml;

namespace HeatTransmissionCore
{
    public class Layer
    {
        /// <summary>
        /// Conductivity coefficients. GetHeatResistance applies B to 0.001·t and C to 0.000001·t²,
        /// so they are not the plain polynomial coefficients of t.
        /// </summary>
        protected double _A;
        protected double _B;
        protected double _C;
        protected double _width;
        protected string _name;
        protected string _comment;

        public double Width
        {
            get { return _width; }
            set
            {
               _width = value;
            }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }


        //Для случая, когда А является функцией температуры, записывается
        //уравнение вида A = A+Bt+Ct^2

        public double A
        {
            get { return this._A; }
            set { this._A = value; }
        }

        public double B
        {
            get { return this._B; }
            set { this._B = value; }
        }

        public double C
        {
            get { return this._C; }
            set { this._C = value; }
        }

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        //Значения A, B, C описывают кривую по уравнению A + Bt + Ct^2, где t - температура.

        //Конструктор, работающий по умолчанию. Если значения констант - 1 0 0.
        public Layer()
        {
            // These defaults give a constant conductivity of 1, so the resistance equals the
            // width.
            _A = 1; _B = 0; _C = 0; _width = 1;
            _name = "(без имени)";
            _comment = "";
        }

        //Вторая версия конструктора - задает еще и толщину слоя.
        public Layer(double w)
        {
            _A = 1; _B = 0; _C = 0; _width = w;
            _name = "(без имени)";
            _comment = "";
        }

        public Layer Copy()
        {
            Layer l = new Layer(this.Width);
            l.Name = this.Name;
            l.A = this.A;
            l.B = this.B;
            l.C = this.C;
            l.Comment = this.Comment;
            return l;
        }

        public override String ToString()
        {
            return _name + " (" + _width.ToString("F2") + " м)";
        }

        //Запись объекта в формате xml в строковую переменную
        public String ToXML()
        {
            // The temporary root only holds the child elements. Returning InnerXml drops it, so
            // the result has no single root and must be wrapped before parsing, as FromXML does.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<xml></xml>");

            XmlNode el = doc.CreateElement("Name");
            el.InnerText = this._name;
            doc.DocumentElement.AppendChild(el);

            el = doc.CreateElement("A");
            // Numbers are written in the current culture's format, and FromXML's Double.Parse
            // reads them back in the current culture.
            el.InnerText = this._A.ToString();
            doc.DocumentElement.AppendChild(el);

            el = doc.CreateElement("B");
            el.InnerText = this._B.ToString();
            doc.DocumentElement.AppendChild(el);

            el = doc.CreateElement("C");
            el.InnerText = this._C.ToString();
            doc.DocumentElement.AppendChild(el);

            el = doc.CreateElement("Width");
            el.InnerText = this._width.ToString();
            doc.DocumentElement.AppendChild(el);
            
            el = doc.CreateElement("Comment");
            el.InnerText = this._comment;
            doc.DocumentElement.AppendChild(el);

            
            return doc.DocumentElement.InnerXml;
        }

        //Создание объекта из xml-строки, которая была получена при 
        //записи аналогичного объекта
        public static Layer FromXML(String str)
        {
            // Starts from the default layer, then gives each field missing from the fragment a
            // fixed fallback. A missing Name becomes an empty string rather than the constructor's
            // default name.
            Layer l = new Layer();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Layer>" + str + "</Layer>");
            XmlNodeList cn = doc.DocumentElement.GetElementsByTagName("Name");
            if (cn.Count == 0) l.Name = "";
            else l.Name = cn.Item(0).InnerText;

            // Double.Parse throws on a number that is present but malformed, so one bad value
            // stops the whole layer from loading.
            cn = doc.DocumentElement.GetElementsByTagName("Width");
            if (cn.Count == 0) l.Width = 1;
            else l.Width = Double.Parse(cn.Item(0).InnerText);

            cn = doc.DocumentElement.GetElementsByTagName("A");
            if (cn.Count == 0) l.A = 1;
            else l.A = Double.Parse(cn.Item(0).InnerText);

            cn = doc.DocumentElement.GetElementsByTagName("B");
            // Missing B and C default to 0, as in the constructor: a constant conductivity A.
            if (cn.Count == 0) l.B = 0;
            else l.B = Double.Parse(cn.Item(0).InnerText);

            cn = doc.DocumentElement.GetElementsByTagName("C");
            if (cn.Count == 0) l.C = 0;
            else l.C = Double.Parse(cn.Item(0).InnerText);

            cn = doc.DocumentElement.GetElementsByTagName("Comment");
            if (cn.Count == 0) l.Comment = "";
            else l.Comment = cn.Item(0).InnerText;

            return l;
        }

        //Получить тепловое сопротивление слоя для заданной температуры
        //по формуле x/(A + B*0.001*t + C*0.000001*t*t)
        public double GetHeatResistance(double t)
        {
            // Resistance is width divided by the conductivity at temperature t. With width 0.6,
            // A=0.84, B=0.58, C=0 and t=1000, the conductivity is 0.84+0.58 = 1.42 and the
            // resistance is about 0.423. Wall passes the mean of the layer's two boundary
            // temperatures as t.
            return this.Width/(A+B*0.001*t+C*0.000001*t*t);
        }
    }
}
