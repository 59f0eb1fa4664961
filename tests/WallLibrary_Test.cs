using System;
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
            Assert.AreEqual(0.5 / 2, l.GetHeatResistance(1000), 1e-12);
        }
    }
}
