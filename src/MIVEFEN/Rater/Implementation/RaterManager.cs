namespace MIVEFEN.Rater.Implementation
{
	/// <summary>
	/// The game's rater.
	/// </summary>
	public class RaterManager : MIVEFEN.Rater.Standard.StandardRaterBase<RaterManager>
	{
		public RaterManager()
		{
			storeUrl = "market://details?id=com.example.racing";
		}
	}
}
