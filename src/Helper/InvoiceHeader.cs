/*
 * Carries invoice number, date, a free-text note and one double amount.
 */
using System;

namespace valmetra.Zugferd.Helper
{
    public class InvoiceHeader
    {
        public string InvoiceNo { get; set; }
        public double Value { get; set; }
        public DateTime InvoiceDate { get; set; }
        public string Note { get; set; }
    }
}
