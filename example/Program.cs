/*
 * Runs one invoice through ZugferdHelper and back: a fixed Invoice goes to GenerateZugferdXml, the
 * returned text is saved, and the saved file is read back with ReadFromXml. The saved file is then
 * passed, together with the source PDF, to AppendPdfWithZugferdXml, and its output is read back
 * with GetXmlInvoiceFromPdf. The steps are linked only through paths in the output folder, so
 * invoice.xml has to be on disk before either later call uses it. Print shows only the header,
 * buyer, totals and positions of each invoice read back.
 */
using System;
using System.IO;
using valmetra.Zugferd.Export;
using valmetra.Zugferd.Helper;

namespace valmetra.Zugferd.Example
{
    /// <summary>
    /// Writes a small invoice as invoice.xml and invoice.pdf into the output folder and prints what
    /// is read back from both.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exactly two arguments are taken, the source PDF first and the output folder second;
            // any other count prints the usage line and returns 1 before anything is written.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Example <source.pdf> <output folder>");
                return 1;
            }

            // CreateDirectory does nothing when the folder already exists, and WriteAllText below
            // replaces an invoice.xml left from an earlier run.
            Directory.CreateDirectory(args[1]);
            var xmlPath = Path.Combine(args[1], "invoice.xml");
            var pdfPath = Path.Combine(args[1], "invoice.pdf");

            File.WriteAllText(xmlPath, ZugferdHelper.GenerateZugferdXml(CreateInvoice()));
            Print("invoice.xml", ZugferdHelper.ReadFromXml(xmlPath));
            // The PDF step is given the path of the XML saved above, not the Invoice object, so it
            // works from whatever that file holds.
            ZugferdHelper.AppendPdfWithZugferdXml(args[0], xmlPath, pdfPath);
            Print("invoice.pdf", ZugferdHelper.GetXmlInvoiceFromPdf(pdfPath));
            return 0;
        }

        private static Invoice CreateInvoice()
        {
            // The figures agree with each other: positions 2 × 50 = 100 and 1 × 30 = 30 give the
            // net Total of 130, 19 % of 130 gives TaxTotalAmount 24.7, and 130 + 24.7 gives
            // GrandTotalAmount 154.7, which is also the header Value.
            return new Invoice
            {
                InvoiceHeader = new InvoiceHeader { InvoiceNo = "2026-0815", InvoiceDate = DateTime.Today, Note = "Danke", Value = 154.7 },
                InvoiceDetails = new InvoiceDetails
                {
                    TradeAgreement = new TradeAgreement
                    {
                        SellerTradeParty = new SellerTradeParty { Name = "Werkstatt Beispiel", Zip = "50667", Street = "Domplatz 3", CityName = "Köln" },
                        BuyerTradeParty = new BuyerTradeParty { Id = "K-1", Name = "Muster Bau GmbH", ZipCode = "04109", Street = "Markt 1", CityName = "Leipzig" }
                    },
                    TradeDelivery = new TradeDelivery { OccurrenceDateTime = DateTime.Today },
                    TradeSettlement = new TradeSettlement
                    {
                        PaymentReference = "2026-0815", Total = 130, TaxTotalAmount = 24.7, GrandTotalAmount = 154.7,
                        Iban = "DE02120300000000202051", Bic = "BYLADEM1001"
                    },
                    Positions = new[]
                    {
                        new ZugferdPosition { LineId = "1", Name = "Arbeitszeit", Quantity = 2, QuantityUnit = "Std.", PricePerItem = 50, GrossTotalLine = 100, TaxPercentage = 19 },
                        new ZugferdPosition { LineId = "2", Name = "Material", Quantity = 1, QuantityUnit = "pausch.", PricePerItem = 30, GrossTotalLine = 30, TaxPercentage = 19 }
                    },
                    TradeAllowanceCharges = new TradeAllowanceCharge[0]
                }
            };
        }

        /// <summary>
        /// InvoiceDetails, TradeSettlement, TradeAgreement, BuyerTradeParty and Positions are used
        /// without null checks, so an invoice read back without any of them throws a
        /// NullReferenceException here.
        /// </summary>
        private static void Print(string source, Invoice invoice)
        {
            var settlement = invoice.InvoiceDetails.TradeSettlement;
            // The 0.00 formats below always print two decimals, so 24.7 appears as 24.70, with the
            // current culture's decimal separator.
            Console.WriteLine($"Read from {source}: invoice {invoice.InvoiceHeader.InvoiceNo} of {invoice.InvoiceHeader.InvoiceDate:yyyy-MM-dd}");
            Console.WriteLine($"  buyer: {invoice.InvoiceDetails.TradeAgreement.BuyerTradeParty.Name}");
            Console.WriteLine($"  totals: net {settlement.Total:0.00}, tax {settlement.TaxTotalAmount:0.00}, gross {settlement.GrandTotalAmount:0.00} {settlement.CurrencyCode}");
            foreach (var position in invoice.InvoiceDetails.Positions)
            {
                Console.WriteLine($"  {position.LineId}. {position.Name}: {position.Quantity} {position.QuantityUnit} x {position.PricePerItem:0.00} = {position.TotalLineNet:0.00}");
            }
        }
    }
}
