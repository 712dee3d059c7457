// Stand-in for the product's own web API and mail server (see Program.cs): every route that
// ApiConnectService, UserConsentApiService and LogExternalService call, answering in the JSON
// shapes of the project's Data.Models types (Newtonsoft, as the app reads them). Query values that
// change no answer here (the asking contact or user on most lookups) are accepted and not read;
// the bearer token is not checked.
using System.Net;
using System.Text;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;
using netDumbster.smtp;
using Newtonsoft.Json;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Response;
using SmtpConfiguration = netDumbster.smtp.Configuration;

namespace TortaTra.Mobile.PRO.Stubs.Api
{
    /// <summary>
    /// Builds an ASP.NET Core minimal-API app and a netDumbster SMTP server on loopback, both
    /// sharing one Store loaded from the seed file, and registers the routes area by area on that
    /// Store. A middleware semaphore lets only one request at a time read or change the Store,
    /// which is held in memory and changed in place by the POST, PUT and DELETE routes. Request
    /// bodies pass through ReadParts, and each route then takes the first non-empty JSON part and
    /// the first non-empty non-JSON part. Seed rows become answer types through a Newtonsoft round
    /// trip, and URLs in the answers point back at the file routes on the request's own host.
    /// Logged errors and received mail can be read back through GET /log/error and GET /mail.
    /// </summary>
    public static class StubServer
    {
        /// <summary>
        /// A blank 1x1 white PNG: the picture served for photos and logos that have no file.
        /// </summary>
        private static readonly byte[] PlaceholderPicture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR42mP4//8/AAX+Av4zEpUUAAAAAElFTkSuQmCC");

