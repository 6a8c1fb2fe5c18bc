/*
 * Checks that a parameter set survives the JSON text round trip that .wpd files use, and that
 * broken text fails with a Newtonsoft exception.
 */
using Newtonsoft.Json;
using ParaHelper.Model;
using ParaHelper.Utilities;
using Xunit;

namespace ParaHelper.Tests
{
    /// <summary>
    /// Export and import of .wpd files, which ExportCmd and ImportCmd do through SerializeUtil.
    /// </summary>
    public class FileJobTests
    {
        [Fact]
        public void Export_then_import_gives_the_same_parameters()
        {
            var vibPara = new VibrationParameter
            {
                OutNum = VibrationOutNum.Out4, Shape = VibrationShapes.Eight, IsOpen = true,
                Direction = VibrationDirection.Anticlockwise, Angle = 30, Speed = 1200, XCompression = -2, Radius = 1.5
            };

            // Serializing the imported object again and comparing texts checks every field,
            // including the Eight shape and the negative XCompression.
            string text = SerializeUtil.Serialize(vibPara);
            var imported = SerializeUtil.Deserialize<VibrationParameter>(text);

            Assert.Equal(VibrationShapes.Eight, imported.Shape);
            Assert.Equal(text, SerializeUtil.Serialize(imported));
        }

        [Fact]
        public void Import_of_malformed_text_throws()
        {
            // The object is cut off after its first property; ThrowsAny also accepts subclasses of
            // JsonException.
            Assert.ThrowsAny<JsonException>(() => SerializeUtil.Deserialize<VibrationParameter>("{ \"Shape\": 2, "));
        }
    }
}
