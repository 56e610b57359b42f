/*
 * Maps the program's entity classes onto one PostgreSQL database through EF Core and Npgsql. The
 * connection string is built once per process, when the static field is initialised, and
 * OnConfiguring gives it to each new context along with NodaTime support and snake_case naming.
 * ConfigureConventions runs before the model is built and drops the DbSet-name rule.
 * OnModelCreating then sets keys, three explicit table names and two relationships to Igxxusere.
 * It also maps the dashboard result types as keyless rows with no table, whose columns match
 * lower-cased SQL aliases.
 */
using EntityModel.UiModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;
using Microsoft.Extensions.Configuration;

namespace EntityModel.Models
{
    /// <summary>
    /// The program's PostgreSQL database. Tables and columns are the snake_case of the class and
    /// property names (the repositories' raw SQL names them so), except where configured below.
    /// </summary>
    public partial class localdbContext : DbContext
    {
        /// <summary>
        /// ConnectionStrings:localdb from appsettings.json beside the program; the environment
        /// variable ConnectionStrings__localdb overrides it.
        /// </summary>
        private static readonly string ConnectionString = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json", optional: true)
            .AddEnvironmentVariables()
            .Build()
            .GetConnectionString("localdb");

        /// <summary>
        /// Takes no options, so a context is made with new localdbContext() and gets its provider
        /// and connection from OnConfiguring; as a DbContext it is disposable and should be
        /// disposed when done.
        /// </summary>
        public localdbContext()
        {
        }

