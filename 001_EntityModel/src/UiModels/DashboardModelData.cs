/*
 * Data classes for dashboard views and the database rows behind them. Row classes such as
 * DifotDBData, FinancialDBData and ExceptionDBData hold one record each with reference, customer
 * and state fields, while the dashboard classes hold totals, counts and percentages, with many
 * chart values kept as strings. Only ShipmentData and AmountData compute anything: each exposes a
 * read-only total that sums its value fields on every read.
 */
using System.Collections.Generic;

namespace EntityModel.UiModels
{
    /// <summary>
    /// Counts and amounts as numbers, with five further values kept as strings whose format this
    /// class does not fix.
    /// </summary>
    public class DashboardData
    {
        public int outStandingCustomerCount { get; set; }
        public double invoiceOverDueAmount { get; set; }
        public double totalDueAllCustomer { get; set; }
        public double revenueFY { get; set; }
        public int openIssues { get; set; }
        public int openDeal { get; set; }
        public int openTask { get; set; }
        public int overDueTask { get; set; }
        public int lastWeekIssues { get; set; }
        /// <summary>
        /// monthIssues is double while lastWeekIssues is int; CustomerDashboardData uses int for
        /// both.
        /// </summary>
        public double monthIssues { get; set; }
        public string spendcurentFYvsLASTFY { get; set; }
        public string top10CustomersBudgetvsSpend { get; set; }
        public string paymentperformance { get; set; }
        public string consignments { get; set; }
        public string newVsReturning { get; set; }
    }


    /// <summary>
    /// Per-customer figures alongside those of DashboardData, with budget, spend and payment
    /// fields; amounts are doubles and the chart-like values are strings.
    /// </summary>
    public class CustomerDashboardData
    {
        public double totalAmountDue { get; set; }
        public double totalAmountSpend { get; set; }
        public double budgetAmount { get; set; }
        public double averageDaysToPayBill { get; set; }
        public int openIssues { get; set; }
        public int openDeal { get; set; }
        public int lastWeekIssues { get; set; }
        public int monthIssues { get; set; }
        public int openTask { get; set; }
        public int overDueTask { get; set; }
        public string paymentPerformance { get; set; }
        public string consignments { get; set; }
        public string budgetActual { get; set; }
        public string budget { get; set; }
        public string paymentTerms { get; set; }
    }

    /// <summary>
    /// One row of delivery data with nullable NodaTime dates, so a missing pickup, delivery or
    /// estimate date stays null instead of a default date.
    /// </summary>
    public class DifotDBData
    {
        public string RefNo { get; set; }
        public string DocStatus { get; set; }
        public NodaTime.LocalDate? AddDate { get; set; }
        public string CustCode { get; set; }
        public string BusName { get; set; }
        public string JobType { get; set; }
        public string Service { get; set; }
        public string SendName { get; set; }
        public string SendPostCode { get; set; }
        public string SendState { get; set; }
        public string RecName { get; set; }
        public string RecPostCode { get; set; }
        public string RecState { get; set; }
        public string TownCode { get; set; }
        public string Description { get; set; }
        public NodaTime.LocalDate? PuDate { get; set; }
        public NodaTime.LocalDate? DelDate { get; set; }
        /// <summary>
        /// Estimated days is decimal? while DeliveredDays is a plain double, so a row always has a
        /// delivered-days value, 0 by default.
        /// </summary>
        public decimal? DeliveryEstDays { get; set; }
        public NodaTime.LocalDate? DeliveryEstDate { get; set; }
        public NodaTime.LocalDate? Eventdate { get; set; }
        public double DeliveredDays { get; set; }
        public string CarrierCode { get; set; }
        public string CarrierName { get; set; }
    }

    /// <summary>
    /// Repeats the same four fields for each of eight state codes and for Nation: a total and a
    /// goal as int, and late and goal percentages as float. Nothing here links the counts to the
    /// percentages, so whoever fills the object must keep them consistent.
    /// </summary>
    public class DifotDashboardData
    {
        public int totalNSW { get; set; }
        public int goalNSW { get; set; }
        public float lateNSWPercentage { get; set; }
        public float goalNSWPercentage { get; set; }


        public int totalQLD { get; set; }
        public int goalQLD { get; set; }
        public float lateQLDPercentage { get; set; }
        public float goalQLDPercentage { get; set; }

        public int totalVIC { get; set; }
        public int goalVIC { get; set; }
        public float lateVICPercentage { get; set; }
        public float goalVICPercentage { get; set; }

        public int totalSA { get; set; }
        public int goalSA { get; set; }
        public float lateSAPercentage { get; set; }
        public float goalSAPercentage { get; set; }

        public int totalWA { get; set; }
        public int goalWA { get; set; }
        public float lateWAPercentage { get; set; }
        public float goalWAPercentage { get; set; }

        public int totalNT { get; set; }
        public int goalNT { get; set; }
        public float lateNTPercentage { get; set; }
        public float goalNTPercentage { get; set; }

