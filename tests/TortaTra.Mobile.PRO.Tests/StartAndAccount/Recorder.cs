using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Tests.StartAndAccount
{
    /// <summary>
    /// Takes the place of a service the test does not run: it keeps each call (method name, with
    /// its type arguments as in "NavigateToAsync&lt;MainViewModel,MainParameter&gt;", and arguments)
    /// and answers with what the test's function gives for that name, else an empty result.
    /// </summary>
    public class Recorder<T> : DispatchProxy where T : class
    {
        public List<(string Name, object[] Args)> Calls { get; } = new List<(string, object[])>();

        private Func<string, object[], object> _answer;

        public static T Create(out Recorder<T> recorder, Func<string, object[], object> answer = null)
        {
            var proxy = Create<T, Recorder<T>>();
            recorder = (Recorder<T>)(object)proxy;
            recorder._answer = answer;
            return proxy;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            var name = targetMethod.IsGenericMethod
                ? $"{targetMethod.Name}<{string.Join(",", targetMethod.GetGenericArguments().Select(t => t.Name))}>"
                : targetMethod.Name;
            Calls.Add((name, args));
            var type = targetMethod.ReturnType;
            var answer = _answer?.Invoke(name, args);
            if (type == typeof(Task))
            {
                return Task.CompletedTask;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var result = typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type.GenericTypeArguments[0]);
                return result.Invoke(null, new[] { answer ?? Empty(type.GenericTypeArguments[0]) });
            }

            return answer ?? Empty(type);
        }

        private static object Empty(Type type) => type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
    }
}