        /// <summary>
        /// Starts the stub on the given address (port 0 picks a free one; read it from app.Urls) and
        /// its mail server on the given port (0 picks a free one).
        /// </summary>
        public static WebApplication Start(string url, int smtpPort = 0)
        {
            var app = Create(new[] { "--urls", url, "--smtp-port", smtpPort.ToString() });
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        /// <summary>
        /// Builds the stub from command-line options: --urls (default http://127.0.0.1:5080),
        /// --smtp-port (default 2525) and --seed (default seed.json beside the program).
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls("http://127.0.0.1:5080");

            var smtpPort = builder.Configuration.GetValue("smtp-port", 2525);
            if (smtpPort == 0)
                smtpPort = FreePort();
            var smtp = SmtpConfiguration.Configure().WithAddress(IPAddress.Loopback).WithPort(smtpPort).Build();
            builder.Services.AddSingleton(smtp);

            var store = Store.Load(builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            var app = builder.Build();
            app.Lifetime.ApplicationStopped.Register(smtp.Dispose);

            // One request at a time works on the store.
            var gate = new SemaphoreSlim(1);
            app.Use(async (context, next) =>
            {
                await gate.WaitAsync();
                try { await next(); } finally { gate.Release(); }
            });

            MapUsers(app, store);
            MapProducts(app, store);
            MapProjects(app, store);
            MapPictures(app, store);
            MapCompanies(app, store);
            MapConsents(app, store);
            MapFiles(app, store);

            app.MapGet("/app-versions", (string device, string appVersion) =>
            {
                if (!Version.TryParse(appVersion, out var version))
                    return Results.BadRequest();
                var versions = store.AppVersions.FirstOrDefault(v => string.Equals(v.Device, device, StringComparison.OrdinalIgnoreCase));
                var forceUpdate = versions != null && version < Version.Parse(versions.Minimum);
                return Json(new CheckAppVersionData
                {
                    ForceUpdate = forceUpdate,
                    RecommendUpdate = versions != null && !forceUpdate && version < Version.Parse(versions.Recommended)
                });
            });

            app.MapPost("/log/error", async (HttpRequest request) =>
            {
                var error = JsonPart<ErrorData>(await ReadParts(request));
                if (error == null)
                    return Results.BadRequest();
                store.Errors.Add(error);
                return Results.Ok();
            });
            app.MapGet("/log/error", () => Json(store.Errors));

            app.MapGet("/mail", () => Json(smtp.ReceivedEmail.Select(m => new
            {
                From = m.FromAddress?.Address,
                To = m.ToAddresses.Select(a => a.Address),
                m.Subject,
                Body = m.MessageParts.FirstOrDefault()?.BodyData
            })));

            return app;
        }

        private static void MapUsers(WebApplication app, Store store)
        {
            // The licence check: no contact has a subscription to this app, whatever is asked.
            app.MapMethods("/users/{contactId}/app-subscription", new[] { "GET", "HEAD" }, () => Results.NotFound());

            app.MapGet("/contacts/{contactId:guid}", (Guid contactId) =>
                store.Contact(contactId) is SeedContact contact ? Json(As<ContactData>(contact)) : Results.NotFound());

            app.MapGet("/contacts", (string username) =>
                Json(store.Contacts.Where(c => string.Equals(c.Username, username, StringComparison.OrdinalIgnoreCase)).Select(As<ContactData>)));

            app.MapGet("/users/{contactId:guid}/favorite-products", (Guid contactId, string searchTerm, int? pageIndex, int? pageSize) =>
            {
                var contact = store.Contact(contactId);
                if (contact == null)
                    return Results.NotFound();
                var products = contact.FavoriteProducts.Select(store.Product).Where(p => p != null && Matches(searchTerm, p.Name, p.SupplierName, p.Gtin));
                return Json(Page(products.Select(As<ProductData>), pageIndex ?? 0, pageSize));
            });
            app.MapPost("/users/{contactId:guid}/favorite-products/{productDistributorId:int}", (Guid contactId, int productDistributorId) =>
            {
                var contact = store.Contact(contactId);
                if (contact == null || store.Product(productDistributorId) == null)
                    return Results.NotFound();
                contact.FavoriteProducts.Add(productDistributorId);
                return Results.Ok();
            });
            app.MapDelete("/users/{contactId:guid}/favorite-products/{productDistributorId:int}", (Guid contactId, int productDistributorId) =>
                store.Contact(contactId)?.FavoriteProducts.Remove(productDistributorId) == true ? Results.Ok() : Results.NotFound());

            app.MapGet("/users/{contactId:guid}/favorite-companies", (HttpRequest request, Guid contactId, string searchTerm, int? pageIndex, int? pageSize) =>
            {
                var contact = store.Contact(contactId);
                if (contact == null)
                    return Results.NotFound();
                var companies = contact.FavoriteCompanies.Select(store.Company).Where(c => c != null && Matches(searchTerm, c.Name, c.City));
                return Json(Page(companies.Select(c => Account(request, c)), pageIndex ?? 0, pageSize));
            });
            app.MapPost("/users/{contactId:guid}/favorite-companies/{companyId:guid}", (Guid contactId, Guid companyId) =>
            {
                var contact = store.Contact(contactId);
                var company = store.Company(companyId.ToString());
                if (contact == null || company == null)
                    return Results.NotFound();
                contact.FavoriteCompanies.Add(company.AccountId);
                return Results.Ok();
            });
            app.MapDelete("/users/{contactId:guid}/favorite-companies/{companyId:guid}", (Guid contactId, Guid companyId) =>
                store.Contact(contactId)?.FavoriteCompanies.RemoveWhere(id => string.Equals(id, companyId.ToString(), StringComparison.OrdinalIgnoreCase)) > 0 ? Results.Ok() : Results.NotFound());

            app.MapPost("/users/projects", async (HttpRequest request) =>
            {
                var query = JsonPart<HierarchyRequest>(await ReadParts(request));
                var parent = query.ProjectId.HasValue ? store.Project(query.ProjectId.Value) : null;
                if (query.ProjectId.HasValue && parent == null)
                    return Results.NotFound();
                // The top level holds the projects the contact sees whose parent it does not see.
                var level = store.Projects.Where(p => p.SupplierOrganizationElementId == null && store.CanSee(query.ContactId, p)
                    && (parent != null ? p.ParentId == parent.Id : !p.ParentId.HasValue || !store.CanSee(query.ContactId, store.Project(p.ParentId.Value)))
                    && Matches(query.SearchTerm, p.Name, p.ProjectIds)).ToList();
                var ordered = query.OrderBy == (int)Data.Models.Enums.ProjectHierarchyOrderByEnum.Name
                    ? (query.IsDescendingOrder ? level.OrderByDescending(p => p.Name) : level.OrderBy(p => p.Name))
                    : (query.IsDescendingOrder ? level.OrderByDescending(p => p.Id) : level.OrderBy(p => p.Id));
                var items = ordered.Skip(query.Skip).Take(query.Take).Select(p => new ProjectData
                {
                    Id = p.Id,
                    Name = p.Name,
                    Type = ProjectDataType.Project,
                    ProjectIds = p.ProjectIds,
                    Coordinates = p.Coordinates,
                    FullAddress = p.FullAddress,
                    SubprojectsCount = store.Projects.Count(c => c.ParentId == p.Id && c.SupplierOrganizationElementId == null)
                }).ToList();
                return Json(new Data.Models.Entities.Base.PagedList<ProjectData>(items, level.Count));
            });

            app.MapGet("/users/{contactId:guid}/project-locations", (Guid contactId, int workplaceHeadersType, ProjectDataType workplaceDataType) =>
            {
                var locations = store.Projects.Where(p => p.SupplierOrganizationElementId == null && store.CanSee(contactId, p)).Select(p => Location(p, contactId, store));
                if (workplaceDataType == ProjectDataType.Project || workplaceDataType == ProjectDataType.SubProject)
                    locations = locations.Where(l => l.Type == workplaceDataType);
                return Json(locations);
            });

            app.MapDelete("/users/{contactId:guid}/projects/{projectId:int}/products/{productDistributorId:int}", (Guid contactId, int projectId, int productDistributorId) =>
                store.Project(projectId)?.Products.Remove(productDistributorId) == true ? Results.Ok() : Results.NotFound());
        }

        private static void MapProducts(WebApplication app, Store store)
        {
            app.MapGet("/products", (string searchTerm, int pageIndex, int pageSize, bool includeExpired) =>
            {
                var products = store.Products.Where(p => (includeExpired || !p.Expired) && Matches(searchTerm, p.Name, p.SupplierName, p.Gtin, p.Nobbnr, p.ManufacturerProductNumber));
                return Json(Page(products.OrderBy(p => p.Name).Select(As<ProductData>), pageIndex, pageSize));
            });

            // A barcode may match several products (the same goods from several distributors).
            app.MapGet("/products/{barcode}/scan", (string barcode) =>
                Json(Page(store.Products.Where(p => p.Gtin == barcode || p.Barcodes.Contains(barcode)).Select(As<ProductData>), 0, null)));

            app.MapGet("/products/{productDistributorId:int}", (int productDistributorId) =>
                store.Product(productDistributorId) is SeedProduct product ? Json(As<ProductData>(product)) : Results.NotFound());

            app.MapGet("/products/{productDistributorId:int}/documents", (HttpRequest request, int productDistributorId) =>
                store.Product(productDistributorId) is SeedProduct product ? Json(product.Documents.Select(d => Document(request, d))) : Results.NotFound());

            // A product without a known supplier answers null, which the app shows as "no data".
            app.MapGet("/products/{productDistributorId:int}/supplier", (HttpRequest request, int productDistributorId) =>
                store.Product(productDistributorId) is SeedProduct product ? Json(store.Company(product.AccountId?.ToString()) is AccountData supplier ? Account(request, supplier) : null) : Results.NotFound());

            app.MapGet("/products/{productDistributorId:int}/wholesalers", (HttpRequest request, int productDistributorId) =>
                store.Product(productDistributorId) is SeedProduct product
                    ? Json(product.Dealers.Select(store.Company).Where(c => c != null).Select(c => Account(request, c)))
                    : Results.NotFound());

            app.MapGet("/products/{productDistributorId:int}/non-compliance", (int productDistributorId, CountryIndex languageCode) =>
                store.Product(productDistributorId) is SeedProduct product
                    ? Json(product.NonCompliance.Where(n => n.LanguageCode == languageCode).Select(As<NonComplianceDetailsData>))
                    : Results.NotFound());

            // The product is in a project when the project or a workplace below it holds it.
            app.MapMethods("/products/{productDistributorId:int}/projects/{projectId:int}", new[] { "HEAD" }, (int productDistributorId, int projectId) =>
                store.Project(projectId) is SeedProject project && store.Tree(project).Any(p => p.Products.Contains(productDistributorId)) ? Results.Ok() : Results.NotFound());

            // The workplaces of the checked project that hold the product.
            app.MapGet("/products/{productDistributorId:int}/projects", (int productDistributorId, int checkedProjectId) =>
                store.Project(checkedProjectId) is SeedProject project
                    ? Json(store.Tree(project).Where(p => p.Products.Contains(productDistributorId)).Select(p => new ProjectData
                    {
                        Id = p.Id,
                        Name = p.Name,
                        Type = p.ParentId.HasValue ? ProjectDataType.SubProject : ProjectDataType.Project,
                        ProjectIds = p.ProjectIds,
                        Coordinates = p.Coordinates,
                        FullAddress = p.FullAddress
                    }))
                    : Results.NotFound());

            app.MapGet("/products/{productDistributorId:int}/projects/{projectId:int}/companies", (int productDistributorId, int projectId) =>
                store.Project(projectId) is SeedProject project
                    ? Json(Deliveries(store, project).Where(d => d.ProductDistributorId == productDistributorId))
                    : Results.NotFound());

            app.MapPost("/temp-products", async (HttpRequest request) =>
            {
                var tempProduct = JsonPart<TempProduct>(await ReadParts(request));
                if (tempProduct == null || string.IsNullOrWhiteSpace(tempProduct.ProductName))
                    return Results.BadRequest();
                tempProduct.Id = store.NextTempProductId();
                store.TempProducts.Add(tempProduct);
                return Json(tempProduct.Id);
            });
            app.MapPost("/temp-products/{tempProductId:int}/photos", async (HttpRequest request, int tempProductId) =>
            {
                var tempProduct = store.TempProducts.FirstOrDefault(t => t.Id == tempProductId);
                if (tempProduct == null)
                    return Results.NotFound();
                var parts = await ReadParts(request);
                var photo = FilePart(parts);
                if (photo == null)
                    return Results.BadRequest();
                tempProduct.Photos[JsonPart<int>(parts)] = photo;
                return Results.Ok();
            });
            app.MapGet("/temp-products/{tempProductId:int}", (int tempProductId) =>
                store.TempProducts.FirstOrDefault(t => t.Id == tempProductId) is TempProduct tempProduct ? Json(tempProduct) : Results.NotFound());
        }

        private static void MapProjects(WebApplication app, Store store)
        {
            app.MapPost("/projects", async (HttpRequest request, Guid contactId) =>
            {
                var newProject = JsonPart<ProjectCreationData>(await ReadParts(request));
                if (newProject == null || string.IsNullOrWhiteSpace(newProject.Name))
                    return Results.BadRequest();
                // A parent id of 0 creates a top-level project.
                var parentId = newProject.ParentProjectId > 0 ? newProject.ParentProjectId : (int?)null;
                if (parentId.HasValue && store.Project(parentId.Value) == null)
                    return Results.NotFound();
                // The API's error body for a project id that is taken: {"Message": 5043}.
                if (store.Projects.Any(p => string.Equals(p.ProjectIds, newProject.ProjectIdName, StringComparison.OrdinalIgnoreCase)))
                    return Json(new { Message = (int)ErrorCode.ProjectWithThisIdAlreadyExist }, StatusCodes.Status400BadRequest);

                var project = new SeedProject
                {
                    Id = store.NextProjectId(),
                    ParentId = parentId,
                    Name = newProject.Name,
                    ProjectIds = newProject.ProjectIdName,
                    Address = newProject.Address,
                    City = newProject.City,
                    Postcode = newProject.PostalCode,
                    Email = newProject.Email,
                    PhoneNumber = newProject.PhoneNumber,
                    StartDate = newProject.StartDate,
                    EstimatedEndDate = newProject.EstimatedEndDate,
                    Responsible = new ResponsibleData { ResponsibleName = newProject.ResponsibleName, ResponsibleEmail = newProject.ResponsibleEmail, ResponsibleMobile = newProject.ResponsiblePhoneNumber },
                    ContactIds = { contactId }
                };
                store.Projects.Add(project);
                return Json(project.Id);
            });

            app.MapGet("/projects/{projectId:int}/information", (int projectId) =>
                store.Project(projectId) is SeedProject p
                    ? Json(new ProjectInfoData { Id = p.Id, Name = p.Name, ProjectIds = p.ProjectIds, Address = p.Address, City = p.City, Postcode = p.Postcode })
                    : Results.NotFound());

            app.MapGet("/projects/{projectId:int}/reference-numbers", (int projectId) =>
                store.Project(projectId) is SeedProject p ? Json(p.ProjectIds) : Results.NotFound());

            app.MapGet("/projects/{projectId:int}/responsible", (int projectId) =>
                store.Project(projectId) is SeedProject p ? Json(p.Responsible) : Results.NotFound());

            app.MapGet("/projects/{projectId:int}/address", (int projectId) =>
                store.Project(projectId) is SeedProject p ? Json(new AddressData { Address = p.Address, City = p.City, Postcode = p.Postcode }) : Results.NotFound());

            app.MapGet("/projects/{projectId:int}/project-locations", (int projectId) =>
                store.Project(projectId) is SeedProject project ? Json(store.Tree(project).Select(p => Location(p, Guid.Empty, store))) : Results.NotFound());

            // Products held by the project itself, then those its workplaces below hold.
            app.MapGet("/projects/{projectId:int}/products", (int projectId) =>
            {
                var project = store.Project(projectId);
                if (project == null)
                    return Results.NotFound();
                var products = store.Tree(project).SelectMany(p => p.Products.Select(id => (Id: id, Direct: p == project)))
                    .OrderByDescending(p => p.Direct).DistinctBy(p => p.Id)
                    .Select(p => (Product: store.Product(p.Id), p.Direct)).Where(p => p.Product != null);
                return Json(products.Select(p =>
                {
                    var product = As<ProjectProductData>(p.Product);
                    product.IsAttachedDirectlyToProject = p.Direct;
                    return product;
                }));
            });
            app.MapPost("/projects/{projectId:int}/products", async (HttpRequest request, int projectId) =>
            {
                var project = store.Project(projectId);
                if (project == null)
                    return Results.NotFound();
                var ids = JsonPart<ProductIds>(await ReadParts(request))?.ProductDistributorIds ?? new List<int>();
                if (ids.Count == 0 || ids.Any(id => store.Product(id) == null))
                    return Results.BadRequest();
                project.Products.AddRange(ids.Except(project.Products).Distinct());
                return Results.Ok();
            });

            // A project's documents are those of the products it holds; type 1 asks for SDS only
            // (type code "H", as the app reads it; "BX" is a DoP).
            app.MapGet("/projects/{projectId:int}/documents", (HttpRequest request, int projectId, int? type) =>
                store.Project(projectId) is SeedProject project
                    ? Json(store.Tree(project).SelectMany(p => p.Products).Distinct().Select(store.Product).Where(p => p != null)
                        .SelectMany(p => p.Documents).DistinctBy(d => d.KortId)
                        .Where(d => type != 1 || d.DocumentType == "H").Select(d => Document(request, d)))
                    : Results.NotFound());

            app.MapGet("/projects/{projectId:int}/companies", (int projectId) =>
                store.Project(projectId) is SeedProject project ? Json(Deliveries(store, project)) : Results.NotFound());

            app.MapGet("/projects/{projectId:int}/invited-companies/{invitedCompanyId:int}/info", (int projectId, int invitedCompanyId) =>
                store.Project(invitedCompanyId) is SeedProject p && p.ParentId == projectId && p.SupplierOrganizationElementId.HasValue
                    ? Json(new InvitedCompanyInfoData { Id = p.Id, Name = p.Name, Address = p.Address, City = p.City, Postcode = p.Postcode })
                    : Results.NotFound());

            app.MapGet("/project/{projectId:int}/suppliers", (int projectId) =>
                store.Project(projectId) is SeedProject project
                    ? Json(store.Projects.Where(p => p.ParentId == project.Id && p.SupplierOrganizationElementId.HasValue)
                        .Select(p => new SupplierData { Name = p.Name, OrganizationElementId = p.SupplierOrganizationElementId.Value, Email = p.Email, ProjectId = p.Id }))
                    : Results.NotFound());

            // Invites a supplier: it gets a workplace of its own below the project. The answer body
            // says whether it was invited (false when it already was).
            app.MapPost("/project/{projectId:int}/suppliers", (int projectId, int supplierOrganizationElementId, string supplierCompanyEmail) =>
            {
                var project = store.Project(projectId);
                var supplier = store.Suppliers.FirstOrDefault(s => s.OrganizationElementId == supplierOrganizationElementId);
                if (project == null || supplier == null)
                    return Results.NotFound();
                if (store.Projects.Any(p => p.ParentId == projectId && p.SupplierOrganizationElementId == supplierOrganizationElementId))
                    return Json(false);
                store.Projects.Add(new SeedProject
                {
                    Id = store.NextProjectId(),
                    ParentId = projectId,
                    Name = supplier.Name,
                    Address = supplier.Address,
                    City = supplier.City,
                    Postcode = supplier.Postcode,
                    Email = string.IsNullOrWhiteSpace(supplierCompanyEmail) ? supplier.Email : supplierCompanyEmail,
                    SupplierOrganizationElementId = supplierOrganizationElementId
                });
                return Json(true);
            });

            // Suppliers by name or email, pageNumber counting from 1; ProjectId is the workplace of
            // one already invited to the project, else 0.
            app.MapGet("/suppliers/search", (int projectId, string searchTerm, int pageNumber, int pageSize) =>
                Json(store.Suppliers.Where(s => Matches(searchTerm, s.Name, s.Email)).OrderBy(s => s.Name)
                    .Skip(Math.Max(pageNumber - 1, 0) * pageSize).Take(pageSize)
                    .Select(s => new SupplierData
                    {
                        Name = s.Name,
                        OrganizationElementId = s.OrganizationElementId,
                        Email = s.Email,
                        ProjectId = store.Projects.FirstOrDefault(p => p.ParentId == projectId && p.SupplierOrganizationElementId == s.OrganizationElementId)?.Id ?? 0
                    })));
        }

        private static void MapPictures(WebApplication app, Store store)
        {
            // The pictures of the project and the workplaces below it.
            IEnumerable<SeedPicture> ProjectPictures(SeedProject project)
            {
                var ids = store.Tree(project).Select(p => p.Id).ToList();
                return store.Pictures.Where(p => ids.Contains(p.ProjectId));
            }

            app.MapGet("/projects/{projectId:int}/photos", (HttpRequest request, int projectId) =>
                store.Project(projectId) is SeedProject project ? Json(ProjectPictures(project).Select(p => Picture(request, p, projectId))) : Results.NotFound());

            app.MapGet("/projects/{projectId:int}/photo-ids", (int projectId) =>
                store.Project(projectId) is SeedProject project ? Json(ProjectPictures(project).Select(p => p.Id)) : Results.NotFound());

            app.MapGet("/photos/{pictureId:int}", (HttpRequest request, int pictureId) =>
                store.Pictures.FirstOrDefault(p => p.Id == pictureId) is SeedPicture picture ? Json(Picture(request, picture, picture.ProjectId)) : Results.NotFound());

            // Multipart: the photo, then its details as JSON. Answers the new picture's id.
            app.MapPost("/projects/{projectId:int}/photos", async (HttpRequest request, int projectId) =>
            {
                if (store.Project(projectId) == null)
                    return Results.NotFound();
                var parts = await ReadParts(request);
                var info = JsonPart<PhotoInfo>(parts);
                var photo = FilePart(parts);
                if (info == null || photo == null)
                    return Results.BadRequest();
                var picture = new SeedPicture
                {
                    Id = store.NextPictureId(),
                    ProjectId = projectId,
                    Name = info.PhotoName,
                    Description = info.PhotoDescription,
                    Extension = info.PhotoExtension
                };
                store.Pictures.Add(picture);
                store.PictureFiles[picture.Id] = photo;
                return Json(picture.Id);
            });

            app.MapPut("/photos/{pictureId:int}", async (HttpRequest request, int pictureId) =>
            {
                var picture = store.Pictures.FirstOrDefault(p => p.Id == pictureId);
                if (picture == null)
                    return Results.NotFound();
                var info = JsonPart<PhotoInfo>(await ReadParts(request));
                if (info == null)
                    return Results.BadRequest();
                picture.Name = info.Name;
                picture.Description = info.Description;
                return Results.Ok();
            });

            app.MapDelete("/projects/{projectId:int}/photos/{pictureId:int}", (int projectId, int pictureId) =>
            {
                var project = store.Project(projectId);
                var picture = project == null ? null : ProjectPictures(project).FirstOrDefault(p => p.Id == pictureId);
                if (picture == null)
                    return Results.NotFound();
                store.Pictures.Remove(picture);
                store.PictureFiles.Remove(pictureId);
                return Results.Ok();
            });
        }

        private static void MapCompanies(WebApplication app, Store store)
        {
            // The companies supplying the products that carry this barcode.
            app.MapGet("/companies", (HttpRequest request, string barcode) =>
                Json(store.Products.Where(p => p.Gtin == barcode || p.Barcodes.Contains(barcode))
                    .Select(p => store.Company(p.AccountId?.ToString())).Where(c => c != null).Distinct().Select(c => Account(request, c))));

            app.MapGet("/companies/{contactId:guid}/company", (Guid contactId) =>
                store.Contact(contactId) is SeedContact contact && store.Company(contact.AccountId) is AccountData company
                    ? Json(new SimpleCompany { CompanyName = company.Name })
                    : Results.NotFound());
        }

        private static void MapConsents(WebApplication app, Store store)
        {
            IEnumerable<SeedConsent> Consents(string languageCode, bool anonymous) =>
                store.Consents.Where(c => string.Equals(c.Language, languageCode, StringComparison.OrdinalIgnoreCase) && c.Anonymous == anonymous).OrderBy(c => c.SortOrder);

            app.MapGet("/consent/all", (string languageCode, bool anonymous) => Json(Consents(languageCode, anonymous).Select(As<ConsentData>)));

            app.MapGet("/consent/missing", (string userName, string languageCode) =>
            {
                var contact = store.Contacts.FirstOrDefault(c => string.Equals(c.Username, userName, StringComparison.OrdinalIgnoreCase));
                if (contact == null)
                    return Results.NotFound();
                return Json(Consents(languageCode, false).Where(c => !contact.AcceptedConsents.Contains(c.VersionId)).Select(As<ConsentData>));
            });

            // Records each version as accepted or withdrawn; the body answers true.
            app.MapPost("/consent", async (HttpRequest request) =>
            {
                var consent = JsonPart<ConsentRequest>(await ReadParts(request));
                var contact = store.Contacts.FirstOrDefault(c => string.Equals(c.Username, consent?.UserName, StringComparison.OrdinalIgnoreCase));
                if (contact == null)
                    return Results.NotFound();
                foreach (var version in consent.VersionIds)
                {
                    if (version.IsAccepted)
                        contact.AcceptedConsents.Add(version.VersionId);
                    else
                        contact.AcceptedConsents.Remove(version.VersionId);
                }
                return Json(true);
            });
        }

        /// <summary>
        /// The files that answers point to: documents (a small PDF, or a blank picture), photos (as
        /// uploaded, or a blank picture for seeded ones) and company logos (a blank picture).
        /// </summary>
        private static void MapFiles(WebApplication app, Store store)
        {
            var getOrHead = new[] { "GET", "HEAD" };
            var contentTypes = new FileExtensionContentTypeProvider();

            app.MapMethods("/files/documents/{kortId:int}.{extension}", getOrHead, (int kortId, string extension) =>
            {
                var document = store.Products.SelectMany(p => p.Documents).FirstOrDefault(d => d.KortId == kortId);
                if (document == null)
                    return Results.NotFound();
                var contentType = contentTypes.TryGetContentType("." + extension, out var type) ? type : "application/octet-stream";
                var content = contentType == "application/pdf" ? Pdf(document.Name)
                    : contentType.StartsWith("image/") ? PlaceholderPicture
                    : Encoding.UTF8.GetBytes(document.Name);
                return Results.Bytes(content, contentType);
            });

            IResult PictureFile(int pictureId) =>
                store.Pictures.Any(p => p.Id == pictureId)
                    ? (store.PictureFiles.TryGetValue(pictureId, out var file) ? Results.Bytes(file, "application/octet-stream") : Results.Bytes(PlaceholderPicture, "image/png"))
                    : Results.NotFound();
            app.MapMethods("/files/pictures/{pictureId:int}", getOrHead, (int pictureId) => PictureFile(pictureId));
            app.MapMethods("/files/pictures/{pictureId:int}/thumbnail", getOrHead, (int pictureId) => PictureFile(pictureId));

            app.MapMethods("/files/logos/{logo}", getOrHead, (string logo) =>
                store.Companies.Any(c => c.Logo == logo) ? Results.Bytes(PlaceholderPicture, "image/png") : Results.NotFound());
        }

        private class ProductIds
        {
            public List<int> ProductDistributorIds { get; set; }
        }

        private static IResult Json(object value, int statusCode = StatusCodes.Status200OK) =>
            Results.Text(JsonConvert.SerializeObject(value), "application/json", Encoding.UTF8, statusCode);

        /// <summary>
        /// Copies a seed row into the answer's type, dropping the fields only the stub keeps.
        /// </summary>
        private static T As<T>(object value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

        private static string BaseUrl(HttpRequest request) => $"{request.Scheme}://{request.Host}";

        private static bool Matches(string term, params string[] fields) =>
            string.IsNullOrWhiteSpace(term) || fields.Any(f => f != null && f.Contains(term.Trim(), StringComparison.OrdinalIgnoreCase));

        private static SearchResultData<T> Page<T>(IEnumerable<T> items, int pageIndex, int? pageSize)
        {
            var all = items.ToList();
            var size = pageSize ?? Math.Max(all.Count, 1);
            return new SearchResultData<T> { Results = all.Skip(pageIndex * size).Take(size).ToList(), HasMore = (pageIndex + 1) * size < all.Count };
        }

        private static AccountData Account(HttpRequest request, AccountData company)
        {
            var account = As<AccountData>(company);
            if (!string.IsNullOrEmpty(company.Logo))
                account.Logo = $"{BaseUrl(request)}/files/logos/{company.Logo}";
            return account;
        }

        private static DocumentData Document(HttpRequest request, DocumentData document)
        {
            var answer = As<DocumentData>(document);
            answer.Path = $"{BaseUrl(request)}/files/documents/{document.KortId}.{document.FileExtension}";
            return answer;
        }

        private static PictureData Picture(HttpRequest request, SeedPicture picture, int projectId)
        {
            var answer = As<PictureData>(picture);
            answer.ImageUrl = $"{BaseUrl(request)}/files/pictures/{picture.Id}";
            answer.ThumbnailUrl = $"{BaseUrl(request)}/files/pictures/{picture.Id}/thumbnail";
            answer.IsForCurrentWorkplace = picture.ProjectId == projectId;
            return answer;
        }

        private static ProjectLocationData Location(SeedProject project, Guid contactId, Store store) => new ProjectLocationData
        {
            Id = project.Id,
            ParentId = project.ParentId ?? 0,
            Name = project.Name,
            Type = project.ParentId.HasValue ? ProjectDataType.SubProject : ProjectDataType.Project,
            Coordinates = project.Coordinates,
            FullAddress = project.FullAddress,
            IsNotAccessibleByUser = contactId != Guid.Empty && !store.CanSee(contactId, project)
        };

        private static IEnumerable<ProductDeliveryCompanyData> Deliveries(Store store, SeedProject project) =>
            store.Tree(project).SelectMany(p => p.Deliveries.Select(d => new ProductDeliveryCompanyData
            {
                ProjectId = p.Id,
                ProjectName = p.Name,
                ProjectIds = p.ProjectIds,
                ProductDistributorId = d.ProductDistributorId,
                CompanyName = d.CompanyName,
                DeliveryDate = d.DeliveryDate
            }));

        private static async Task<byte[]> ReadAll(Stream stream)
        {
            using var memory = new MemoryStream();
            await stream.CopyToAsync(memory);
            return memory.ToArray();
        }

        /// <summary>
        /// The request body as the app's RequestService sends it: one JSON body, or multipart parts
        /// (JSON parts and unnamed file streams) in the order given.
        /// </summary>
        private static async Task<List<(string ContentType, byte[] Data)>> ReadParts(HttpRequest request)
        {
            var parts = new List<(string ContentType, byte[] Data)>();
            if (request.ContentType?.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) == true)
            {
                var boundary = HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(request.ContentType).Boundary).Value;
                var reader = new MultipartReader(boundary, request.Body);
                for (var section = await reader.ReadNextSectionAsync(); section != null; section = await reader.ReadNextSectionAsync())
                    parts.Add((section.ContentType, await ReadAll(section.Body)));
            }
            else
            {
                parts.Add((request.ContentType, await ReadAll(request.Body)));
            }
            return parts;
        }

        private static T JsonPart<T>(List<(string ContentType, byte[] Data)> parts) =>
            parts.Where(p => p.ContentType?.Contains("json") == true && p.Data.Length > 0)
                .Select(p => JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(p.Data))).FirstOrDefault();

        private static byte[] FilePart(List<(string ContentType, byte[] Data)> parts) =>
            parts.FirstOrDefault(p => p.ContentType?.Contains("json") != true && p.Data.Length > 0).Data;

        /// <summary>
        /// A one-page PDF showing the document's name.
        /// </summary>
        private static byte[] Pdf(string title)
        {
            var text = $"BT /F1 18 Tf 72 770 Td ({title.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")}) Tj ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {text.Length} >>\nstream\n{text}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            // Latin-1 keeps one byte per character, so the offsets above stay right.
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }

        private static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
