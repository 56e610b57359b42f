/*
 * Hands out business-object managers that all act for one signed-in user. The privilege object
 * given to the constructor is kept in a single field and passed to the constructor of every
 * manager this class builds, so all of them receive the same reference. No manager is cached: each
 * getter call constructs a new one, so two calls give two separate instances and nothing a manager
 * holds is shared between them. The constructor is the only step a caller must take before using
 * any getter, and it sets no other state.
 */
using BusinessTeir.Framework.Utils;
using BusinessTeir.BusinessObjects;
using System.Web;
namespace Business.Facade
{
    /// <summary>
    /// Summary description for the business context class
    /// </summary>
    public class BusinessContext
    {
        /// <summary>
        /// Set once by the constructor and never reassigned here, so a context always builds
        /// managers for the user it was created with. A different user needs a new context.
        /// </summary>
        private SignedInUserPrivilege _signedInUserPrivilege;

        /// <summary>
        /// The argument is stored as given with no null check, so a null privilege reaches every
        /// manager built from this context.
        /// </summary>
        public BusinessContext(SignedInUserPrivilege signedInUserPrivilege)
        {
            this._signedInUserPrivilege = signedInUserPrivilege;
        }

        #region BusinessObjectsManagers
        /// <summary>
        /// Because each call builds a fresh manager, a caller that wants to reuse one across
        /// several operations should keep the returned object rather than call the getter again.
        /// </summary>
        public DepotArticleManager GetDepotArticleManager()
        {
            return new DepotArticleManager(this._signedInUserPrivilege);
        }

        public DepotStockTakeManager GetDepotStockTakeManager()
        {
            return new DepotStockTakeManager(this._signedInUserPrivilege);
        }

        public MissingArticleManager GetMissingArticleManager()
        {
            return new MissingArticleManager(this._signedInUserPrivilege);
        }

        public ArticleTrackingManager GetArticleTrackingManager()
        {
            return new ArticleTrackingManager(this._signedInUserPrivilege);
        }

        public EquipmentTranManager GetEquipmentTranManager()
        {
            return new EquipmentTranManager(this._signedInUserPrivilege);
        }

        public IgtlitemeManager GetIgtlitemeManager()
        {
            return new IgtlitemeManager(this._signedInUserPrivilege);
        }

