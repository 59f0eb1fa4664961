using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace HeatTransmissionApp
{
    /// <summary>
    /// Картинка, которая показывается на время формирования отчета
    /// </summary>
    public class ImageDisplayer
    {
        private static readonly string[] extensions = { ".png", ".jpg", ".jpeg", ".gif", ".bmp" };
        // Номер следующей картинки общий для всех экземпляров, поэтому при каждом формировании отчета картинки сменяют друг друга
        private static int next = 0;
        private readonly string folder;

        // Показанная картинка; ее убирает окончание формирования отчета
        public PictureBox picture_box;

        public ImageDisplayer(string folder)
        {
            // Путь в стиле Windows приводится к разделителю текущей системы
            this.folder = folder.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Следующий файл картинки из папки или "", если папки нет или картинок в ней нет
        /// </summary>
        public string GetNextFile()
        {
            if (!Directory.Exists(folder)) return "";
            string[] files = Directory.GetFiles(folder)
                .Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f).ToArray();
            if (files.Length == 0) return "";
            return files[next++ % files.Length];
        }
    }
}
