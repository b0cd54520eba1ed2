/*
 * Describes one invoice line: identifiers, name, description, quantity and unit, unit price, net
 * and gross totals, tax rate and discount.
 */
using System;

namespace valmetra.Zugferd.Helper
{
    public class ZugferdPosition
    {
        public string LineId { get; set; }
        public double GrossTotalLine { get; set; }
        /// <summary>
        /// Currency, tax type, category and scheme are fixed per line and cannot be set.
        /// </summary>
        public string CurrencyId => "EUR";
        public string QuantityUnit { get; set; }
        public double Quantity { get; set; }
        public double TotalLineNet { get; set; }
        public string TypeCode => "VAT";
        public string CategoryCode => "S";
        public string SchemaId => "0160";

        public string Ean { get; set; }
        public string ArticleNo { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Decimal, while every other amount here is double.
        /// </summary>
        public decimal Discount { get; set; }
        public double TaxPercentage { get; set; }
        public double PricePerItem { get; set; }
        public string PositionNo { get; set; }
    }
}
