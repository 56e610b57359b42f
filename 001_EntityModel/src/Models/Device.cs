namespace EntityModel.Models
{
    /// <summary>
    /// The app build and handset that a mobile sign-in request comes from.
    /// </summary>
    public class Device
    {
        public int appVersion { get; set; }
        public string appBuild { get; set; }
        public string pdaMaker { get; set; }
        public string pdaModel { get; set; }
        public string pdaProduct { get; set; }
        public string pdaOS { get; set; }
        public int pdaSDK { get; set; }
        public string pdaVersion { get; set; }
        public string pdaSerial { get; set; }
        public string pdaBuild { get; set; }
        public string pdaDesign { get; set; }
    }
}
