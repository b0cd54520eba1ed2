/*
 * Converts invoices between the program's own Invoice model and the io.konik ZUGFeRD model, which
 * runs as Java code through IKVM. Writing builds a konik header and trade (parties, agreement,
 * delivery, settlement, items) from the client invoice, serializes it with the shared
 * InvoiceTransformer, and then reformats amount and quantity elements in the resulting XML.
 * Reading parses XML, or extracts the XML embedded in a PDF through the shared PdfHandler, and
 * maps the konik model back through the header, agreement, settlement, delivery and position
 * mappers. Every public entry point except CreateZugferdInvoiceFromInvoice calls Init first,
 * because the transformer and handler exist only once Init has run.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using io.konik;
using io.konik.zugferd;
using io.konik.zugferd.entity;
using io.konik.zugferd.entity.trade;
using io.konik.zugferd.entity.trade.item;
using io.konik.zugferd.profile;
using io.konik.zugferd.unece.codes;
using io.konik.zugferd.unqualified;
using java.io;
using java.math;
using com.neovisionaries.i18n;
using ikvm.runtime;
using valmetra.Zugferd.Helper;
using DocumentCode = io.konik.zugferd.unece.codes.DocumentCode;
using TaxCategory = io.konik.zugferd.unece.codes.TaxCategory;
using Invoice = valmetra.Zugferd.Helper.Invoice;
using File = System.IO.File;

#endregion

namespace valmetra.Zugferd.Export
{
    public static class ZugferdHelper
    {
        /// <summary>
        /// Format code handed to ZfDateFactory.create whenever a date is written; the date text set
        /// on that object is always produced with _dateTimeFormat.
        /// </summary>
        private static string _dateTimeFormatNo = "102";

        /// <summary>
        /// Pattern used both to write dates into the konik model and to parse them back with
        /// ParseExact, as eight digits of year, month and day with no separators, so the two
        /// directions must stay in step.
        /// </summary>
        private static string _dateTimeFormat = "yyyyMMdd";

        /// <summary>
        /// Set by Init before the warm-up runs, so the nested Init calls made during the warm-up
        /// return at once instead of recursing.
        /// </summary>
        private static bool _initialized;

        /// <summary>
        /// Created once by Init and shared by every conversion; null until Init has run.
        /// </summary>
        private static InvoiceTransformer _transformer;

        /// <summary>
        /// Created once by Init next to the transformer and used only for the PDF embedding and
        /// extraction calls.
        /// </summary>
        private static PdfHandler _handler;

        /// <summary>
        /// Opens the XML file as a Java stream, lets the transformer build the konik model, and
        /// maps that model to the client Invoice; the stream is closed when the method returns.
        /// </summary>
        public static Invoice ReadFromXml(string filePath)
        {
            Init();
            using var inputStream = new FileInputStream(filePath);
            var invoice = _transformer.toModel(inputStream);
            return CreateZugferdInvoiceFromInvoice(invoice);
        }

        /// <summary>
        /// Idempotent setup that every public entry point calls before touching _transformer or
        /// _handler.
        /// </summary>
        public static void Init()
        {
            if (_initialized)
            {
                return;
            }

            // Makes the classes of the assembly holding ObjectFactory visible to the Java boot
            // class loader, which has to happen before the transformer and handler are
            // constructed.
            Startup.addBootClassPathAssembly(typeof(ObjectFactory).Assembly);
            _transformer = new InvoiceTransformer();
            _handler = new PdfHandler();
            // The flag is set before the warm-up because WarmUpZugferdHelper calls
            // GenerateZugferdXml and ReadFromXml, which call Init again; setting it afterwards
            // would recurse without end.
            _initialized = true;
            WarmUpZugferdHelper();
        }

        public class TradeTaxSummiert
        {
            public double Percentage;
            public double Amount;
        }

        /// <summary>
        /// Builds the konik invoice from the client header and details, serializes it, and
        /// post-processes the XML text; with removeNullValueNodes set, elements whose text content
        /// is empty or whitespace are also dropped.
        /// </summary>
        public static string GenerateZugferdXml(Invoice zugferdInvoice, bool removeNullValueNodes = false)
        {
            Init();
            // The invoice is created at the EXTENDED conformance level, and the header and trade
            // are attached before serialization.
            var mappedInvoice = new io.konik.zugferd.Invoice(ConformanceLevel.EXTENDED);


            var header = CreateHeaderForInvoice(zugferdInvoice.InvoiceHeader);
            mappedInvoice.setHeader(header);

            var trade = CreateTradeForInvoice(zugferdInvoice.InvoiceDetails);

            mappedInvoice.setTrade(trade);
            // The transformer returns bytes, which are decoded as UTF-8 and parsed so the amount
            // elements can be rewritten below.
            var xmlString = Encoding.UTF8.GetString(_transformer.fromModel(mappedInvoice));
            var xDoc = XElement.Parse(xmlString);
            // Elements are matched by substring of their full name, so any element whose name
            // contains one of these fragments is reformatted to two decimals. Amounts are built
            // from doubles with BigDecimal(double), whose text is the exact binary expansion, so a
            // value such as 0.1 would otherwise be written with dozens of digits.
            foreach (XElement node in xDoc.Descendants().Where(x => x.Name.ToString().Contains("LineTotalAmount")
                                                                     || x.Name.ToString().Contains("ChargeTotalAmount")

                                                                     || x.Name.ToString()
                                                                         .Contains("AllowanceTotalAmount")
                                                                     || x.Name.ToString().Contains("TaxBasisTotalAmount")

                                                                     || x.Name.ToString().Contains("TaxTotalAmount")
                                                                     || x.Name.ToString().Contains("GrandTotalAmount")
                                                                     || x.Name.ToString().Contains("ApplicablePercent")
                                                                     || x.Name.ToString().Contains("CalculatedAmount")
                                                                     || x.Name.ToString().Contains("BasisAmount")))
            {
                node.Value = Convert.ToDouble(node.Value, CultureInfo.InvariantCulture).ToString("####0.00", CultureInfo.InvariantCulture);
            }

            // Unit prices and billed quantities keep four decimals instead, so a quantity of 1 is
            // written as "1.0000".
            foreach (XElement node in xDoc.Descendants().Where(x => x.Name.ToString().Contains("ChargeAmount")
                                                                     || x.Name.ToString().Contains("BilledQuantity")))
            {
                node.Value = Convert.ToDouble(node.Value, CultureInfo.InvariantCulture).ToString("####0.0000", CultureInfo.InvariantCulture);
            }

            // Compact output without indentation; this string is returned as is when empty nodes
            // are kept.
            xmlString = xDoc.ToString(SaveOptions.DisableFormatting);
            if (removeNullValueNodes)
            {
                // Value is the concatenated text of all descendants, so a parent whose children
                // are all empty is removed along with them.
                xDoc.Descendants().Where(element => string.IsNullOrWhiteSpace(element.Value)).Remove();
                xmlString = xDoc.ToString(SaveOptions.DisableFormatting);
            }

            return xmlString;
        }

        /// <summary>
        /// Embeds an existing ZUGFeRD XML file into a PDF and writes the result to destinationPath.
        /// </summary>
        public static void AppendPdfWithZugferdXml(string sourcePdfPath, string xmlPath, string destinationPath)
        {
            Init();
            using var xmlStream = new FileInputStream(xmlPath);
            // The XML is parsed into the konik model before the PDF streams are opened, so a file
            // the transformer cannot read fails before the destination file is created.
            var invoice = _transformer.toModel(xmlStream);

            using var inputStream = new FileInputStream(sourcePdfPath);
            using var outputStream = new FileOutputStream(destinationPath);
            // The handler reads the source PDF stream and writes the PDF with the embedded invoice
            // to the output stream; all three streams are closed when the method returns.
            _handler.appendInvoice(invoice, inputStream, outputStream);
        }

        /// <summary>
        /// Maps a konik invoice to the client model in two independent parts, header and details,
        /// without calling Init.
        /// </summary>
        public static Invoice CreateZugferdInvoiceFromInvoice(io.konik.zugferd.Invoice invoice)
        {
            var clientInvoice = new Invoice();
            clientInvoice.InvoiceHeader = CreateInvoiceHeaderFromInvoice(invoice);
            clientInvoice.InvoiceDetails = CreateInvoiceDetailsFromInvoice(invoice);
            return clientInvoice;
        }

        /// <summary>
        /// Each part of the details comes from its own mapper; delivery may come back null when the
        /// source carries no actual delivery date.
        /// </summary>
        private static InvoiceDetails CreateInvoiceDetailsFromInvoice(io.konik.zugferd.Invoice invoice)
        {
            var details = new InvoiceDetails();
            details.TradeAgreement = CreateTradeAgreementFromInvoice(invoice);
            details.TradeSettlement = CreateTradeSettlementFromInvoice(invoice);
            details.TradeDelivery = CreateTradeDeliveryFromInvoice(invoice);
            details.Positions = CreatePositionsFromInvoice(invoice);
            return details;
        }

        /// <summary>
        /// Builds one client position per trade item that has a product; the quantity unit is
        /// converted with TranslateUnitToString.
        /// </summary>
        private static ZugferdPosition[] CreatePositionsFromInvoice(io.konik.zugferd.Invoice invoice)
        {
            var result = new List<ZugferdPosition>();
            // The Java list is copied to an array and cast item by item, because it cannot be
            // enumerated as a typed C# sequence directly.
            foreach (var item in invoice.getTrade().getItems().toArray().Cast<Item>())
            {
                var product = item.getProduct();
                var lineTotal = item.getSettlement().getMonetarySummation().getLineTotal().getValue().doubleValue();
                io.konik.zugferd.unqualified.ID globalId = null;
                // Any exception from reading the global ID leaves the EAN empty; with a null
                // product the call throws as well, which is caught here, and the item is then
                // skipped by the check below.
                try
                {
                    globalId = product.getGlobalId();
                }
                catch (Exception)
                {
                    globalId = null;
                }

                var position = item.getPosition();
                if (product != null)
                {
                    // The line total feeds both GrossTotalLine and TotalLineNet, and the position
                    // number feeds both LineId and PositionNo. Only the first trade tax of the
                    // item gives TaxPercentage, and First throws if the item has none.
                    result.Add(new ZugferdPosition
                    {
                        Name = product.getName(),
                        Description = product.getDescription(),
                        ArticleNo = product.getSellerAssignedId(),
                        Quantity = item.getDelivery().getBilled().getValue().doubleValue(),
                        QuantityUnit = item.getDelivery().getBilled().getUnit().TranslateUnitToString(),
                        PricePerItem = item.getAgreement().getNetPrice().getChargeAmount().getValue().doubleValue(),
                        TaxPercentage = item.getSettlement().getTradeTax().toArray().Cast<SpecifiedTax>().First()
                            .getPercentage().doubleValue(),
                        GrossTotalLine = lineTotal,
                        TotalLineNet = lineTotal,
                        LineId = position != null ? position.getPosition() : string.Empty,
                        Ean = globalId != null ? globalId.getValue() : string.Empty,
                        PositionNo = position != null ? position.getPosition() : string.Empty
                    });
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Returns null when the trade has no delivery or the delivery has no actual delivery date.
        /// </summary>
        private static TradeDelivery CreateTradeDeliveryFromInvoice(io.konik.zugferd.Invoice invoice)
        {
            var occurrenceZfDate = invoice.getTrade().getDelivery()?.getActualDelivery();
            if (occurrenceZfDate == null)
            {
                return null;
            }

            // The date text must match _dateTimeFormat exactly, otherwise ParseExact throws a
            // FormatException; culture 1031 is the German culture.
            var occurrenceDate = DateTime.ParseExact(occurrenceZfDate.toString(), _dateTimeFormat,
                new CultureInfo(1031));
            return new TradeDelivery {OccurrenceDateTime = occurrenceDate};
        }

        /// <summary>
        /// When there are no payment terms, DueTo falls back to the current local time and the
        /// description stays empty. Total and TaxBasisTotalAmount are both read from the tax basis
        /// total, where Total is written. Only the first payment terms entry and the first payment
        /// means entry are read.
        /// </summary>
        private static TradeSettlement CreateTradeSettlementFromInvoice(io.konik.zugferd.Invoice invoice)
        {
            var settlement = invoice.getTrade().getSettlement();

            var monetarySummation = settlement.getMonetarySummation();
            var paymentTerm = settlement.getPaymentTerms().toArray().Cast<PaymentTerm>().FirstOrDefault();

            string paymentTermDescription = string.Empty;
            var dueTo = DateTime.Now;
            if (paymentTerm != null)
            {
                // All description lines of the first payment term are joined with CRLF; for
                // example "a" and "b" become "a\r\nb".
                paymentTermDescription = string.Join("\r\n", paymentTerm.getDescriptions().toArray().Cast<string>());
                // Same eight-digit parsing as the other dates, so a due date in another text form
                // throws.
                dueTo = DateTime.ParseExact(paymentTerm.getDue().toString(), _dateTimeFormat, new CultureInfo(1031));
            }

            var paymentMean = settlement.getPaymentMeans().toArray().Cast<PaymentMeans>().FirstOrDefault();
            var bic = string.Empty;
            var iban = string.Empty;
            if (paymentMean != null)
            {
                // A missing institution or account leaves the BIC or IBAN as an empty string
                // instead of null.
                bic = paymentMean.getPayeeInstitution()?.getBic() ?? string.Empty;
                iban = paymentMean.getPayeeAccount()?.getIban() ?? string.Empty;
            }


            return new TradeSettlement
            {
                PaymentReference = settlement.getPaymentReference()
                , CurrencyCode = settlement.getCurrency().name()
                , Total = monetarySummation.getTaxBasisTotal().getValue().doubleValue()
                , TaxBasisTotalAmount = monetarySummation.getTaxBasisTotal().getValue().doubleValue()
                , TaxTotalAmount = monetarySummation.getTaxTotal().getValue().doubleValue()
                , GrandTotalAmount = monetarySummation.getGrandTotal().getValue().doubleValue()
                , PaymentTermDescription = paymentTermDescription
                , Bic = bic
                , Iban = iban
                , DueTo = dueTo
            };
        }

        /// <summary>
        /// Maps seller and buyer from the agreement. Registrations of type FC fill VatNo and those
        /// of type VA fill UstId, taking the first of each type, and a missing type gives an empty
        /// string.
        /// </summary>
        private static TradeAgreement CreateTradeAgreementFromInvoice(io.konik.zugferd.Invoice invoice)
        {
            var agreement = invoice.getTrade().getAgreement();
            var seller = agreement.getSeller();
            var sellerAddress = seller.getAddress();

            var buyer = agreement.getBuyer();

            var buyerAddress = buyer.getAddress();

            var sellerRegistrations = seller.getTaxRegistrations().toArray();
            var sellerVatRegistration =
                sellerRegistrations.Cast<TaxRegistration>()
                    .FirstOrDefault(registration => registration.getType() == Reference.FC);
            var sellerUstIdRegistration =
                sellerRegistrations.Cast<TaxRegistration>()
                    .FirstOrDefault(registration => registration.getType() == Reference.VA);
            var buyerRegistrations = buyer.getTaxRegistrations().toArray();
            var buyerVatRegistration =
                buyerRegistrations.Cast<TaxRegistration>()
                    .FirstOrDefault(registration => registration.getType() == Reference.FC);
            var buyerUstIdRegistration =
                buyerRegistrations.Cast<TaxRegistration>()
                    .FirstOrDefault(registration => registration.getType() == Reference.VA);

            // Only the seller address is defaulted, to an empty German address; the buyer and its
            // address are used directly, so both must be present.
            if (sellerAddress == null)
            {
                sellerAddress = new Address("", "", "", CountryCode.DE);
            }

            var sellerCountryCode = sellerAddress.getCountry();
            var buyerCountryCode = buyerAddress.getCountry();

            // The contact is optional, and a missing one gives an empty PersonName.
            var buyerContact = buyer.getContact();
            var response = new TradeAgreement
            {
                SellerTradeParty = new SellerTradeParty
                {
                    Name = seller.getName()
                    , Street = sellerAddress.getLineOne()
                    , CityName = sellerAddress.getCity()
                    , CountryId = sellerCountryCode.getAlpha2()
                    , Zip = sellerAddress.getPostcode()
                    , SpecifiedTaxRegistration = new SpecifiedTaxRegistration
                    {
                        UstId = sellerUstIdRegistration != null
                            ? sellerUstIdRegistration.getTaxNumber()
                            : string.Empty,
                        VatNo = sellerVatRegistration != null ? sellerVatRegistration.getTaxNumber() : string.Empty
                    }
                }
            };


            response.BuyerTradeParty = new BuyerTradeParty
            {
                Name = buyer.getName()
                , CityName = buyerAddress.getCity()
                , CountryId = buyerCountryCode.getAlpha2()
                , PersonName = buyerContact?.getName() ?? string.Empty,
            };

            response.BuyerTradeParty.Street = buyerAddress.getLineOne();
            response.BuyerTradeParty.ZipCode = buyerAddress.getPostcode();
            response.BuyerTradeParty.SpecifiedTaxRegistration = new SpecifiedTaxRegistration
                {
                    UstId = buyerUstIdRegistration != null ? buyerUstIdRegistration.getTaxNumber() : string.Empty,
                    VatNo = buyerVatRegistration != null ? buyerVatRegistration.getTaxNumber() : string.Empty,
                };
            response.BuyerReference = agreement.getBuyerReference();
            response.DeliveryTerms = agreement.getDeliveryTerms();

            return response;
        }

        /// <summary>
        /// Maps the invoice number, the issue date (parsed with _dateTimeFormat) and all notes into
        /// a single Note string.
        /// </summary>
        private static InvoiceHeader CreateInvoiceHeaderFromInvoice(io.konik.zugferd.Invoice invoice) 
        {
            var header = invoice.getHeader();
            var notes = header.getNotes();
            var issuedDate = DateTime.ParseExact(header.getIssued().toString(), _dateTimeFormat,
                new CultureInfo(1031));
            // Every content line of every note is flattened in order and joined with CRLF; notes
            // ["a", "b"] and ["c"] give "a\r\nb\r\nc".
            var noteSets = notes.toArray().Cast<Note>().Select(note => note.getContents().toArray().Cast<string>());
            return new InvoiceHeader
                {InvoiceNo = header.getInvoiceNumber(), Note = string.Join("\r\n", noteSets.SelectMany(contents => contents)), InvoiceDate = issuedDate};
        }

        /// <summary>
        /// The parties are built first because the agreement needs both of them. Delivery is set
        /// only when a date is present, and items are added in the order of Positions, which must
        /// not be null.
        /// </summary>
        private static io.konik.zugferd.entity.trade.Trade CreateTradeForInvoice(InvoiceDetails invoiceDetails)
        {
            var trade = new io.konik.zugferd.entity.trade.Trade();

            TradeParty sellerTradeParty = CreateSellerTradeParty(invoiceDetails);
            TradeParty buyerTradeParty = CreateBuyerTradeParty(invoiceDetails);
            Agreement tradeAgreement = CreateTradeAgreement(invoiceDetails, sellerTradeParty, buyerTradeParty);

            trade.setAgreement(tradeAgreement);
            SetDeliveryForTrade(invoiceDetails, trade);

            trade.setSettlement(CreateTradeSettlement(invoiceDetails));

            foreach (var position in invoiceDetails.Positions)
            {
                trade.addItem(CreateTradeItemForPosition(position));
            }

            return trade;
        }

        /// <summary>
        /// Builds one konik trade item from a client position, with all amounts in EUR.
        /// </summary>
        private static Item CreateTradeItemForPosition(ZugferdPosition zugferdPosition) 
        {
            // BigDecimal(double) keeps the exact binary value of the price, and GenerateZugferdXml
            // later rounds the text of the matching elements.
            var itemPrice = new Amount(new BigDecimal(zugferdPosition.PricePerItem), CurrencyCode.EUR);
            var item = new Item();
            // LineId becomes the position number; PositionNo is not written.
            item.setPosition(new PositionDocument(zugferdPosition.LineId));

            var product = new Product();
            product.setName(zugferdPosition.Name);
            product.setBuyerAssignedId(zugferdPosition.ArticleNo);
            product.setDescription(zugferdPosition.Description);
            // ArticleNo is written both as buyer-assigned and as seller-assigned ID, and reading
            // back uses only the seller-assigned one.
            product.setSellerAssignedId(zugferdPosition.ArticleNo);
            item.setProduct(product);

            var delivery = new SpecifiedDelivery();
            delivery.setBilled(new Quantity(new BigDecimal(zugferdPosition.Quantity),
                zugferdPosition.QuantityUnit.TranslateStringToUnit()));
            item.setDelivery(delivery);

            var agreement = new SpecifiedAgreement();
            // The same amount object serves as net price, as its charge amount and as the gross
            // price, so net and gross unit prices are equal.
            agreement.setNetPrice(new Price(itemPrice).setChargeAmount(itemPrice))
                .setGrossPrice(new GrossPrice(itemPrice));

            item.setAgreement(agreement);

            var settlement = new SpecifiedSettlement();
            var summation = new SpecifiedMonetarySummation();
            // The item line total comes from GrossTotalLine, and the item tax carries only a
            // percentage, with no type, category or amount.
            var lineTotal = new Amount(new BigDecimal(zugferdPosition.GrossTotalLine), CurrencyCode.EUR);
            settlement.addTradeTax(
                new ItemTax().setPercentage(new BigDecimal(zugferdPosition.TaxPercentage)));
            summation.setLineTotal(lineTotal);
            settlement.setMonetarySummation(summation);

            item.setSettlement(settlement);
            return item;
        }

        /// <summary>
        /// Builds the settlement from the allowance charges, one trade tax per distinct position
        /// tax rate, the monetary summation and a single payment means. Both TradeAllowanceCharges
        /// and Positions are enumerated, so neither may be null.
        /// </summary>
        private static Settlement CreateTradeSettlement(InvoiceDetails invoiceDetails)
        {
            var tradeTaxes = new List<TradeTax>();
            var allowanceCharges = new List<SpecifiedAllowanceCharge>();
            var totalAllowanceCharge = 0d;
            var totalCharge = 0d;
            // Indicator false marks a discount and true a surcharge. A discount's ActualAmount is
            // added to totalAllowanceCharge and a surcharge's to totalCharge. Each entry is tagged
            // as VAT category S at its CalculationPercent.
            foreach (var tradeAllowanceCharge in invoiceDetails.TradeAllowanceCharges)
            {
                var allowanceCharge = new SpecifiedAllowanceCharge();
                if (!tradeAllowanceCharge.Indicator)
                {
                    allowanceCharge.setDiscount();
                }
                else
                {
                    allowanceCharge.setSurcharge();
                }

                // The actual amount is passed as invariant text, so BigDecimal gets the shortest
                // decimal form of the double instead of its binary expansion.
                allowanceCharge.setActual(new Amount(new BigDecimal(tradeAllowanceCharge.ActualAmount.ToString(CultureInfo.InvariantCulture)),
                    CurrencyCode.EUR));
                totalAllowanceCharge += tradeAllowanceCharge.Indicator ? 0 : tradeAllowanceCharge.ActualAmount;
                totalCharge += tradeAllowanceCharge.Indicator ? tradeAllowanceCharge.ActualAmount : 0;
                allowanceCharge.setBasis(new Amount(new BigDecimal(tradeAllowanceCharge.BasisAmount),
                    CurrencyCode.EUR));
                allowanceCharge.setReason(tradeAllowanceCharge.Reason);
                var tax = new AppliedTax();
                tax.setType(TaxCode.VAT);
                tax.setCategory(TaxCategory.S);
                tax.setPercentage(new BigDecimal(tradeAllowanceCharge.CalculationPercent));
                allowanceCharge.setCategory(tax);
                allowanceCharges.Add(allowanceCharge);
            }

            // Positions are grouped by an anonymous type wrapping the rate, so the key is read as
            // Percentage.TaxPercentage. The rates are compared as doubles by exact equality, both
            // for grouping and for matching allowance charges.
            var taxGroups = invoiceDetails.Positions.GroupBy(x => new
                {
                    x.TaxPercentage
                }).Select(y =>
                    new
                    {
                        Percentage = y.Key, Amount = y.Sum(z => z.GrossTotalLine),
                        AllowanceAmount = invoiceDetails.TradeAllowanceCharges
                            .Where(j => j.CalculationPercent == y.Key.TaxPercentage).Sum(k => k.Indicator ? -k.ActualAmount : k.ActualAmount)
                    }
                );
            foreach (var taxItem in taxGroups)
            {
                // The tax per rate is taken from the group's line totals minus the discounts and
                // plus the surcharges whose CalculationPercent equals that rate exactly, rounded
                // half away from zero to cents. Example: lines 810 at 19 and an allowance of 10
                // at 19 give basis 800 and tax 152.00. An allowance whose percent matches no line
                // rate is left out of every basis.
                var calculatedTax = Math.Round((taxItem.Amount - taxItem.AllowanceAmount) * (taxItem.Percentage.TaxPercentage / 100), 2, MidpointRounding.AwayFromZero);
                // The percentage is passed as invariant text, so a rate of 19 becomes exactly 19,
                // while the basis is built from the double difference.
                var tax = new TradeTax().setPercentage(new BigDecimal(taxItem.Percentage.TaxPercentage.ToString(CultureInfo.InvariantCulture)))
                    .setCalculated(new Amount(new BigDecimal(calculatedTax),
                        CurrencyCode.EUR)).setBasis(new Amount(new BigDecimal(taxItem.Amount - taxItem.AllowanceAmount),
                        CurrencyCode.EUR)).setType(TaxCode.VAT);
                tradeTaxes.Add(tax);
            }

            // The line total is Total plus the summed discounts minus the summed surcharges, while
            // the tax basis total is Total itself, so Total is expected to be net after allowances
            // and charges. Example: Total 800 with discounts of 10 gives a line total of 810 and a
            // basis of 800. The tax and grand totals are copied from the input, not recomputed
            // from the groups above. Currency is always EUR.
            var settlement = new Settlement().setPaymentReference(invoiceDetails.TradeSettlement.PaymentReference)
                .setCurrency(CurrencyCode.EUR)
                .setMonetarySummation(new MonetarySummation()
                    .setLineTotal(new Amount(
                        new BigDecimal(invoiceDetails.TradeSettlement.Total + totalAllowanceCharge - totalCharge),
                        CurrencyCode.EUR))
                    .setChargeTotal(new Amount(new BigDecimal(totalCharge), CurrencyCode.EUR))
                    .setAllowanceTotal(new Amount(new BigDecimal(totalAllowanceCharge),CurrencyCode.EUR))
                    .setTaxBasisTotal(new Amount(
                        new BigDecimal(invoiceDetails.TradeSettlement.Total),
                        CurrencyCode.EUR))
                    .setTaxTotal(
                        new Amount(new BigDecimal(invoiceDetails.TradeSettlement.TaxTotalAmount),
                            CurrencyCode.EUR))
                    .setGrandTotal(new Amount(
                        new BigDecimal(invoiceDetails.TradeSettlement.GrandTotalAmount),
                        CurrencyCode.EUR)))
                .addPaymentMeans(new PaymentMeans()
                    .setPayeeInstitution(new FinancialInstitution(invoiceDetails.TradeSettlement.Bic))
                    .setPayeeAccount(new CreditorFinancialAccount(invoiceDetails.TradeSettlement.Iban))
                            .setCode(PaymentMeansCode._31)
                    .addInformation(invoiceDetails.TradeSettlement.PaymentTermDescription));
            // The trade taxes are attached after the summation and the single payment means (code
            // _31 with BIC, IBAN and PaymentTermDescription as information), and the allowance
            // charges follow in input order.
            foreach (var tradeTax in tradeTaxes)
            {
                settlement.addTradeTax(tradeTax);
            }

            foreach (var allowanceCharge in allowanceCharges)
            {
                settlement.addAllowanceCharge(allowanceCharge);
            }

            return settlement;
        }

        /// <summary>
        /// Sets the delivery only when a date was given; a DateTime left at its default is
        /// DateTime.MinValue and is skipped. TradeDelivery itself is dereferenced, so it must not
        /// be null.
        /// </summary>
        private static void SetDeliveryForTrade(InvoiceDetails invoiceDetails, io.konik.zugferd.entity.trade.Trade trade)
        {
            if (invoiceDetails.TradeDelivery.OccurrenceDateTime > DateTime.MinValue)
            {
                // The date goes in as eight-digit text on a ZfDate created with the shared format
                // code, matching what the readers parse.
                var occurrenceZfDate = ZfDateFactory.create(_dateTimeFormatNo);
                occurrenceZfDate.setDate(invoiceDetails.TradeDelivery.OccurrenceDateTime.ToString(_dateTimeFormat));
                trade.setDelivery(new Delivery(occurrenceZfDate));
            }
        }

        /// <summary>
        /// Combines the two parties with the buyer reference and delivery terms; the client
        /// PersonName, CountryId and VatNo are not written.
        /// </summary>
        private static Agreement CreateTradeAgreement(InvoiceDetails invoiceDetails, TradeParty sellerTradeParty,
            TradeParty buyerTradeParty)
        {
            var tradeAgreement = new Agreement()
                .setSeller(sellerTradeParty)
                .setBuyer(buyerTradeParty)
                .setBuyerReference(invoiceDetails.TradeAgreement.BuyerReference)
                .setDeliveryTerms(invoiceDetails.TradeAgreement.DeliveryTerms);
            return tradeAgreement;
        }

        /// <summary>
        /// The address arguments are zip, street and city, and the country is always DE whatever
        /// CountryId holds. The buyer ID is set here, while the seller gets none.
        /// </summary>
        private static TradeParty CreateBuyerTradeParty(InvoiceDetails invoiceDetails)
        {
            var buyerTradeParty = new TradeParty()
                .setName(invoiceDetails.TradeAgreement.BuyerTradeParty.Name)
                .setAddress(new Address(invoiceDetails.TradeAgreement.BuyerTradeParty.ZipCode,
                    invoiceDetails.TradeAgreement.BuyerTradeParty.Street, invoiceDetails.TradeAgreement.BuyerTradeParty.CityName,
                    CountryCode.DE)).setId(invoiceDetails.TradeAgreement.BuyerTradeParty.Id);

            // Only a non-blank UstId is written, as a VA registration, so VatNo never reaches the
            // XML and reads back as empty.
            if (!string.IsNullOrWhiteSpace(invoiceDetails.TradeAgreement.BuyerTradeParty
                    .SpecifiedTaxRegistration?.UstId))
            {
                buyerTradeParty.addTaxRegistrations(new TaxRegistration(invoiceDetails.TradeAgreement
                        .BuyerTradeParty.SpecifiedTaxRegistration.UstId)
                    .setType(Reference.VA));
            }

            return buyerTradeParty;
        }

        /// <summary>
        /// Same mapping as for the buyer, without an ID: the name, a VA registration only when
        /// UstId is not blank, and an address fixed to DE.
        /// </summary>
        private static TradeParty CreateSellerTradeParty(InvoiceDetails invoiceDetails)
        {
            var sellerTradeParty = new TradeParty().setName(invoiceDetails.TradeAgreement.SellerTradeParty.Name);
            if (!String.IsNullOrWhiteSpace(invoiceDetails.TradeAgreement.SellerTradeParty.SpecifiedTaxRegistration
                    ?.UstId))
            {
                sellerTradeParty.addTaxRegistrations(new TaxRegistration(invoiceDetails.TradeAgreement
                        .SellerTradeParty.SpecifiedTaxRegistration.UstId)
                    .setType(Reference.VA));
            }

            // The seller's postcode comes from Zip, where the buyer uses ZipCode.
            sellerTradeParty.setAddress(new Address(invoiceDetails.TradeAgreement.SellerTradeParty.Zip,
                invoiceDetails.TradeAgreement.SellerTradeParty.Street,
                invoiceDetails.TradeAgreement.SellerTradeParty.CityName,
                CountryCode.DE));
            return sellerTradeParty;
        }

        /// <summary>
        /// The document code is always _380, and the name depends on the sign of Value: 1000 gives
        /// "RECHNUNG", while zero or a negative value gives "GUTSCHRIFT".
        /// </summary>
        private static io.konik.zugferd.entity.Header CreateHeaderForInvoice(InvoiceHeader invoiceHeader)
        {
            var issued = ZfDateFactory.create(_dateTimeFormatNo);
            issued.setDate(invoiceHeader.InvoiceDate.ToString(_dateTimeFormat));
            // One note is always added, even when the client note is empty.
            var header = new io.konik.zugferd.entity.Header()
                .setInvoiceNumber(invoiceHeader.InvoiceNo)
                .setCode(DocumentCode._380)
                .setIssued(issued)
                .setName(invoiceHeader.Value > 0 ? "RECHNUNG": "GUTSCHRIFT")
                .addNote(new Note(invoiceHeader.Note));
            return header;
        }

        /// <summary>
        /// Runs a full write and read cycle once during Init on a fixed sample invoice, so the Java
        /// code paths are exercised before the first real call.
        /// </summary>
        private static void WarmUpZugferdHelper()
        {
            var invoiceHeader = CreateInvoiceHeader();
            var invoiceDetails = CreateInvoiceDetails();
            var invoice = new Invoice
            {
                InvoiceHeader = invoiceHeader,
                InvoiceDetails = invoiceDetails
            };
            // This call re-enters Init, which returns at once because _initialized is already set.
            var xml = GenerateZugferdXml(invoice);
            // Three temporary files are created; the XML and the embedded PDF resource are written
            // to two of them.
            var xmlPath = Path.GetTempFileName();
            var pdfPath = Path.GetTempFileName();
            var destinationPath = Path.GetTempFileName();
            File.WriteAllText(xmlPath, xml);
            var warmUpResource = Assembly.GetExecutingAssembly()
                .GetManifestResourceStream("ZugferdHelper.WarmUp.pdf");

            File.WriteAllBytes(pdfPath, warmUpResource.ReadToEnd());
            // Reads the generated XML back through the transformer and the reverse mappers; the
            // result is discarded, and all three temporary files are deleted afterwards.
            ReadFromXml(xmlPath);
            File.Delete(destinationPath);
            File.Delete(pdfPath);
            File.Delete(xmlPath);
        }

        /// <summary>
        /// Sample details that fill every path the writers dereference: the agreement with both
        /// parties and UstIds, a delivery date, the settlement and one position.
        /// </summary>
        private static InvoiceDetails CreateInvoiceDetails()
        {
            var invoiceDetails = new InvoiceDetails();
            invoiceDetails.TradeAgreement = new TradeAgreement
            {
                BuyerReference = "0001",
                BuyerTradeParty = new BuyerTradeParty
                {
                    Name = "Muster Handel AG",
                    CityName = "Musterstadt",
                    CountryId = "DE",
                    PersonName = "Max Mustermann",
                    Street = "Musterstraße 1",
                    ZipCode = "12345",
                    SpecifiedTaxRegistration = new SpecifiedTaxRegistration
                    {
                        UstId = "DE12345678",
                    }
                },
                SellerTradeParty = new SellerTradeParty
                {
                    Name = "Muster Handel AG",
                    CityName = "Musterstadt",
                    CountryId = "DE",
                    Street = "Musterstraße 1",
                    SpecifiedTaxRegistration =
                        new SpecifiedTaxRegistration
                        {
                            UstId = "DE12345678",
                        },
                    Zip = "12345"
                },
                DeliveryTerms = "Lieferbedingungen"
            };

            // UtcNow is later than DateTime.MinValue, so SetDeliveryForTrade writes a delivery and
            // the reader parses it back.
            invoiceDetails.TradeDelivery = new TradeDelivery
            {
                OccurrenceDateTime = DateTime.UtcNow,
            };

            invoiceDetails.TradeSettlement = new TradeSettlement
            {
                CurrencyCode = "EUR",
                Total = 810, //Gesamtpreis ohne Steuer und Umlagen, 
                DuePayableAmount = 1000,
                DueTo = DateTime.UtcNow.Add(TimeSpan.FromDays(5)),
                GrandTotalAmount = 1000,
                PaymentReference = "Reference",
                TaxTotalAmount = 190,
                TaxBasisTotalAmount = 810,
                PaymentTypeText = "Test",
                PaymentTermDescription = "Test",
                AllowanceTotalAmount = 0,
                Iban = "DE89 3704 0044 0532 0130 00",
                Bic = "COBADEFFXXX"
            };
            // A single position at a 19 percent rate gives one trade tax group in
            // CreateTradeSettlement.
            invoiceDetails.Positions = new[]
            {
                new ZugferdPosition
                {
                    ArticleNo = "01",
                    Description = "Test",
                    Discount = 0,
                    Name = "Toller Test",
                    Quantity = 1,
                    QuantityUnit = "Stk.",
                    Ean = "1234567891234",
                    TaxPercentage = 19,
                    TotalLineNet = 810,
                    LineId = "01",
                    GrossTotalLine = 810,
                    PricePerItem = 810,
                    PositionNo = "1"
                }
            };
            // A single default allowance charge is given because CreateTradeSettlement enumerates
            // the array, and a null array would throw.
            invoiceDetails.TradeAllowanceCharges = new[] {new TradeAllowanceCharge()};
            return invoiceDetails;
        }

        /// <summary>
        /// The positive Value makes the sample header use the "RECHNUNG" name.
        /// </summary>
        private static InvoiceHeader CreateInvoiceHeader()
        {
            return new InvoiceHeader
            {
                InvoiceNo = "0001",
                InvoiceDate = DateTime.UtcNow,
                Note = "Danke sehr",
                Value = 1000
            };
        }

        /// <summary>
        /// Extracts the invoice embedded in the PDF with the shared handler and maps it to the
        /// client model; the stream is closed on return.
        /// </summary>
        public static Invoice GetXmlInvoiceFromPdf(string filePath)
        {
            Init();
            using var inputStream = new FileInputStream(filePath);
            var invoice = _handler.extractInvoice(inputStream);
            return CreateZugferdInvoiceFromInvoice(invoice);
        }
    }

   
}
