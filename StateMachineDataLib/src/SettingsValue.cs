/*
 * Caches one persistent setting in memory and writes through to storage. The Value setter saves on
 * every assignment, while reads come only from the cache, so storage is read only by InitDefault.
 */
namespace StateMachineDataLib
{
    public abstract class SettingsValue<T>
    {
        private T Value2;

        protected abstract T Get();

        protected abstract void Save(T value);

        protected abstract bool Exist();

        public abstract void Reset();

        public T Value
        {
            get { return Value2; }
            set
            {
                Value2 = value;
                Save(value);
            }
        }

        /// <summary>
        /// Must run before Value is read. If storage already holds the setting, the stored value
        /// wins and the default is ignored; otherwise the default is saved.
        /// </summary>
        public void InitDefault(T defaultValue)
        {
            if (Exist())
            {
                Value2 = Get();
            }
            else
            {
                Value2 = defaultValue;
                Save(defaultValue);
            }
        }

        /// <summary>
        /// With save false only the cache changes, and the value is lost on restart unless it is
        /// saved later.
        /// </summary>
        public void Set(T value, bool save)
        {
            Value2 = value;
            if (save)
            {
                Save(value);
            }
        }
    }
}
