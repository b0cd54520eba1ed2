// Stand-ins for Konik's entities (io.konik.zugferd.entity): the document header, the parties, the
// payment means and terms, allowances, products and prices, each mapped to its ZUGFeRD element.
using System;
using System.Linq;
using System.Xml.Serialization;
using com.neovisionaries.i18n;
using io.konik.zugferd.unece.codes;
using io.konik.zugferd.unqualified;
using java.math;
using java.util;

namespace io.konik.zugferd.entity
{
    [XmlType(Namespace = InvoiceTransformer.Ram)]
    public class Header
    {
        [XmlElement("ID")] public string invoiceNumber;
        [XmlElement("Name")] public string name;
        [XmlElement("TypeCode")] public string code;
        [XmlElement("IssueDateTime")] public ZfDate issued;
        [XmlElement("IncludedNote")] public ArrayList<Note> notes = new ArrayList<Note>();

        public string getInvoiceNumber() => invoiceNumber;

        public Header setInvoiceNumber(string invoiceNumber) { this.invoiceNumber = invoiceNumber; return this; }

        public Header setCode(DocumentCode code) { this.code = code.ToString().TrimStart('_'); return this; }

        public ZfDate getIssued() => issued;

        public Header setIssued(ZfDate issued) { this.issued = issued; return this; }

        public Header setName(string name) { this.name = name; return this; }

        public ArrayList<Note> getNotes() => notes;

        public Header addNote(Note note) { notes.Add(note); return this; }
    }

    public class Note
    {
        [XmlElement("Content")] public ArrayList<string> contents = new ArrayList<string>();

        public Note()
        {
        }

        public Note(string content)
        {
            contents.Add(content);
        }

        public ArrayList<string> getContents() => contents;
    }

    public class TradeParty
    {
        [XmlElement("ID")] public string id;
        [XmlElement("Name")] public string name;
        [XmlElement("DefinedTradeContact")] public Contact contact;
        [XmlElement("PostalTradeAddress")] public Address address;
        [XmlElement("SpecifiedTaxRegistration")] public ArrayList<TaxRegistration> taxRegistrations = new ArrayList<TaxRegistration>();

        public string getName() => name;

        public TradeParty setName(string name) { this.name = name; return this; }

        public string getId() => id;

        public TradeParty setId(string id) { this.id = id; return this; }

        public Address getAddress() => address;

        public TradeParty setAddress(Address address) { this.address = address; return this; }

        public void addTaxRegistrations(TaxRegistration taxRegistration) => taxRegistrations.Add(taxRegistration);

        public ArrayList<TaxRegistration> getTaxRegistrations() => taxRegistrations;

        public Contact getContact() => contact;
    }

    public class Contact
    {
        [XmlElement("PersonName")] public string name;

        public string getName() => name;
    }

    public class Address
    {
        [XmlElement("PostcodeCode")] public string postcode;
        [XmlElement("LineOne")] public string lineOne;
        [XmlElement("CityName")] public string city;
        [XmlElement("CountryID")] public string country;

        public Address()
        {
        }

        public Address(string postcode, string lineOne, string city, CountryCode country)
        {
            this.postcode = postcode;
            this.lineOne = lineOne;
            this.city = city;
            this.country = country.getAlpha2();
        }

        public string getPostcode() => postcode;

        public string getLineOne() => lineOne;

        public string getCity() => city;

        public CountryCode getCountry() => country == null ? null : new CountryCode(country);
    }

    public class TaxRegistration
    {
        [XmlElement("ID")] public ID id;

        public TaxRegistration()
        {
        }

        public TaxRegistration(string taxNumber)
        {
            id = new ID(taxNumber);
        }

        public TaxRegistration setType(Reference type) { id.schemeId = type.ToString(); return this; }

        public Reference? getType() => Enum.GetValues<Reference>().Cast<Reference?>().FirstOrDefault(type => type.ToString() == id?.schemeId);

        public string getTaxNumber() => id?.getValue();
    }

    public class PaymentMeans
    {
        [XmlElement("TypeCode")] public string code;
        [XmlElement("Information")] public ArrayList<string> information = new ArrayList<string>();
        [XmlElement("PayeePartyCreditorFinancialAccount")] public CreditorFinancialAccount payeeAccount;
        [XmlElement("PayeeSpecifiedCreditorFinancialInstitution")] public FinancialInstitution payeeInstitution;

