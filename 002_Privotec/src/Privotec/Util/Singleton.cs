using System;

namespace Privotec.Util
{
    /// <summary>
    /// One lazily built instance of T per process. T may keep its constructor private or internal.
    /// </summary>
    public abstract class Singleton<T> where T : class
    {
        private static readonly Lazy<T> _instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

        public static T GetInstance()
        {
            return _instance.Value;
        }
    }
}
