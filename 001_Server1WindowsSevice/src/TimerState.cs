using System.Threading;

namespace Server1WindowsSevice
{
	// A simple utility class that holds both a
	// Timer and a counter.
	class TimerState
	{
		/// <summary>
		/// Set by whoever creates the timer so that KillTimer can dispose it.
		/// </summary>
		public Timer tmr;
		public int counter = 0;
		// the file that a fax timer works on
		public XMLData xml;

		public TimerState()
		{
			counter = 0;
		}
	}
}
