/*
 * Holds a login record's numbers, user id and name, token and role ids as plain get/set properties
 * with no logic.
 */
namespace DAOTier.UtilDtos
{
    public class AuthPrivilages
    {
        public long loginRecNo { get; set; }
        public string userId { get; set; }
        public string authToken { get; set; }
        public string userName { get; set; }
        public long entityRecNo { get; set; }
        public long entityType { get; set; }
        public int userRole { get; set; }
        public int roleId { get; set; }
    }
}
