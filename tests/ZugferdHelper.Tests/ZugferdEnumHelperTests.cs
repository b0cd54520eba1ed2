/*
 * Checks that each listed unit label survives a round trip through TranslateStringToUnit and
 * TranslateUnitToString. kg must give the shared KILOGRAM constant. Tage and Woche must map onto
 * the labels Tag and Wochen.
 */
using io.konik.zugferd.unece.codes;
using valmetra.Zugferd;
using Xunit;

namespace valmetra.Zugferd.Tests
{
    public class ZugferdEnumHelperTests
    {
        [Fact]
        public void UnitNames_MapToUnitsAndBack()
        {
            var names = new[]
            {
                "Stk.", "Tag", "Std.", "ha", "kg", "km", "kWh", "pausch.", "l", "min", "mm²", "mm", "m²", "m³", "m",
                "Anz.", "Pr.", "%", "Set", "t", "Wochen"
            };
            foreach (var name in names)
            {
                Assert.Equal(name, name.TranslateStringToUnit().TranslateUnitToString());
            }

            Assert.Same(UnitOfMeasurement.KILOGRAM, "kg".TranslateStringToUnit());
            Assert.Equal("Tag", "Tage".TranslateStringToUnit().TranslateUnitToString());
            Assert.Equal("Wochen", "Woche".TranslateStringToUnit().TranslateUnitToString());
            // m2 is not the listed m² spelling, and it resolves to UNIT.
            Assert.Same(UnitOfMeasurement.UNIT, "m2".TranslateStringToUnit());
        }
    }
}
