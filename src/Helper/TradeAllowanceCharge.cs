/*
 * Describes one allowance or charge: percent, basis and actual amounts as doubles, reason text and
 * code, and its own settable currency.
 */
namespace valmetra.Zugferd.Helper
{
    public class TradeAllowanceCharge
    {
        public string CurrencyID { get; set; }
        public bool Indicator { get; set; }
        public double CalculationPercent { get; set; }
        public double BasisAmount { get; set; }
        public double ActualAmount { get; set; }
        public string ReasonCode { get; set; }
        public string Reason { get; set; }
    }
}
