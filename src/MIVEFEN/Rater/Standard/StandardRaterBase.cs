using UnityEngine;

namespace MIVEFEN.Rater.Standard
{
	/// <summary>
	/// Rate-us prompt: shown every gamesBetweenPrompts finished games until the player rates or declines.
	/// </summary>
	public class StandardRaterBase<T> : MonoBehaviour where T : StandardRaterBase<T>
	{
		public static T Instance;
		
		public GameObject popup;
		public int gamesBetweenPrompts = 3;
		public string storeUrl;
		
		protected void Awake()
		{
			Instance = (T)this;
			DontDestroyOnLoad(gameObject);
		}
		
		/// <summary>Counts a finished game; true when the prompt was shown.</summary>
		public bool ShowRater()
		{
			if(PlayerPrefs.GetInt("RaterDone", 0) == 1)
				return false;
			int games = PlayerPrefs.GetInt("RaterGames", 0) + 1;
			PlayerPrefs.SetInt("RaterGames", games);
			PlayerPrefs.Save();
			if(games % gamesBetweenPrompts != 0)
				return false;
			popup.SetActive(true);
			return true;
		}
		
		// Protected so SendMessage finds them on the derived rater.
		protected void RateAction()
		{
			Application.OpenURL(storeUrl);
			NeverAction();
		}
		
		protected void LaterAction()
		{
			popup.SetActive(false);
		}
		
		protected void NeverAction()
		{
			PlayerPrefs.SetInt("RaterDone", 1);
			PlayerPrefs.Save();
			popup.SetActive(false);
		}
	}
}
