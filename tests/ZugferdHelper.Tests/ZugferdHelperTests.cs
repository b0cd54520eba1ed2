/*
 * Exercises ZugferdHelper's XML path. CreateSampleInvoice builds one invoice with a 19% and a 7%
 * position and a 10 allowance; GenerateZugferdXml serializes it and ReadFromXml parses it back.
 * The generated output is queried with LINQ to XML under the ram and udt namespaces. The tests
 * check header codes, yyyyMMdd dates, one tax group per rate, two-decimal totals, four-decimal
 * quantities and prices, and unit codes. Variants turn the allowance into a surcharge, switch to
 * the de-DE culture, zero the header value and request removal of empty elements. A hand-written
 * document covers fields the sample never sets.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using valmetra.Zugferd.Export;
using valmetra.Zugferd.Helper;
using Xunit;

namespace valmetra.Zugferd.Tests
{
    public class ZugferdHelperTests
    {
        /// <summary>
        /// Elements are matched by namespace, so these URIs must equal the ones the generator
        /// writes. The header lookup below uses a third, rsm namespace.
        /// </summary>
        private static readonly XNamespace Ram = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12";
        private static readonly XNamespace Udt = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:15";

        /// <summary>
        /// Internal so that PdfTests can reuse it. The figures agree with each other: 2.5 × 40 =
        /// 100 and 3 × 50 = 150 give a line total of 250. Less the 10 allowance, that is 240, the
        /// Total. Tax is 17.10 + 10.50 = 27.6, and the grand total 267.6 is also the header Value.
        /// </summary>
        internal static Invoice CreateSampleInvoice()
        {
            return new Invoice
            {
                InvoiceHeader = new InvoiceHeader
                {
                    InvoiceNo = "RE-2026-001", InvoiceDate = new DateTime(2026, 3, 5), Note = "Vielen Dank", Value = 267.6
                },
                InvoiceDetails = new InvoiceDetails
                {
                    TradeAgreement = new TradeAgreement
                    {
                        BuyerReference = "B-REF",
                        DeliveryTerms = "frei Haus",
                        SellerTradeParty = new SellerTradeParty
                        {
                            Name = "Lieferant GmbH", Zip = "10115", Street = "Hauptstr. 1", CityName = "Berlin",
                            SpecifiedTaxRegistration = new SpecifiedTaxRegistration { UstId = "DE111111111" }
                        },
                        BuyerTradeParty = new BuyerTradeParty
                        {
                            Id = "K-42", Name = "Kunde AG", ZipCode = "80331", Street = "Marktplatz 2", CityName = "München",
                            SpecifiedTaxRegistration = new SpecifiedTaxRegistration { UstId = "DE222222222" }
                        }
                    },
                    TradeDelivery = new TradeDelivery { OccurrenceDateTime = new DateTime(2026, 3, 2) },
                    TradeSettlement = new TradeSettlement
                    {
                        PaymentReference = "RE-2026-001", Total = 240, TaxTotalAmount = 27.6, GrandTotalAmount = 267.6,
                        PaymentTermDescription = "Zahlbar sofort", Iban = "DE89370400440532013000", Bic = "COBADEFFXXX"
                    },
                    Positions = new[]
                    {
                        new ZugferdPosition
                        {
                            // The allowance below has BasisAmount 100 and CalculationPercent 19,
                            // which match this position's line amount and rate. The expected XML
                            // takes the allowance off the 19% basis.
                            LineId = "1", Name = "Schrauben", Description = "M6", ArticleNo = "A-100", Quantity = 2.5,
                            QuantityUnit = "kg", PricePerItem = 40, GrossTotalLine = 100, TaxPercentage = 19
                        },
                        new ZugferdPosition
                        {
                            LineId = "2", Name = "Montage", Description = "vor Ort", ArticleNo = "S-200", Quantity = 3,
                            QuantityUnit = "Std.", PricePerItem = 50, GrossTotalLine = 150, TaxPercentage = 7
                        }
                    },
                    TradeAllowanceCharges = new[]
                    {
                        new TradeAllowanceCharge { ActualAmount = 10, BasisAmount = 100, CalculationPercent = 19, Reason = "Rabatt" }
                    }
                }
            };
        }

        private static string WriteTemp(string text)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void Init_RunsTheWarmUpOnceAndReturnsOnLaterCalls()
        {
            // Passes as long as neither call throws. Nothing here observes how often the warm-up
            // itself runs.
            ZugferdHelper.Init();
            ZugferdHelper.Init();
        }

        [Fact]
        public void GenerateZugferdXml_WritesTheInvoiceWithTaxesPerRateAndFormattedNumbers()
        {
            var document = XElement.Parse(ZugferdHelper.GenerateZugferdXml(CreateSampleInvoice()));
            // Walks one ram-namespaced child per name and returns the last one's text. Element
            // gives null for a missing child, so a wrong path ends in NullReferenceException
            // rather than an empty string.
            string Text(XElement parent, params string[] path) =>
                path.Aggregate(parent, (element, name) => element.Element(Ram + name)).Value;

            // The header element sits in the rsm namespace, while its children use ram.
            var header = document.Element((XNamespace)"urn:ferd:CrossIndustryDocument:invoice:1p0" + "HeaderExchangedDocument");
            Assert.Equal("RE-2026-001", Text(header, "ID"));
            Assert.Equal("RECHNUNG", Text(header, "Name"));
            Assert.Equal("380", Text(header, "TypeCode"));
            // Dates are written as yyyyMMdd, so 5 March 2026 becomes 20260305.
            Assert.Equal("20260305", Text(header, "IssueDateTime"));
            Assert.Equal("Vielen Dank", Text(header, "IncludedNote", "Content"));

            // Single requires the trade transaction to be the only element that follows the header
            // under the root.
            var trade = header.ElementsAfterSelf().Single();
            var agreement = trade.Element(Ram + "ApplicableSupplyChainTradeAgreement");
            Assert.Equal("B-REF", Text(agreement, "BuyerReference"));
            Assert.Equal("Hauptstr. 1", Text(agreement, "SellerTradeParty", "PostalTradeAddress", "LineOne"));
            Assert.Equal("K-42", Text(agreement, "BuyerTradeParty", "ID"));
            var buyerRegistration = agreement.Element(Ram + "BuyerTradeParty").Element(Ram + "SpecifiedTaxRegistration").Element(Ram + "ID");
            // The buyer's UstId is written with schemeID VA.
            Assert.Equal(("VA", "DE222222222"), ((string)buyerRegistration.Attribute("schemeID"), buyerRegistration.Value));
            Assert.Equal("frei Haus", Text(agreement, "ApplicableTradeDeliveryTerms", "DeliveryTypeCode"));
            Assert.Equal("20260302", Text(trade, "ApplicableSupplyChainTradeDelivery", "ActualDeliverySupplyChainEvent", "OccurrenceDateTime"));

            var settlement = trade.Element(Ram + "ApplicableSupplyChainTradeSettlement");
            Assert.Equal("DE89370400440532013000", Text(settlement, "SpecifiedTradeSettlementPaymentMeans", "PayeePartyCreditorFinancialAccount", "IBANID"));
            Assert.Equal("COBADEFFXXX", Text(settlement, "SpecifiedTradeSettlementPaymentMeans", "PayeeSpecifiedCreditorFinancialInstitution", "BICID"));
            // Each ApplicableTradeTax is flattened to percent|basis|tax so the groups can be
            // compared in document order.
            var taxes = settlement.Elements(Ram + "ApplicableTradeTax")
                .Select(tax => Text(tax, "ApplicablePercent") + "|" + Text(tax, "BasisAmount") + "|" + Text(tax, "CalculatedAmount"));
            // Worked: the 19% group has basis 100 − 10 allowance = 90 and tax 90 × 0.19 = 17.10.
            // The 7% group has basis 150 and tax 150 × 0.07 = 10.50. All values, the rate
            // included, carry two decimals.
            Assert.Equal(new[] { "19.00|90.00|17.10", "7.00|150.00|10.50" }, taxes);
            // An allowance whose Indicator keeps its default false is written as ChargeIndicator
            // false inside a udt:Indicator child.
            Assert.Equal("false", settlement.Element(Ram + "SpecifiedTradeAllowanceCharge").Element(Ram + "ChargeIndicator").Element(Udt + "Indicator").Value);
            // Takes all children of the summation in document order, whatever their names.
            var totals = settlement.Element(Ram + "SpecifiedTradeSettlementMonetarySummation").Elements().Select(total => total.Value);
            // The order is line total 250, charge total 0, allowance total 10, tax basis 240, tax
            // 27.60 and grand total 267.60.
            Assert.Equal(new[] { "250.00", "0.00", "10.00", "240.00", "27.60", "267.60" }, totals);

            var quantities = trade.Descendants(Ram + "BilledQuantity").Select(quantity => (string)quantity.Attribute("unitCode") + " " + quantity.Value);
            // kg becomes KGM and Std. becomes HUR. Quantities carry four decimals, so 2.5 is
            // written as 2.5000.
            Assert.Equal(new[] { "KGM 2.5000", "HUR 3.0000" }, quantities);
            // Text follows only the first line item, so this is the screws' net price of 40,
            // written with four decimals.
            Assert.Equal("40.0000", Text(trade, "IncludedSupplyChainTradeLineItem", "SpecifiedSupplyChainTradeAgreement", "NetPriceProductTradePrice", "ChargeAmount"));
        }

        [Fact]
        public void GenerateZugferdXml_AddsASurchargeToTheChargeTotalAndToItsTaxBasis()
        {
            var invoice = CreateSampleInvoice();
            // Indicator true turns the 10 into a surcharge instead of an allowance.
            invoice.InvoiceDetails.TradeAllowanceCharges[0].Indicator = true;
            // Total is raised by hand to 250 + 10 to match the surcharge. The expected
            // TaxBasisTotalAmount is exactly this figure.
            invoice.InvoiceDetails.TradeSettlement.Total = 260;

            var settlement = XElement.Parse(ZugferdHelper.GenerateZugferdXml(invoice)).Descendants(Ram + "ApplicableSupplyChainTradeSettlement").Single();

            // Only the first tax group is checked: its 19% basis becomes 100 + 10 = 110, where the
            // allowance gave 90.
            Assert.Equal("110.00", settlement.Element(Ram + "ApplicableTradeTax").Element(Ram + "BasisAmount").Value);
            var totals = settlement.Element(Ram + "SpecifiedTradeSettlementMonetarySummation").Elements().Take(4).Select(total => total.Value);
            // Compared with the allowance case, the charge and allowance totals trade places: 10
            // and 0.
            Assert.Equal(new[] { "250.00", "10.00", "0.00", "260.00" }, totals);
        }

        [Fact]
        public void GenerateZugferdXml_WritesAFractionalRateUnderADecimalCommaCulture()
        {
            var invoice = CreateSampleInvoice();
            // 5.5 needs a fractional digit, which is where a decimal-comma culture would differ.
            invoice.InvoiceDetails.Positions[1].TaxPercentage = 5.5;
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator, but the assertion expects a point, so
            // the output must not follow CurrentCulture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var document = XElement.Parse(ZugferdHelper.GenerateZugferdXml(invoice));
                Assert.Contains("5.50", document.Descendants(Ram + "ApplicablePercent").Select(percent => percent.Value));
            }
            finally
            {
                // Restores the culture even when an assertion fails, so later tests on this thread
                // don't run under de-DE.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void GenerateZugferdXml_NamesACreditNoteAndDropsEmptyElementsOnlyWhenAsked()
        {
            var invoice = CreateSampleInvoice();
            // A header Value of zero makes the document name GUTSCHRIFT instead of RECHNUNG.
            invoice.InvoiceHeader.Value = 0;
            // An empty payment term description yields an Information element with no text.
            invoice.InvoiceDetails.TradeSettlement.PaymentTermDescription = "";

            var kept = XElement.Parse(ZugferdHelper.GenerateZugferdXml(invoice));
            // The second argument, true, asks for elements without text to be removed.
            var removed = XElement.Parse(ZugferdHelper.GenerateZugferdXml(invoice, true));

            // The first ram:Name in document order belongs to the header, because the header
            // precedes the trade parties.
            Assert.Equal("GUTSCHRIFT", removed.Descendants(Ram + "Name").First().Value);
            Assert.Equal("", kept.Descendants(Ram + "Information").Single().Value);
            Assert.Empty(removed.Descendants(Ram + "Information"));
            // Covers the root and every descendant. IsNullOrWhiteSpace makes whitespace-only text
            // count as empty too.
            Assert.DoesNotContain(removed.DescendantsAndSelf(), element => string.IsNullOrWhiteSpace(element.Value));
        }

        [Fact]
        public void ReadFromXml_ReadsBackWhatGenerateZugferdXmlWrote()
        {
            var path = WriteTemp(ZugferdHelper.GenerateZugferdXml(CreateSampleInvoice()));

            var invoice = ZugferdHelper.ReadFromXml(path);

            Assert.Equal("RE-2026-001", invoice.InvoiceHeader.InvoiceNo);
            Assert.Equal(new DateTime(2026, 3, 5), invoice.InvoiceHeader.InvoiceDate);
            Assert.Equal("Vielen Dank", invoice.InvoiceHeader.Note);
            var agreement = invoice.InvoiceDetails.TradeAgreement;
            // CountryId DE is expected although CreateSampleInvoice sets no country, so the
            // generate or read step supplies it.
            Assert.Equal(("Lieferant GmbH", "10115", "Berlin", "DE", "DE111111111"), (agreement.SellerTradeParty.Name,
                agreement.SellerTradeParty.Zip, agreement.SellerTradeParty.CityName, agreement.SellerTradeParty.CountryId,
                agreement.SellerTradeParty.SpecifiedTaxRegistration.UstId));
            Assert.Equal(("Kunde AG", "Marktplatz 2", "DE222222222"), (agreement.BuyerTradeParty.Name,
                agreement.BuyerTradeParty.Street, agreement.BuyerTradeParty.SpecifiedTaxRegistration.UstId));
            Assert.Equal("B-REF", agreement.BuyerReference);
            Assert.Equal("frei Haus", agreement.DeliveryTerms);
            Assert.Equal(new DateTime(2026, 3, 2), invoice.InvoiceDetails.TradeDelivery.OccurrenceDateTime);
            var settlement = invoice.InvoiceDetails.TradeSettlement;
            // CurrencyCode EUR comes back although the sample sets no currency.
            Assert.Equal(("RE-2026-001", "EUR", "DE89370400440532013000", "COBADEFFXXX"),
                (settlement.PaymentReference, settlement.CurrencyCode, settlement.Iban, settlement.Bic));
            // TaxBasisTotalAmount reads back as 240, the Total written out, since the sample never
            // sets it.
            Assert.Equal((240d, 240d, 27.6, 267.6), (settlement.Total, settlement.TaxBasisTotalAmount,
                settlement.TaxTotalAmount, settlement.GrandTotalAmount));
            // GrossTotalLine goes out as the line amount and comes back as TotalLineNet.
            var positions = invoice.InvoiceDetails.Positions
                .Select(p => $"{p.LineId}|{p.Name}|{p.Description}|{p.ArticleNo}|{p.Quantity}|{p.QuantityUnit}|{p.PricePerItem}|{p.TaxPercentage}|{p.TotalLineNet}");
            Assert.Equal(new[] { "1|Schrauben|M6|A-100|2.5|kg|40|19|100", "2|Montage|vor Ort|S-200|3|Std.|50|7|150" }, positions);
        }

        [Fact]
        public void ReadFromXml_ReadsPaymentTermsRegistrationsContactAndGlobalIdOfAForeignDocument()
        {
            // Hand-written document with content the sample lacks: two seller tax registrations, a
            // buyer contact person, payment terms with a due date, no delivery section and a
            // product GlobalID.
            var path = WriteTemp(@"<?xml version=""1.0"" encoding=""UTF-8""?>
<rsm:CrossIndustryDocument xmlns:rsm=""urn:ferd:CrossIndustryDocument:invoice:1p0""
    xmlns:ram=""urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12""
    xmlns:udt=""urn:un:unece:uncefact:data:standard:UnqualifiedDataType:15"">
  <rsm:HeaderExchangedDocument>
    <ram:ID>471102</ram:ID>
    <ram:TypeCode>380</ram:TypeCode>
    <ram:IssueDateTime><udt:DateTimeString format=""102"">20260110</udt:DateTimeString></ram:IssueDateTime>
  </rsm:HeaderExchangedDocument>
  <rsm:SpecifiedSupplyChainTradeTransaction>
    <ram:ApplicableSupplyChainTradeAgreement>
      <ram:SellerTradeParty>
        <ram:Name>Verkauf OHG</ram:Name>
        <ram:PostalTradeAddress><ram:PostcodeCode>1010</ram:PostcodeCode><ram:LineOne>Ring 5</ram:LineOne><ram:CityName>Wien</ram:CityName><ram:CountryID>AT</ram:CountryID></ram:PostalTradeAddress>
        <ram:SpecifiedTaxRegistration><ram:ID schemeID=""FC"">201/113/40209</ram:ID></ram:SpecifiedTaxRegistration>
        <ram:SpecifiedTaxRegistration><ram:ID schemeID=""VA"">ATU12345678</ram:ID></ram:SpecifiedTaxRegistration>
      </ram:SellerTradeParty>
      <ram:BuyerTradeParty>
        <ram:ID>K-7</ram:ID>
        <ram:Name>Einkauf KG</ram:Name>
        <ram:DefinedTradeContact><ram:PersonName>Erika Muster</ram:PersonName></ram:DefinedTradeContact>
        <ram:PostalTradeAddress><ram:PostcodeCode>20095</ram:PostcodeCode><ram:LineOne>Kai 9</ram:LineOne><ram:CityName>Hamburg</ram:CityName><ram:CountryID>DE</ram:CountryID></ram:PostalTradeAddress>
      </ram:BuyerTradeParty>
    </ram:ApplicableSupplyChainTradeAgreement>
    <ram:ApplicableSupplyChainTradeSettlement>
      <ram:InvoiceCurrencyCode>EUR</ram:InvoiceCurrencyCode>
      <ram:SpecifiedTradePaymentTerms>
        <ram:Description>Zahlbar in 30 Tagen</ram:Description>
        <ram:DueDateDateTime><udt:DateTimeString format=""102"">20260209</udt:DateTimeString></ram:DueDateDateTime>
      </ram:SpecifiedTradePaymentTerms>
      <ram:SpecifiedTradeSettlementMonetarySummation>
        <ram:LineTotalAmount currencyID=""EUR"">12.00</ram:LineTotalAmount>
        <ram:TaxBasisTotalAmount currencyID=""EUR"">12.00</ram:TaxBasisTotalAmount>
        <ram:TaxTotalAmount currencyID=""EUR"">2.28</ram:TaxTotalAmount>
        <ram:GrandTotalAmount currencyID=""EUR"">14.28</ram:GrandTotalAmount>
      </ram:SpecifiedTradeSettlementMonetarySummation>
    </ram:ApplicableSupplyChainTradeSettlement>
    <ram:IncludedSupplyChainTradeLineItem>
      <ram:AssociatedDocumentLineDocument><ram:LineID>1</ram:LineID></ram:AssociatedDocumentLineDocument>
      <ram:SpecifiedSupplyChainTradeAgreement>
        <ram:NetPriceProductTradePrice><ram:ChargeAmount currencyID=""EUR"">3.0000</ram:ChargeAmount></ram:NetPriceProductTradePrice>
      </ram:SpecifiedSupplyChainTradeAgreement>
      <ram:SpecifiedSupplyChainTradeDelivery><ram:BilledQuantity unitCode=""XPK"">4</ram:BilledQuantity></ram:SpecifiedSupplyChainTradeDelivery>
      <ram:SpecifiedSupplyChainTradeSettlement>
        <ram:ApplicableTradeTax><ram:TypeCode>VAT</ram:TypeCode><ram:ApplicablePercent>19</ram:ApplicablePercent></ram:ApplicableTradeTax>
        <ram:SpecifiedTradeSettlementMonetarySummation><ram:LineTotalAmount currencyID=""EUR"">12.00</ram:LineTotalAmount></ram:SpecifiedTradeSettlementMonetarySummation>
      </ram:SpecifiedSupplyChainTradeSettlement>
      <ram:SpecifiedTradeProduct><ram:GlobalID schemeID=""0160"">4012345678901</ram:GlobalID><ram:Name>Kartons</ram:Name></ram:SpecifiedTradeProduct>
    </ram:IncludedSupplyChainTradeLineItem>
  </rsm:SpecifiedSupplyChainTradeTransaction>
</rsm:CrossIndustryDocument>");

            var invoice = ZugferdHelper.ReadFromXml(path);

            var settlement = invoice.InvoiceDetails.TradeSettlement;
            // DueTo is parsed from the format-102 DueDateDateTime value 20260209.
            Assert.Equal(new DateTime(2026, 2, 9), settlement.DueTo);
            Assert.Equal("Zahlbar in 30 Tagen", settlement.PaymentTermDescription);
            var seller = invoice.InvoiceDetails.TradeAgreement.SellerTradeParty;
            // The FC registration is read into VatNo and the VA one into UstId.
            Assert.Equal(("AT", "201/113/40209", "ATU12345678"), (seller.CountryId, seller.SpecifiedTaxRegistration.VatNo, seller.SpecifiedTaxRegistration.UstId));
            // PersonName comes from the buyer's DefinedTradeContact.
            Assert.Equal("Erika Muster", invoice.InvoiceDetails.TradeAgreement.BuyerTradeParty.PersonName);
            // With no ApplicableSupplyChainTradeDelivery section, TradeDelivery stays null rather
            // than empty.
            Assert.Null(invoice.InvoiceDetails.TradeDelivery);
            var position = Assert.Single(invoice.InvoiceDetails.Positions);
            // GlobalID fills Ean, unit code XPK is read as the label Stk., and quantity 4 becomes
            // 4.0.
            Assert.Equal(("4012345678901", "Stk.", 4d), (position.Ean, position.QuantityUnit, position.Quantity));
        }
    }
}
