/*
 * Keeps the best object offered to Set, judged by a float grade, seeking the largest grade when
 * Max is true and the smallest otherwise.
 */
namespace UtilsLib
{
    public class Optimizer<T> where T : class
    {
        readonly bool Max;
        float Grade;

        public T BestObj
        {
            get;
            private set;
        }

        /// <summary>
        /// Grade starts at the extreme opposite end of the float range, so any ordinary first grade
        /// replaces it.
        /// </summary>
        public Optimizer(bool max)
        {
            BestObj = null;
            this.Max = max;
            if (Max)
            {
                Grade = float.MinValue;
            }
            else
            {
                Grade = float.MaxValue;
            }
        }

        public bool Any()
        {
            return BestObj != null;
        }

        public bool SecondIsBetter(float g1, float g2)
        {
            if (Max)
            {
                return g2 > g1;
            }
            else
            {
                return g2 < g1;
            }
        }

        /// <summary>
        /// The comparison is strict, so on equal grades the earlier object is kept. A NaN grade is
        /// never accepted, and neither is a grade equal to the starting extreme.
        /// </summary>
        public void Set(T obj, float grade)
        {
            if (SecondIsBetter(Grade, grade))
            {
                BestObj = obj;
                Grade = grade;
            }
        }
    }
}
