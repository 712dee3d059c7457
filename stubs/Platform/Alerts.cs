// Stand-in for the phone's platform (the Android/iOS head): the alert and action sheet dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// Shows the alerts and action sheets that pages ask the platform for (Xamarin.Forms sends
    /// them through MessagingCenter and waits for the answer). Each is printed and kept, and the
    /// user presses the next button the host queued, or else the cancel button; the press comes
    /// later on the main thread, as a tap would.
    /// </summary>
    internal sealed class Alerts
    {
        private const string AlertSignalName = "Xamarin.SendAlert";
        private const string ActionSheetSignalName = "Xamarin.ShowActionSheet";

        private readonly MainThread _mainThread;

        public Alerts(MainThread mainThread)
        {
            _mainThread = mainThread;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, AlertSignalName, (page, args) =>
            {
                var alert = Show(false, args.Title, args.Message, new[] { args.Accept, args.Cancel }, args.Cancel);
                Press(alert, () => args.SetResult(alert.Pressed == args.Accept));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, ActionSheetSignalName, (page, args) =>
            {
                var buttons = new[] { args.Destruction }.Concat(args.Buttons).Concat(new[] { args.Cancel });
                var alert = Show(true, args.Title, null, buttons, args.Cancel);
                Press(alert, () => args.SetResult(alert.Pressed));
            });
        }

        public List<PhoneAlert> Shown { get; } = new List<PhoneAlert>();

        public Queue<string> Presses { get; } = new Queue<string>();

        private PhoneAlert Show(bool isActionSheet, string title, string message, IEnumerable<string> buttons, string cancel)
        {
            var alert = new PhoneAlert
            {
                IsActionSheet = isActionSheet,
                Title = title,
                Message = message,
                Buttons = buttons.Where(b => b != null).ToList()
            };

            lock (this)
            {
                alert.Pressed = Presses.Count > 0 ? Presses.Dequeue() : cancel;
                Shown.Add(alert);
            }

            Console.WriteLine($"[{alert}]");
            return alert;
        }

        /// <summary>
        /// Shows a toast or snackbar: printed and kept. The user presses a snackbar's action only
        /// when it is the next button the host queued; the action then runs later on the main
        /// thread.
        /// </summary>
        public void Notice(string message, string actionText, Action action)
        {
            var notice = new PhoneAlert
            {
                IsNotice = true,
                Message = message,
                Buttons = actionText == null ? new string[0] : new[] { actionText }
            };

            lock (this)
            {
                if (actionText != null && Presses.Count > 0 && Presses.Peek() == actionText)
                {
                    notice.Pressed = Presses.Dequeue();
                }

                Shown.Add(notice);
            }

            Console.WriteLine($"[{notice}]");

            if (notice.Pressed != null)
            {
                _mainThread.Post(_ => action?.Invoke(), null);
            }
        }

        /// <summary>
        /// A press the dialog cannot take (a queued button it lacks) fails on the main thread,
        /// so the host's wait reports it, and the dialog stays unanswered.
        /// </summary>
        private void Press(PhoneAlert alert, Action setResult)
        {
            _mainThread.Post(_ =>
            {
                if (alert.Pressed != null && !alert.Buttons.Contains(alert.Pressed))
                {
                    throw new InvalidOperationException($"The {alert} has no such button.");
                }

                setResult();
            }, null);
        }
    }
}
