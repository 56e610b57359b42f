/*
 * Maps one customer address row with street, contact and GLN fields and short flags for business,
 * billing, shipping and store use. The two int properties at the end are excluded from database
 * mapping, so they only carry values set in memory.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models
{
    public partial class Address
    {
        public int Recno { get; set; }
        public string CustCode { get; set; }
        public int Entitytype { get; set; }
        public string Origin { get; set; }
        public string Addressname { get; set; }
        public string Attentiontoname { get; set; }
        public string Businessname { get; set; }
        /// <summary>
        /// Flags are short rather than bool, so callers compare them against numbers;
        /// Isdefaultfortype is the only nullable one.
        /// </summary>
        public short Isbusinessaddress { get; set; }
        public short Isbillingaddress { get; set; }
        public short Isshippingaddress { get; set; }
        public short Isstoreaddress { get; set; }
        public string Streetline1 { get; set; }
        public string Streetline2 { get; set; }
        public string Suburb { get; set; }
        public string Statecode { get; set; }
        public string Postcode { get; set; }
        public string Countrycode { get; set; }
        public string Countryname { get; set; }
        public string Storeid { get; set; }
        public string Gln { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public int Status { get; set; }
        public short? Isdefaultfortype { get; set; }

        /// <summary>
        /// NotMapped: the ORM neither reads nor writes this or isDefaultShipping.
        /// </summary>
        [NotMapped]
        public int isDefaultBilling { get; set; }

        [NotMapped]
        public int isDefaultShipping { get; set; }
    }
}
