/*
 * Tests view models with Recorder fakes for alerts, messaging, navigation and settings, all
 * created anew for each test by the constructor. The project form tests fill the form's
 * ValidatableObject fields by reflection with valid values, spoil one, submit, and read each
 * field's validity and errors. The picture test drives edit mode against a picture service fake.
 * The supplier test starts an HTTP stub server and wires the real API, request, repository and
 * company service chain to it. It stops the server in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Builder;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Business.Services;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Data.External.Services;
using TortaTra.Mobile.PRO.Data.Services.Repositories;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Stubs.Api;
using TortaTra.Mobile.PRO.Tests.StartAndAccount;
using TortaTra.Mobile.PRO.Validation;
using TortaTra.Mobile.PRO.ViewModels.InvitedCompanies;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using PRO.NavigationParameters;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.Projects
{
    using Resx = global::TortaTra.Mobile.PRO.Resources.Resources;

    /// <summary>
    /// The project form's and the picture form's checks, and inviting a supplier found by a search
    /// through the company service and the API stub.
    /// </summary>
    [Collection("Phone")]
    public class ProjectFormTests
    {
        /// <summary>
        /// The id the settings fake reports as the current user.
        /// </summary>
        private static readonly Guid Ola = Guid.Parse("11111111-1111-1111-1111-111111111111");

        /// <summary>
        /// Answers for the settings fake, keyed by method name. Any other settings call returns
        /// null.
        /// </summary>
        private readonly Dictionary<string, object> _answers = new Dictionary<string, object>
        {
            [nameof(IAppSettingsService.GetAccessToken)] = "token",
            [nameof(IAppSettingsService.GetCurrentUserUniqueId)] = Ola
        };

        private readonly IAlertService _alertService;
        private readonly IMessagingService _messagingService;
        private readonly INavigationService _navigationService;
        private readonly IAppSettingsService _settings;
        private readonly Recorder<IAlertService> _alerts;
        private readonly Recorder<IMessagingService> _messages;
        private readonly Recorder<INavigationService> _navigation;

        public ProjectFormTests()
        {
            _alertService = Recorder<IAlertService>.Create(out _alerts);
            _messagingService = Recorder<IMessagingService>.Create(out _messages);
            _navigationService = Recorder<INavigationService>.Create(out _navigation);
            // Each call looks up its method name in the answers, so adding an entry changes what
            // the view models see.
            _settings = Recorder<IAppSettingsService>.Create(out _, (name, args) => _answers.TryGetValue(name, out var answer) ? answer : null);
        }

        /// <summary>
        /// The order here must match the values in ValidProjectForm, because the loop pairs them by
        /// index.
        /// </summary>
        private static readonly string[] ProjectFields =
        {
            "ProjectName", "ProjectId", "EmailAddress", "PhoneNumber", "Address", "PostalCode", "City",
            "ContactName", "ContactEmail", "ContactPhoneNumber"
        };

        /// <summary>
        /// Reads the field property by name through reflection. An unknown name makes GetProperty
        /// return null, and the call then fails.
        /// </summary>
        private static ValidatableObject<string> Field(ProjectCreateViewModel form, string name) =>
            (ValidatableObject<string>)typeof(ProjectCreateViewModel).GetProperty(name).GetValue(form);

        /// <summary>
        /// Its services are left out: a form that passed its checks would fail on sending.
        /// </summary>
        private static ProjectCreateViewModel ValidProjectForm()
        {
            // Built with null services, so a submit that returns without throwing shows that
            // validation stopped it before sending.
            var form = new ProjectCreateViewModel(null, null, null, null);
            var values = new[]
            {
                "Nordbyen skole", "P-2024-001", "nordbyen@example.no", "+47 22 00 11 00", "Skoleveien 1", "0560", "Oslo",
                "Ola Nordmann", "ola.nordmann@example.no", "+47 900 00 000"
            };
            // Pairs each field name with the value at the same index.
            for (var i = 0; i < ProjectFields.Length; i++)
            {
                Field(form, ProjectFields[i]).Value = values[i];
            }

            return form;
        }

        /// <summary>
        /// Every field is required, both emails and the postal code have a format; each field shows
        /// its own messages and the form is not sent.
        /// </summary>
        [Theory]
        [InlineData("ProjectName", " ", "RequiredWithStar")]
        [InlineData("ContactPhoneNumber", null, "RequiredWithStar")]
        [InlineData("EmailAddress", "nordbyen@example", "EmailAddressIsInvalid")]
        [InlineData("ContactEmail", "", "RequiredWithStar,EmailAddressIsInvalid")]
        [InlineData("PostalCode", "0560-", "InvalidPostalCodeFormat")]
        public async Task The_project_form_is_not_sent_with_a_field_missing_or_malformed(string field, string value, string messages)
        {
            var form = ValidProjectForm();
            Field(form, field).Value = value;

            await form.SubmitProjectDataAsync();

            // Each expected key is resolved to its localized text and compared in order. An empty
            // ContactEmail gives both the required message and the invalid-email message, while a
            // blank ProjectName gives only the required one.
            Assert.Equal(messages.Split(',').Select(Resx.ResourceManager.GetString), Field(form, field).Errors);
            // Only the spoiled field reports errors; every other field stays valid.
            Assert.All(ProjectFields.Where(f => f != field), f => Assert.True(Field(form, f).IsValid));
        }

        [Fact]
        public async Task The_project_form_is_not_sent_when_it_starts_after_its_estimated_end()
        {
            var form = ValidProjectForm();
            // A start date one day after the estimated end.
            form.StartDate.Value = form.EstimatedEndDate.Value.AddDays(1);

            await form.SubmitProjectDataAsync();

            // The date check leaves every text field valid, yet the submit still returns without
            // reaching the null services.
            Assert.All(ProjectFields, f => Assert.True(Field(form, f).IsValid));
        }

        /// <summary>
        /// An edited picture needs a name and a description; a saved edit is announced and leaves
        /// edit mode, a refused one keeps the form open.
        /// </summary>
        [Theory]
        [InlineData("", "North wall", null, false)]
        [InlineData("Facade", " ", null, false)]
        [InlineData("Facade", "North wall", true, true)]
        [InlineData("Facade", "North wall", false, true)]
        public async Task A_picture_edit_is_saved_only_with_a_name_and_a_description(string name, string description, bool? saved, bool sent)
        {
            // The fake answers every call with the row's saved value. Rows that never send leave
            // it null.
            var pictureService = Recorder<IPictureService>.Create(out var pictures, (name, args) => saved);
            var picture = new Picture { Id = 1, Name = "Old", Description = "Old text" };
            var page = new ProjectPictureViewModel(null, null, null, pictureService, _settings, _alertService, _messagingService, _navigationService);
            page.ConfigureView(new ProjectPictureParameter { Picture = picture, ProjectId = 100 });
            // Enters edit mode before the new name and description are typed in.
            page.EditPictureCommand.Execute(null);
            page.PictureName.Value = name;
            page.PictureDescription.Value = description;

            await ((IAsyncCommand)page.SaveEditCommand).ExecuteAsync(null);

            // The picture service is called only when both the name and the description are valid.
            Assert.Equal(sent, pictures.Calls.Any());
            Assert.Equal(sent, page.PictureName.IsValid && page.PictureDescription.IsValid);
            // Edit mode ends only on a true answer. A refused save (false) and an unsent form both
            // keep the form open.
            Assert.Equal(saved != true, page.InEditMode);
            // The update message goes out only when the save succeeds.
            Assert.Equal(saved == true, _messages.Calls.Any(c => (string)c.Args[1] == "project_picture_updated"));
            // When sent, the picture takes the new values even if the service answers false, as
            // the fourth row shows. When not sent, it keeps Old and Old text.
            Assert.Equal(sent ? (name, description) : ("Old", "Old text"), (picture.Name, picture.Description));
        }

        /// <summary>
        /// A supplier picked from the search is invited into the project, and the user is taken
        /// back to it; the same supplier again is refused and stays picked.
        /// </summary>
        [Fact]
        public async Task A_supplier_found_by_its_name_is_invited_once()
        {
            // Port 0 lets the server pick a free port, and the actual address is then read from
            // stub.Urls.
            var stub = StubServer.Start("http://127.0.0.1:0");
            try
            {
                // Reset before Configure, because the Mapper accepts only one Initialize per
                // process.
                Mapper.Reset();
                AutoMapper.Configuration.Configure();
                var configuration = TestConfiguration.ForStub(stub.Urls.First());
                var api = new ApiConnectService(configuration, new RequestService(new ErrorResolveService(), configuration));
                var results = new InviteSupplierSearchResultViewModel(new CompanyService(new CompanyRepository(api)), _settings, _navigationService, _alertService);
                results.ConfigureView(new InviteSupplierSearchResultParameter { SearchText = "maler", ProjectId = 200 });

                // Appearing starts the search without waiting for it. The next line polls IsBusy
                // on a pool thread for up to ten seconds, and if that runs out the following
                // asserts fail.
                results.OnViewAppearing(null, EventArgs.Empty);
                await Task.Run(() => SpinWait.SpinUntil(() => !results.IsBusy, 10000));
                var supplier = Assert.Single(results.Suppliers);
                // The command takes its argument as "id/email".
                results.SelectSupplierCommand.Execute($"{supplier.OrganizationElementId}/{supplier.Email}");
                Assert.Equal((504, "Maler Olsen AS", true), (results.SelectedSupplierId, results.SelectedSupplierName, results.SupplierSelected));

                await ((IAsyncCommand)results.InviteSupplierCommand).ExecuteAsync(null);
                // The first invite returns to the project exactly once and clears the selection.
                Assert.Equal("PopToAsync<ProjectAggregateViewModel>", Assert.Single(_navigation.Calls).Name);
                Assert.False(results.SupplierSelected);

                results.SelectSupplierCommand.Execute($"{supplier.OrganizationElementId}/{supplier.Email}");
                // Inviting the same supplier again adds no navigation and keeps the supplier
                // selected.
                await ((IAsyncCommand)results.InviteSupplierCommand).ExecuteAsync(null);
                Assert.Single(_navigation.Calls);
                Assert.True(results.SupplierSelected);
                // The first alert reports success and the second reports the refused repeat.
                Assert.Equal(new[] { Resx.Success, Resx.ErrorOccurred }, _alerts.Calls.Select(c => (string)c.Args[0]));
            }
            finally
            {
                // Stopped in finally, so a failing assert does not leave the server listening.
                await stub.StopAsync();
            }
        }
    }
}
