/*
 * Keyed store of value-type entries, each set with a timeout; lookups return nullable.
 */
using System;

namespace WelraVik.Cache
{
    public interface ICacheWithTimeout<T> where T : struct
    {
        T? GetData(string key);

        void SetData(string key, T value, TimeSpan timeout);
    }
}
