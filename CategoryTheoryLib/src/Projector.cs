/*
 * Interfaces for reading, writing and copying one component of an Index2 through a projector, and
 * for pairing two projectors so that a row index and a column index combine back into an Index2.
 */
using UtilsLib;

namespace CategoryTheoryLib
{
    public interface IProjectorSetInfo2<T1, T2, T3>
    where T2 : SetInfo1<T2>
    where T3 : SetInfo1<T3>
    {
        Projector1<T1, T2> Projector1 { get; }
        Projector2<T1, T3> Projector2 { get; }

        Index2<T1> GetIndex(Index1<T2> row, Index1<T3> column);
    }

    public interface IProjector<T1, T2>
    where T2 : SetInfo1<T2>
    {
        T2 SetInfo { get; }
        Index1<T2> GetProj(Index2<T1> index);
        IndexDelta1<T2> GetProj(IndexDelta2<T1> index);
        void SetProj(ref Index2<T1> index, Index1<T2> proj1);
        void CopyProj(ref Index2<T1> index1, Index2<T1> index2);
    }
}
