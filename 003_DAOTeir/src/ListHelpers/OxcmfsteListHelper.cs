using System;
using System.Linq;

namespace DAOTeir.ListHelpers
{
    /// <summary>
    /// Filter fields for the manifest list; every value type is nullable so an unset filter can be
    /// told apart from zero.
    /// </summary>
    public class OxcmfsteListHelper : ListHelper
    {
        /// <summary>
        /// Doc Number/Manifest No
        /// </summary>
        public int? DocNo { get; set; }

        /// <summary>
        /// From Location
        /// </summary>
        public string FromLoc { get; set; }

        /// <summary>
        /// To Location
        /// </summary>
        public string ToLoc { get; set; }

        /// <summary>
        /// Revenue from this manifest. Total of all consignments for calculated manifests.
        /// </summary>
        public decimal? Revenue { get; set; }

        /// <summary>
        /// Total estimated/actual payment. For calculated owner-driver vehicles, same as revenue.
        /// </summary>
        public decimal? Payment { get; set; }

        /// <summary>
        /// Sub-contract code.
        /// </summary>
        public string SubCode { get; set; }

        /// <summary>
        /// Registration No.
        /// </summary>
        public string RegNo { get; set; }

        /// <summary>
        /// Key of the route copied to this manifest. 
        /// </summary>
        public string ManNo { get; set; }

        /// <summary>
        /// Code of the operator who updated this file.OX: YYYYMMDD SHSC: HHMMSSSS
        /// </summary>
        public string UpdateId { get; set; }

        /// <summary>
        /// Combined Zone, FromLocation Zone (0) and To Location Zone(1) from tblpostcode
        /// </summary>
        public string FromZone { get; set; }

        /// <summary>
        /// Combined Zone, FromLocation Zone (0) and To Location Zone(1) from tblpostcode
        /// </summary>
        public string ToZone { get; set; }

        /// <summary>
        /// Combined Zone, FromLocation Type (0) and To Location Type (1) from tblpostcode
        /// </summary>
        public string FromType { get; set; }

        /// <summary>
        /// Combined Zone, FromLocation Type (0) and To Location Type (1) from tblpostcode
        /// </summary>
        public string ToType { get; set; }

        /// <summary>
        /// Total weight of the manifest.
        /// </summary>
        public double? TotalWeight { get; set; }

        /// <summary>
        /// Y if has been processed into the 5 tables of posted files.
        /// </summary>
        public string Posted { get; set; }

        /// <summary>
        /// Y if vehicle running a full load.
        /// </summary>
        public string FullLoad { get; set; }

        /// <summary>
        /// Y if vehicle running a half load.
        /// </summary>
        public string HalfLoad { get; set; }

        /// <summary>
        /// Total Pallets for all airfreight consignments on this manifest.
        /// </summary>
        public int? PalletQty { get; set; }

        /// <summary>
        /// Text field, used for backload manifests to record the carrier code of the manifest.
        /// </summary>
        public string Ud1 { get; set; }

        /// <summary>
        /// Text field, used for backload manifests to record the carrier code of the manifest.
        /// </summary>
        public string Ud2 { get; set; }

        /// <summary>
        /// Text field, used for backload manifests to record the carrier code of the manifest.
        /// </summary>
        public int? Ud3 { get; set; }

        /// <summary>
        /// Deduction for fuel expenses. 
        /// </summary>
        public decimal? FuelDeduct { get; set; }

        /// <summary>
        /// Fuel expenses description. 
        /// </summary>
        public string FuelDesc { get; set; }

        /// <summary>
        /// Deduction for insurance expenses.  
        /// </summary>
        public decimal? InsDeduct { get; set; }

        /// <summary>
        /// Insurance expenses description.
        /// </summary>
        public string InsDesc { get; set; }

        /// <summary>
        /// Deduction for other expenses.
        /// </summary>
        public decimal? OtherDeduct { get; set; }

        /// <summary>
        /// Other deductions description.
        /// </summary>
        public string OtherDesc { get; set; }

        /// <summary>
        /// Manifest allocated to this driver. Required for route calculation. Can be changed.
        /// </summary>
        public string Driver { get; set; }

        /// <summary>
        /// Drivers Mobile Phone No.
        /// </summary>
        public string MobPh { get; set; }

