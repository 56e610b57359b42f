/*
 * Holds one record of document numbers, codes, dates and amounts as plain properties. Five groups,
 * Disc, Tax, Frght, Misc and Ar, repeat the same four fields: an account number, a department, a
 * nullable decimal amount and a DebitCredit string. Nothing here totals the groups or checks them
 * against each other.
 */
using NodaTime;

namespace EntityModel.Models
{
    public class Strinvce
    {
        public int DocNo { get; set; }
        public string InvNo { get; set; }
        public string Department { get; set; }
        public string FileType { get; set; }
        /// <summary>
        /// RefNo, RefDocNo and TrxDocNo are nullable ints while DocNo is not, so a new instance has
        /// DocNo 0 and the others null.
        /// </summary>
        public int? RefNo { get; set; }
        public string Tax { get; set; }
        public string InvDesc { get; set; }
        public LocalDate? InvDate { get; set; }
        public string InvNote { get; set; }
        public string CustCode { get; set; }
        public string ShipToCode { get; set; }
        public string Posted { get; set; }
        public string Recurring { get; set; }
        public string TermsCode { get; set; }
        /// <summary>
        /// DueDate and DiscDate are stored values; this class does not derive them from InvDate or
        /// TermsCode.
        /// </summary>
        public LocalDate? DueDate { get; set; }
        public LocalDate? DiscDate { get; set; }
        public decimal? DiscPct { get; set; }
        public string PoNo { get; set; }
        public LocalDate? PoDate { get; set; }
        public string DiscAcctNo { get; set; }
        public string DiscDepartment { get; set; }
        public decimal? DiscAmount { get; set; }
        public string DiscDebitCredit { get; set; }
        public string TaxAcctNo { get; set; }
        public string TaxDepartment { get; set; }
        public decimal? TaxAmount { get; set; }
        public string TaxDebitCredit { get; set; }
        public string FrghtAcctNo { get; set; }
        public string FrghtDepartment { get; set; }
        public decimal? FrghtAmount { get; set; }
        public string FrghtDebitCredit { get; set; }
        public string MiscAcctNo { get; set; }
        public string MiscDepartment { get; set; }
        public decimal? MiscAmount { get; set; }
        public string MiscDebitCredit { get; set; }
        public string ArAcctNo { get; set; }
        public string ArDepartment { get; set; }
        public decimal? ArAmount { get; set; }
        public string ArDebitCredit { get; set; }
        public string OkToPost { get; set; }
        public string RecurrRef { get; set; }
        public string GrossEntry { get; set; }
        public string CurrencyCode { get; set; }
        /// <summary>
        /// CurrExRate and HomeCurrAmount are independent nullable decimals; HomeCurrAmount is not
        /// computed from the rate here.
        /// </summary>
        public decimal? CurrExRate { get; set; }
        public decimal? HomeCurrAmount { get; set; }
        public string OzExemption { get; set; }
        public string OzWsRetail { get; set; }
        public int? RefDocNo { get; set; }
        public int? TrxDocNo { get; set; }
        public string CreditReason { get; set; }
    }
}
