/*
 * Holds one day's date, high, low and close for a symbol as the raw text fields from a price file
 * line; nothing is parsed or checked.
 */
using System.Timers;


namespace PairTradeXL
{
    public class Stock
    {
        private string vDateTs;
        private string vHigh;
        private string vLow;
        private string vClose;

        public string DateTs
        {
            get { return vDateTs; }
            set { vDateTs = value; }
        }

        public string High
        {
            get { return vHigh; }
            set { vHigh = value; }
        }

        public string Low
        {
            get { return vLow; }
            set { vLow = value; }
        }

        public string Close
        {
            get { return vClose; }
            set { vClose = value; }
        }
    }
}
