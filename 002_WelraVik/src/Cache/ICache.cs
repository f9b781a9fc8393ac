/*
 * Holds one reference-type value with async set, clear and a change event.
 */
using System;
using System.Threading.Tasks;

namespace WelraVik.Cache
{
    public interface ICache<T> where T : class
    {
        T Data { get; }

        event EventHandler DataChanged;

        Task ClearCache();

        Task Set(T data);
    }
}
