// Stand-ins for Konik's line items (io.konik.zugferd.entity.trade.item): the item with its line
// document, prices, billed quantity, tax and line total.
using System.Xml.Serialization;
using io.konik.zugferd.unqualified;
using java.math;
using java.util;

namespace io.konik.zugferd.entity.trade.item
{
    public class Item
    {
        [XmlElement("AssociatedDocumentLineDocument")] public PositionDocument position;
        [XmlElement("SpecifiedSupplyChainTradeAgreement")] public SpecifiedAgreement agreement;
        [XmlElement("SpecifiedSupplyChainTradeDelivery")] public SpecifiedDelivery delivery;
        [XmlElement("SpecifiedSupplyChainTradeSettlement")] public SpecifiedSettlement settlement;
        [XmlElement("SpecifiedTradeProduct")] public Product product;

        public PositionDocument getPosition() => position;

        public void setPosition(PositionDocument position) => this.position = position;

        public Product getProduct() => product;

        public void setProduct(Product product) => this.product = product;

        public SpecifiedDelivery getDelivery() => delivery;

        public void setDelivery(SpecifiedDelivery delivery) => this.delivery = delivery;

        public SpecifiedAgreement getAgreement() => agreement;

        public void setAgreement(SpecifiedAgreement agreement) => this.agreement = agreement;

        public SpecifiedSettlement getSettlement() => settlement;

        public void setSettlement(SpecifiedSettlement settlement) => this.settlement = settlement;
    }

    public class SpecifiedAgreement
    {
        [XmlElement("GrossPriceProductTradePrice")] public GrossPrice grossPrice;
        [XmlElement("NetPriceProductTradePrice")] public Price netPrice;

        public Price getNetPrice() => netPrice;

        public SpecifiedAgreement setNetPrice(Price netPrice) { this.netPrice = netPrice; return this; }

        public void setGrossPrice(GrossPrice grossPrice) => this.grossPrice = grossPrice;
    }

    public class SpecifiedDelivery
    {
        [XmlElement("BilledQuantity")] public Quantity billed;

        public Quantity getBilled() => billed;

        public void setBilled(Quantity billed) => this.billed = billed;
    }

    public class SpecifiedSettlement
    {
        [XmlElement("ApplicableTradeTax")] public ArrayList<ItemTax> tradeTax = new ArrayList<ItemTax>();
        [XmlElement("SpecifiedTradeSettlementMonetarySummation")] public SpecifiedMonetarySummation monetarySummation;

        public void addTradeTax(ItemTax tax) => tradeTax.Add(tax);

        public ArrayList<ItemTax> getTradeTax() => tradeTax;

        public SpecifiedMonetarySummation getMonetarySummation() => monetarySummation;

        public void setMonetarySummation(SpecifiedMonetarySummation monetarySummation) => this.monetarySummation = monetarySummation;
    }

    public class SpecifiedMonetarySummation
    {
        [XmlElement("LineTotalAmount")] public Amount lineTotal;

        public Amount getLineTotal() => lineTotal;

        public void setLineTotal(Amount lineTotal) => this.lineTotal = lineTotal;
    }

    public class SpecifiedTax
    {
        [XmlElement("ApplicablePercent")] public string percentage;

        public BigDecimal getPercentage() => new BigDecimal(percentage);
    }

    public class ItemTax : SpecifiedTax
    {
        public ItemTax setPercentage(BigDecimal percentage) { this.percentage = percentage.ToString(); return this; }
    }
}
