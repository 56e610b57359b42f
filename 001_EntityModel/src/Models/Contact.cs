/*
 * Maps a contact row for a customer or other entity with name, phone, email, ERP import details
 * and login flags. The unmapped name property builds a display name from the two name parts, while
 * password, depot and SecurityRole are unmapped extras the ORM never writes.
 */
using NodaTime;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models
{
    public partial class Contact
    {
        public int Recno { get; set; }
        public string CustCode { get; set; }
        public long Entityrecno { get; set; }
        public int Entitytype { get; set; }
        public string Origin { get; set; }
        public int Type { get; set; }
        /// <summary>
        /// Flags such as this, Isallowlogin and Isadministrator are short values, not bool.
        /// </summary>
        public short Ismaincontact { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Nickname { get; set; }
        public string Jobtitle { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public int Status { get; set; }
        public int Erpimportflag { get; set; }
        public LocalDateTime? Erpimportdate { get; set; }
        public string Erpimportid { get; set; }
        public string Notes { get; set; }
        public string Title { get; set; }
        public string Designation { get; set; }
        public string Alternatephoneno { get; set; }
        public string Alternateemail { get; set; }
        public string Assistant { get; set; }
        public string Assistantphone { get; set; }
        public int Leadsource { get; set; }
        public string Department { get; set; }
        public string Fax { get; set; }
        public LocalDateTime? Dob { get; set; }
        public string Skypeid { get; set; }
        public string Twitterid { get; set; }
        public int Isemailopt { get; set; }
        public string Description { get; set; }
        public short Isallowlogin { get; set; }
        public short Isadministrator { get; set; }
        public string UserId { get; set; }
        public string Role { get; set; }
        [NotMapped]
        public string name {
            // Reading this replaces a null Firstname or Lastname with an empty string on the
            // object itself, so a later save writes "" where null was. Firstname "Jo" with
            // Lastname null becomes "Jo " and is trimmed to "Jo"; both null give "".
            get {
                Firstname = Firstname == null ? "" : Firstname;
                Lastname = Lastname == null ? "" : Lastname;
                // Trim drops the joining space when either part is empty.
                return (Firstname + " " + Lastname).Trim();
            }
        }
        /// <summary>
        /// Never mapped to a column, so a password set here is not stored through this entity.
        /// </summary>
        [NotMapped]
        public string password { get; set; }

        [NotMapped]
        public string depot { get; set; }

        [NotMapped]
        public string SecurityRole { get; set; }

    }
}
