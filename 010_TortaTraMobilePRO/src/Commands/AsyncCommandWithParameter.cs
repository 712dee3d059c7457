using System;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Services.ErrorHandling;

namespace TortaTra.Mobile.PRO.Commands
{
    /// <summary>
    /// Runs an async action with the command parameter as TParameter. An exception from the action
    /// goes to the app's IExceptionHandlingService instead of reaching the caller; a cancellation
    /// still reaches the caller, which started it.
    /// </summary>
    public class AsyncCommand<TParameter> : IAsyncCommand
    {
        private readonly Func<TParameter, Task> _asyncFunc;

        public event EventHandler CanExecuteChanged;

        public AsyncCommand(Func<TParameter, Task> asyncFunc)
        {
            _asyncFunc = asyncFunc;
        }

        public bool CanExecute(object parameter)
        {
            // Null, or a value of another type, returns false.
            return parameter is TParameter;
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        public async Task ExecuteAsync(object parameter)
        {
            try
            {
                await _asyncFunc((TParameter)parameter);
            }
            catch (Exception exception) when (!(exception is OperationCanceledException))
            {
                await DependencyResolver.Resolve<IExceptionHandlingService>().HandleExceptionAsync(exception);
            }
        }
    }
}
