// Stand-ins for Konik's unqualified data types (io.konik.zugferd.unqualified): amounts with their
// currency, quantities with their unit code, identifiers, indicators and format-coded dates.
using System.Xml.Serialization;
using com.neovisionaries.i18n;
using io.konik.zugferd.unece.codes;
using java.math;

namespace io.konik.zugferd.unqualified
{
    /// <summary>
    /// In this stub getUnit builds a new UnitOfMeasurement from the stored code on each call,
    /// unlike Konik, where the unit is an enum constant that the same code always yields.
    /// </summary>
    public class Amount
    {
        [XmlAttribute("currencyID")] public string currency;
        [XmlText] public string value;

        public Amount()
        {
        }

        public Amount(BigDecimal value, CurrencyCode currency)
        {
            this.value = value.ToString();
            this.currency = currency.name();
        }

        public BigDecimal getValue() => new BigDecimal(value);
    }

    public class Quantity
    {
        [XmlAttribute("unitCode")] public string unitCode;
        [XmlText] public string value;

        public Quantity()
        {
        }

        public Quantity(BigDecimal value, UnitOfMeasurement unit)
        {
            this.value = value.ToString();
            unitCode = unit.getCode();
        }

        public BigDecimal getValue() => new BigDecimal(value);

        public UnitOfMeasurement getUnit() => unitCode == null ? null : new UnitOfMeasurement(unitCode);
    }

    public class ID
    {
        [XmlAttribute("schemeID")] public string schemeId;
        [XmlText] public string value;

        public ID()
        {
        }

        public ID(string value)
        {
            this.value = value;
        }

        public string getValue() => value;
    }

    public class Indicator
    {
        [XmlElement("Indicator", Namespace = InvoiceTransformer.Udt)] public bool indicator;
    }

    public class ZfDate
    {
        [XmlElement("DateTimeString", Namespace = InvoiceTransformer.Udt)] public DateTimeString dateTime;

        public void setDate(string date) => dateTime.value = date;

        public string toString() => dateTime?.value;
    }

    public class DateTimeString
    {
        [XmlAttribute("format")] public string format;
        [XmlText] public string value;
    }

    public static class ZfDateFactory
    {
        public static ZfDate create(string format) => new ZfDate { dateTime = new DateTimeString { format = format } };
    }
}
