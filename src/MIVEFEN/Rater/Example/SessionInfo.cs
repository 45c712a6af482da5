/*
 * Holds four process-wide mutable integer counters as static fields, each starting at zero.
 */
namespace MIVEFEN.Rater.Example
{
	public static class SessionInfo
	{
		public static int Session = 0;
		public static int GameCounter = 0;
		public static int GameBalance = 0;
		public static int WonInARow = 0;
	}
}