        public DepotEquipmentManager GetDepotEquipmentManager()
        {
            return new DepotEquipmentManager(this._signedInUserPrivilege);
        }
        public IgtllocarManager GetIgtllocarManager()
        {
            return new IgtllocarManager(this._signedInUserPrivilege);
        }
        public OxcadmfeeManager GetOxcadmfeeManager()
        {
            return new OxcadmfeeManager(this._signedInUserPrivilege);
        }
        public IgxxusereManager GetIgxxusereManager()
        {
            return new IgxxusereManager(this._signedInUserPrivilege);
        }
        public ItgcustclassManager GetItgcustclassManager()
        {
            return new ItgcustclassManager(this._signedInUserPrivilege);
        }
        public ItgcustCategoryManager GetItgcustCategoryManager()
        {
            return new ItgcustCategoryManager(this._signedInUserPrivilege);
        }
        public ItgbusinesstypeManager GetItgbusinesstypeManager()
        {
            return new ItgbusinesstypeManager(this._signedInUserPrivilege);
        }
        public ItgcustisuManager GetItgcustisuManager()
        {
            return new ItgcustisuManager(this._signedInUserPrivilege);
        }
        public ItgfileattachManager GetItgfileattachManager()
        {
            return new ItgfileattachManager(this._signedInUserPrivilege);
        }
        public ItgreqservicesManager GetItgreqservicesManager()
        {
            return new ItgreqservicesManager(this._signedInUserPrivilege);
        }
        public ItgslSprManager GetItgslSprManager()
        {
            return new ItgslSprManager(this._signedInUserPrivilege);
        }
        public ItmTaskcManager GetItmTaskcManager()
        {
            return new ItmTaskcManager(this._signedInUserPrivilege);
        }
        public JobTrackingManager GetJobTrackingManager()
        {
            return new JobTrackingManager(this._signedInUserPrivilege);
        }
        public OxccaCtdManager GetOxccaCtdManager()
        {
            return new OxccaCtdManager(this._signedInUserPrivilege);
        }
        public OxcconneManager GetOxcconneManager()
        {
            return new OxcconneManager(this._signedInUserPrivilege);
        }
        public OxccpaleManager GetOxccpaleManager()
        {
            return new OxccpaleManager(this._signedInUserPrivilege);
        }
        public OxcitemeManager GetOxcitemeManager()
        {
            return new OxcitemeManager(this._signedInUserPrivilege);
        }
        public OxcjobtManager GetOxcjobtManager()
        {
            return new OxcjobtManager(this._signedInUserPrivilege);
        }
        public OxclocarManager GetOxclocarManager()
        {
            return new OxclocarManager(this._signedInUserPrivilege);
        }
        public OxcmfsteManager GetOxcmfsteManager()
        {
            return new OxcmfsteManager(this._signedInUserPrivilege);
        }
        public OxcRlcurManager GetOxcRlcurManager()
        {
            return new OxcRlcurManager(this._signedInUserPrivilege);
        }
        public OxcRleveManager GetOxcRleveManager()
        {
            return new OxcRleveManager(this._signedInUserPrivilege);
        }
        public OxcrouteManager GetOxcrouteManager()
        {
            return new OxcrouteManager(this._signedInUserPrivilege);
        }
        public OxcsertrManager GetOxcsertrManager()
        {
            return new OxcsertrManager(this._signedInUserPrivilege);
        }
        public OxcUserrManager GetOxcUserrManager()
        {
            return new OxcUserrManager(this._signedInUserPrivilege);
        }
        public OxrcuberManager GetOxrcuberManager()
        {
            return new OxrcuberManager(this._signedInUserPrivilege);
        }
        public OxrflmcrManager GetOxrflmcrManager()
        {
            return new OxrflmcrManager(this._signedInUserPrivilege);
        }
        public OxrflpceManager GetOxrflpceManager()
        {
            return new OxrflpceManager(this._signedInUserPrivilege);
        }
        public OxcadmfcurManager GetOxcadmfcurManager()
        {
            return new OxcadmfcurManager(this._signedInUserPrivilege);
        }
        public OxvcapaeManager GetOxvcapaeManager()
        {
            return new OxvcapaeManager(this._signedInUserPrivilege);
        }
        /// <summary>
        /// The method name is GetOxvdeporManager while the type it returns is OxvdeporeManager, so
        /// searches for callers and for uses of the type need both spellings.
        /// </summary>
        public OxvdeporeManager GetOxvdeporManager()
        {
            return new OxvdeporeManager(this._signedInUserPrivilege);
        }
        public OxvshedeManager GetOxvshedeManager()
        {
            return new OxvshedeManager(this._signedInUserPrivilege);
        }
        public OxvvecheManager GetOxvvecheManager()
        {
            return new OxvvecheManager(this._signedInUserPrivilege);
        }
        public StrCustrManager GetStrCustrManager()
        {
            return new StrCustrManager(this._signedInUserPrivilege);
        }
        /// <summary>
        /// The getters are grouped only by their position in this region. Each one follows the same
        /// pattern, and none depends on another having been called first.
        /// </summary>
        public DashboardManager GetDashboardManager()
        {
            return new DashboardManager(this._signedInUserPrivilege);
        }
        public ContactManager GetContactManager()
        {
            return new ContactManager(this._signedInUserPrivilege);
        }
        public LeadManager GetLeadManager()
        {
            return new LeadManager(this._signedInUserPrivilege);
        }
        public DealManager GetDealManager()
        {
            return new DealManager(this._signedInUserPrivilege);
        }
        public DealStageManager GetDealStageManager()
        {
            return new DealStageManager(this._signedInUserPrivilege);
        }
        /// <summary>
        /// Here too the method name and the returned type differ, in the case of the letter f:
        /// GetDocumentFileManager returns a DocumentfileManager.
        /// </summary>
        public DocumentfileManager GetDocumentFileManager()
        {
            return new DocumentfileManager(this._signedInUserPrivilege);
        }
        public CrmActivityManager GetCrmActivityManager()
        {
            return new CrmActivityManager(this._signedInUserPrivilege);
        }
        public CrmDropdownListManager GetCrmDropdownListManager()
        {
            return new CrmDropdownListManager(this._signedInUserPrivilege);
        }
        public StrInvceManager GetStrInvceManager()
        {
            return new StrInvceManager(this._signedInUserPrivilege);
        }
        public StrTermrManager GetStrTermrManager()
        {
            return new StrTermrManager(this._signedInUserPrivilege);
        }
        public StxChrtrManager GetStxChrtrManager()
        {
            return new StxChrtrManager(this._signedInUserPrivilege);
        }
        public StxInforManager GetStxInforManager()
        {
            return new StxInforManager(this._signedInUserPrivilege);
        }
        /// <summary>
        /// To expose a new manager, add a getter of the same shape. Since the privilege field is
        /// private, a getter here is the way a manager built from this context receives it.
        /// </summary>
        public StxMtaxrManager GetStxMtaxrManager()
        {
            return new StxMtaxrManager(this._signedInUserPrivilege);
        }
        #endregion

    }
}
