/*
 * Models a loading or unloading job whose consignments supply the articles to scan. The articles
 * property flattens every consignment's article list into a new list on each read, and the scan
 * counts and ArticleScanned all go through it, so consignments must be a non-null list before they
 * are used. The flattened list holds the same article objects, so marking one scanned also changes
 * it inside its consignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EntityModel.UiModel
{
    public class LoadingOrUnloadingJob
    {
        public int jobType { get; set; }
        public string vehicleRegoNumber { get; set; }
        public string fromDepot { get; set; }
        public string toDepot { get; set; }
        public long docNumber { get; set; }
        public string manifestNumber { get; set; }
        public List<Consignment> consignments { get; set; }
        /// <summary>
        /// The constructor sets neither equipments nor the rego and depot strings, so they stay
        /// null until assigned.
        /// </summary>
        public List<ManifestEquipment> equipments { get; set; }
        /// <summary>
        /// True only when jobType is 1; isUnloadingJob is true only when it is 2, so any other
        /// value makes both false. The empty setters discard any value assigned.
        /// </summary>
        public bool isLoadingJob { get{ if(this.jobType != 1) return false; return true; } set { } }
        public bool isUnloadingJob { get { if (this.jobType != 2) return false; return true; } set { } }
        /// <summary>
        /// With consignments null, articles returns null and Where throws ArgumentNullException.
        /// </summary>
        public int articlesScannedCount { get { return this.articles.Where(x => x.isScanned).Count(); } set { } }
        public int articlesToScanCount { get { return this.articles.Where(x => x.isScanned == false).Count(); } set { } }
        public List<ConsignmentArticle> articles {
            get {
                if (this.consignments == null)
                    return null;
                List<ConsignmentArticle> articles = new List<ConsignmentArticle>();
                foreach(Consignment consignment in this.consignments)
                {
                    articles.AddRange(consignment.articles);
                }
                return articles;
            }
            set { }
        }

        public LoadingOrUnloadingJob(int jobType, long docNumber, string manifestNumber, List<Consignment> consignments)
        {
            this.jobType = jobType;
            this.docNumber = docNumber;
            this.manifestNumber = manifestNumber;
            this.consignments = consignments;
        }

        /// <summary>
        /// Finds the first article whose scanId or scanId2 equals the barcode, and returns false
        /// when none matches or that article is already scanned, so scanning barcode B twice
        /// returns true and then false.
        /// </summary>
        public bool ArticleScanned(string scannedBarcode, string scannedBy)
        {
            ConsignmentArticle article = this.articles.Where(x=>x.scanId == scannedBarcode || x.scanId2 == scannedBarcode).FirstOrDefault();
            if (article == null || article.isScanned == true)
                return false;
            article.isScanned = true;
            article.scannedByUsername = scannedBy;
            return true;
        }
    }
}
