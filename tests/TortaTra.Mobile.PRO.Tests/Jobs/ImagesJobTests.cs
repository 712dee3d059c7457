/*
 * Drives the app's picture features end to end through an AppHarness, which runs pages and
 * commands and can query the stub server with Get. xUnit builds a new instance for each test, so
 * each test gets a fresh harness that Dispose tears down. TakePicture signs in, writes Photo to a
 * file and hands that file to the PhonePlatform camera before the picture tab opens. It can then
 * pick a project and set the title and description. OpenPicture reaches picture 1 through project
 * 100's pictures tab, using the ProjectTab helper imported from CheckJobTests. The assertions
 * check alerts, the page shown, view-model state, the stub server's JSON and the files recorded in
 * PhonePlatform.Shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Pages.Projects;
using TortaTra.Mobile.PRO.Platform;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Images;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using TortaTra.Mobile.PRO.Views.Images;
using TortaTra.Mobile.PRO.Views.Projects;
using TortaTra.Mobile.PRO.Views.Validatable;
using TortaTra.Mobile.PRO.Pages.Images;
using TortaTra.Mobile.PRO.Services.Documents;
using Xamarin.Forms;
using Xunit;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;
using static TortaTra.Mobile.PRO.Tests.Jobs.CheckJobTests;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// I1-I5: pictures, signed in (I5 as a guest); the camera takes the picture the test hands it.
    /// </summary>
    [Collection("Phone")]
    public class ImagesJobTests : IDisposable
    {
        /// <summary>
        /// A short fixed byte payload that the camera returns. Uploaded and shared files are
        /// compared with it byte for byte, so its content matters only in that the same array is
        /// both written and expected.
        /// </summary>
        private static readonly byte[] Photo = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 0xFF, 0xD9 };

        /// <summary>
        /// Tests in the "Phone" collection run one after another, which keeps PhonePlatform's
        /// static members from being shared by two tests at once.
        /// </summary>
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        [Fact]
        public void I1_a_picture_taken_on_the_picture_tab_is_saved_to_the_picked_project()
        {
            var picture = TakePicture(100, "Vegg");

            _app.Execute("SavePictureCommand");

            Assert.Contains(_app.Alerts, a => a.Message == Strings.SuccessfullyAddedPicture);
            Assert.False(picture.ShowPictureForm);
            Assert.Equal(100, picture.ProjectId);
            // Single fails both when no photo named Vegg exists and when there are two of them, so
            // the save must add exactly one such photo.
            var saved = _app.Get<JArray>("/projects/100/photos").Single(p => (string)p["name"] == "Vegg");
            // Downloads the stored image from its imageUrl (blocking on Result) to prove the bytes
            // survived the upload unchanged.
            Assert.Equal(Photo, new HttpClient().GetByteArrayAsync((string)saved["imageUrl"]).Result);
        }

        /// <summary>
        /// One row has a project but no title, the other a title but no project; each must block
        /// the save.
        /// </summary>
        [Theory]
        [InlineData(100, null)]
        [InlineData(null, "Vegg")]
        public void I1_without_a_title_or_a_project_nothing_is_saved(int? project, string title)
        {
            var picture = TakePicture(project, title);

            _app.Execute("SavePictureCommand");

            Assert.False(picture.SelectionIsComplete);
            // Project errors are expected only when no project was picked. With project 100 and a
            // null title, the project field must stay error-free.
            Assert.Equal(project == null, picture.Project.Errors.Any());
            Assert.Empty(_app.Alerts);
            // Project 100 holds two photos on the stub before any save, so a count of 2 means
            // nothing was added.
            Assert.Equal(2, _app.Get<JArray>("/projects/100/photos").Count);
        }

        [Fact]
        public void I2_the_new_picture_page_shares_the_picture_and_adds_it_to_the_picked_project()
        {
            _app.SignIn();
            _app.Execute("ProjectsNavigationCommand");
            var file = Path.Combine(_app.Folder, "wall.jpg");
            File.WriteAllBytes(file, Photo);
            // The page is opened through the navigation service inside Run, with a parameter
            // carrying the file path, title and description, as a caller of that page would.
            _app.Run(() => DependencyResolver.Resolve<INavigationService>().NavigateToAsync<ProjectNewPictureViewModel, ProjectNewPictureParameter>(
                new ProjectNewPictureParameter { ImageInfo = new ImageInfo { FilePath = file }, ImageTitle = "Vegg", ImageDescription = "Mot sør" }));
            // PickProject, from CheckJobTests, picks project 200 in the selection view of the page
            // now shown.
            PickProject(_app, Find<ProjectsSelectionView>(_app.Shown), 200);

            _app.Execute("SharePictureCommand");
            _app.Execute("AddPictureCommand");

            // The shared file is named after the title plus ".jpg" and must hold exactly the bytes
            // written to wall.jpg.
            Assert.Equal(Photo, File.ReadAllBytes(PhonePlatform.Shared.Single(s => Path.GetFileName(s) == "Vegg.jpg")));
            Assert.Contains(_app.Alerts, a => a.Message == Strings.ImageAddedSuccessfully);
            Assert.IsType<ProjectAggregatePage>(_app.Shown);
            Assert.Contains(_app.Get<JArray>("/projects/200/photos"), p => (string)p["name"] == "Vegg");
        }

        [Fact]
        public void I3_a_project_picture_is_shared_edited_and_deleted()
        {
            var pictures = OpenPicture();

            // Sharing comes before editing, so the shared file still carries the old name "Fasade
            // nord" while the server gets the new one.
            _app.TapToolbarItem(AppIcon.Share);
            _app.TapToolbarItem(AppIcon.Edit);
            _app.ViewModel<ProjectPictureViewModel>().PictureName.Value = "Fasade nord ferdig";
            _app.Execute("SaveEditCommand");

            Assert.Single(PhonePlatform.Shared, s => Path.GetFileName(s) == "Fasade nord");
            Assert.Contains(_app.Alerts, a => a.Message == Strings.PictureUpdatedSuccessfully);
            Assert.Equal("Fasade nord ferdig", (string)_app.Get<JObject>("/photos/1")["name"]);
            // and its tile in the pictures tab shows the new name
            var overview = (ProjectAggregateViewModel)_app.Shown.Navigation.NavigationStack.OfType<ProjectAggregatePage>().Single().BindingContext;
            // Pages[6] is the pictures tab of the overview left on the navigation stack. The tile
            // is found by PictureId 1, and its first Label shows the name.
            var tile = AppHarness.All(Find<Views.GridViews.ExtendedGridView>(overview.Pages[6])).OfType<ImageView>().Single(v => v.PictureId == 1);
            Assert.Equal("Fasade nord ferdig", AppHarness.All(tile).OfType<Label>().First().Text);

            // The OK answer is set before the delete, for the confirmation the delete asks.
            _app.Press(Strings.OK);
            _app.TapToolbarItem(AppIcon.Delete);

            Assert.Contains(_app.Alerts, a => a.Message == Strings.PictureRemovedSuccessfully);
            Assert.IsType<ProjectAggregatePage>(_app.Shown);
            // The pictures view model kept from OpenPicture must now list only picture 2.
            Assert.Equal(new[] { 2 }, pictures.PictureIds);
            Assert.DoesNotContain(_app.Get<JArray>("/projects/100/photos"), p => (int)p["id"] == 1);
        }

        [Fact]
        public void I3_a_picture_edited_to_an_empty_name_is_not_saved()
        {
            OpenPicture();
            var picture = _app.ViewModel<ProjectPictureViewModel>();

            // Here edit mode is entered by its command, not through the toolbar as in the test
            // above.
            _app.Execute("EditPictureCommand");
            picture.PictureName.Value = "";
            _app.Execute("SaveEditCommand");

            // An empty name keeps the page in edit mode, adds a name error, and leaves the
            // server's name unchanged.
            Assert.True(picture.InEditMode);
            Assert.NotEmpty(picture.PictureName.Errors);
            Assert.Equal("Fasade nord", (string)_app.Get<JObject>("/photos/1")["name"]);
        }

        [Fact]
        public void I4_a_captured_photo_is_previewed_shared_and_deleted()
        {
            var picture = TakePicture(100, "Vegg");
            // The preview is opened through the command of the image picker on the page, with that
            // picker as its context.
            _app.Execute("OpenPictureCommand", viewModel: Find<ValidatableImagePicker>(_app.Shown));

            _app.Execute("ShareImageCommand");
            // The OK answer is set ahead for the prompt that DeleteImageCommand raises.
            _app.Press(Strings.OK);
            _app.Execute("DeleteImageCommand");

            Assert.Equal(Photo, File.ReadAllBytes(PhonePlatform.Shared.Single(s => Path.GetFileName(s) == picture.TakePictureImageName)));
            Assert.IsType<TakePicturePage>(_app.Shown);
            // The delete stays on the picture page and clears the captured image.
            Assert.Null(picture.ProjectImageInfo.Value);
        }

        [Fact]
        public void I5_a_document_image_opens_in_the_image_page_and_is_shared()
        {
            // No SignIn call here, so the document is opened as a guest; the URL points at the
            // stub server's files.
            var url = new Uri(_app.BaseUrl + "/files/documents/5003.png");
            _app.Run(() => DependencyResolver.Resolve<IDocumentService>().OpenImageAsync(url, "Produktbilde.png"));

            _app.Execute("SharePictureCommand");

            Assert.IsType<ImagePage>(_app.Shown);
            // Exactly one file is shared, and its bytes equal what the server serves at that URL.
            Assert.Equal(new HttpClient().GetByteArrayAsync(url).Result, File.ReadAllBytes(PhonePlatform.Shared.Single()));
        }

        /// <summary>
        /// Signed in: project 100's overview from the check tab's project card, its pictures tab
        /// (G11), a tap on picture 1.
        /// </summary>
        private ProjectPicturesViewModel OpenPicture()
        {
            var pictures = ProjectTab<ProjectPicturesViewModel>(_app, 6);
            // The tap goes to the first ImageView found on the pictures tab, which these tests
            // treat as picture 1.
            _app.Execute("TappedInternalCommand", viewModel: Find<ImageView>(_app.ViewModel<ProjectAggregateViewModel>().Pages[6]));
            return pictures;
        }

        /// <summary>
        /// Signed in, the picture tab: the camera opens on appearing and takes Photo; then the
        /// project through the picker (unless null), the title and a description.
        /// </summary>
        private TakePictureViewModel TakePicture(int? project, string title)
        {
            _app.SignIn();
            var file = Path.Combine(_app.Folder, "photo.jpg");
            File.WriteAllBytes(file, Photo);
            // The picture is handed to the camera before the tab opens, because the tab's camera
            // runs as soon as the page appears.
            PhonePlatform.HandPicture(file);
            _app.Execute("TakePictureNavigationCommand");
            var picture = _app.ViewModel<TakePictureViewModel>();
            // A null project skips the picker entirely, which is the no-project case of the I1
            // theory.
            if (project.HasValue)
            {
                PickProject(_app, Find<SimpleProjectsSelectionView>(_app.Shown), project.Value);
            }

            // Title and description are set inside Run so their bindings update on the harness's
            // UI context.
            _app.Run(() =>
            {
                picture.ImageTitle = title;
                picture.ImageDescription = "Mot sør";
            });
            return picture;
        }
    }
}
