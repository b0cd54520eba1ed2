/*
 * Holds buyer identity, contact person, postal address and tax registration as plain settable
 * properties with no validation.
 */
namespace valmetra.Zugferd.Helper
{
    public class BuyerTradeParty
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string PersonName { get; set; }
        public string ZipCode { get; set; }
        public string Street { get; set; }
        public string CityName { get; set; }
        public string CountryId { get; set; }
        public SpecifiedTaxRegistration SpecifiedTaxRegistration { get; set; }

    }
}
