/*
 * Adapts an asynchronous delegate that takes a reference-type parameter into a command: Execute
 * awaits ExecuteAsync, which casts the argument and awaits the delegate.
 */
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Commands
{
    public class AsyncParameterizedCommand<TParameter> : IAsyncCommand where TParameter : class
    {
        private Func<TParameter, Task> _asyncFunc;

        public event EventHandler CanExecuteChanged;

        public AsyncParameterizedCommand(Func<TParameter, Task> asyncFunc)
        {
            _asyncFunc = asyncFunc;
        }

        public bool CanExecute(object parameter)
        {
            return parameter is TParameter;
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        public async Task ExecuteAsync(object parameter)
        {
            // A null or wrongly typed argument becomes null here, because Execute does not check
            // CanExecute first.
            var param = parameter as TParameter;
            await _asyncFunc(param);
        }
    }
}
