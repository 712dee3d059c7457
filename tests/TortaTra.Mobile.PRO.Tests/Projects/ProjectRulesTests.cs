/*
 * Tests the picture form and the delivery-information page without starting the app, over Recorder
 * proxies for the project, product, alert and settings services. Every proxy answers through
 * Answer, which looks up the called method's name in the per-instance _answers dictionary. A test
 * adds answers to that dictionary, builds the view model, runs a command or the appearing event,
 * and then checks the calls each recorder kept. xUnit builds a new instance for each test, so
 * answers and recorded calls never carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Application.Services.Filter;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Tests.StartAndAccount;
using TortaTra.Mobile.PRO.ViewModels.Images;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.Projects
{
    using Resx = global::TortaTra.Mobile.PRO.Resources.Resources;

    /// <summary>
    /// The rules of the project pages that run without the app's start, over recorded services.
    /// </summary>
    public class ProjectRulesTests
    {
        /// <summary>
        /// The user id the settings proxy returns for GetCurrentUserUniqueId; the upload test
        /// expects it among the upload arguments.
        /// </summary>
        private static readonly Guid Ola = Guid.Parse("11111111-1111-1111-1111-111111111111");

        /// <summary>
        /// Answers keyed by method name. Answer reads this dictionary at call time, so keys a test
        /// adds after the constructor still take effect.
        /// </summary>
        private readonly Dictionary<string, object> _answers = new Dictionary<string, object>
        {
            [nameof(IAppSettingsService.GetAccessToken)] = "token",
            [nameof(IAppSettingsService.GetCurrentUserUniqueId)] = Ola
        };

        private readonly IProjectService _projectService;
        private readonly IProductService _productService;
        private readonly IAlertService _alertService;
        private readonly IAppSettingsService _settings;
        /// <summary>
        /// Each recorder keeps the calls made on its proxy. The settings recorder is discarded
        /// because no test checks settings calls.
        /// </summary>
        private readonly Recorder<IProjectService> _projects;
        private readonly Recorder<IProductService> _products;
        private readonly Recorder<IAlertService> _alerts;

        public ProjectRulesTests()
        {
            // All four proxies share one Answer function, so an answer added under a method name
            // serves whichever service declares that method.
            _projectService = Recorder<IProjectService>.Create(out _projects, Answer);
            _productService = Recorder<IProductService>.Create(out _products, Answer);
            _alertService = Recorder<IAlertService>.Create(out _alerts, Answer);
            _settings = Recorder<IAppSettingsService>.Create(out _, Answer);
        }

        /// <summary>
        /// An unknown name gives null. The Recorder turns null into a completed Task, a default
        /// value type, or Task.FromResult of that default.
        /// </summary>
        private object Answer(string name, object[] args) => _answers.TryGetValue(name, out var answer) ? answer : null;

        /// <summary>
        /// Builds a form with project, title, description and picture all set, so a test can clear
        /// exactly one of them. Both Project.Value and ProjectId are 100, and the upload expects
        /// 100 as its first argument.
        /// </summary>
        private TakePictureViewModel CompletePictureForm()
        {
            var form = new TakePictureViewModel(null, null, null, _projectService, _settings, _alertService);
            form.Project.Value = new ProjectInfo { Id = 100 };
            form.ProjectId = 100;
            form.ImageTitle = "Facade";
            form.ImageDescription = "North wall";
            // The ".png" expected in the upload comes from this path's extension.
            form.ProjectImageInfo.Value = new ImageInfo { FilePath = "/pictures/facade.png" };
            return form;
        }

        /// <summary>
        /// Project, title, description and picture are all required: without any one of them the
        /// form is incomplete and saving sends nothing.
        /// </summary>
        [Theory]
        [InlineData("project")]
        [InlineData("title")]
        [InlineData("description")]
        [InlineData("picture")]
        public async Task The_picture_form_sends_nothing_while_a_required_part_is_missing(string missing)
        {
            var form = CompletePictureForm();
            // Each case clears one part. A title of a single space must still count as missing.
            switch (missing)
            {
                case "project": form.Project.Value = null; break;
                case "title": form.ImageTitle = " "; break;
                case "description": form.ImageDescription = null; break;
                case "picture": form.ProjectImageInfo.Value = null; break;
            }

            // The cast to IAsyncCommand lets the test await the whole save before it checks.
            await ((IAsyncCommand)form.SavePictureCommand).ExecuteAsync(null);

            Assert.False(form.SelectionIsComplete);
            // The project service must not be called at all, not just skip the upload.
            Assert.Empty(_projects.Calls);
        }

        /// <summary>
        /// A saved picture is uploaded with the file's extension; the form then hides and empties,
        /// keeping the project for the next picture.
        /// </summary>
        [Fact]
        public async Task A_complete_picture_form_uploads_the_file_and_keeps_only_the_project()
        {
            // Answers the upload with 7 as a nullable int. The test then expects the success
            // snackbar.
            _answers[nameof(IProjectService.AddPictureToProjectAsync)] = (int?)7;
            var form = CompletePictureForm();
            Assert.True(form.SelectionIsComplete);

            await ((IAsyncCommand)form.SavePictureCommand).ExecuteAsync(null);

            var upload = Assert.Single(_projects.Calls).Args;
            // The argument order is project id, title, description, extension, false, file path,
            // user id and token.
            Assert.Equal(new object[] { 100, "Facade", "North wall", ".png", false, "/pictures/facade.png", Ola, "token" }, upload);
            Assert.Equal(nameof(IAlertService.DisplaySnackbar), Assert.Single(_alerts.Calls).Name);
            Assert.Equal(Resx.SuccessfullyAddedPicture, _alerts.Calls[0].Args[0]);
            Assert.False(form.ShowPictureForm);
            // After a save only ProjectId stays set. Comparing tuples checks all four values in
            // one assertion.
            Assert.Equal((100, null, null, null), (form.ProjectId, form.ImageTitle, form.ImageDescription, form.ProjectImageInfo.Value));
        }

        /// <summary>
        /// A project that holds the product lists the companies delivering that product and offers
        /// the date sorts; otherwise every delivery company of the project, sorted by name only.
        /// </summary>
        [Theory]
        [InlineData(true, nameof(IProductService.GetProductDeliveryCompaniesForProjectAsync), 4)]
        [InlineData(false, nameof(IProjectService.GetAllDeliveryCompaniesForProjectAsync), 2)]
        public void Delivery_information_asks_for_the_products_or_the_projects_companies(bool projectContainsProduct, string asked, int sortingOptions)
        {
            // Both service methods return the same list, so either path fills the page. The test
            // tells the paths apart only by which call was recorded.
            var companies = new List<ProductDeliveryCompany> { new ProductDeliveryCompany { CompanyName = "Elektro Vest AS", ProjectId = 110 } };
            _answers[nameof(IProductService.GetProductDeliveryCompaniesForProjectAsync)] = companies;
            _answers[nameof(IProjectService.GetAllDeliveryCompaniesForProjectAsync)] = companies;
            var page = new ProjectsDeliveryInformationViewModel(null, _productService, _settings, _projectService, new FilterService());
            page.ConfigureView(new ProjectsDeliveryInformationParameter { ProductDistributorId = 1004, ProjectId = 100, ProjectContainsProduct = projectContainsProduct });

            // The proxies return tasks that are already complete, so the async loads finish before
            // this synchronous call returns.
            page.OnViewAppearing(null, EventArgs.Empty);

            // Exactly one call across both services: a product-side fetch or a project-side fetch,
            // never both.
            var call = Assert.Single(_products.Calls.Concat(_projects.Calls));
            Assert.Equal(asked, call.Name);
            Assert.Equal(companies, page.ProductDeliveryCompanies);
            Assert.False(page.NoDeliveryCompaniesFound);
            // Four sorting options with the product and two without. DateNewest appears only in
            // the four-option set.
            Assert.Equal(sortingOptions, page.SortingOptions.Count);
            Assert.Equal(projectContainsProduct, page.SortingOptions.Any(o => o.SortingOption == SortingOption.DateNewest));
        }
    }
}
