using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Pages.Base;
using TortaTra.Mobile.PRO.Platform;
using TortaTra.Mobile.PRO.Services.ErrorHandling;
using TortaTra.Mobile.PRO.Views;
using TortaTra.Mobile.PRO.Views.ListViews;
using Xamarin.Forms;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.App
{
    /// <summary>
    /// What the shared search page, list and commands do with the user's input.
    /// </summary>
    [Collection("Phone")]
    public class InteractionTests
    {
        public InteractionTests() => PhonePlatform.Init();

        /// <summary>
        /// Each new text cancels the running search's token and hands a fresh one back; with
        /// ResetIfEmptyQuery off, clearing the text leaves the results alone.
        /// </summary>
        [Fact]
        public void SearchPage_runs_the_async_search_for_each_new_text_with_a_fresh_token()
        {
            var searches = new List<string>();
            var first = new CancellationTokenSource();
            var page = new SearchPage
            {
                AsyncMode = true,
                ResetIfEmptyQuery = false,
                CancellationTokenSource = first,
                SearchAsyncCommand = new AsyncCommand<string>(text => { searches.Add(text); return Task.CompletedTask; })
            };

            page.SearchText = "gips";
            page.SearchText = "";

            Assert.Equal(new[] { "gips" }, searches);
            Assert.True(first.IsCancellationRequested);
            Assert.False(page.CancellationTokenSource.IsCancellationRequested);
        }

        /// <summary>
        /// A project picker selects the tapped row, one at a time; a product picker's rows are
        /// ticked by their cells' checkboxes. Either way the view model hears the selected rows.
        /// </summary>
        [Theory]
        [InlineData(false, new[] { "b" })]
        [InlineData(true, new[] { "a", "b" })]
        public void ExtendedListView_reports_the_selected_rows_one_at_a_time_unless_multi_select(bool multiSelect, string[] selected)
        {
            var rows = new[] { "a", "b", "off" }.Select(r => new SelectableData<string>(r)).ToList();
            rows[2].Status = CellStatus.Disabled;
            IList reported = null;
            ISelectableData refused = null;
            var list = new ExtendedListView
            {
                ItemsSource = rows,
                MultiSelectEnabled = multiSelect,
                ItemsSelectedCommand = new Command<IList>(items => reported = items),
                DisabledItemSelectedCommand = new Command<ISelectableData>(item => refused = item)
            };

            Action<int> pick = multiSelect ? i => rows[i].Status = CellStatus.Selected : i => list.NotifyRowTapped(i, null);
            pick(0);
            pick(1);
            list.NotifyRowTapped(2, null);

            Assert.Equal(selected, reported.Cast<SelectableData<string>>().Select(r => r.Data));
            Assert.Equal(selected, rows.Where(r => r.Status == CellStatus.Selected).Select(r => r.Data));
            Assert.Same(rows[2], refused);
        }

        /// <summary>
        /// The filter bar makes a chip per filter, and none when the view model's list goes back
        /// to null; a chip keeps whatever tap command it is given.
        /// </summary>
        [Fact]
        public void FilterView_drops_its_chips_when_the_filters_go_to_null_and_a_chip_keeps_any_command()
        {
            DependencyResolver.RegisterComponents();
            var view = new FilterView();
            var command = new AsyncCommand<FilterModel>(filter => Task.CompletedTask);

            view.Filters = new[] { new FilterModel { Name = "DoP" }, new FilterModel { Name = "SDS" } };
            var chips = Jobs.AppHarness.All(view).OfType<TappableFrame>().Count();
            view.Filters = null;

            Assert.Equal((2, 0), (chips, Jobs.AppHarness.All(view).OfType<TappableFrame>().Count()));
            Assert.Same(command, new TappableFrame { OnTapCommand = command }.OnTapCommand);
        }

        [Fact]
        public async Task AsyncCommand_hands_an_error_to_the_exception_handling_service_but_lets_a_cancellation_through()
        {
            DependencyResolver.RegisterSingleton<IExceptionHandlingService, RecordingExceptionHandler>();
            var handler = (RecordingExceptionHandler)DependencyResolver.Resolve<IExceptionHandlingService>();

            await new AsyncCommand(() => throw new InvalidOperationException("5043")).ExecuteAsync(null);
            await Assert.ThrowsAsync<OperationCanceledException>(() => new AsyncCommand<int>(id => throw new OperationCanceledException()).ExecuteAsync(7));

            Assert.Equal("5043", Assert.Single(handler.Handled).Message);
        }

        private class RecordingExceptionHandler : IExceptionHandlingService
        {
            public List<Exception> Handled { get; } = new List<Exception>();

            public Task HandleExceptionAsync(Exception exception)
            {
                Handled.Add(exception);
                return Task.CompletedTask;
            }

            public void SubscribeForConnectivityChanges(Action<bool> connectivityChangedAction)
            {
            }

            public void UnsubscribeFromConnectivityChanges()
            {
            }
        }
    }
}
