// Stand-ins for CountryCode and CurrencyCode of the nv-i18n library (com.neovisionaries.i18n).
// A code read from a document keeps the text it was read with.
namespace com.neovisionaries.i18n
{
    public class CountryCode
    {
        public static readonly CountryCode DE = new CountryCode("DE");

        private readonly string alpha2;

        internal CountryCode(string alpha2)
        {
            this.alpha2 = alpha2;
        }

        public string getAlpha2() => alpha2;
    }

    public class CurrencyCode
    {
        public static readonly CurrencyCode EUR = new CurrencyCode("EUR");

        private readonly string code;

        internal CurrencyCode(string code)
        {
            this.code = code;
        }

        public string name() => code;
    }
}