        /// <summary>
        /// Vehicle Classification, used for vehicle authorisation checking and to define available manifests.
        /// </summary>
        public string VehClass { get; set; }

        /// <summary>
        /// Fleet No, Vehicle allocated to this manifest. Required for route calculation. Can be changed.
        /// </summary>
        public string FleetNo { get; set; }

        /// <summary>
        /// Payment adjustment. Can be used to reduce/increase the driver payment in some manifest only.
        /// </summary>
        public decimal? PmtAdj { get; set; }

        /// <summary>
        /// Y if driver is legally completed to file and no futher updates are permitted. Driver may still set to N
        /// </summary>
        public string Complete { get; set; }

        /// <summary>
        /// Trip No, Date-Vehicle-Trip No
        /// </summary>
        public string TripNo { get; set; }

        /// <summary>
        /// Sales Order that refer to this manifest. Used for direct uploads only.
        /// </summary>
        public string RelNo { get; set; }

        /// <summary>
        /// Dollar value for unplanned stops, stored in $ even if consignments are in pallets.
        /// </summary>
        public double? MiscCost { get; set; }

        /// <summary>
        /// Y if manifest revenue has been charged.
        /// </summary>
        public string ManualCharge { get; set; }

        /// <summary>
        /// Used in manual revenue calculation.
        /// </summary>
        public double? KmTrav { get; set; }

        /// <summary>
        /// Used in manual revenue calculation.
        /// </summary>
        public double? StdCost { get; set; }

        /// <summary>
        /// Departure time, overwrites value copied from route.
        /// </summary>
        public string DepartTime { get; set; }

        /// <summary>
        /// Y if calculating revenue using the hourly method.
        /// </summary>
        public string HourCharge { get; set; }

        /// <summary>
        /// Used to calculate route revenue.
        /// </summary>
        public double? KmHr { get; set; }

        /// <summary>
        /// No meaning for this field is given here; it is carried as a string filter like the Y/N
        /// flags above.
        /// </summary>
        public string BulkDg { get; set; }

        /// <summary>
        /// Estimated time of arrival for inter-city manifests.
        /// </summary>
        public string EtaTime { get; set; }

        /// <summary>
        /// Set to N - not used.
        /// </summary>
        public string RecurCat { get; set; }

        /// <summary>
        /// Set to blank - not used.
        /// </summary>
        public string RcrRef { get; set; }

        /// <summary>
        /// Missing from Create Manifest pages
        /// </summary>
        public string VendCode { get; set; }

        /// <summary>
        /// Omit it from Create manifest pages.
        /// </summary>
        public string Hours { get; set; }

        /// <summary>
        /// Percentage of vehicle to use in percentage calculation.
        /// </summary>
        public string UsePercent { get; set; }

        /// <summary>
        /// Current status of transaction and must contain one of the following:
        /// UP - Unposted - the manifest has not yet been sent to Tableau
        /// DOPPED - Dropped - Posted
        /// EOP - This is an internal status used to indicate that this record has been posted
        /// </summary>
        public string DocStatus { get; set; }

        /// <summary>
        /// I base manifests, stage No. If this is a multi-drop manifest add +1 to this Number.
        /// </summary>
        public int? StageNum { get; set; }

        /// <summary>
        /// Time of entry of the file. 12 digit timestamp.
        /// </summary>
        public string UpdateTime { get; set; }

        /// <summary>
        /// External reference needed by some customer uploads.
        /// </summary>
        public string ManifestRef { get; set; }

        /// <summary>
        /// CarrierId. FK to carrier table
        /// </summary>
        public int? Carrierid { get; set; }

        /// <summary>
        /// Depot codes for each end of the manifest, held alongside FromLoc and ToLoc as separate
        /// filters.
        /// </summary>
        public string FromDepot { get; set; }

        public string ToDepot { get; set; }

        /// <summary>
        /// Nullable so that routes with no number and an unset filter both stay null rather than 0.
        /// </summary>
        public int? RouteDocNo { get; set; }

        /// <summary>
        /// Y if "manual Charge per consignment" in route options is true.
        /// </summary>
        public string ManualChargePerCon { get; set; }

        /// <summary>
        /// UNUSED
        /// </summary>
        public string ManualChargeApportionType { get; set; }


    }
}
