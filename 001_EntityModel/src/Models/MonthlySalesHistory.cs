namespace EntityModel.Models
{
    /// <summary>
    /// A customer's sales for one month, keyed by CustCode and MonthlyPeriod together;
    /// MonthlyPeriod is "yyyy-MM" text.
    /// </summary>
    public partial class MonthlySalesHistory
    {
        public string CustCode { get; set; }
        public string MonthlyPeriod { get; set; }
        public decimal? GrossAmount { get; set; }
    }
}
