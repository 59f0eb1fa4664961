/*
 * Holds the user's preferences: data source file, load and save behaviour, drawing mode, and which
 * items reports include. CurrentSettings is the shared instance, and it starts with the
 * constructor defaults. Save writes the whole object to a file as SOAP XML. LoadData reads a file
 * back through a binder that accepts only SETTINGS, primitive types and string.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;

namespace HeatTransmissionApp
{
    [Serializable]
    public class SETTINGS
    {
        public bool LoadDefault;
        public string DataSourceFile;
        public bool SaveOnClose;
        public bool ReportUseReportViewer;

        public bool ReportIncludeInnerTemp;
        public bool ReportIncludeEnvTemp;
        public bool ReportIncludeInnerAlpha;
        public bool ReportIncludeE;
        public bool ReportIncludeS;
        public bool ReportIncludePosition;
        public bool ReportIncludeLayers;
        public bool ReportIncludeQ;
        public bool ReportIncludeHeatFlow;
        public bool ReportIncludeOuterAlpha;
        public bool ReportIncludeOuterTemp;
        public bool ReportIncludeDiagram;

        public bool DrawingMode;

        /// <summary>
        /// Report items default to on except layers and outer alpha; save-on-close and drawing mode
        /// default to off.
        /// </summary>
        public SETTINGS()
        {
            ReportUseReportViewer = true;
            ReportIncludeInnerTemp = true;
            ReportIncludeEnvTemp = true;
            ReportIncludeInnerAlpha = true;
            ReportIncludeE = true;
            ReportIncludeS = true;
            ReportIncludePosition = true;
            ReportIncludeLayers = false;
            ReportIncludeQ = true;
            ReportIncludeHeatFlow = true;
            ReportIncludeOuterAlpha = false;
            ReportIncludeOuterTemp = true;
            ReportIncludeDiagram = true;

            LoadDefault = true;
            SaveOnClose = false;
            DrawingMode = false;
            DataSourceFile = "materials.mdb";
        }
        /// <summary>
        /// LoadData returns a new object and does not assign it here, so callers must store the
        /// result themselves.
        /// </summary>
        public static SETTINGS CurrentSettings = new SETTINGS();

        public void Save(string file)
        {
            // File.Create overwrites any existing file at this path.
            FileStream FS = File.Create(file);
            SoapFormatter SF = new SoapFormatter();
            SF.Serialize(FS, this);
            FS.Close();
        }
        public static SETTINGS LoadData(string file)
        {
            SoapFormatter SF = new SoapFormatter();
            // The binder is set before Deserialize so that it checks every type name read from the
            // stream.
            SF.Binder = new SettingsBinder();
            FileStream FS = File.OpenRead(file);

            SETTINGS Answer;
            try
            {
                Answer = (SETTINGS)SF.Deserialize(FS);
            }
            finally
            {
                // Файл закрывается и тогда, когда его не удалось прочитать
                FS.Close();
            }
            return Answer;
        }

        private sealed class SettingsBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the full type name is compared, and assemblyName is ignored, so a file
                // whose SETTINGS entry names another assembly still loads.
                if (typeName == typeof(SETTINGS).FullName)
                    return typeof(SETTINGS);
                // Passing false makes an unresolvable name return null, which then reaches the
                // exception below.
                Type T = Type.GetType(typeName + ", " + assemblyName, false);
                if (T != null && (T.IsPrimitive || T == typeof(string)))
                    return T;
                throw new SerializationException("Unexpected type in settings file: " + typeName);
            }
        }
    }
}
