// Stand-in for Konik's io.konik.zugferd.Invoice, the root of the ZUGFeRD model, and its
// ConformanceLevel, which names the guideline the document follows.
using System.Xml.Serialization;
using io.konik.zugferd.entity;
using io.konik.zugferd.entity.trade;
using io.konik.zugferd.profile;

namespace io.konik.zugferd
{
    [XmlRoot("CrossIndustryDocument", Namespace = InvoiceTransformer.Rsm)]
    public class Invoice
    {
        [XmlElement("SpecifiedExchangedDocumentContext")] public DocumentContext context;
        [XmlElement("HeaderExchangedDocument")] public Header header;
        [XmlElement("SpecifiedSupplyChainTradeTransaction")] public Trade trade;

        public Invoice()
        {
        }

        public Invoice(ConformanceLevel conformanceLevel)
        {
            var guideline = "urn:ferd:CrossIndustryDocument:invoice:1p0:" + conformanceLevel.ToString().ToLowerInvariant();
            context = new DocumentContext { guideline = new ContextParameter { id = guideline } };
        }

        public Header getHeader() => header;

        public void setHeader(Header header) => this.header = header;

        public Trade getTrade() => trade;

        public void setTrade(Trade trade) => this.trade = trade;
    }

    [XmlType(Namespace = InvoiceTransformer.Ram)]
    public class DocumentContext
    {
        [XmlElement("GuidelineSpecifiedDocumentContextParameter")] public ContextParameter guideline;
    }

    public class ContextParameter
    {
        [XmlElement("ID")] public string id;
    }
}

namespace io.konik.zugferd.profile
{
    /// <summary>
    /// Only EXTENDED is declared in this stub, while ZUGFeRD 1.0 and Konik's ConformanceLevel also
    /// have BASIC and COMFORT.
    /// </summary>
    public enum ConformanceLevel
    {
        EXTENDED
    }
}
