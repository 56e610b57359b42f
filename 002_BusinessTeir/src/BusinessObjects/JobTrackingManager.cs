/*
 * Passes job-tracking, manifest, bay, equipment and image requests straight through to the
 * job-tracking repository from the RootManager base, adding no logic of its own. The constructor
 * stores the signed-in user's privilege, but no method here reads it.
 */
using BusinessTeir.Framework.Utils;
using EntityModel.Models;
using EntityModel.UiModel;


namespace BusinessTeir.BusinessObjects;
public class JobTrackingManager : RootManager
{
    public JobTrackingManager(SignedInUserPrivilege signedInUserPrivilege)
    {
        _signedInUserPrivilege = signedInUserPrivilege;
    }

    public Jobtracking Get(int Id) { return GetJobTrackingRepository().Get(Id); }

    public void Create(Jobtracking jobtracking)
    {
        GetJobTrackingRepository().Create(jobtracking);
    }
    
    public void Update(Jobtracking jobtracking)
    {
        GetJobTrackingRepository().Update(jobtracking);
    }

    /// <summary>
    /// man_no and doc_no go unchanged to GetLoadingArticles. The unload method below takes the same
    /// pair for GetUnLoadingArticles.
    /// </summary>
    public LoadingOrUnloadingJob GetArticlesByManNumber(string man_no, int doc_no)
    {
        return GetJobTrackingRepository().GetLoadingArticles(man_no, doc_no);
    }
    
    public LoadingOrUnloadingJob GetUnloadArticlesByManNumber(string man_no, int doc_no)
    {
        return GetJobTrackingRepository().GetUnLoadingArticles(man_no, doc_no);
    }

    public void AddManifestSummary(Manifestsummary summary)
    {
        GetJobTrackingRepository().AddManifestSummary(summary);
    }

    public void RemoveArticlesLoadedJobTracking(Jobtracking Jobtracking)
    {
        GetJobTrackingRepository().RemoveArticlesLoadedJobTracking(Jobtracking);
    }

    /// <summary>
    /// The nullable result means callers must handle a barcode that yields no record.
    /// </summary>
    public Jobtracking? GetArticlesWithNoManifest(string barcode)
    {
        return GetJobTrackingRepository().GetArticlesWithNoManifest(barcode);
    }
    
    public DepotBay? CheckBay(string barcode)
    {
        return GetJobTrackingRepository().CheckBay(barcode);
    }

    public List<Equipment> GetEquipments()
    {
        return GetJobTrackingRepository().GetEquipments();
    }

    public List<EquipmentBarcode> GetEquipmentsBarcodesList()
    {
        return GetJobTrackingRepository().GetEquipmentsBarcodesList();
    }

    public void AddJobtracking(Jobtracking jobtracking)
    {
        GetJobTrackingRepository().AddJobtracking(jobtracking);
    }
    public Jobtracking? GetArticleId(string barcode)
    {
        return GetJobTrackingRepository().GetArticleId(barcode);
    }
    
    /// <summary>
    /// Returns the bytes the repository gives for imageId, with no conversion here.
    /// </summary>
    public byte[] GetImage(int imageId)
    {
        return GetJobTrackingRepository().GetImage(imageId);
    }

}
