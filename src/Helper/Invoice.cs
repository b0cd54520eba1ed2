/*
 * Root object joining an invoice header with its detail sections.
 */
namespace valmetra.Zugferd.Helper
{
    public class Invoice
    {
        public InvoiceHeader InvoiceHeader { get; set; }
        public InvoiceDetails InvoiceDetails { get; set; }
    }
}
