/*
 * Invertible mapping between the indices of two one-dimensional sets, stored as a forward Array1
 * and a backward Array1 kept side by side. The constructor pairs the two sets position by
 * position, so the n-th index of the first set maps to the n-th index of the second. Set writes
 * both arrays, so after Set(a, b) MapFront(a) is b and MapBack(b) is a. Get and MapFront read the
 * same forward array, and the Apply helpers use MapFront or MapBack to move array contents.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UtilsLib;

namespace CategoryTheoryLib
{
    public struct Bijection1<TSetInfo1, TSetInfo2> : 
        IArray<Index1<TSetInfo1>, Index1<TSetInfo2>>,
        IBijection<Index1<TSetInfo1>, Index1<TSetInfo2>>,
        IBijection1<TSetInfo1, TSetInfo2> where TSetInfo1 : SetInfo1<TSetInfo1> where TSetInfo2 : SetInfo1<TSetInfo2>{
		
        public readonly TSetInfo1 SetInfo1Prop;
        public readonly TSetInfo2 SetInfo2Prop;

        private Array1<TSetInfo1, Index1<TSetInfo2>> FrontMapProp;   // map
		private Array1<TSetInfo2, Index1<TSetInfo1>> BackMapProp;   // inverse map
		
        public Bijection1(TSetInfo1 setInfo1Prop, TSetInfo2 setInfo2Prop) {
            SetInfo1Prop = setInfo1Prop;
            SetInfo2Prop = setInfo2Prop;
            FrontMapProp = new Array1<TSetInfo1, Index1<TSetInfo2>>(setInfo1Prop);
            BackMapProp = new Array1<TSetInfo2, Index1<TSetInfo1>>(setInfo2Prop);
            // For example, with sets starting at 0 and at 5, index 0 maps to 5 and 5 maps back to
            // 0.
            foreach (var cortage in Helper.Zip(SetInfo1Prop, SetInfo2Prop)) {
                var i1 = cortage.First;
                var i2 = cortage.Second;
				FrontMapProp[i1] = i2;
                BackMapProp[i2] = i1;
            }
        }

        public TSetInfo1 SetInfo1 => SetInfo1Prop;
        public TSetInfo2 SetInfo2 => SetInfo2Prop;

        public Array1<TSetInfo1, Index1<TSetInfo2>> FrontMap => FrontMapProp;
        public Array1<TSetInfo2, Index1<TSetInfo1>> BackMap => BackMapProp;

        public Index1<TSetInfo2> Get(Index1<TSetInfo1> index1) {
            return FrontMap.Get(index1);
        }

        public void Set(Index1<TSetInfo1> index1, Index1<TSetInfo2> value) {
            FrontMapProp[index1] = value;
            BackMapProp[value] = index1;
        }

        public IEnumerable<Index1<TSetInfo1>> TraverseIndex()
        {
			return SetInfo1Prop;
        }

        public Index1<TSetInfo2> MapFront(Index1<TSetInfo1> i)
        {
            return FrontMapProp[i];
        }

        public Index1<TSetInfo1> MapBack(Index1<TSetInfo2> i)
        {
            return BackMapProp[i];
        }
	}
}
