namespace EntityModel.Models
{
    /// <summary>
    /// Answer to a GPS fix.
    /// </summary>
    public class GPSResponse
    {
        public bool result { get; set; }
        public int resultCode { get; set; }
    }
}
