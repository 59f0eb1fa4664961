/*
 * Models a furnace lining element made of ordered layers and finds the steady heat flux through it
 * by iteration. GetQ calls GetHeatFlow, which keeps the boundary temperatures in _t_array, inner
 * surface first, and repeatedly compares three fluxes. GetGenericFlow covers the whole path from
 * the inner medium to the environment, GetTransmittionFlow covers conduction through the layers
 * alone, and GetOuterFlow covers the outer surface to the environment through GetOuterAlpha. Each
 * pass refines the temperatures until the conduction and outer fluxes agree; GetQ then stores the
 * flux, the total flow and the outer coefficient in results. ToXML and LoadFromXML save and
 * restore the settings and layers, handing each layer to Layer.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace HeatTransmissionCore
{
    /// <summary>
    /// The type selects the fixed position coefficient used in outer convection; Custom and Unknown
    /// fall back to the stored value.
    /// </summary>
    public enum FurnaceElementType //Типы элементов печи
    {
        Upper, //Свод
        Lower, //Под
        Wall,  //Стена
        Custom,//Пользовательский элемент
        Unknown//Неизвестно. Этот параметр устанавливается при загрузке файлов для того, чтобы отличить элементы,
               //Для которых в файле не был указан тип.
    }
    public class Wall
    {
        protected string _name;
        protected string _comment;
        protected string _author;
        protected string _ent;
        protected string _agregat;
        protected FurnaceElementType _type;

        /// <summary>
        /// PositionKoeff reads this only for the Custom and Unknown types. It defaults to 2.4, the
        /// same value as a side wall.
        /// </summary>
        protected double _k;//Положение поверхности. Параметр нужен только при расчете наружной теплоотдачи.
        protected double _s;//Площадь поверхности элемента
        protected List<Layer> _layers;//Список слоев, из которых составлен элемент
        protected double _alpha_inner;//Внутренний коэффициент теплоотдачи
        /// <summary>
        /// Starts at 0 after construction, so the radiative part of the outer coefficient is zero
        /// until E is set.
        /// </summary>
        protected double _e;//Степень черноты поверхности

        protected double _t_inner;//Температура среды с внутренней стороны
        protected double _t_env;//температура среды с наружной стороны


        //Массив с температурами.
        //Массив будет заполнен в процессе выполнения вычислений
        protected double[] _t_array;

        //Результаты расчета
        public Results results;


        //Максимальная ошибка
        //Если разница между исчисленным потоком тепла и потоком тепла,
        //рассчитанным на основании этого потока, меньше указанной
        //ошибки, то алгоритм считает, что решение найдено.
        public static double _MaxError = 0.0001;

        public Wall()
        {
            _layers = new List<Layer>();
            _k = 2.4;
            _type = FurnaceElementType.Unknown;
            _s = 1;
            _name = "(без имени)";
            _comment = "";
            _ent = "";
            _author = "";
            _agregat = "";
            _t_array = null;
            results = null;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

	public string Comment
	{
		get {return _comment;}
		set {_comment = value;}
	}

        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        public string Enterprise
        {
            get { return _ent; }
            set { _ent = value; }
        }

        public string Agregat
        {
            get { return _agregat; }
            set { _agregat = value; }
        }

        //Тип элемента печи
        public FurnaceElementType ElementType
        {
            get { return _type; }
            set { _type = value; }
        }

        //Внутренний коэффициент теплоотдачи. 
        //Обычно принимается в диапазоне от 10 до 100.
        public double InnerAlpha
        {
            get { return this._alpha_inner; }
            set { this._alpha_inner = value; }
        }

        //Температура среды, примыкающей с внутренней стороны.
        public double InnerTemperature
        {
            get { return _t_inner; }
            set { _t_inner = value; }
        }

        //Температура среды, примыкающей с внешней стороны.
        public double EnvTemperature
        {
            get { return _t_env; }
            set { _t_env = value; }
        }

        //Площадь внешней поверхности футерованного элемента печи,
        //продуваемой атмосферой.
        public double S
        {
            get 
            { 
                return _s; 
            }
            set 
            {  _s = value;}
        }


        //Степень черноты внешней поверхности
        public double E
        {
            get { return _e; }
            set { _e = value; }
        }

        //Положение поверхности. Параметр нужен только при расчете наружной теплоотдачи.
        public double PositionKoeff
        {
            get
            {
                switch (_type)
                {
                    case FurnaceElementType.Upper:  return 3.3;
                    case FurnaceElementType.Lower:  return 1.6;
                    case FurnaceElementType.Wall:   return 2.4;
                    default: return _k;
                }
            }
            // The setter is ignored unless the type is Custom, so the type has to be set first;
            // Copy relies on this order.
            set
            {
                if (_type != FurnaceElementType.Custom) return;
                _k = value;
            }
        }

        public double[] Temperatures
        {
            get { return _t_array; }
        }

        //Количество слоев
        public int CountOfLayers
        {
            get { return _layers.Count; }
        }

        //Общая толщина элемента
        public double Width
        {
            get 
            { 
                int i;
                double w = 0;
                for (i = 0; i < this.CountOfLayers; i++)
                {
                    w += _layers[i].Width;
                }
                return w;
            }
        }

        //Получить n-ный слой
        //При считывании из файла слои нумеруются с 0
        public Layer GetLayer(int n)
        {
            // Returns the stored object itself, not a copy, so changing the returned layer changes
            // the wall.
            if (n < 0) return null;
            if (n >= this.CountOfLayers) return null;
            return _layers[n];
        }

        //Установить n-ный слой
        public void SetLayer(int n, Layer lay)
        {
            // Only replaces an existing entry; an index out of range is ignored rather than
            // appended.
            if(n<0) return;
            if(n>=this.CountOfLayers) return;
            _layers[n]=lay;
        }

        //Добавить слой
        public void AddLayer(Layer lay)
        {
            _layers.Add(lay);
        }

        //Удалить слой
        public void DeleteLayer(int n)
        {
            if (n < 0) return;
            if (n >= this.CountOfLayers) return;
            _layers.RemoveAt(n);
        }

        //Удалить все слои
        public void Clear()
        {
            _layers.Clear();
        }

        //Переместить вверх слой с индексом i
        //Если на входе индекс равен нулю или больше, чем общее количество
        //слоев, то метод завершается без выполнения действий
        public void LayerUp(int i)
        {
            if (i <= 0) return;
            if (i >= CountOfLayers) return;
            // The layer is reinserted as a copy, so any reference a caller held to the moved layer
            // no longer points into the wall.
            Layer t = _layers[i].Copy();
            _layers.RemoveAt(i);
            _layers.Insert(i - 1, t);
        }

        //Переместить вниз слой с индексом i
        //Если на входе индекс равен нулю или больше, чем общее количество
        //слоев, то метод завершается без выполнения действий
        public void LayerDown(int i)
        {
            if (i < 0) return;
            // The last layer cannot move down, hence the bound CountOfLayers − 1.
            if (i >= CountOfLayers-1) return;
            Layer t = _layers[i].Copy();
            _layers.RemoveAt(i);
            _layers.Insert(i + 1, t);
        }


        //Получить толщину n-того слоя
        public double GetLayerWidth(int n)
        {
            if (n < 0) return 0;
            if (n >= CountOfLayers) return 0;
            return _layers[n].Width;
        }

        //Запись объекта в формате xml в строковую переменную
        public String ToXML()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Wall></Wall>");

            XmlNode el = doc.CreateElement("Name");
            // InnerText escapes '<' and '&', so the text is written literally.
            el.InnerText = this._name;
            doc.DocumentElement.AppendChild(el);


            el = doc.CreateElement("Comment");
            el.InnerText = this._comment;
            doc.DocumentElement.AppendChild(el);


            el = doc.CreateElement("Author");
            el.InnerText = this._author;
            doc.DocumentElement.AppendChild(el);

            el = doc.CreateElement("Enterprise");
            el.InnerText = this._ent;
            doc.DocumentElement.AppendChild(el);

            el = doc.CreateElement("Agregat");
            el.InnerText = this._agregat;
            doc.DocumentElement.AppendChild(el);

            // Custom and Unknown are both written as other, and loading maps any unrecognised type
            // to Custom. An Unknown element therefore becomes Custom after a save and load.
            String b = "";
            switch (this._type)
            {
                case FurnaceElementType.Wall: b += "wall" ; break;
                case FurnaceElementType.Upper: b += "upper" ; break;
                case FurnaceElementType.Lower: b += "lower" ; break;
                default: b += "other" ; break;
            }
            
            el = doc.CreateElement("Type");
            el.InnerXml = b;
            doc.DocumentElement.AppendChild(el);

            el = doc.CreateElement("K");
            // Numbers are written in the current culture's format and read back with
            // Double.TryParse in the current culture.
            el.InnerXml = this._k.ToString();
            doc.DocumentElement.AppendChild(el);

            el = doc.CreateElement("S");
            el.InnerXml = this._s.ToString();
            doc.DocumentElement.AppendChild(el);

            el = doc.CreateElement("E");
            el.InnerXml = _e.ToString();
            doc.DocumentElement.AppendChild(el);

            el = doc.CreateElement("InnerAlpha");
            el.InnerXml = this._alpha_inner.ToString();
            doc.DocumentElement.AppendChild(el);

            el = doc.CreateElement("InnerTemp");
            el.InnerXml = this._t_inner.ToString();
            doc.DocumentElement.AppendChild(el);

            el = doc.CreateElement("EnvTemp");
            el.InnerXml = this._t_env.ToString();
            doc.DocumentElement.AppendChild(el);

            // Layers become the elements Layer0, Layer1 and so on, in list order. InnerXml parses
            // each layer's fragment into child elements.
            for (int i = 0; i < this.CountOfLayers; i++)
            {
                el = doc.CreateElement("Layer" + i.ToString());
                el.InnerXml = this.GetLayer(i).ToXML();
                doc.DocumentElement.AppendChild(el);
            }
            // OuterXml keeps the Wall root, which LoadFromXML requires.
            return doc.DocumentElement.OuterXml;
        }

        //Получить элемент дерева документа по заданному имени
        public String GetXMLElement(String name, XmlDocument doc)
        {
            int i;
            // Only the direct children of the root are searched.
            XmlNodeList elems = doc.DocumentElement.ChildNodes;
            for (i = 0; i < elems.Count; i++)
            {
                if (elems.Item(i).Name == name)
                {
                    // Only the first child with a matching name is used; an absent element yields
                    // "". Plain text comes back unescaped, nested elements (a layer) as markup.
                    return elems.Item(i).FirstChild is XmlElement ? elems.Item(i).InnerXml : elems.Item(i).InnerText;
                }
            }
            return "";
        }

        //Загрузка объекта из xml-файла
        public void LoadFromXML(String file)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the parser does not fetch external resources, such as DTDs, that
            // the file refers to.
            doc.XmlResolver = null;
            
            doc.Load(file);

            // Any other root element is rejected before any field is assigned, so the current
            // values stay unchanged.
            if (doc.DocumentElement.Name != "Wall")
            {
                throw new Exception("Файл " + file + " не содержит требуемых данных. Неоюходимо выбрать другой файл.");
            }


            String val = GetXMLElement("Name", doc);
            this._name = val;

            val = GetXMLElement("Comment", doc);
            this._comment = val;

            val = GetXMLElement("Author", doc);
            this._author = val;

            val = GetXMLElement("Enterprise", doc);
            this._ent = val;

            val = GetXMLElement("Agregat", doc);
            this._agregat = val;

            val = GetXMLElement("Type", doc);
            if (val == "wall") this._type = FurnaceElementType.Wall;
            else
                if (val == "upper") this._type = FurnaceElementType.Upper;
                else
                    if (val == "lower") this._type = FurnaceElementType.Lower;
                    else
                        this._type = FurnaceElementType.Custom;

            // Each numeric field falls back to a default when it is missing or cannot be parsed,
            // and is then range-checked. K and S must be positive (otherwise 2.4 and 1), E must
            // lie in [0, 1] (otherwise 1) and InnerAlpha must be positive (otherwise 20). A
            // temperature at or below −273 is replaced by 1000 on the inner side and by 20 on the
            // outer side.
            val = GetXMLElement("K", doc);
            double value;
            bool correct = Double.TryParse(val, out value);
            if (!correct) 
            { 
                value = 2.4; 
            }
            if (value <= 0) value = 2.4;
            this._k = value;

            val = GetXMLElement("S", doc);            
            correct = Double.TryParse(val, out value);
            if (!correct)
            {
                value = 1;
            }
            if (value <= 0) value = 1; 
            this._s = value;

            val = GetXMLElement("E", doc);
            correct = Double.TryParse(val, out value);
            if (!correct)
            {
                value = 0;
            }
            if ((value < 0) || (value > 1)) value = 1;
            this._e = value;

            val = GetXMLElement("InnerTemp", doc);
            correct = Double.TryParse(val, out value);
            if (!correct)
            {
                value = 0;
            }
            if (value <= -273) value = 1000;
            this._t_inner = value;

            val = GetXMLElement("InnerAlpha", doc);
            correct = Double.TryParse(val, out value);
            if (!correct)
            {
                value = 20;
            }
            if (value <= 0) value = 20;
            this._alpha_inner = value;

            val = GetXMLElement("EnvTemp", doc);
            correct = Double.TryParse(val, out value);
            if (!correct)
            {
                value = 0;
            }
            if (value <= -273) value = 20;
            this._t_env = value;


            // Layers are read from Layer0 upward, and reading stops at the first index that is
            // absent or empty. A gap in the numbering therefore drops every later layer.
            this._layers.Clear();
            int i = 0;
            while (true)
            {
                val = GetXMLElement("Layer"+i.ToString(), doc);
                if (val == "") break;
                this.AddLayer(Layer.FromXML(val));
                i++;
            }
        }

        public double GetOuterAlpha(double t_out)
        {
            // When the surface is not warmer than the environment, the formula would divide by a
            // zero or negative difference, so a fixed 20 is returned instead.
            if (t_out <= this.EnvTemperature) return 20;
            // Convective part: PositionKoeff·Δt^0.25. With the side-wall coefficient 2.4 and Δt =
            // 16, this is 2.4·2 = 4.8.
            double a1 = this.PositionKoeff*Math.Pow(t_out-this.EnvTemperature, 0.25);
            // Radiative part: the Stefan–Boltzmann constant times the emissivity times the
            // difference of the fourth powers of the absolute temperatures (Celsius + 273). It is
            // divided by Δt to express it per degree, like the convective part.
            double a2 = 5.668e-8*this.E*(Math.Pow(t_out + 273, 4) - Math.Pow(this.EnvTemperature + 273, 4)) / (t_out-this.EnvTemperature);
            double res = a1 +a2;
            return res;
        }

        public double GetGenericFlow(double[] t) //В данном алгоритме нумерация слоев - с нуля
        {
            double res = 0;
            // One temperature per layer boundary is required, so n layers need n + 1 values.
            if (t.Length != this.CountOfLayers+1) 
                throw new Exception("Internal error!");
            for (int i = 0; i < this.CountOfLayers; i++)
            {
                // Each layer's resistance is evaluated at the mean of its two boundary
                // temperatures.
                res += GetLayer(i).GetHeatResistance(0.5*(t[i]+t[i+1]));
            }
            // Adds the inner and outer surface resistances so the flux spans the whole path from
            // the inner medium to the environment. The outer coefficient is taken at the current
            // estimate of the outer-surface temperature.
            res = res + 1 / this.InnerAlpha;
            res = res + 1 / GetOuterAlpha(t[t.Length - 1]);
            return (this.InnerTemperature - this.EnvTemperature) / res;
        }

         public double GetTransmittionFlow(double[] t) //В данном алгоритме нумерация слоев - с нуля
        {
            double res = 0;
            if (t.Length != this.CountOfLayers + 1)
                throw new Exception("Internal error!");
            for (int i = 0; i < this.CountOfLayers; i++)
            {
                 res += GetLayer(i).GetHeatResistance(0.5 * (t[i] + t[i + 1]));
            }
            // Conduction only: the drop from the inner surface to the outer surface divided by the
            // summed layer resistances.
            return (t[0] - t[t.Length-1]) / res;
        }

        public double GetOuterFlow(double t_out)
        {
            double res = GetOuterAlpha(t_out)*(t_out - this.EnvTemperature);
            // When the surface is not warmer than the environment, the product is zero or negative
            // and is clamped to zero.
            if (res < 0) res = 0;
            return res;
        }

        public double GetHeatFlow()
        {
            if (this.CountOfLayers == 0)
            {
                throw new Exception("Не задано ни одного слоя");
            }

            // A fresh array is made on each call. Starting every boundary at the inner medium
            // temperature gives the first pass a uniform profile.
            this._t_array = new double[this.CountOfLayers + 1];

            int i;
            for (i = 0; i < this._t_array.Length; i++)
            {
                this._t_array[i] = this.InnerTemperature;
            }

            i = 0;
            double q;
            while (true)
            {
                // Guards against a profile that never settles; when this throws, _t_array keeps
                // the last estimate.
                if (i > 100000) 
                {
                    throw new Exception("Не удалось выполнить расчет. Слишком много итераций!");
                }
                
                q = GetGenericFlow(_t_array);
                double q1 = GetTransmittionFlow(_t_array);
                double q2 = this.GetOuterFlow(_t_array[_t_array.Length - 1]);
                // Convergence test: the mismatch between the conduction flux and the outer flux,
                // relative to the overall flux q.
                double dq = Math.Abs((q2 - q1) / q);
                if (dq < _MaxError) break;

                // Forward sweep from the inner side: the inner surface drops by q/InnerAlpha, then
                // each boundary drops by q times the layer's resistance. It writes into _t_array
                // as it goes, so each layer uses its freshly updated inner temperature and its
                // previous outer one.
                _t_array[0] = this.InnerTemperature - q * (1 / this.InnerAlpha);
                for (int k = 0; k < this.CountOfLayers; k++)
                {
                    // A boundary that has fallen below the environment temperature is raised to it
                    // before use.
                    if (_t_array[k] < this.EnvTemperature)
                        _t_array[k] = this.EnvTemperature;
                    _t_array[k + 1] = _t_array[k] - q * this.GetLayer(k).GetHeatResistance((_t_array[k] + _t_array[k + 1]) / 2);
                }

                // Backward sweep from the outer side, on a copy. The outer surface sits q/αout
                // above the environment, with αout taken at the forward sweep's outer temperature,
                // and each inner boundary adds q times the layer's resistance.
                double[] temp_array = new double[_t_array.Length];
                for (int k = 0; k < _t_array.Length; k++) temp_array[k] = _t_array[k];

                temp_array[temp_array.Length - 1] = EnvTemperature + q * (1 / GetOuterAlpha(_t_array[_t_array.Length - 1]));

                for (int k = temp_array.Length - 2; k >= 0; k--)
                {
                    temp_array[k] = temp_array[k + 1] + q * this.GetLayer(k).GetHeatResistance((temp_array[k] + temp_array[k + 1]) / 2);
                }

                // Averaging the two sweeps damps the update; the next pass recomputes q from this
                // profile.
                for (int k = 0; k < _t_array.Length; k++) _t_array[k] = 0.5 * (_t_array[k] + temp_array[k]);
                i++;
            }

            // The returned q is the overall flux computed at the start of the converged pass.
            return q;
        }

        public double GetQ()
        {
            if (this.CountOfLayers == 0)
            {
                throw new Exception("Не задано ни одного слоя");
            }
            // results is replaced on each call. outer_alpha is taken at the converged
            // outer-surface temperature left in _t_array.
            this.results = new Results();
            this.results.q = this.GetHeatFlow();

           this.results.outer_alpha = GetOuterAlpha(_t_array[_t_array.Length - 1]);
            // Total flow is flux times area; in MainTest, q ≈ 330.29 with S = 12 gives about
            // 3963.5.
            this.results.Q = results.q * this.S;
            return this.results.Q;
        }

        //Возвращает номер слоя, которому принадлежит заданная координата. 
        //Координата равная нулю считается принадлежащей первому слою.
        public int LayerFromPoint(double x)
        {
            // Walks the cumulative widths, so a point on a boundary belongs to the layer that
            // starts there. With widths 0.6 and 0.4, x = 0.6 gives layer 1, x = 1.5 (past the end)
            // falls through to the last layer, and a negative x gives 0. With no layers and x ≥ 0,
            // the result is −1.
            double left = 0, right = 0;
            int i;
            int res = -1;
            if (x < 0) res = 0;
            for (i = 0; i < CountOfLayers; i++)
            {
                left = right;
                right += this.GetLayerWidth(i);
                if ((x >= left) && (x < right))
                {
                    res = i;
                    break;
                }
            }
            if (res == -1) res = CountOfLayers - 1;
            return res;
        }

        public Wall Copy()
        {
            Wall _new = new Wall();
            _new.Name = this.Name;
            _new.Author = this.Author;
            _new.Enterprise = this.Enterprise;
            _new.Agregat = this.Agregat;
            _new.Comment = this.Comment;
            _new.InnerAlpha = this.InnerAlpha;
            _new.InnerTemperature = this.InnerTemperature;
            // ElementType is set before PositionKoeff so that a Custom coefficient is accepted;
            // for other types the copy keeps the default _k. The temperature profile and results
            // are not copied.
            _new.ElementType = this.ElementType;
            _new.PositionKoeff = this.PositionKoeff;
            _new.S = this.S;
            _new.EnvTemperature = this.EnvTemperature;
            _new.E = this.E;

            // Layers are copied one by one, so the new wall shares no Layer objects with this one.
            for (int i = 0; i < this.CountOfLayers; i++)
            {
               _new.AddLayer(this._layers[i].Copy());
            }

            return _new;
        }
    }
}