        /// <summary>
        /// Each set's table is its entity class name in snake_case, because the DbSet-name
        /// convention is removed. For example, MonthlySalesHistory maps to monthly_sales_history,
        /// and Vehiclestatuses maps to vehiclestatus. CrmActivityNote, Dealnote and MeetingMinute
        /// get other names through ToTable below.
        /// </summary>
        public virtual DbSet<Address> Addresses { get; set; }
        public virtual DbSet<ArticleTracking> ArticleTrackings { get; set; }
        public virtual DbSet<Contact> Contacts { get; set; }
        public virtual DbSet<CrmActivityNote> CrmActivityNotes { get; set; }
        public virtual DbSet<Crmactivity> Crmactivities { get; set; }
        public virtual DbSet<Crmdropdownlist> Crmdropdownlists { get; set; }
        public virtual DbSet<Crmtimelinelog> Crmtimelinelogs { get; set; }
        public virtual DbSet<CustomerBudget> CustomerBudgets { get; set; }
        public virtual DbSet<Customernote> Customernotes { get; set; }
        public virtual DbSet<Dealattachment> Dealattachments { get; set; }
        public virtual DbSet<Dealnote> Dealnotes { get; set; }
        public virtual DbSet<Dealnotesattachment> Dealnotesattachments { get; set; }
        public virtual DbSet<Deal> Deals { get; set; }
        public virtual DbSet<Dealstage> Dealstages { get; set; }
        public virtual DbSet<DepotArticle> DepotArticles { get; set; }
        public virtual DbSet<DepotBay> DepotBays { get; set; }
        public virtual DbSet<DepotEquipment> DepotEquipments { get; set; }
        public virtual DbSet<DepotStockTakeLine> DepotStockTakeLines { get; set; }
        public virtual DbSet<DepotStockTake> DepotStockTakes { get; set; }
        public virtual DbSet<DocumentTagMaster> DocumentTagMasters { get; set; }
        public virtual DbSet<Documentfile> Documentfiles { get; set; }
        public virtual DbSet<Equipment> Equipment { get; set; }
        public virtual DbSet<EquipmentBarcode> EquipmentBarcodes { get; set; }
        public virtual DbSet<EquipmentTran> EquipmentTrans { get; set; }
        public virtual DbSet<Floorscanitem> Floorscanitems { get; set; }
        public virtual DbSet<Igtliteme> Igtlitemes { get; set; }
        public virtual DbSet<Igtllocar> Igtllocars { get; set; }
        public virtual DbSet<Igxxprope> Igxxpropes { get; set; }
        public virtual DbSet<Igxxurole> Igxxuroles { get; set; }
        public virtual DbSet<Igxxusere> Igxxuseres { get; set; }
        public virtual DbSet<Itgbusinesstype> Itgbusinesstypes { get; set; }
        public virtual DbSet<Itgcustcategory> Itgcustcategories { get; set; }
        public virtual DbSet<Itgcustclass> Itgcustclasses { get; set; }
        public virtual DbSet<Itgcustisu> Itgcustisus { get; set; }
        public virtual DbSet<Itgfileattach> Itgfileattaches { get; set; }
        public virtual DbSet<Itgf> Itgfs { get; set; }
        public virtual DbSet<Itgreqservice> Itgreqservices { get; set; }
        public virtual DbSet<Itgslspr> Itgslsprs { get; set; }
        public virtual DbSet<Itmtaskc> Itmtaskcs { get; set; }
        public virtual DbSet<Itmtaskt> Itmtaskts { get; set; }
        public virtual DbSet<Jobtracking> Jobtrackings { get; set; }
        public virtual DbSet<Leadassignlog> Leadassignlogs { get; set; }
        public virtual DbSet<Leadchangelog> Leadchangelogs { get; set; }
        public virtual DbSet<Leadnote> Leadnotes { get; set; }
        public virtual DbSet<Leadnotesattachment> Leadnotesattachments { get; set; }
        public virtual DbSet<Lead> Leads { get; set; }
        public virtual DbSet<Manifestsummary> Manifestsummaries { get; set; }
        public virtual DbSet<MeetingMinute> MeetingMinutes { get; set; }
        public virtual DbSet<Meetingdocument> Meetingdocuments { get; set; }
        public virtual DbSet<MissingArticle> MissingArticles { get; set; }
        public virtual DbSet<MonthlySalesHistory> MonthlySalesHistories { get; set; }
        public virtual DbSet<Oxcadmfcur> Oxcadmfcurs { get; set; }
        public virtual DbSet<Oxcadmfee> Oxcadmfees { get; set; }
        public virtual DbSet<Oxccactd> Oxccactds { get; set; }
        public virtual DbSet<Oxcconne> Oxcconnes { get; set; }
        public virtual DbSet<Oxccpale> Oxccpales { get; set; }
        public virtual DbSet<Oxcdelay> Oxcdelays { get; set; }
        public virtual DbSet<Oxcfrclr> Oxcfrclrs { get; set; }
        public virtual DbSet<Oxcitemd> Oxcitemds { get; set; }
        public virtual DbSet<Oxciteme> Oxcitemes { get; set; }
        public virtual DbSet<Oxcjobtr> Oxcjobtrs { get; set; }
        public virtual DbSet<Oxcjtime> Oxcjtimes { get; set; }
        public virtual DbSet<Oxclocar> Oxclocars { get; set; }
        public virtual DbSet<Oxcmfstd> Oxcmfstds { get; set; }
        public virtual DbSet<Oxcmfste> Oxcmfstes { get; set; }
        public virtual DbSet<Oxcrlcur> Oxcrlcurs { get; set; }
        public virtual DbSet<Oxcrleve> Oxcrleves { get; set; }
        public virtual DbSet<Oxcroute> Oxcroutes { get; set; }
        public virtual DbSet<Oxcsendr> Oxcsendrs { get; set; }
        public virtual DbSet<Oxcsertr> Oxcsertrs { get; set; }
        public virtual DbSet<Oxcuserr> Oxcuserrs { get; set; }
        public virtual DbSet<Oxrcuber> Oxrcubers { get; set; }
        public virtual DbSet<Oxrflmcr> Oxrflmcrs { get; set; }
        public virtual DbSet<Oxrflpce> Oxrflpces { get; set; }
        public virtual DbSet<Oxvcapae> Oxvcapaes { get; set; }
        public virtual DbSet<Oxvdepor> Oxvdepors { get; set; }
        public virtual DbSet<Oxvdrivr> Oxvdrivrs { get; set; }
        public virtual DbSet<Oxvshede> Oxvshedes { get; set; }
        public virtual DbSet<Oxvveche> Oxvveches { get; set; }
        public virtual DbSet<PrintingLog> PrintingLogs { get; set; }
        public virtual DbSet<Strcustr> Strcustrs { get; set; }
        public virtual DbSet<Strinvce> Strinvces { get; set; }
        public virtual DbSet<Strtermr> Strtermrs { get; set; }
        public virtual DbSet<Stxchrtr> Stxchrtrs { get; set; }
        public virtual DbSet<Stxinfor> Stxinfors { get; set; }
        public virtual DbSet<Stxmtaxr> Stxmtaxrs { get; set; }
        public virtual DbSet<Stxnoted> Stxnoteds { get; set; }
        public virtual DbSet<Vehiclestatus> Vehiclestatuses { get; set; }
        public virtual DbSet<Vehicletracking> Vehicletrackings { get; set; }

