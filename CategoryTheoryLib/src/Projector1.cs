/*
 * Projections of a two-dimensional index onto one coordinate: Projector1 reads and writes Value1,
 * and Projector2 reads and writes Value2, each tagging its result with its own one-dimensional set
 * type T2. For example, on [3, 7] Projector1 gives Index1 3 and Projector2 gives 7. SetProj and
 * CopyProj take the Index2 by ref because it is a struct; without ref the change would land on a
 * copy and be lost.
 */
namespace CategoryTheoryLib
{
    public class Projector1<T1, T2> : IProjector<T1, T2> where T2 : SetInfo1<T2>
    {
        public Projector1(T2 setInfo) {
            SetInfo = setInfo;
        }

        public T2 SetInfo {get; private set; }

        public Index1<T2> GetProj(Index2<T1> index) {
            return new Index1<T2>(index.Value1);
        }

        public IndexDelta1<T2> GetProj(IndexDelta2<T1> index) {
            return new IndexDelta1<T2>(index.Value1);
        }

        public void SetProj(ref Index2<T1> index, Index1<T2> proj1) {
            index.Value1 = proj1.Value;
        }

        /// <summary>
        /// Overwrites only the first coordinate of index1 with that of index2; the second
        /// coordinate is untouched.
        /// </summary>
        public void CopyProj(ref Index2<T1> index1, Index2<T1> index2) {
            index1.Value1 = index2.Value1;
        }
    }

    public class Projector2<T1, T2> : IProjector<T1, T2> where T2 : SetInfo1<T2>
    {
        public Projector2(T2 setInfo) {
            SetInfo = setInfo;
        }

        public T2 SetInfo {get; private set; }

        public Index1<T2> GetProj(Index2<T1> index) {
            return new Index1<T2>(index.Value2);
        }

        public IndexDelta1<T2> GetProj(IndexDelta2<T1> index) {
            return new IndexDelta1<T2>(index.Value2);
        }

        public void SetProj(ref Index2<T1> index, Index1<T2> proj2) {
            index.Value2 = proj2.Value;
        }

        public void CopyProj(ref Index2<T1> index1, Index2<T1> index2) {
            index1.Value2 = index2.Value2;
        }
	}
}
