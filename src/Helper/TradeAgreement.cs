/*
 * Joins buyer reference and delivery terms text with the seller and buyer parties.
 */
namespace valmetra.Zugferd.Helper
{
    public class TradeAgreement
    {
        public string BuyerReference { get; set; }
        public SellerTradeParty SellerTradeParty { get; set; }
        public BuyerTradeParty BuyerTradeParty { get; set; }
        public string DeliveryTerms { get; set; }
    }
}
