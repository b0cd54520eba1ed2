// Stand-ins for Konik's UN/ECE code lists (io.konik.zugferd.unece.codes). A code is written as its
// member's name without the leading underscore. A unit code read that is not listed still reads.
namespace io.konik.zugferd.unece.codes
{
    /// <summary>
    /// Only _380 is declared in this stub, while Konik's DocumentCode, like its TaxCategory and
    /// PaymentMeansCode, lists further codes from the UN/ECE code lists.
    /// </summary>
    public enum DocumentCode
    {
        _380
    }

    public enum TaxCategory
    {
        S
    }

    public enum TaxCode
    {
        VAT
    }

    public enum Reference
    {
        FC,
        VA
    }

    public enum PaymentMeansCode
    {
        _31
    }

    public class UnitOfMeasurement
    {
        public static readonly UnitOfMeasurement UNIT = new UnitOfMeasurement("C62");
        public static readonly UnitOfMeasurement DAY = new UnitOfMeasurement("DAY");
        public static readonly UnitOfMeasurement HOUR = new UnitOfMeasurement("HUR");
        public static readonly UnitOfMeasurement HECTARE = new UnitOfMeasurement("HAR");
        public static readonly UnitOfMeasurement KILOGRAM = new UnitOfMeasurement("KGM");
        public static readonly UnitOfMeasurement KILOMETER = new UnitOfMeasurement("KTM");
        public static readonly UnitOfMeasurement KILOWATT_HOUR = new UnitOfMeasurement("KWH");
        public static readonly UnitOfMeasurement LUMP_SUM = new UnitOfMeasurement("LS");
        public static readonly UnitOfMeasurement LITRE = new UnitOfMeasurement("LTR");
        public static readonly UnitOfMeasurement MINUTE = new UnitOfMeasurement("MIN");
        public static readonly UnitOfMeasurement MILLIMETER_SQUARE = new UnitOfMeasurement("MMK");
        public static readonly UnitOfMeasurement MILLIMETER = new UnitOfMeasurement("MMT");
        public static readonly UnitOfMeasurement METER_SQUARE = new UnitOfMeasurement("MTK");
        public static readonly UnitOfMeasurement METER_CUBIC = new UnitOfMeasurement("MTQ");
        public static readonly UnitOfMeasurement METER = new UnitOfMeasurement("MTR");
        public static readonly UnitOfMeasurement ARTICLE = new UnitOfMeasurement("NAR");
        public static readonly UnitOfMeasurement PAIR = new UnitOfMeasurement("NPR");
        public static readonly UnitOfMeasurement PERCENT = new UnitOfMeasurement("P1");
        public static readonly UnitOfMeasurement SET = new UnitOfMeasurement("SET");
        public static readonly UnitOfMeasurement TON_METRIC = new UnitOfMeasurement("TNE");
        public static readonly UnitOfMeasurement WEEK = new UnitOfMeasurement("WEE");

        private readonly string code;

        internal UnitOfMeasurement(string code)
        {
            this.code = code;
        }

        public string getCode() => code;
    }
}
