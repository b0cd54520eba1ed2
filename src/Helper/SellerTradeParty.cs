/*
 * Seller counterpart of the buyer party, without id or contact person, and with the postcode named
 * Zip.
 */
namespace valmetra.Zugferd.Helper
{
    public class SellerTradeParty
    {
        public string Name { get; set; }
        public string Zip { get; set; }
        public string Street { get; set; }
        public string CityName { get; set; }
        public string CountryId { get; set; }
        public SpecifiedTaxRegistration SpecifiedTaxRegistration { get; set; }
    }
}
