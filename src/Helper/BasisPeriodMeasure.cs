namespace valmetra.Zugferd.Helper
{
    /// <summary>
    /// One cash-discount step. The unit is always DAY and cannot be set.
    /// </summary>
    public class BasisPeriodMeasure
    {
        public string UnitCode => "DAY"; // Diese Begrenzung ist Pflicht, wird aber nicht weiter verwendet. Dieser kann nicht von uns manipuliert werden.
        public double LimitDue { get; set; }
        public double CalculationPercent { get; set; }
    }
}
