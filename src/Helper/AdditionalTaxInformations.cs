namespace valmetra.Zugferd.Helper
{
    /// <summary>
    /// Pairs a tax percentage with an amount. The class name differs from its file name.
    /// </summary>
    public class AdditionalTaxInformations
    {
        public double Taxpercent { get; set; }
        public double Value { get; set; }
    }
}
