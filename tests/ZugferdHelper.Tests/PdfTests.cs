/*
 * Tests that ZugferdHelper can embed invoice XML in a PDF and read it back. The inputs are a copy
 * of the warm-up PDF embedded in the ZugferdHelper assembly and a three-page PDF built with
 * PdfSharp, both in temp files. AppendPdfWithZugferdXml attaches XML generated from the shared
 * sample invoice. The test checks that the page count is kept, that no file stays locked, and that
 * GetXmlInvoiceFromPdf returns the same invoice as ReadFromXml, except for the due date. The bare
 * warm-up PDF carries no invoice, so extracting from it must throw NullReferenceException.
 */
using System;
using System.IO;
using System.Text.Json;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using valmetra.Zugferd.Export;
using Xunit;

namespace valmetra.Zugferd.Tests
{
    public class PdfTests
    {
        private static string WarmUpPdf()
        {
            var path = Path.GetTempFileName();
            using (var resource = typeof(ZugferdHelper).Assembly.GetManifestResourceStream("ZugferdHelper.WarmUp.pdf"))
            using (var file = File.Create(path))
            {
                resource.CopyTo(file);
            }

            return path;
        }

        private static string ThreePagePdf()
        {
            var path = Path.GetTempFileName();
            var document = new PdfDocument();
            for (var i = 0; i < 3; i++)
            {
                document.AddPage();
            }

            document.Save(path);
            return path;
        }

        [Fact]
        public void AppendPdfWithZugferdXml_AttachesTheInvoiceThatGetXmlInvoiceFromPdfReadsBack()
        {
            var xmlPath = Path.GetTempFileName();
            File.WriteAllText(xmlPath, ZugferdHelper.GenerateZugferdXml(ZugferdHelperTests.CreateSampleInvoice()));
            var fromXml = ZugferdHelper.ReadFromXml(xmlPath);

            foreach (var (source, pages) in new[] { (WarmUpPdf(), 1), (ThreePagePdf(), 3) })
            {
                var destination = Path.GetTempFileName();
                ZugferdHelper.AppendPdfWithZugferdXml(source, xmlPath, destination);
                foreach (var path in new[] { source, xmlPath, destination })
                {
                    // Opening each file exclusively with FileShare.None throws IOException if the
                    // append left any handle open on the source, the XML or the destination.
                    File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
                }

                Assert.Equal(pages, PdfReader.Open(destination, PdfDocumentOpenMode.Import).PageCount);
                var fromPdf = ZugferdHelper.GetXmlInvoiceFromPdf(destination);
                // DueTo is taken out of the comparison by copying the XML-side value over. Every
                // other property must serialize to identical JSON.
                fromPdf.InvoiceDetails.TradeSettlement.DueTo = fromXml.InvoiceDetails.TradeSettlement.DueTo;
                Assert.Equal(JsonSerializer.Serialize(fromXml), JsonSerializer.Serialize(fromPdf));
            }
        }

        [Fact]
        public void GetXmlInvoiceFromPdf_FailsOnAPdfWithoutAnInvoice()
        {
            Assert.Throws<NullReferenceException>(() => ZugferdHelper.GetXmlInvoiceFromPdf(WarmUpPdf()));
        }
    }
}
