using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Tests.Products
{
    /// <summary>
    /// Any interface of the app: notes each call (generic methods as Name&lt;Args&gt;) and answers
    /// from Answers by method name, a value or a Func over the call's arguments; else with a done
    /// task, false, null or zero.
    /// </summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        public List<(string Name, object[] Args)> Calls { get; } = new List<(string, object[])>();

        public Dictionary<string, object> Answers { get; } = new Dictionary<string, object>();

        public T Object => (T)(object)this;

        public static Fake<T> Of() => (Fake<T>)(object)Create<T, Fake<T>>();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            var name = method.IsGenericMethod
                ? $"{method.Name}<{string.Join(",", method.GetGenericArguments().Select(t => t.Name))}>"
                : method.Name;
            Calls.Add((name, args));

            Answers.TryGetValue(method.Name, out var answer);
            if (answer is Func<object[], object> compute) answer = compute(args);

            var type = method.ReturnType;
            if (type == typeof(Task)) return Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var resultType = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(resultType)
                    .Invoke(null, new[] { answer ?? Default(resultType) });
            }

            return answer ?? (type == typeof(void) ? null : Default(type));
        }

        private static object Default(Type type) => type.IsValueType ? Activator.CreateInstance(type) : null;
    }
}
