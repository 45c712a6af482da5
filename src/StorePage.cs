/*
 * The premium store page: it takes the escape button while enabled, closes itself once premium is
 * unlocked, and on back tells MenuController to restore the banner.
 */
using UnityEngine;

public class StorePage : MonoBehaviour, IEscapeBackable {
	
	void Start() {
		PlayerData.PremiumUnlockedEvent += UnlockPurchased;
	}
	
	void OnDestroy() {
		PlayerData.PremiumUnlockedEvent -= UnlockPurchased;
	}
	
	void OnEnable() {
		EscapeButtonHandler.Register(this);
	}
	
	void OnDisable() {
		EscapeButtonHandler.Deregister(this);
	}
	
	void UnlockPurchased() {
		gameObject.SetActive(false);
	}
	
	#region actions
	void BackAction() {
		gameObject.SetActive(false);
		MenuController.instance.StoreHidden();
	}
	
	public void UnlockAction() {
		// Buying needs a connection; offline taps only show the no-internet popup.
		if(Device.IsConnected())
			StoreManager.Buy();
		else MIVEFEN.NoInternetPopUp.NoInternetPopUpManager.Instance.ShowPopUp();
	}
	
	void RestoreAction() {
		StoreManager.Restore();
	}
	#endregion

	public void EscapeButtonAction() {
		BackAction();
	}
}
