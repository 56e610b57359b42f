/*
 * Hands out repositories that all work on one shared localdbContext. The constructor creates that
 * context once, and every Get...Repository method builds a fresh repository around it on each
 * call, with no caching. Because the context is shared, entities loaded through one repository are
 * the ones another repository sees. A SaveChanges call made by any repository, such as
 * OxvshedeRepository.Create, also writes changes pending from the others, so one RepositoryContext
 * acts as a single unit of work for as long as it lives.
 */
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using NodaTime;

namespace DAOTeir.Repository
{
    public class RepositoryContext
    {
        /// <summary>
        /// Protected so derived classes can reach the same context the repositories use. Readonly
        /// so it is set only in the constructor, and all repositories built from this instance
        /// share it for the object's whole life.
        /// </summary>
        protected readonly localdbContext _ctx;
        public RepositoryContext()
        {
            // The context is created here with its parameterless constructor, and none is passed
            // in. So each new RepositoryContext gets its own context, and repositories from two
            // different RepositoryContext instances do not share tracked entities or pending
            // changes.
            _ctx = new localdbContext();
        }

        /// <summary>
        /// Each call builds a new repository. Getting one twice gives two instances over the same
        /// context, so a change saved through either is visible through the other.
        /// </summary>
        public IgtlitemeRepository GetIgtlitemeRepository() =>
            new IgtlitemeRepository(_ctx);
        public IgtllocarRepository GetIgtllocarRepository() =>
            new IgtllocarRepository(_ctx);
        public OxcadmfeeRepository GetOxcadmfeeRepository() =>
            new OxcadmfeeRepository(_ctx);
        public DepotStockTakeRepository GetDepotStockTakeRepository() =>
            new DepotStockTakeRepository(_ctx);        
        public IgxxpropeRepository GetIgxxpropeRepository() =>
            new IgxxpropeRepository(_ctx);
        public IgxxuroleRepository GetIgxxuroleRepository() =>
            new IgxxuroleRepository(_ctx);
        public IgxxusereRepository GetIgxxusereRepository() =>
            new IgxxusereRepository(_ctx);

        public ItgCustClassRepository GetItgCustClassRepository() =>
            new ItgCustClassRepository(_ctx);

        public ItgcustCategoryRepository GetItgcustcategoryRepository() =>
            new ItgcustCategoryRepository(_ctx);
        public ItgbusinesstypeRepository GetItgbusinesstypeRepository() =>
            new ItgbusinesstypeRepository(_ctx);
        public ItgCustIsuRepository GetItgCustIsuRepository() =>
            new ItgCustIsuRepository(_ctx);
        public ItgFileAttachRepository GetItgFileAttachRepository() =>
            new ItgFileAttachRepository(_ctx);
        public ItgFsRepository GetItgFsRepository() =>
            new ItgFsRepository(_ctx);
        public ItgReqServicesRepository GetItgReqServicesRepository() =>
            new ItgReqServicesRepository(_ctx);
        public ItgslSprRepository GetItgslSprRepository() =>
            new ItgslSprRepository(_ctx);
        public ItmTaskcRepository GetItmTaskcRepository() =>
            new ItmTaskcRepository(_ctx);
        public ItmTasktRepository GetItmTasktRepository() =>
            new ItmTasktRepository(_ctx);
        /// <summary>
        /// Nothing is cached on this object, so keeping the returned instance and calling this
        /// method again both end up working on the same _ctx.
        /// </summary>
        public JobTrackingRepository GetJobTrackingRepository() =>
            new JobTrackingRepository(_ctx);
        public EquipmentTranRepository GetEquipmentTranRepository() =>
            new EquipmentTranRepository(_ctx);
        public DepotArticleRepository GetDepotArticleRepository() =>
            new DepotArticleRepository(_ctx);
        public MissingArticleRepository GetMissingArticleRepository() =>
            new MissingArticleRepository(_ctx);
        public DepotEquipmentRepository GetDepotEquipmentRepository() =>
            new DepotEquipmentRepository(_ctx);
        public ArticleTrackingRepository GetArticleTrackingRepository() =>
            new ArticleTrackingRepository(_ctx);
        public OxccaCtdRepository GetOxccaCtdRepository() =>
            new OxccaCtdRepository(_ctx);
        public OxcconneRepository GetOxcconneRepository() =>
            new OxcconneRepository(_ctx);
        public OxccpaleRepository GetOxccpaleRepository() =>
            new OxccpaleRepository(_ctx);
        public OxcdelayRepository GetOxcdelayRepository() =>
            new OxcdelayRepository(_ctx);
        public OxcfrclrRepository GetOxcfrclrRepository() =>
            new OxcfrclrRepository(_ctx);
        public OxcitemdRepository GetOxcitemdRepository() =>
            new OxcitemdRepository(_ctx);
        public OxcitemeRepository GetOxcitemeRepository() =>
            new OxcitemeRepository(_ctx);
        public OxcjobtRepository GetOxcjobtRepository() =>
            new OxcjobtRepository(_ctx);
        public OxcjtimeRepository GetOxcjtimeRepository() =>
            new OxcjtimeRepository(_ctx);
        public OxclocarRepository GetOxclocarRepository() =>
            new OxclocarRepository(_ctx);
        public OxcmfstdRepository GetOxcmfstdRepository() =>
            new OxcmfstdRepository(_ctx);
        public OxcmfsteRepository GetOxcmfsteRepository() =>
            new OxcmfsteRepository(_ctx);
        public OxcRlcurRepository GetOxcRlcurRepository() =>
            new OxcRlcurRepository(_ctx);
        public OxcRleveRepository GetOxcRleveRepository() =>
            new OxcRleveRepository(_ctx);
        public OxcRouteRepository GetOxcRouteRepository() =>
            new OxcRouteRepository(_ctx);
        public OxcSertrRepository GetOxcSertrRepository() =>
            new OxcSertrRepository(_ctx);
        public OxcUserrRepository GetOxcUserrRepository() =>
            new OxcUserrRepository(_ctx);
        public OxrcuberRepository GetOxrcuberRepository() =>
            new OxrcuberRepository(_ctx);
        public OxrflmcrRepository GetOxrflmcrRepository() =>
            new OxrflmcrRepository(_ctx);
        public OxrflpceRepository GetOxrflpceRepository() =>
            new OxrflpceRepository(_ctx);
        public OxcadmfcurRepository GetOxcadmfcurRepository() =>
            new OxcadmfcurRepository(_ctx);

