using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Tests.Projects
{
    /// <summary>
    /// A service interface that records each call and answers with the reply given for the
    /// method's name, else an empty value (a finished task for async members).
    /// </summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> _replies = new Dictionary<string, Func<object[], object>>();

        public List<(string Name, object[] Args)> Calls { get; } = new List<(string Name, object[] Args)>();

        public T Object => this as T;

        public static Fake<T> Create() => (Fake<T>)(object)Create<T, Fake<T>>();

        public Fake<T> Reply(string name, Func<object[], object> reply)
        {
            _replies[name] = reply;
            return this;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add((method.Name, args));
            var value = _replies.TryGetValue(method.Name, out var reply) ? reply(args) : null;
            var type = method.ReturnType;
            if (type == typeof(Task))
            {
                return Task.CompletedTask;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var resultType = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(resultType)
                    .Invoke(null, new[] { value ?? Empty(resultType) });
            }

            return value ?? Empty(type);
        }

        private static object Empty(Type type) =>
            type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
    }
}
