// Stand-in for Konik's io.konik.InvoiceTransformer and io.konik.ObjectFactory. The transformer
// writes and reads the ZUGFeRD 1.0 CrossIndustryDocument through the XML mapping of the model.
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using io.konik.zugferd;

namespace io.konik
{
    public class InvoiceTransformer
    {
        internal const string Rsm = "urn:ferd:CrossIndustryDocument:invoice:1p0";
        internal const string Ram = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12";
        internal const string Udt = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:15";

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Invoice));

        public byte[] fromModel(Invoice invoice)
        {
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add("rsm", Rsm);
            namespaces.Add("ram", Ram);
            namespaces.Add("udt", Udt);
            var output = new MemoryStream();
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };
            using (var writer = XmlWriter.Create(output, settings))
            {
                Serializer.Serialize(writer, invoice, namespaces);
            }

            return output.ToArray();
        }

        public Invoice toModel(Stream input) => (Invoice)Serializer.Deserialize(input);
    }

    public class ObjectFactory
    {
    }
}