        public PaymentMeans setCode(PaymentMeansCode code) { this.code = code.ToString().TrimStart('_'); return this; }

        public PaymentMeans addInformation(string information) { this.information.Add(information); return this; }

        public CreditorFinancialAccount getPayeeAccount() => payeeAccount;

        public PaymentMeans setPayeeAccount(CreditorFinancialAccount payeeAccount) { this.payeeAccount = payeeAccount; return this; }

        public FinancialInstitution getPayeeInstitution() => payeeInstitution;

        public PaymentMeans setPayeeInstitution(FinancialInstitution payeeInstitution) { this.payeeInstitution = payeeInstitution; return this; }
    }

    public class CreditorFinancialAccount
    {
        [XmlElement("IBANID")] public string iban;

        public CreditorFinancialAccount()
        {
        }

        public CreditorFinancialAccount(string iban)
        {
            this.iban = iban;
        }

        public string getIban() => iban;
    }

    public class FinancialInstitution
    {
        [XmlElement("BICID")] public string bic;

        public FinancialInstitution()
        {
        }

        public FinancialInstitution(string bic)
        {
            this.bic = bic;
        }

        public string getBic() => bic;
    }

    public class PaymentTerm
    {
        [XmlElement("Description")] public ArrayList<string> descriptions = new ArrayList<string>();
        [XmlElement("DueDateDateTime")] public ZfDate due;

        public ArrayList<string> getDescriptions() => descriptions;

        public ZfDate getDue() => due;
    }

    public class SpecifiedAllowanceCharge
    {
        [XmlElement("ChargeIndicator")] public Indicator chargeIndicator;
        [XmlElement("BasisAmount")] public Amount basis;
        [XmlElement("ActualAmount")] public Amount actual;
        [XmlElement("Reason")] public string reason;
        [XmlElement("CategoryTradeTax")] public AppliedTax category;

        public void setDiscount() => chargeIndicator = new Indicator { indicator = false };

        public void setSurcharge() => chargeIndicator = new Indicator { indicator = true };

        public void setBasis(Amount basis) => this.basis = basis;

        public void setActual(Amount actual) => this.actual = actual;

        public void setReason(string reason) => this.reason = reason;

        public void setCategory(AppliedTax category) => this.category = category;
    }

    public class AppliedTax
    {
        [XmlElement("TypeCode")] public string type;
        [XmlElement("CategoryCode")] public string category;
        [XmlElement("ApplicablePercent")] public string percentage;

        public void setType(TaxCode type) => this.type = type.ToString();

        public void setCategory(TaxCategory category) => this.category = category.ToString();

        public void setPercentage(BigDecimal percentage) => this.percentage = percentage.ToString();
    }

    public class Product
    {
        [XmlElement("GlobalID")] public ID globalId;
        [XmlElement("SellerAssignedID")] public string sellerAssignedId;
        [XmlElement("BuyerAssignedID")] public string buyerAssignedId;
        [XmlElement("Name")] public string name;
        [XmlElement("Description")] public string description;

        public ID getGlobalId() => globalId;

        public string getSellerAssignedId() => sellerAssignedId;

        public void setSellerAssignedId(string sellerAssignedId) => this.sellerAssignedId = sellerAssignedId;

        public void setBuyerAssignedId(string buyerAssignedId) => this.buyerAssignedId = buyerAssignedId;

        public string getName() => name;

        public void setName(string name) => this.name = name;

        public string getDescription() => description;

        public void setDescription(string description) => this.description = description;
    }

    public class PositionDocument
    {
        [XmlElement("LineID")] public string position;

        public PositionDocument()
        {
        }

        public PositionDocument(string position)
        {
            this.position = position;
        }

        public string getPosition() => position;
    }

    public class Price
    {
        [XmlElement("ChargeAmount")] public Amount chargeAmount;

        public Price()
        {
        }

        public Price(Amount chargeAmount)
        {
            this.chargeAmount = chargeAmount;
        }

        public Amount getChargeAmount() => chargeAmount;

        public Price setChargeAmount(Amount chargeAmount) { this.chargeAmount = chargeAmount; return this; }
    }

    public class GrossPrice : Price
    {
        public GrossPrice()
        {
        }

        public GrossPrice(Amount chargeAmount) : base(chargeAmount)
        {
        }
    }
}
