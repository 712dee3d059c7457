using System;
using System.Linq;
using TortaTra.Mobile.PRO.Platform;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.NotifyUpdate;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.StartAndAccount
{
    [Collection("Phone")]
    public class RecommendUpdateViewModelTests
    {
        /// <summary>
        /// On the Android phone, Update opens the app's store page; Not now restarts the app with
        /// the consent check and without the version check.
        /// </summary>
        [Fact]
        public void Update_opens_the_store_and_not_now_restarts_the_app()
        {
            PhonePlatform.Init();
            PhonePlatform.Clear();
            var update = new RecommendUpdateViewModel(Recorder<INavigationService>.Create(out var navigated));

            PhonePlatform.Run(() => update.UpdateCommand.Execute(null));
            update.CanelUpdateCommand.Execute(null);

            Assert.Equal(new[] { new Uri("market://details?id=com.example.app") }, PhonePlatform.OpenedUris);
            Assert.Equal("ReInitializeApp:True,False", string.Join(";", navigated.Calls.Select(c => $"{c.Name}:{string.Join(",", c.Args)}")));
        }
    }
}
