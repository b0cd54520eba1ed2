namespace valmetra.Zugferd.Helper
{
    /// <summary>
    /// Pairs a tax percentage with an amount.
    /// </summary>
    public class AdditionalTaxInformations
    {
        public double Taxpercent { get; set; }
        public double Value { get; set; }
    }
}
