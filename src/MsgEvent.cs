using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code {
	// Contains a message event that will take place during the faction turn.
	// Is sortable to order the events. The faction controller will process
	// the messages in order and then handle any UI updates..
	public class MsgEvent : IComparable<MsgEvent> {
		/// <summary>
		/// Blue is below red, so blue events sort ahead of every other level.
		/// </summary>
		public static int LEVEL_BLUE=-1;
		public static int LEVEL_RED=0;
		public static int LEVEL_ORANGE=1;
		public static int LEVEL_YELLOW=2;
		public static int LEVEL_GRAY=3;
		/// <summary>
		/// The green levels reuse the values of red, orange and yellow, so they sort alongside
		/// them.
		/// </summary>
		public static int LEVEL_GREEN=0;
		public static int LEVEL_DARK_GREEN=1;
		public static int LEVEL_DARK_GREEN2 = 2;

		public double priority;
		public bool beneficial;
		public string msg;
		public Hex hex;

		public MsgEvent (string v, double u, bool positive, Hex targetHex = null) {
			msg = v;
			if ( u < 0 ) {
				// The jitter pushes the value away from zero, so a negative base stays negative.
				// Ties between equal base priorities become unlikely, but they are still possible.
				priority = u + Eleven.random.NextDouble () * -0.001; // small tweak to prevent contradictions.
			} else {
				priority = u + Eleven.random.NextDouble () * 0.001;
			}
			beneficial = positive;
			hex = targetHex;
		}

		public int CompareTo( MsgEvent other ) {
			// The sort is ascending by priority. For example, 0.0004 and 0.0009 give -1, so the
			// first event sorts earlier.
			return Math.Sign (priority - other.priority);
		}
	}

}
