using System;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Services.ErrorHandling;

namespace TortaTra.Mobile.PRO.Commands
{
    /// <summary>
    /// Runs an async action; the command parameter is ignored. An exception from the action goes
    /// to the app's IExceptionHandlingService instead of reaching the caller; a cancellation still
    /// reaches the caller, which started it.
    /// </summary>
    public class AsyncCommand : IAsyncCommand
    {
        private readonly Func<Task> _asyncFunc;

        public event EventHandler CanExecuteChanged;

        public AsyncCommand(Func<Task> asyncFunc)
        {
            _asyncFunc = asyncFunc;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        public async Task ExecuteAsync(object parameter)
        {
            try
            {
                await _asyncFunc();
            }
            catch (Exception exception) when (!(exception is OperationCanceledException))
            {
                await DependencyResolver.Resolve<IExceptionHandlingService>().HandleExceptionAsync(exception);
            }
        }
    }
}
