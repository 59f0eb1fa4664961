/*
 * Checks the wall model without any drawing. It builds a layer from an XML fragment, writes a wall
 * with ToXML and reads it back with LoadFromXML. It also checks that a file holding no wall is
 * refused, that layers reorder correctly and that a distance through the wall maps to a layer
 * index. Most tests use three layers 0.6, 0.4 and 0.4 m wide, named by position, so their order
 * can be read from the names.
 */
using System;
using System.IO;
using NUnit.Framework;

namespace HeatTransmissionCore
{
    [TestFixture]
    public class WallLibrary_Test
    {
        // Слой без B и C - материал постоянной теплопроводности A
        [Test]
        public void LayerWithoutBAndCHasConstantConductivity()
        {
            Layer l = Layer.FromXML("<Name>Шамот</Name><Width>0.5</Width><A>2</A>");
            Assert.AreEqual(0, l.B);
            Assert.AreEqual(0, l.C);
            // With B and C at zero, the resistance is width over A, 0.5 / 2 = 0.25, at any
            // temperature passed in.
            Assert.AreEqual(0.5 / 2, l.GetHeatResistance(1000), 1e-12);
        }

        private static Wall ThreeLayers()
        {
            Wall t = new Wall();
            double[] widths = { 0.6, 0.4, 0.4 };
            for (int i = 0; i < widths.Length; i++)
            {
                Layer l = new Layer(widths[i]);
                l.Name = "Слой " + (i + 1);
                t.AddLayer(l);
            }
            return t;
        }

        /// <summary>
        /// The round trip goes through a real temporary file into a fresh Wall, so loading cannot
        /// lean on state left in the saved object.
        /// </summary>
        private static Wall SavedAndLoaded(Wall t)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, t.ToXML());
            Wall loaded = new Wall();
            loaded.LoadFromXML(file);
            File.Delete(file);
            return loaded;
        }

        [Test]
        public void WallKeepsEveryFieldThroughXml()
        {
            Wall t = ThreeLayers();
            t.Name = "Свод печи";
            t.Comment = "после ремонта";
            t.Author = "Иванов";
            t.Enterprise = "Завод";
            t.Agregat = "Печь 2";
            t.ElementType = FurnaceElementType.Custom;
            t.PositionKoeff = 2.9;
            t.S = 12.5;
            t.E = 0.75;
            t.InnerAlpha = 35;
            t.InnerTemperature = 1250;
            t.EnvTemperature = 25;
            // Only the middle layer gets non-default A, B, C and a comment, so a mix-up between
            // layers would show in the comparison loop.
            t.GetLayer(1).A = 0.16;
            t.GetLayer(1).B = 0.14;
            t.GetLayer(1).C = 0.02;
            t.GetLayer(1).Comment = "диатомит";

            Wall loaded = SavedAndLoaded(t);
            Assert.AreEqual(t.Name, loaded.Name);
            Assert.AreEqual(t.Comment, loaded.Comment);
            Assert.AreEqual(t.Author, loaded.Author);
            Assert.AreEqual(t.Enterprise, loaded.Enterprise);
            Assert.AreEqual(t.Agregat, loaded.Agregat);
            Assert.AreEqual(FurnaceElementType.Custom, loaded.ElementType);
            Assert.AreEqual(2.9, loaded.PositionKoeff);
            Assert.AreEqual(12.5, loaded.S);
            Assert.AreEqual(0.75, loaded.E);
            Assert.AreEqual(35, loaded.InnerAlpha);
            Assert.AreEqual(1250, loaded.InnerTemperature);
            Assert.AreEqual(25, loaded.EnvTemperature);
            Assert.AreEqual(3, loaded.CountOfLayers);
            for (int i = 0; i < 3; i++)
            {
                Layer l = t.GetLayer(i), r = loaded.GetLayer(i);
                Assert.AreEqual(l.Name, r.Name);
                Assert.AreEqual(l.Width, r.Width);
                Assert.AreEqual(l.A, r.A);
                Assert.AreEqual(l.B, r.B);
                Assert.AreEqual(l.C, r.C);
                Assert.AreEqual(l.Comment, r.Comment);
            }

            // Custom was checked above. This loop saves and loads each remaining element type in
            // turn.
            foreach (FurnaceElementType type in new[] { FurnaceElementType.Upper, FurnaceElementType.Lower, FurnaceElementType.Wall })
            {
                t.ElementType = type;
                Assert.AreEqual(type, SavedAndLoaded(t).ElementType);
            }

            // Знаки разметки в тексте сохраняются как есть
            t.Name = "Печь <№2> & свод";
            // The name holds <, > and &, which XML must escape when writing and restore when
            // loading.
            Assert.AreEqual(t.Name, SavedAndLoaded(t).Name);
        }

        [Test]
        public void FileWithoutWallIsRefused()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<Layer><Width>1</Width></Layer>");
            // Assert.Throws needs the exact type Exception, not a subclass, and the message text
            // is checked as well.
            Exception e = Assert.Throws<Exception>(() => new Wall().LoadFromXML(file));
            StringAssert.Contains("не содержит требуемых данных", e.Message);
            File.Delete(file);
        }

        [Test]
        public void LayersMoveUpAndDownButNotPastTheEnds()
        {
            Wall t = ThreeLayers();
            // Up moves a layer toward index 0: [1, 2, 3] becomes [1, 3, 2], and LayerDown(0) then
            // gives [3, 1, 2].
            t.LayerUp(2);
            Assert.AreEqual("Слой 3", t.GetLayer(1).Name);
            Assert.AreEqual("Слой 2", t.GetLayer(2).Name);
            t.LayerDown(0);
            Assert.AreEqual("Слой 3", t.GetLayer(0).Name);
            Assert.AreEqual("Слой 1", t.GetLayer(1).Name);

            // The first layer cannot go up and the last cannot go down. Both calls leave [3, 1,
            // 2], and the total width stays 0.6 + 0.4 + 0.4 = 1.4 m.
            t.LayerUp(0);
            t.LayerDown(2);
            Assert.AreEqual("Слой 3", t.GetLayer(0).Name);
            Assert.AreEqual("Слой 2", t.GetLayer(2).Name);
            Assert.AreEqual(1.4, t.Width, 1e-12);
        }

        // Граница принадлежит следующему слою; все, что левее стенки, - первому, правее - последнему
        [Test]
        public void PointMapsToItsLayer()
        {
            Wall t = ThreeLayers();
            // The boundaries sit at 0.6 and 1.0 m. So 0.59 falls in layer 0, 0.6 starts layer 1
            // and 1.0 starts layer 2. Points at -0.1 and 1.4 go to the end layers.
            Assert.AreEqual(0, t.LayerFromPoint(-0.1));
            Assert.AreEqual(0, t.LayerFromPoint(0));
            Assert.AreEqual(0, t.LayerFromPoint(0.59));
            Assert.AreEqual(1, t.LayerFromPoint(0.6));
            Assert.AreEqual(2, t.LayerFromPoint(1.0));
            Assert.AreEqual(2, t.LayerFromPoint(1.4));
            // A wall with no layers gives -1 for any point.
            Assert.AreEqual(-1, new Wall().LayerFromPoint(0.5));
        }
    }
}