        public int totalTAS { get; set; }
        public int goalTAS { get; set; }
        public float lateTASPercentage { get; set; }
        public float goalTASPercentage { get; set; }

        public int totalACT { get; set; }
        public int goalACT { get; set; }
        public float lateACTPercentage { get; set; }
        public float goalACTPercentage { get; set; }

        public int totalNation { get; set; }
        public int goalNation { get; set; }
        public float lateNationPercentage { get; set; }
        public float goalNationPercentage { get; set; }

        /// <summary>
        /// Stored separately from totalNation; the class does not require the two to match.
        /// </summary>
        public int totalConsignment { get; set; }

        public string receiverStateLate { get; set; }
    }



    /// <summary>
    /// Every field is a string, including the totals, so numbers arrive already formatted and are
    /// not summed here.
    /// </summary>
    public class DifotStateWiseDashboardData
    {
        public string receiverStateDifot { get; set; }
        public string receiverZoneDifot { get; set; }
        public string totalshipment { get; set; }
        public string totalshipmentVsLatePerZone { get; set; }
        public string totalConsignment { get; set; }
        public string totalshipmentZone { get; set; }
        public string totalLateShipmentByCarrier { get; set; }
    }

    /// <summary>
    /// Minimal row with reference, document number, carrier and receiver state.
    /// </summary>
    public class DifotShipmentDBData
    {
        public string RefNo { get; set; }
        public int DocNo { get; set; }
        public string CarrierCode { get; set; }
        public string CarrierName { get; set; }
        public string ReceiverState { get; set; }
    }


    /// <summary>
    /// One financial row; all measures are non-nullable doubles, so an absent value reads as 0
    /// rather than null.
    /// </summary>
    public class FinancialDBData
    {
        public string RefNo { get; set; }
        public int DocNo { get; set; }
        public string DocStatus { get; set; }
        public NodaTime.LocalDate? AddDate { get; set; }
        public string CustCode { get; set; }
        public string JobType { get; set; }
        public string ServiceType { get; set; }
        public string SenderState { get; set; }
        public string ReceiverState { get; set; }
        public double Amount { get; set; }
        public double ChargeableWeight { get; set; }
        public double Deadweight { get; set; }
        public double Cubed { get; set; }
        public double Items { get; set; }
        public double FuelLevy { get; set; }
        public double TotalVol { get; set; }
    }

    /// <summary>
    /// Year and month are strings, so sorting them orders by text, e.g. "10" before "9".
    /// </summary>
    public class MonthlySalesHistoryDBData
    {
        public string CustCode { get; set; }
        public string PeriodYear { get; set; }
        public string PeriodMonth { get; set; }
        public double SalesAmount { get; set; }
    }

    /// <summary>
    /// Sales total per customer code with its business name.
    /// </summary>
    public class FySalesHistoryDBData
    {
        public string CustCode { get; set; }
        public string BusName { get; set; }
        public double SalesAmount { get; set; }
    }


    /// <summary>
    /// Amount is double?, so it can hold null when no amount is set, unlike the plain doubles
    /// above.
    /// </summary>
    public class CustomerOutStandingOverdue
    {
        public double? Amount { get; set; }
    }

    /// <summary>
    /// Wraps one integer count.
    /// </summary>
    public class CustomerCount
    {
        public int count { get; set; }
    }

    /// <summary>
    /// Month is a double rather than an int, and Qty is also double.
    /// </summary>
    public class CustomerMonthlyConsignment
    {
        public string BusName { get; set; }
        public double Month { get; set; }
        public double Qty { get; set; }
    }

    /// <summary>
    /// One exception row with a delay code and its description, keyed by reference and document
    /// number.
    /// </summary>
    public class ExceptionDBData
    {
        public string RefNo { get; set; }
        public string CustCode { get; set; }
        public string RecState { get; set; }
        public int DocNo { get; set; }
        public string DelayCode { get; set; }
        public string DelayDescription { get; set; }
    }

    /// <summary>
    /// Per-state counts for eight state codes plus an overall consignment total; unlike
    /// DifotDashboardData it has no goals or percentages.
    /// </summary>
    public class ExceptionDashboardData
    {
        public int totalNSW { get; set; }
        public int totalQLD { get; set; }
        public int totalVIC { get; set; }
        public int totalSA { get; set; }
        public int totalWA { get; set; }
        public int totalNT { get; set; }
        public int totalTAS { get; set; }
        public int totalACT { get; set; }
        public int totalConsignment { get; set; }
        public string receiverStateLate { get; set; }
    }

