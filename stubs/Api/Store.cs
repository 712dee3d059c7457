// Stand-in for the product's own web API (see Program.cs): the data it keeps in memory, seeded
// at start from seed.json. The seed rows are the project's own Data.Models types plus the few
// fields a server keeps beside them (which products a project holds, who may see it, ...).
using Newtonsoft.Json;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Models.Entities;

namespace TortaTra.Mobile.PRO.Stubs.Api
{
    public class SeedContact : ContactData
    {
        public string Username { get; set; }
        public string AccountId { get; set; }
        public HashSet<int> FavoriteProducts { get; set; } = new HashSet<int>();
        public HashSet<string> FavoriteCompanies { get; set; } = new HashSet<string>();
        public HashSet<string> AcceptedConsents { get; set; } = new HashSet<string>();
    }

    public class SeedProduct : ProductData
    {
        /// <summary>
        /// Other codes printed on the product (EAN-8, UPC, ...) besides its GTIN.
        /// </summary>
        public List<string> Barcodes { get; set; } = new List<string>();
        public List<DocumentData> Documents { get; set; } = new List<DocumentData>();
        public List<string> Dealers { get; set; } = new List<string>();
        public List<SeedNonCompliance> NonCompliance { get; set; } = new List<SeedNonCompliance>();
    }

    /// <summary>
    /// Non-compliance details in one language, given as the app's CountryIndex number.
    /// </summary>
    public class SeedNonCompliance : NonComplianceDetailsData
    {
        public CountryIndex LanguageCode { get; set; }
    }

    /// <summary>
    /// A project, sub-project or invited company's workplace (the app uses the invited company's id
    /// as a project id); a workplace with a SupplierOrganizationElementId is an invited company.
    /// </summary>
    public class SeedProject
    {
        public int Id { get; set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
        public string ProjectIds { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Postcode { get; set; }
        public GeoAddressData Coordinates { get; set; }
        public ResponsibleData Responsible { get; set; } = new ResponsibleData();
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EstimatedEndDate { get; set; }
        public int? SupplierOrganizationElementId { get; set; }
        public HashSet<Guid> ContactIds { get; set; } = new HashSet<Guid>();
        public List<int> Products { get; set; } = new List<int>();
        public List<ProductDeliveryCompanyData> Deliveries { get; set; } = new List<ProductDeliveryCompanyData>();

        [JsonIgnore]
        public string FullAddress => $"{Address}, {Postcode} {City}";
    }

    public class SeedPicture : PictureData
    {
        public int ProjectId { get; set; }
        public string Extension { get; set; }
    }

    /// <summary>
    /// A supplier that can be found and invited to a project.
    /// </summary>
    public class SeedSupplier : SupplierData
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string Postcode { get; set; }
    }

    public class SeedConsent : ConsentData
    {
        public string Language { get; set; }
        public bool Anonymous { get; set; }
    }

    public class SeedAppVersion
    {
        public string Device { get; set; }
        public string Minimum { get; set; }
        public string Recommended { get; set; }
    }

    /// <summary>
    /// A product requested from a scan that found nothing, with its photos by index.
    /// </summary>
    public class TempProduct
    {
        public int Id { get; set; }
        public Guid ContactId { get; set; }
        public int ProjectId { get; set; }
        public string GTIN { get; set; }
        public string ProductName { get; set; }
        public string SupplierName { get; set; }
        [JsonIgnore]
        public Dictionary<int, byte[]> Photos { get; } = new Dictionary<int, byte[]>();
        public IEnumerable<int> PhotoIndexes => Photos.Keys.OrderBy(i => i);
    }

    /// <summary>
    /// Picture fields as the app sends them: PhotoName... when it adds one, Name... when it edits one.
    /// </summary>
    public class PhotoInfo
    {
        public string PhotoName { get; set; }
        public string PhotoDescription { get; set; }
        public string PhotoExtension { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// The body of a project hierarchy request: one level, searched, ordered and paged.
    /// </summary>
    public class HierarchyRequest
    {
        public Guid ContactId { get; set; }
        public int? ProjectId { get; set; }
        public string SearchTerm { get; set; }
        public int OrderBy { get; set; }
        public bool IsDescendingOrder { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
    }

    public class ConsentRequest
    {
        public string UserName { get; set; }
        public List<VersionConsentData> VersionIds { get; set; } = new List<VersionConsentData>();
    }

    /// <summary>
    /// Everything the stub knows; one request at a time works on it (see StubServer).
    /// </summary>
    public class Store
    {
        public List<SeedContact> Contacts { get; set; } = new List<SeedContact>();
        public List<AccountData> Companies { get; set; } = new List<AccountData>();
        public List<SeedProduct> Products { get; set; } = new List<SeedProduct>();
        public List<SeedProject> Projects { get; set; } = new List<SeedProject>();
        public List<SeedPicture> Pictures { get; set; } = new List<SeedPicture>();
        public List<SeedSupplier> Suppliers { get; set; } = new List<SeedSupplier>();
        public List<SeedConsent> Consents { get; set; } = new List<SeedConsent>();
        public List<SeedAppVersion> AppVersions { get; set; } = new List<SeedAppVersion>();

        [JsonIgnore]
        public List<TempProduct> TempProducts { get; } = new List<TempProduct>();
        [JsonIgnore]
        public Dictionary<int, byte[]> PictureFiles { get; } = new Dictionary<int, byte[]>();
        [JsonIgnore]
        public List<ErrorData> Errors { get; } = new List<ErrorData>();

        public static Store Load(string path) => JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));

        public SeedContact Contact(Guid contactId) => Contacts.FirstOrDefault(c => c.ContactId == contactId);

        public SeedProduct Product(int productDistributorId) => Products.FirstOrDefault(p => p.ProductDistributorId == productDistributorId);

        public SeedProject Project(int projectId) => Projects.FirstOrDefault(p => p.Id == projectId);

        public AccountData Company(string accountId) => Companies.FirstOrDefault(c => string.Equals(c.AccountId, accountId, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The project and every workplace below it.
        /// </summary>
        public IEnumerable<SeedProject> Tree(SeedProject project) =>
            new[] { project }.Concat(Projects.Where(p => p.ParentId == project.Id).SelectMany(Tree));

        /// <summary>
        /// A contact sees a project it belongs to, and everything below it.
        /// </summary>
        public bool CanSee(Guid contactId, SeedProject project) =>
            project != null && (project.ContactIds.Contains(contactId) || (project.ParentId.HasValue && CanSee(contactId, Project(project.ParentId.Value))));

        public int NextProjectId() => Projects.Select(p => p.Id).DefaultIfEmpty(0).Max() + 1;

        public int NextPictureId() => Pictures.Select(p => p.Id).DefaultIfEmpty(0).Max() + 1;

        public int NextTempProductId() => TempProducts.Select(p => p.Id).DefaultIfEmpty(0).Max() + 1;
    }
}
