/*
 * Tracks a value in the range 0 to 1 and reports whether each Set moved it far enough from the
 * last reported value.
 */
namespace UtilsLib {
	public struct VersionFloat01 {
		public float PrevValue;
		public float CurrnetValue;
		public bool Inited;

		public VersionFloat01(float value) {
			PrevValue = value;
			CurrnetValue = value;
			Inited = false;
			Changed = false;
		}

		public bool Changed { get; private set; }

		/// <summary>
		/// Values within 0.01 of 0 or 1 snap to that bound. The first Set always reports Changed,
		/// and PrevValue moves only when Changed is true, so small steps add up: from 0.5, setting
		/// 0.505 is not a change, but a later 0.512 is (0.012 &gt; 0.01).
		/// </summary>
		public void Set(float value) {
			if (value > (1f - Epsilon)) {
				value = 1f;
			}
			if (value < Epsilon) {
				value = 0;
			}
			var dif = value - PrevValue;
			Changed = dif < -Epsilon || dif > Epsilon || !Inited;
			Inited = true;
			if (Changed) {
				PrevValue = value;
			}
			CurrnetValue = value;
		}

		private const float Epsilon = 0.01f;
	}
}
