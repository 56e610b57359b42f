namespace EntityModel.Models
{
    /// <summary>
    /// GPS fix sent by the app for the signed-in driver's vehicle; gprmc is the raw GPRMC sentence.
    /// </summary>
    public class GPSModel
    {
        public int battery { get; set; }
        public string gprmc { get; set; }
        public decimal latitude { get; set; }
        public decimal longitude { get; set; }
        public UserInfo userInfo { get; set; }
    }
}
