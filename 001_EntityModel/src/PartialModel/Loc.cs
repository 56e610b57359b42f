/*
 * Carries one GPS fix from a device: longitude, latitude, speed, direction, battery, provider,
 * accuracy, the gprmc text and a long timestamp, with request class and method.
 */
namespace EntityModel.PartialModel
{
    public class Loc
    {
        public string reqClass { get; set; }
        public string reqMethod { get; set; }
        public double longitude { get; set; }
        public double latitude { get; set; }
        public double speed { get; set; }
        public long time { get; set; }
        public int direction { get; set; }
        public int battery { get; set; }
        public string gprmc { get; set; }
        public string provider { get; set; }
        public double accuracy { get; set; }

    }
}
