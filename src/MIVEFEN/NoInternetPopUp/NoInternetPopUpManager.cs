using UnityEngine;

namespace MIVEFEN.NoInternetPopUp
{
	/// <summary>
	/// Kept across scenes; shows the no-internet popup until its close action.
	/// </summary>
	public class NoInternetPopUpManager : MonoBehaviour
	{
		public static NoInternetPopUpManager Instance;
		
		public GameObject popUp;
		
		void Awake()
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		
		public void ShowPopUp()
		{
			popUp.SetActive(true);
		}
		
		private void CloseAction()
		{
			popUp.SetActive(false);
		}
	}
}
