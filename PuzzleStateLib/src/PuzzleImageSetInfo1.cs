/*
 * Index set for puzzle images: count entries numbered from startIndex, which defaults to 1.
 */
using CategoryTheoryLib;

namespace PuzzleStateLib
{
    class PuzzleImageSetInfo1: SetInfo1<PuzzleImageSetInfo1>
    {
        public PuzzleImageSetInfo1 (int count, int startIndex = 1): base(count, startIndex)
        {
        }
    }
}
