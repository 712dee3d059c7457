/*
 * Entry that debounces typing and then runs a bound async command. Each text change cancels the
 * current CancellationTokenSource and installs a new one, then waits 500 ms. The command runs only
 * if the text is unchanged after the wait and a token source is set and not cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.Entries
{
    public class AsyncEntry : Entry
    {
        public AsyncEntry()
        {
            TextChanged += AsyncEntry_TextChanged;
        }

        public static readonly BindableProperty TextUpdateCommandProperty = BindableProperty.Create("TextUpdateCommand", typeof(IAsyncCommand), typeof(AsyncEntry), default(IAsyncCommand));

        public IAsyncCommand TextUpdateCommand
        {
            get
            {
                return this.GetValue<IAsyncCommand>(TextUpdateCommandProperty);
            }

            set
            {
                SetValue(TextUpdateCommandProperty, value);
            }
        }

        public static readonly BindableProperty CancellationTokenSourceProperty = BindableProperty.Create("CancellationTokenSource", typeof(CancellationTokenSource), typeof(AsyncEntry), default(CancellationTokenSource));

        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                return this.GetValue<CancellationTokenSource>(CancellationTokenSourceProperty);
            }

            set
            {
                SetValue(CancellationTokenSourceProperty, value);
            }
        }

        async void AsyncEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Cancelling first signals the token that earlier work may hold, and the replacement
            // is a fresh uncancelled source, so the check after the delay passes for the newest
            // text. A null source stays null, which keeps the command from running.
            if (CancellationTokenSource != null)
            {
                if (CancellationTokenSource.Token.CanBeCanceled)
                {
                    CancellationTokenSource.Cancel();
                    CancellationTokenSource = new CancellationTokenSource();
                }
            }

            await ExecuteAsyncCommandAsync();
        }

        public async Task ExecuteAsyncCommandAsync()
        {
            // Example: typing "ab" quickly starts one wait holding "a" and a second holding "ab".
            // After 500 ms the first sees "ab" instead of "a" and returns, so only the second runs
            // the command.
            var capturedText = Text;
            await Task.Delay(500);
            if (capturedText != Text)
                return;

            if (CancellationTokenSource != null && !CancellationTokenSource.IsCancellationRequested && TextUpdateCommand != null && TextUpdateCommand.CanExecute(null))
            {
                try
                {
                    // Cancellation raised by the command is swallowed, so a superseded run ends
                    // quietly.
                    await TextUpdateCommand.ExecuteAsync(null);
                }
                catch (OperationCanceledException)
                {
                }
            }
        }
    }
}