        /// <summary>
        /// The repositories from here on are built the same way as those above. The order of these
        /// members has no effect, since none depends on another being created first.
        /// </summary>
        public DealRepository GetDealRepository() =>
            new DealRepository(_ctx);
        public DocumentFileRepository GetDocumentFileRepository() =>
            new DocumentFileRepository(_ctx);
        public ContactRepository GetContactRepository() =>
            new ContactRepository(_ctx);
        public DealStageRepository GetDealStageRepository() =>
            new DealStageRepository(_ctx);
        public LeadRepository GetLeadRepository() =>
            new LeadRepository(_ctx);
        public OxvcapaeRepository GetOxvcapaeRepository() =>
            new OxvcapaeRepository(_ctx);
        public OxvdeporeRepository GetOxvdeporeRepository() =>
            new OxvdeporeRepository(_ctx);
        public OxvdrivrRepository GetOxvdrivrRepository() =>
            new OxvdrivrRepository(_ctx);
        /// <summary>
        /// The returned OxvshedeRepository saves on every Create or Update. A call on it therefore
        /// also commits whatever else is pending on the shared context, including changes made
        /// through other repositories from this instance.
        /// </summary>
        public OxvshedeRepository GetOxvshedeRepository() =>
            new OxvshedeRepository(_ctx);
        /// <summary>
        /// The same sharing applies to OxvvecheRepository, whose Create and Update save at once.
        /// Its lookups run against the same context that the other repositories use.
        /// </summary>
        public OxvvecheRepository GetOxvvecheRepository() =>
            new OxvvecheRepository(_ctx);
        public StrCustrRepository GetStrCustrRepository() =>
            new StrCustrRepository(_ctx);

        public DashboardRepository GetDashboardRepository() =>
            new DashboardRepository(_ctx);
        public CrmdropdownlistRepository GetCrmDropdownListRepository() =>
            new CrmdropdownlistRepository(_ctx);
        public CrmActivityRepository GetCrmActivityRepository() =>
            new CrmActivityRepository(_ctx);
        public DealnoteRepository GetDealNotesRepository() =>
            new DealnoteRepository(_ctx);
        public CrmtimelinelogRepository GetCrmTimeLineLogRepository() =>
            new CrmtimelinelogRepository(_ctx);
        public DealattachmentRepository GetDealAttachmentRepository() =>
            new DealattachmentRepository(_ctx);

        public StrInvceRepository GetStrInvceRepository() =>
            new StrInvceRepository(_ctx);
        public StrTermrRepository GetStrTermrRepository() =>
            new StrTermrRepository(_ctx);

        public StxChrtrRepository GetStxChrtrRepository() =>
            new StxChrtrRepository(_ctx);
        public StxInforRepository GetStxInforRepository() =>
            new StxInforRepository(_ctx);
        public StxMtaxrRepository GetStxMtaxrRepository() =>
            new StxMtaxrRepository(_ctx);

        /// <summary>
        /// Adding a new repository means adding another member of this form that passes _ctx, so
        /// the new repository joins the same shared unit of work.
        /// </summary>
        public VehicleStatusRepository GetVehicleStatusRepository() =>
            new VehicleStatusRepository(_ctx);
        public VehicleTrackingRepository GetVehicleTrackingRepository() =>
            new VehicleTrackingRepository(_ctx);
    }
}
