/*
 * The EF Core context: a DbSet per table, plus the keys and unique indexes that conventions would
 * not set. Relations between tables are plain id columns with no foreign keys configured here, so
 * the model does not make the database check them.
 */
namespace ApplicationCore.Persistence;

public class APayContext : DbContext
{
    public APayContext(DbContextOptions<APayContext> options) : base(options)
    {
    }

    public DbSet<BackendUser> BackendUsers { get; set; }
    public DbSet<Role> Roles { get; set; }
    public DbSet<ActivityLog> ActivityLogs { get; set; }
    public DbSet<Sequence> Sequences { get; set; }
    public DbSet<Country> Countries { get; set; }
    public DbSet<Currency> Currencies { get; set; }
    public DbSet<SecurityQuestion> SecurityQuestions { get; set; }
    public DbSet<Configuration> Configurations { get; set; }
    public DbSet<AppUser> AppUsers { get; set; }
    public DbSet<Kyc> Kycs { get; set; }
    public DbSet<Device> Devices { get; set; }
    public DbSet<OneTimeCode> OneTimeCodes { get; set; }
    public DbSet<Bank> Banks { get; set; }
    public DbSet<Branch> Branches { get; set; }
    public DbSet<AppVersion> AppVersions { get; set; }
    public DbSet<IPGProvider> IPGProviders { get; set; }
    public DbSet<IPGCurrency> IPGCurrencies { get; set; }
    public DbSet<Advertisement> Advertisements { get; set; }
    public DbSet<News> News { get; set; }
    public DbSet<Notification> Notifications { get; set; }
    public DbSet<Card> Cards { get; set; }
    public DbSet<Beneficiary> Beneficiaries { get; set; }
    public DbSet<Transaction> Transactions { get; set; }
    public DbSet<SavedBiller> SavedBillers { get; set; }
    public DbSet<Patient> Patients { get; set; }
    public DbSet<Report> Reports { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Each user table has its own unique username; a backend user and an app user may share
        // one.
        modelBuilder.Entity<BackendUser>().HasIndex(x => x.username).IsUnique();
        modelBuilder.Entity<AppUser>().HasIndex(x => x.username).IsUnique();
        // At most one Kyc row per user.
        modelBuilder.Entity<Kyc>().HasIndex(x => x.user_id).IsUnique();
        // These two have no id property, so their keys are named here.
        modelBuilder.Entity<Sequence>().HasKey(x => x.name);
        modelBuilder.Entity<Configuration>().HasKey(x => x.key);
        // A duplicate reference fails when SaveChanges runs, not when the row is added.
        modelBuilder.Entity<OneTimeCode>().HasIndex(x => x.reference).IsUnique();
        modelBuilder.Entity<Transaction>().HasIndex(x => x.reference).IsUnique();
    }
}
