/*
 * Estimates how fast a value is changing from its recent samples and projects where inertia would
 * carry it, for any T through the supplied VectorSpace. OnUpdate must run each frame to fill the
 * history, which holds at most the three latest samples.
 */
using System.Collections.Generic;
using System.Linq;

namespace UtilsLib
{
    public class HistoryQueue<T, V> where V : IGetValue<T>
    {
        private readonly Queue<ValueHistory<T>> History = new Queue<ValueHistory<T>>();

        private readonly V ValueGetter;
        private readonly VectorSpace<T> VectorSpace;

        public HistoryQueue(V valueGetter, VectorSpace<T> vectorSpace)
        {
            ValueGetter = valueGetter;
            VectorSpace = vectorSpace;
        }

        public void OnUpdate(float elapse)
        {
            History.Enqueue(new ValueHistory<T> {Elapse = elapse, Value = ValueGetter.Get()});
            if (History.Count > 3)
                History.Dequeue();
        }

        /// <summary>
        /// Divides the displacement from the oldest stored sample to the getter's current value by
        /// the summed elapse of all stored samples. With no samples the velocity is zero.
        /// </summary>
        private T GetVelocity()
        {
            float fullTime = 0f;
            foreach (var a in History)
            {
                fullTime += a.Elapse;
            }

            if (History.Any())
                return VectorSpace.Div(VectorSpace.Minus(ValueGetter.Get(), History.Peek().Value), fullTime);
            else return VectorSpace.Zero();
        }

        public T GetInertiaDistance()
        {
            // Projects 0.6 time units of motion at the estimated velocity.
            return VectorSpace.Mult(GetVelocity(), 0.6f);
        }

        public T GetInertiaEnd()
        {
            return VectorSpace.Plus(ValueGetter.Get(), GetInertiaDistance());
        }
    }
}
