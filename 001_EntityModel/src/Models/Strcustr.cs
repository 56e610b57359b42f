/*
 * Holds one wide record of codes, contact and address strings, money balances and dates, plus a
 * set of properties marked NotMapped. Balances and limits such as CreditLimit, AcctBal and
 * StmtAmount are nullable decimals, and dates are NodaTime LocalDate values with no zone. Entity
 * Framework Core leaves the NotMapped members out of the model, so they are never read from or
 * written to the database. They live only on the in-memory object, and their values are lost when
 * an instance is reloaded.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Strcustr
    {
        public string CustCode { get; set; }
        public string BridgeCode { get; set; }
        public string BusName { get; set; }
        public string Taxable { get; set; }
        public string Contact { get; set; }
        public string Phone { get; set; }
        public string FaxPhone { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public string ArType { get; set; }
        public string Preferred { get; set; }
        public string Frequent { get; set; }
        public string OzWsRetail { get; set; }
        /// <summary>
        /// StmtCycle is a nullable short, limited to -32768 to 32767.
        /// </summary>
        public short? StmtCycle { get; set; }
        public string FinChg { get; set; }
        public decimal? CreditLimit { get; set; }
        public decimal? OrderLimit { get; set; }
        public string OzExemption { get; set; }
        public string TermsCode { get; set; }
        public string ActGrp { get; set; }
        public string ArAcctDflt { get; set; }
        public string ArDepartmentDflt { get; set; }
        public NodaTime.LocalDate? StmtDate { get; set; }
        public decimal? StmtAmount { get; set; }
        public decimal? AcctBal { get; set; }
        public NodaTime.LocalDate? ObtainedDate { get; set; }
        public NodaTime.LocalDate? LastOrderDate { get; set; }
        public NodaTime.LocalDate? LastPayDate { get; set; }
        public NodaTime.LocalDate? InactiveDate { get; set; }
        public decimal? OnAcctAmt { get; set; }
        public decimal? ArchBal { get; set; }
        public string SlsPsnCode { get; set; }
        public string TrdDsCode { get; set; }
        public string StTxCode { get; set; }
        public string CoTxCode { get; set; }
        public string CiTxCode { get; set; }
        public string CommCode { get; set; }
        public string PayMethod { get; set; }
        public string CardNo { get; set; }
        /// <summary>
        /// ExpDate is a string here, unlike the LocalDate dates around it, so it is neither parsed
        /// nor range-checked.
        /// </summary>
        public string ExpDate { get; set; }
        public string CardHolder { get; set; }
        public string CcMethod { get; set; }
        public string MtaxFc { get; set; }
        public string CurrencyCode { get; set; }
        public string MtaxFreight { get; set; }
        public string MtaxMisc { get; set; }
        public string ShipViaCd { get; set; }
        public string Message { get; set; }
        public string Insurance { get; set; }
        public string AcnNo { get; set; }
        public string BrnNo { get; set; }
        public string EmailAddress { get; set; }
        public string CustClass { get; set; }
        public string AreaCode { get; set; }
        public string HoldFlag { get; set; }
        public string MobPhone { get; set; }
        public NodaTime.LocalDate? SetupDate { get; set; }
        public string ParentAcct { get; set; }
        /// <summary>
        /// The P-prefixed fields form a second address block next to Address1, Address2, City,
        /// State and Zip; nothing copies one block to the other.
        /// </summary>
        public string PAddress1 { get; set; }
        public string PAddress2 { get; set; }
        public string PCity { get; set; }
        public string PState { get; set; }
        public string PPostcode { get; set; }
        public string CustomerType { get; set; }
        public string ArCustomerNumber { get; set; }
        public string ExpenseAccount { get; set; }
        public string SalesAccount { get; set; }
        /// <summary>
        /// Udf1 to Udf10 are ten free string slots with no typing or validation.
        /// </summary>
        public string Udf1 { get; set; }
        public string Udf2 { get; set; }
        public string Udf3 { get; set; }
        public string Udf4 { get; set; }
        public string Udf5 { get; set; }
        public string Udf6 { get; set; }
        public string Udf7 { get; set; }
        public string Udf8 { get; set; }
        public string Udf9 { get; set; }
        public string Udf10 { get; set; }
        public string ApplyCubiscan { get; set; }
        public string DoNotPost { get; set; }
        public string ExtCustCode { get; set; }
        public string Escalation1 { get; set; }
        public string Escalation2 { get; set; }
        public string Escalation3 { get; set; }
        public string Escalation4 { get; set; }
        public string CustCategory { get; set; }
        public string BusinessType { get; set; }
        public decimal? YearlyBudget { get; set; }
        public string EngagementCycle { get; set; }
        public NodaTime.LocalDate? LastMeetDate { get; set; }
        public string MarketAnalysis { get; set; }
        public string CustomerAnalysis { get; set; }
        public string SpecificReportingRequirement { get; set; }
        public string PresentationLink { get; set; }
        /// <summary>
        /// flCode, riskLevyCode and riksLevyUse have no column, so they start null on every loaded
        /// instance and must be filled in by code after loading.
        /// </summary>
        [NotMapped]
        public string flCode { get; set; }
        [NotMapped]
        public string riskLevyCode { get; set; }
        [NotMapped]
        public string riksLevyUse { get; set; }
        /// <summary>
        /// highlighted defaults to false. closingDateFormatted, a non-nullable DateTime, defaults
        /// to DateTime.MinValue when nothing assigns it.
        /// </summary>
        [NotMapped]
        public bool highlighted { get; set; }
        [NotMapped]
        public DateTime closingDateFormatted { get; set; }
        /// <summary>
        /// cubicRate is a nullable float with no column, so it is null after loading until
        /// something assigns it.
        /// </summary>
        [NotMapped]
        public float? cubicRate { get; set; }
        /// <summary>
        /// inActive, Notes and AdminFee are unmapped strings; InactiveDate above is a separate
        /// mapped date that nothing here links to inActive.
        /// </summary>
        [NotMapped]
        public string inActive { get; set; }
        [NotMapped]
        public string Notes { get; set; }
        [NotMapped]
        public string AdminFee { get; set; }
    }
}
