/*
 * Holds the delivery date; Format is fixed to "102" with no setter.
 */
using System;

namespace valmetra.Zugferd.Helper
{
    public class TradeDelivery
    {
        public DateTime OccurrenceDateTime { get; set; }
        public string Format => "102";

    }
}