        // Rows of the dashboard queries, read only through FromSqlRaw.
        public virtual DbSet<CustomerCount> CustomerCounts { get; set; }
        public virtual DbSet<CustomerMonthlyConsignment> CustomerMonthlyConsignments { get; set; }
        public virtual DbSet<CustomerOutStandingOverdue> CustomerOutStandingOverdues { get; set; }
        public virtual DbSet<DifotDBData> DifotDBDatas { get; set; }
        public virtual DbSet<DifotShipmentDBData> DifotShipmentDBDatas { get; set; }
        public virtual DbSet<ExceptionDBData> ExceptionDBDatas { get; set; }
        public virtual DbSet<FinancialDBData> FinancialDBDatas { get; set; }
        public virtual DbSet<FySalesHistoryDBData> FySalesHistoryDBDatas { get; set; }
        public virtual DbSet<MonthlySalesHistoryDBData> MonthlySalesHistoryDBDatas { get; set; }

        /// <summary>
        /// Snake_case naming also applies to columns and keys: Manifestsummary.ActivityTime reads
        /// column activity_time and Oxccactd.DocNo reads doc_no.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // UseNodaTime lets the LocalDateTime and LocalDate properties map to PostgreSQL
            // timestamp and date columns; without the plugin those properties cannot be mapped.
            optionsBuilder.UseNpgsql(ConnectionString, o => o.UseNodaTime())
                .UseSnakeCaseNamingConvention();
        }

        /// <summary>
        /// Runs before OnModelCreating, so the removal affects every entity; an explicit ToTable
        /// call there still takes precedence over the class-name rule.
        /// </summary>
        protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
        {
            // A table takes its class's name, not the DbSet's.
            configurationBuilder.Conventions.Remove(typeof(TableNameFromDbSetConvention));
        }

