// Stand-ins for Konik's trade transaction (io.konik.zugferd.entity.trade): agreement, delivery,
// settlement with its taxes and totals, and the line items.
using System.Xml.Serialization;
using com.neovisionaries.i18n;
using io.konik.zugferd.entity.trade.item;
using io.konik.zugferd.unece.codes;
using io.konik.zugferd.unqualified;
using java.math;
using java.util;

namespace io.konik.zugferd.entity.trade
{
    [XmlType(Namespace = InvoiceTransformer.Ram)]
    public class Trade
    {
        [XmlElement("ApplicableSupplyChainTradeAgreement")] public Agreement agreement;
        [XmlElement("ApplicableSupplyChainTradeDelivery")] public Delivery delivery;
        [XmlElement("ApplicableSupplyChainTradeSettlement")] public Settlement settlement;
        [XmlElement("IncludedSupplyChainTradeLineItem")] public ArrayList<Item> items = new ArrayList<Item>();

        public Agreement getAgreement() => agreement;

        public void setAgreement(Agreement agreement) => this.agreement = agreement;

        public Delivery getDelivery() => delivery;

        public void setDelivery(Delivery delivery) => this.delivery = delivery;

        public Settlement getSettlement() => settlement;

        public void setSettlement(Settlement settlement) => this.settlement = settlement;

        public void addItem(Item item) => items.Add(item);

        public ArrayList<Item> getItems() => items;
    }

    public class Agreement
    {
        [XmlElement("BuyerReference")] public string buyerReference;
        [XmlElement("SellerTradeParty")] public TradeParty seller;
        [XmlElement("BuyerTradeParty")] public TradeParty buyer;
        [XmlElement("ApplicableTradeDeliveryTerms")] public DeliveryTerms deliveryTerms;

        public TradeParty getSeller() => seller;

        public Agreement setSeller(TradeParty seller) { this.seller = seller; return this; }

        public TradeParty getBuyer() => buyer;

        public Agreement setBuyer(TradeParty buyer) { this.buyer = buyer; return this; }

        public string getBuyerReference() => buyerReference;

        public Agreement setBuyerReference(string buyerReference) { this.buyerReference = buyerReference; return this; }

        public string getDeliveryTerms() => deliveryTerms?.code;

        public Agreement setDeliveryTerms(string deliveryTerms) { this.deliveryTerms = new DeliveryTerms { code = deliveryTerms }; return this; }
    }

    public class DeliveryTerms
    {
        [XmlElement("DeliveryTypeCode")] public string code;
    }

    public class Delivery
    {
        [XmlElement("ActualDeliverySupplyChainEvent")] public SupplyChainEvent actualDelivery;

        public Delivery()
        {
        }

        public Delivery(ZfDate actualDelivery)
        {
            this.actualDelivery = new SupplyChainEvent { occurrence = actualDelivery };
        }

        public ZfDate getActualDelivery() => actualDelivery?.occurrence;
    }

    public class SupplyChainEvent
    {
        [XmlElement("OccurrenceDateTime")] public ZfDate occurrence;
    }

    public class Settlement
    {
        [XmlElement("PaymentReference")] public string paymentReference;
        [XmlElement("InvoiceCurrencyCode")] public string currency;
        [XmlElement("SpecifiedTradeSettlementPaymentMeans")] public ArrayList<PaymentMeans> paymentMeans = new ArrayList<PaymentMeans>();
        [XmlElement("ApplicableTradeTax")] public ArrayList<TradeTax> tradeTax = new ArrayList<TradeTax>();
        [XmlElement("SpecifiedTradeAllowanceCharge")] public ArrayList<SpecifiedAllowanceCharge> allowanceCharges = new ArrayList<SpecifiedAllowanceCharge>();
        [XmlElement("SpecifiedTradePaymentTerms")] public ArrayList<PaymentTerm> paymentTerms = new ArrayList<PaymentTerm>();
        [XmlElement("SpecifiedTradeSettlementMonetarySummation")] public MonetarySummation monetarySummation;

        public string getPaymentReference() => paymentReference;

        public Settlement setPaymentReference(string paymentReference) { this.paymentReference = paymentReference; return this; }

        public CurrencyCode getCurrency() => currency == null ? null : new CurrencyCode(currency);

        public Settlement setCurrency(CurrencyCode currency) { this.currency = currency.name(); return this; }

        public MonetarySummation getMonetarySummation() => monetarySummation;

        public Settlement setMonetarySummation(MonetarySummation monetarySummation) { this.monetarySummation = monetarySummation; return this; }

        public ArrayList<PaymentMeans> getPaymentMeans() => paymentMeans;

        public Settlement addPaymentMeans(PaymentMeans paymentMeans) { this.paymentMeans.Add(paymentMeans); return this; }

        public void addTradeTax(TradeTax tradeTax) => this.tradeTax.Add(tradeTax);

        public void addAllowanceCharge(SpecifiedAllowanceCharge allowanceCharge) => allowanceCharges.Add(allowanceCharge);

        public ArrayList<PaymentTerm> getPaymentTerms() => paymentTerms;
    }

    public class MonetarySummation
    {
        [XmlElement("LineTotalAmount")] public Amount lineTotal;
        [XmlElement("ChargeTotalAmount")] public Amount chargeTotal;
        [XmlElement("AllowanceTotalAmount")] public Amount allowanceTotal;
        [XmlElement("TaxBasisTotalAmount")] public Amount taxBasisTotal;
        [XmlElement("TaxTotalAmount")] public Amount taxTotal;
        [XmlElement("GrandTotalAmount")] public Amount grandTotal;

        public Amount getLineTotal() => lineTotal;

        public MonetarySummation setLineTotal(Amount lineTotal) { this.lineTotal = lineTotal; return this; }

        public MonetarySummation setChargeTotal(Amount chargeTotal) { this.chargeTotal = chargeTotal; return this; }

        public MonetarySummation setAllowanceTotal(Amount allowanceTotal) { this.allowanceTotal = allowanceTotal; return this; }

        public Amount getTaxBasisTotal() => taxBasisTotal;

        public MonetarySummation setTaxBasisTotal(Amount taxBasisTotal) { this.taxBasisTotal = taxBasisTotal; return this; }

        public Amount getTaxTotal() => taxTotal;

        public MonetarySummation setTaxTotal(Amount taxTotal) { this.taxTotal = taxTotal; return this; }

        public Amount getGrandTotal() => grandTotal;

        public MonetarySummation setGrandTotal(Amount grandTotal) { this.grandTotal = grandTotal; return this; }
    }

    public class TradeTax
    {
        [XmlElement("CalculatedAmount")] public Amount calculated;
        [XmlElement("TypeCode")] public string type;
        [XmlElement("BasisAmount")] public Amount basis;
        [XmlElement("ApplicablePercent")] public string percentage;

        public TradeTax setPercentage(BigDecimal percentage) { this.percentage = percentage.ToString(); return this; }

        public TradeTax setCalculated(Amount calculated) { this.calculated = calculated; return this; }

        public TradeTax setBasis(Amount basis) { this.basis = basis; return this; }

        public TradeTax setType(TaxCode type) { this.type = type.ToString(); return this; }
    }
}
