// Stand-in for Konik's io.konik.PdfHandler. The PDF work is handed on to PDFsharp: the invoice's
// XML is attached to the source PDF as the embedded file ZUGFeRD-invoice.xml, and read back from
// the catalog's /Names /EmbeddedFiles tree.
using System.IO;
using System.Linq;
using io.konik.zugferd;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace io.konik
{
    public class PdfHandler
    {
        private const string AttachmentName = "ZUGFeRD-invoice.xml";

        private readonly InvoiceTransformer transformer = new InvoiceTransformer();

        public void appendInvoice(Invoice invoice, Stream input, Stream output)
        {
            var document = PdfReader.Open(input, PdfDocumentOpenMode.Modify);
            document.AddEmbeddedFile(AttachmentName, new MemoryStream(transformer.fromModel(invoice)));
            document.Save(output, false);
            output.Flush();
        }

        public Invoice extractInvoice(Stream input)
        {
            var document = PdfReader.Open(input, PdfDocumentOpenMode.Import);
            var names = document.Internals.Catalog.Elements.GetDictionary("/Names");
            var file = FindEmbeddedFile(names?.Elements.GetDictionary("/EmbeddedFiles"));
            return file == null ? null : transformer.toModel(new MemoryStream(file.Stream.UnfilteredValue));
        }

        private static PdfDictionary FindEmbeddedFile(PdfDictionary node)
        {
            var names = node?.Elements.GetArray("/Names");
            for (var i = 0; names != null && i + 1 < names.Elements.Count; i += 2)
            {
                if (names.Elements.GetString(i) == AttachmentName)
                {
                    return names.Elements.GetDictionary(i + 1).Elements.GetDictionary("/EF").Elements.GetDictionary("/F");
                }
            }

            var kids = node?.Elements.GetArray("/Kids");
            return kids == null
                ? null
                : Enumerable.Range(0, kids.Elements.Count).Select(i => FindEmbeddedFile(kids.Elements.GetDictionary(i))).FirstOrDefault(file => file != null);
        }
    }
}
