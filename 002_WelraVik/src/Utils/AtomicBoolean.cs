using System.Threading;

namespace WelraVik.Utils
{
    /// <summary>
    /// A boolean flag that several threads can test and switch at once. FalseToTrue and
    /// TrueToFalse switch the flag only when it holds the other value, and tell whether this call
    /// was the one that switched it.
    /// </summary>
    public class AtomicBoolean
    {
        private const int FalseValue = 0;
        private const int TrueValue = 1;

        private int _mValue;

        public AtomicBoolean(bool alreadyTrue = false)
        {
            _mValue = alreadyTrue ? TrueValue : FalseValue;
        }

        public bool Value
        {
            get => Volatile.Read(ref _mValue) == TrueValue;
            set => Volatile.Write(ref _mValue, value ? TrueValue : FalseValue);
        }

        /// <summary>
        /// Read and written with a full memory barrier, for flags checked and set from different
        /// threads without a lock.
        /// </summary>
        public bool SafeValue
        {
            get => Interlocked.CompareExchange(ref _mValue, FalseValue, FalseValue) == TrueValue;
            set => Interlocked.Exchange(ref _mValue, value ? TrueValue : FalseValue);
        }

        /// <summary>
        /// Returns true when the flag was false and this call set it.
        /// </summary>
        public bool FalseToTrue()
        {
            return Interlocked.CompareExchange(ref _mValue, TrueValue, FalseValue) == FalseValue;
        }

        /// <summary>
        /// Returns true when the flag was true and this call cleared it.
        /// </summary>
        public bool TrueToFalse()
        {
            return Interlocked.CompareExchange(ref _mValue, FalseValue, TrueValue) == TrueValue;
        }
    }
}
