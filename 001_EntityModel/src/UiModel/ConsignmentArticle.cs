/*
 * Holds one article of a consignment with two scan codes, its scan state and who scanned it;
 * LoadingOrUnloadingJob.ArticleScanned reads scanId and scanId2 and writes isScanned and
 * scannedByUsername.
 */
namespace EntityModel.UiModel
{
    public class ConsignmentArticle
    {
        public long consignmentId { get; set; }
        public string articleId { get; set; }
        public string scanId { get; set; }
        /// <summary>
        /// A second code checked alongside scanId, so either barcode marks the same article as
        /// scanned.
        /// </summary>
        public string scanId2 { get; set; }
        public bool isScanned { get; set; }
        /// <summary>
        /// Kept as a string rather than a date type, so no format is enforced.
        /// </summary>
        public string scannedAtTime { get; set; }
        public string scannedByUsername { get; set; }
        public decimal? weight { get; set; }
        public decimal? volume { get; set; }
        public string bay { get; set; }
        public string trailer1 { get; set; }

        public ConsignmentArticle(long consignmentId, string articleId, string scanId, string scanId2, bool isScanned,
            string scannedAtTime, string scannedByUsername, decimal? weight, decimal? volume, string bay, string trailer1)
        {
            this.consignmentId = consignmentId;
            this.articleId = articleId;
            this.scanId = scanId;
            this.scanId2 = scanId2;
            this.isScanned = isScanned;
            this.scannedAtTime = scannedAtTime;
            this.scannedByUsername = scannedByUsername;
            this.weight = weight;
            this.volume = volume;
            this.bay = bay;
            this.trailer1 = trailer1;
        }
    }
}
