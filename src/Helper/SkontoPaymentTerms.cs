/*
 * Pairs a description with a BasisPeriodMeasure holding limit and percent.
 */
namespace valmetra.Zugferd.Helper
{
    public class SkontoPaymentTerms
    {
        public string Description { get; set; }
        public BasisPeriodMeasure BasisPeriodMeasure { get; set; }
    }
}