        /// <summary>
        /// EF finds a key on its own only for a property named Id or ClassNameId. Classes keyed by
        /// Recno, UserId, CustCode and so on therefore need HasKey here. Manifestsummary,
        /// MissingArticle, Oxccactd and Vehicletracking are not listed because each has an Id
        /// property that the convention picks up.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Address>().HasKey(e => e.Recno);
            modelBuilder.Entity<Contact>().HasKey(e => e.Recno);
            modelBuilder.Entity<CrmActivityNote>().ToTable("crm_activity_notes").HasKey(e => e.RecNo);
            modelBuilder.Entity<Crmactivity>().HasKey(e => e.Recno);
            modelBuilder.Entity<Crmdropdownlist>().HasKey(e => e.Recno);
            modelBuilder.Entity<Crmtimelinelog>().HasKey(e => e.Recno);
            modelBuilder.Entity<Customernote>().HasKey(e => e.RecNo);
            modelBuilder.Entity<Dealattachment>().HasKey(e => e.Recno);
            modelBuilder.Entity<Dealnote>().ToTable("dealnotes").HasKey(e => e.Recno);
            modelBuilder.Entity<Dealnotesattachment>().HasKey(e => e.Recno);
            modelBuilder.Entity<Deal>().HasKey(e => e.Recno);
            modelBuilder.Entity<Dealstage>().HasKey(e => e.Recno);
            modelBuilder.Entity<Documentfile>().HasKey(e => e.Recno);
            modelBuilder.Entity<Equipment>().HasKey(e => e.Code);
            modelBuilder.Entity<Igtllocar>().HasKey(e => e.LocCode);
            // LocCode is the key, but Id is an identity column generated by default. An insert
            // that leaves Id at its default lets PostgreSQL number it rather than writing 0.
            modelBuilder.Entity<Igtllocar>().Property(e => e.Id).UseIdentityByDefaultColumn();
            modelBuilder.Entity<Igxxprope>().HasKey(e => e.PropId);
            modelBuilder.Entity<Igxxurole>().HasKey(e => e.RoleId);
            modelBuilder.Entity<Igxxusere>().HasKey(e => e.UserId);
            modelBuilder.Entity<Itgbusinesstype>().HasKey(e => e.BusTypeCode);
            modelBuilder.Entity<Itgcustcategory>().HasKey(e => e.CategoryCode);
            modelBuilder.Entity<Itgcustclass>().HasKey(e => e.ClassCode);
            modelBuilder.Entity<Itgf>().HasKey(e => e.FileId);
            modelBuilder.Entity<Itgslspr>().HasKey(e => e.SmanCode);
            // Itgslspr.UserId points at Igxxusere's key, UserId, and each user's Itgslsprs
            // collection holds the rows that name that user.
            modelBuilder.Entity<Itgslspr>().HasOne(e => e.User).WithMany(u => u.Itgslsprs).HasForeignKey(e => e.UserId);
            // VerticalManager has no DbSet above; this call adds it to the model, with its Id key
            // by convention, and it is reached through Igxxusere.VerticalManagers.
            modelBuilder.Entity<VerticalManager>().HasOne(e => e.User).WithMany(u => u.VerticalManagers).HasForeignKey(e => e.UserId);
            modelBuilder.Entity<Itmtaskc>().HasKey(e => e.DocNo);
            modelBuilder.Entity<Leadassignlog>().HasKey(e => e.Recno);
            modelBuilder.Entity<Leadchangelog>().HasKey(e => e.Recno);
            modelBuilder.Entity<Leadnote>().HasKey(e => e.RecNo);
            modelBuilder.Entity<Leadnotesattachment>().HasKey(e => e.Recno);
            modelBuilder.Entity<Lead>().HasKey(e => e.Recno);
            // MeetingMinute alone would map to meeting_minute, so the plural table is named here;
            // the same holds for crm_activity_notes and dealnotes above.
            modelBuilder.Entity<MeetingMinute>().ToTable("meeting_minutes").HasKey(e => e.Recno);
            modelBuilder.Entity<Meetingdocument>().HasKey(e => e.Recno);
            // With a composite key, Find takes its values in this order, for example
            // Find(custCode, "2023-04"), not the period first.
            modelBuilder.Entity<MonthlySalesHistory>().HasKey(e => new { e.CustCode, e.MonthlyPeriod });
            modelBuilder.Entity<Oxcadmfcur>().HasKey(e => e.CustCode);
            modelBuilder.Entity<Oxcadmfee>().HasKey(e => e.AdmfCode);
            modelBuilder.Entity<Oxcconne>().HasKey(e => e.DocNo);
            modelBuilder.Entity<Oxccpale>().HasKey(e => e.ConDocNo);
            // By convention EF treats a single numeric key as generated by the database. Here EF
            // inserts whatever ConDocNo the caller sets, so it must be filled in before saving.
            modelBuilder.Entity<Oxccpale>().Property(e => e.ConDocNo).ValueGeneratedNever();
            modelBuilder.Entity<Oxcdelay>().HasKey(e => e.DelayReasonCode);
            modelBuilder.Entity<Oxcfrclr>().HasKey(e => e.FcCode);
            modelBuilder.Entity<Oxciteme>().HasKey(e => e.LineId);
            modelBuilder.Entity<Oxcjobtr>().HasKey(e => e.JobType);
            modelBuilder.Entity<Oxcjtime>().HasKey(e => e.RefNo);
            modelBuilder.Entity<Oxclocar>().HasKey(e => new { e.Type, e.Code });
            modelBuilder.Entity<Oxcmfstd>().HasKey(e => new { e.DocNo, e.LineNo });
            modelBuilder.Entity<Oxcmfste>().HasKey(e => e.DocNo);
            modelBuilder.Entity<Oxcrlcur>().HasKey(e => e.CustCode);
            modelBuilder.Entity<Oxcrleve>().HasKey(e => e.RiskCode);
            modelBuilder.Entity<Oxcroute>().HasKey(e => e.DocNo);
            modelBuilder.Entity<Oxcsertr>().HasKey(e => e.ServiceType);
            modelBuilder.Entity<Oxcuserr>().HasKey(e => e.DocNo);
            modelBuilder.Entity<Oxrcuber>().HasKey(e => e.CustCode);
            modelBuilder.Entity<Oxrflmcr>().HasKey(e => e.FlCode);
            modelBuilder.Entity<Oxrflpce>().HasKey(e => e.CustCode);
            modelBuilder.Entity<Oxvcapae>().HasKey(e => e.VehClass);
            modelBuilder.Entity<Oxvdepor>().HasKey(e => e.DepotCode);
            modelBuilder.Entity<Oxvdrivr>().HasKey(e => e.DriverCode);
            modelBuilder.Entity<Oxvshede>().HasKey(e => e.DocNo);
            modelBuilder.Entity<Oxvveche>().HasKey(e => e.FleetNo);
            // Property<int>("Id") maps a column named id, as a shadow property when PrintingLog
            // has no such CLR property. Making it the key lets EF track and insert log rows.
            modelBuilder.Entity<PrintingLog>().Property<int>("Id");
            modelBuilder.Entity<PrintingLog>().HasKey("Id");
            modelBuilder.Entity<Strcustr>().HasKey(e => e.CustCode);
            modelBuilder.Entity<Strinvce>().HasKey(e => e.DocNo);
            modelBuilder.Entity<Strtermr>().HasKey(e => e.TermsCode);
            modelBuilder.Entity<Stxchrtr>().HasKey(e => e.AcctNo);
            modelBuilder.Entity<Stxinfor>().HasKey(e => new { e.SrcType, e.SrcKey });
            modelBuilder.Entity<Stxmtaxr>().HasKey(e => e.MtaxCode);
            modelBuilder.Entity<Stxnoted>().HasKey(e => new { e.Filename, e.RecordKey, e.LineNo });
            // Since Fleetno is the key, a second Vehiclestatus with the same Fleetno cannot be
            // added; the existing row for that vehicle has to be updated instead.
            modelBuilder.Entity<Vehiclestatus>().HasKey(e => e.Fleetno);

            // The dashboard rows have no table; their columns are the unquoted aliases of their
            // SQL, which PostgreSQL folds to lower case.
            foreach (var type in new[] { typeof(CustomerCount), typeof(CustomerMonthlyConsignment),
                typeof(CustomerOutStandingOverdue), typeof(DifotDBData), typeof(DifotShipmentDBData),
                typeof(ExceptionDBData), typeof(FinancialDBData), typeof(FySalesHistoryDBData),
                typeof(MonthlySalesHistoryDBData) })
            {
                // Keyless rows with no table are never tracked, created by migrations or saved, so
                // they are only read. The (string)null cast picks the ToTable(string) overload.
                var entity = modelBuilder.Entity(type).HasNoKey().ToTable((string)null);
                foreach (var property in entity.Metadata.GetProperties())
                {
                    // An explicit name overrides the snake_case convention. A property named
                    // TotalCount would otherwise read total_count, but an unquoted SQL alias
                    // TotalCount comes back as totalcount, which is the name set here.
                    property.SetColumnName(property.Name.ToLowerInvariant());
                }
            }
        }
    }
}
