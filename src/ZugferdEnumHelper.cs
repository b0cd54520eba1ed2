/*
 * Translates between the German unit abbreviations used in invoice text and the UnitOfMeasurement
 * enum, in both directions, as string and enum extension methods. The two switches are not exact
 * inverses, so a round trip can change the text: "x" becomes UNIT and comes back as "Stk.", and
 * "Woche" comes back as "Wochen". Any unlisted input falls back to UNIT or "Stk.", so neither
 * method throws for unknown units.
 */
namespace valmetra.Zugferd
{
    using io.konik.zugferd.unece.codes;

    public static class ZugferdEnumHelper
    {
        #region Methods

        /// <summary>
        /// Converts a german Einheit to a unit Enum
        /// </summary>
        /// <param name="value">German unit as string</param>
        /// <returns>Related enum</returns>
        public static UnitOfMeasurement TranslateStringToUnit(this string value)
        {
            // C# string switches compare exactly and ordinally, so "stk." or " Stk." miss every
            // case and land in the default; a null value also reaches the default and yields UNIT.
            switch (value)
            {
                // Three spellings share UNIT, but the reverse mapping only ever emits "Stk.".
                case "Stk.":
                case "St.":
                case "x":
                    return UnitOfMeasurement.UNIT;

                // The plural and singular both map to DAY, which translates back to the singular
                // "Tag".
                case "Tage":
                case "Tag":
                    return UnitOfMeasurement.DAY;

                case "Std.":
                case "h":
                    return UnitOfMeasurement.HOUR;

                case "ha":
                    return UnitOfMeasurement.HECTARE;

                case "kg":
                    return UnitOfMeasurement.KILOGRAM;

                case "km":
                    return UnitOfMeasurement.KILOMETER;

                case "kWh":
                    return UnitOfMeasurement.KILOWATT_HOUR;

                case "pausch.":
                    return UnitOfMeasurement.LUMP_SUM;

                case "l":
                    return UnitOfMeasurement.LITRE;

                case "min":
                    return UnitOfMeasurement.MINUTE;

                case "mm²":
                    return UnitOfMeasurement.MILLIMETER_SQUARE;

                case "mm":
                    return UnitOfMeasurement.MILLIMETER;

                case "m²":
                    return UnitOfMeasurement.METER_SQUARE;

                case "m³":
                    return UnitOfMeasurement.METER_CUBIC;

                case "m":
                    return UnitOfMeasurement.METER;

                case "Anz.":
                    return UnitOfMeasurement.ARTICLE;

                case "Pr.":
                    return UnitOfMeasurement.PAIR;

                case "%":
                    return UnitOfMeasurement.PERCENT;

                // Both spellings map to SET, which translates back to "Set" without the suffix.
                case "Set":
                case "Set(s)":
                    return UnitOfMeasurement.SET;

                case "t":
                    return UnitOfMeasurement.TON_METRIC;

                // Unlike days, weeks translate back to the plural "Wochen", so "Woche" does not
                // survive a round trip.
                case "Wochen":
                case "Woche":
                    return UnitOfMeasurement.WEEK;

                // Unknown or empty text is treated as a plain piece count instead of raising an
                // error, which hides typos in the input.
                default:
                    return UnitOfMeasurement.UNIT;
            }
        }

        /// <summary>
        /// Converts a Unit Enum to a german Einheit
        /// </summary>
        /// <param name="measurement">unit as Enum</param>
        /// <returns>Related unit as string</returns>
        public static string TranslateUnitToString(this UnitOfMeasurement measurement)
        {
            // Matching is done on the code string returned by getCode rather than on the enum
            // value, so each case label must equal that code exactly.
            switch (measurement.getCode())
            {
                case "C62":
                    return "Stk.";

                case "DAY":
                    return "Tag";

                case "HUR":
                    return "Std.";

                case "HAR":
                    return "ha";

                case "KGM":
                    return "kg";

                case "KTM":
                    return "km";

                case "KWH":
                    return "kWh";

                case "LS":
                    return "pausch.";

                case "LTR":
                    return "l";

                case "MIN":
                    return "min";

                case "MMK":
                    return "mm²";

                case "MMT":
                    return "mm";

                case "MTK":
                    return "m²";

                case "MTQ":
                    return "m³";

                case "MTR":
                    return "m";

                case "NAR":
                    return "Anz.";

                case "NPR":
                    return "Pr.";

                case "P1":
                    return "%";

                case "SET":
                    return "Set";

                case "TNE":
                    return "t";

                case "WEE":
                    return "Wochen";

                // Any enum value whose code is not listed above is rendered as a piece count,
                // matching the string-side default.
                default:
                    return "Stk.";
            }
        }

        #endregion Methods
    }
}
