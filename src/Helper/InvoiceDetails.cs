/*
 * Groups agreement, delivery and settlement sections with arrays of positions, allowance charges
 * and extra tax amounts; each stays null unless set.
 */
namespace valmetra.Zugferd.Helper
{
    public class InvoiceDetails
    {
        public TradeAgreement TradeAgreement { get; set; }
        public TradeDelivery TradeDelivery { get; set; }
        public TradeSettlement TradeSettlement { get; set; }
        public ZugferdPosition[] Positions { get; set; }
        public TradeAllowanceCharge[] TradeAllowanceCharges { get; set; }
        public AdditionalTaxInformations[] AdditionalTaxInformations { get; set; }

    }
}
