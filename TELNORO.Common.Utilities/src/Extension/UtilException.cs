using TELNORO.Common.Utilities.Exception;
using System;
using System.Threading.Tasks;

namespace TELNORO.Common.Utilities.Extension
{
    /// <summary>
    /// Wraps calls so that callers test for failure through a bool instead of writing try/catch
    /// themselves.
    /// </summary>
    public static class UtilException
    {
        /// <summary>
        /// Every exception is swallowed and only reported as true, so the caller never sees its
        /// type or message.
        /// </summary>
        public static bool HasException(Action action)
        {
            try
            {
                action();

                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// On success the out exception is null. On failure it holds the caught exception, which is
        /// not rethrown.
        /// </summary>
        public static bool HasException(Action action, out System.Exception exception)
        {
            try
            {
                action();

                exception = null;

                return false;
            }
            catch (System.Exception ex)
            {
                exception = ex;

                return true;
            }
        }

        /// <summary>
        /// On failure, source is set to default(TSource) so the out value is always assigned. A
        /// caller cannot tell a thrown call from one that returned default without the bool.
        /// </summary>
        public static bool HasException<TSource>(Func<TSource> action, out TSource source, out System.Exception exception)
        {
            try
            {
                source = action();

                exception = null;

                return false;
            }
            catch (System.Exception ex)
            {
                source = default;

                exception = ex;

                return true;
            }
        }

        public static bool HasException<TSource>(Func<TSource> action, out TSource source)
        {
            try
            {
                source = action();

                return false;
            }
            catch
            {
                source = default;

                return true;
            }
        }

        /// <summary>
        /// Awaits the task so that faults and cancellations raised while it runs are caught, not
        /// only those thrown before the first await.
        /// </summary>
        public static async Task<bool> HasExceptionAsync(Func<Task> action)
        {
            try
            {
                await action();

                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Throw an <see cref="System.Exception"/> base on logic.
        /// </summary>
        /// <typeparam name="TSource">The type of instance that provided to determine throwing exception or not.</typeparam>
        /// <param name="obj">The extensional <paramref name="TSource"/> instance.</param>
        /// <param name="predicate">The logic to determine throwing exception.</param>
        /// <param name="message">The exception message.</param>
        public static void Throw<TSource>(this TSource obj, Func<TSource, bool> predicate, string message)
            => obj.Throw<TSource, System.Exception>(predicate, message);

        /// <summary>
        /// Throw an <typeparamref name="TException"/> base on logic.
        /// </summary>
        /// <typeparam name="TSource">The type of instance that provided to determine throwing exception or not.</typeparam>
        /// <typeparam name="TException">The type of exception to be thrown.</typeparam>
        /// <param name="obj">The extensional <paramref name="TSource"/> instance.</param>
        /// <param name="predicate">The logic to determine throwing exception.</param>
        /// <param name="message">The exception message.</param>
        public static void Throw<TSource, TException>(this TSource obj, Func<TSource, bool> predicate, string message)
            where TException : System.Exception
        {
            // The predicate states the valid condition: the exception is thrown when it returns
            // false, not when it returns true.
            if (predicate(obj) == false)
                message.Throw<TException>();
        }

        /// <summary>
        /// Throw an <see cref="System.Exception"/> with the specified message.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public static void Throw(this string message)
            => message.Throw<System.Exception>();

        public static void Throw(this System.Exception ex)
        {
            throw ex;
        }

        /// <summary>
        /// Throw an <typeparamref name="TException"/> with the specified message.
        /// </summary>
        /// <typeparam name="TException">The type of exception to be thrown.</typeparam>
        /// <param name="message">The exception message.</param>
        public static void Throw<TException>(this string message)
            where TException : System.Exception
        {
            // TException must have a public constructor taking a single string. Otherwise
            // Activator raises its own exception instead of TException.
            throw (TException)Activator.CreateInstance(typeof(TException), message);
        }

        /// <summary>
        /// Copies every diagnostic field except ClassName, so a result converted back always
        /// becomes a BNException, whatever type produced it.
        /// </summary>
        public static BNException ToException(this IExceptionResult result)
        {
            return new BNException(result.Message)
            {
                Module = result.Module,
                Section = result.Section,
                Subject = result.Subject,
                Reason = result.Reason,
                ReasonCode = result.ReasonCode
            }; 
        }
    }
}