    /// <summary>
    /// Two strings for per-carrier totals and late counts, whose format this class does not fix.
    /// </summary>
    public class OnForwardingDashboardData
    {
        public string totalShipmentByCarrier { get; set; }
        public string lateShipmentByCarrier { get; set; }
    }
    /// <summary>
    /// Totals and averages are strings, while the two shipment lists use ShipmentData rows with
    /// summed totals.
    /// </summary>
    public class FinancialDashboardData
    {
        public string totalCustomerAmount { get; set; }
        public string totalReceiverStateAmount { get; set; }
        public string totalSenderStateAmount { get; set; }
        /// <summary>
        /// Sender-to-receiver and receiver-to-sender directions are kept as separate lists of the
        /// same ShipmentData shape.
        /// </summary>
        public List<ShipmentData> shipmentFromSenderToReceiver { get; set; }
        public List<ShipmentData> shipmentFromReceiverToSender { get; set; }
        public string totalAmount { get; set; }
        public string totalConsignment { get; set; }
        public string chargeableWeightTotal { get; set; }
        public string chargeableWeightAvg { get; set; }
        public string deadWeightTotal { get; set; }
        public string deadWeightAvg { get; set; }
        public string cubedTotal { get; set; }
        public string cubedAvg { get; set; }
        public string itemsTotal { get; set; }
        public string itemsAvg { get; set; }
        public string fuelLevyTotal { get; set; }
        public string fuelLevyAvg { get; set; }
    }

    /// <summary>
    /// Same total and average strings as FinancialDashboardData, with per-sender amounts as
    /// AmountData rows.
    /// </summary>
    public class FinancialSenderStateDashboardData
    {
        public string totalSendingStateSpend { get; set; }
        public string totalSendingStateAmount { get; set; }
        public string consignmentCount { get; set; }
        public List<AmountData> totalSenderAmount { get; set; }
        public string totalConsignment { get; set; }
        public string chargeableWeightTotal { get; set; }
        public string chargeableWeightAvg { get; set; }
        public string deadWeightTotal { get; set; }
        public string deadWeightAvg { get; set; }
        public string cubedTotal { get; set; }
        public string cubedAvg { get; set; }
        public string itemsTotal { get; set; }
        public string itemsAvg { get; set; }
        public string fuelLevyTotal { get; set; }
        public string fuelLevyAvg { get; set; }
    }
    /// <summary>
    /// Three strings, one per year slot.
    /// </summary>
    public class FinancialYearlyChartDashboardData
    {
        public string firstYearData { get; set; }
        public string secondYearData { get; set; }
        public string thirdYearData { get; set; }

    }

    /// <summary>
    /// Yearly figures as a string plus AmountData rows whose total sums twelve values.
    /// </summary>
    public class FinancialYearlyDashboardData
    {
        public string yearlyData { get; set; }
        public List<AmountData> yearlytotalAmount { get; set; }
        public string consignmentCountByCustomer { get; set; }
    }

    /// <summary>
    /// Same shape as ServiceTypeDashboardData: three AmountData lists, one for each year slot.
    /// </summary>
    public class AverageDashboardData
    {
        public List<AmountData> firstYearData { get; set; }
        public List<AmountData> secondYearData { get; set; }

        public List<AmountData> thirdYearData { get; set; }
    }

    /// <summary>
    /// Identical in shape to AverageDashboardData; the two differ only by type name.
    /// </summary>
    public class ServiceTypeDashboardData
    {
        public List<AmountData> firstYearData { get; set; }
        public List<AmountData> secondYearData { get; set; }

        public List<AmountData> thirdYearData { get; set; }

    }
    /// <summary>
    /// One row of eight integer values keyed by stateCode.
    /// </summary>
    public class ShipmentData
    {
        public string stateCode { get; set; }
        public int value1 { get; set; }
        public int value2 { get; set; }
        public int value3 { get; set; }
        public int value4 { get; set; }
        public int value5 { get; set; }
        public int value6 { get; set; }
        public int value7 { get; set; }
        public int value8 { get; set; }
        /// <summary>
        /// Computed on each read with no setter, so deserializers cannot set it, and serializers
        /// that include read-only properties write the sum; e.g. value1 = 3, value2 = 5 and the
        /// rest 0 give 8. The int sum wraps on overflow in the default unchecked context.
        /// </summary>
        public int total { get {
                return value1 + value2 + value3 + value4 + value5 + value6 + value7 + value8;
            } }
    }

    /// <summary>
    /// Like ShipmentData but with a customer name and twelve double values.
    /// </summary>
    public class AmountData
    {
        public string stateCode { get; set; }
        public string customerName { get; set; }
        public double value1 { get; set; }
        public double value2 { get; set; }
        public double value3 { get; set; }
        public double value4 { get; set; }
        public double value5 { get; set; }
        public double value6 { get; set; }
        public double value7 { get; set; }
        public double value8 { get; set; }
        public double value9 { get; set; }
        public double value10 { get; set; }
        public double value11 { get; set; }
        public double value12 { get; set; }
        /// <summary>
        /// Sums all twelve values on every read, e.g. value1 = 1.5 and value12 = 2.5 with the rest
        /// 0 give 4.0; a NaN in any value makes the total NaN.
        /// </summary>
        public double total
        {
            get
            {
                double total = 0;
                total = value1+ value2 + value3 + value4 + value5 + value6 + value7 + value8 + value9 + value10 + value11 +value12;
                return total;
            }
        }
    }
}
