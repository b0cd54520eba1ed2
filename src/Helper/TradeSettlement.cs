/*
 * Collects payment reference and text, due date, two optional term sets, bank details and invoice
 * totals. Fixed read-only members leave only the settable properties to vary.
 */
using System;

namespace valmetra.Zugferd.Helper
{
    public class TradeSettlement
    {
        public string PaymentReference { get; set; }
        public string CurrencyCode { get; set; }
        public string TypeCode => "1";
        public string PaymentTypeText { get; set; }
        public string PaymentTermDescription { get; set; }
        public DateTime DueTo { get; set; }
        public string Format => "102";
        public SkontoPaymentTerms SkontoPaymentTerms { get; set; }
        public SkontoPaymentTerms Skonto2PaymentTerms { get; set; }
        public double Total { get; set; }
        /// <summary>
        /// CurrencyId stays "EUR" whatever CurrencyCode is set to.
        /// </summary>
        public string CurrencyId => "EUR";
        public double TaxBasisTotalAmount { get; set; }
        public double TaxTotalAmount { get; set; }
        public double GrandTotalAmount { get; set; }
        public double DuePayableAmount { get; set; }
        /// <summary>
        /// Decimal, unlike the other totals here, which are double.
        /// </summary>
        public decimal AllowanceTotalAmount { get; set; }
        public string Bic { get; set; }
        public string Iban { get; set; }
    }
}
