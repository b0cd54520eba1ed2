/*
 * Holds UstId and VatNo; SchemaId is fixed to "VA" and has no setter.
 */
namespace valmetra.Zugferd.Helper
{
    public class SpecifiedTaxRegistration
    {
        public string SchemaId => "VA";
        public string UstId { get; set; }
        public string VatNo { get; set; }
    }
}
