// Stand-in for java.math.BigDecimal, held as a .NET decimal and written as invariant text.
using System.Globalization;

namespace java.math
{
    public class BigDecimal
    {
        private readonly decimal value;

        public BigDecimal(double value)
        {
            this.value = (decimal)value;
        }

        public BigDecimal(string value)
        {
            this.value = decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public double doubleValue() => (double)value;

        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);
    }
}
