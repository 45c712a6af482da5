using UnityEngine;

public class CarSelectPane : Pane, IEscapeBackable {
	
	const int OpponentCount = 3;
	
	public TextMesh
		carNameDisplay;
	
	public MeshBar
		speedBar;
	
	public StatBars
		handlingBars;
	
	// Each car's speed and handling, from 0 to 1, in CarModel order.
	static readonly float[]
		speeds = { 0.6f, 0.75f, 0.95f, 0.7f, 0.85f, 0.9f },
		handlings = { 0.8f, 0.55f, 1f, 0.7f, 0.6f, 0.45f };
	
	CarModel
		model;
	
	/// <summary>
	/// Called by MenuController while the pane is still hidden; shows the first car.
	/// </summary>
	public void Init() {
		SelectCar(0);
	}
	
	void OnEnable() {
		EscapeButtonHandler.Register(this);
	}
	
	void OnDisable() {
		EscapeButtonHandler.Deregister(this);
	}
	
	void SelectCar(int carNum) {
		// Wraps both ways over the CarModel values.
		int count = System.Enum.GetValues(typeof(CarModel)).Length;
		model = (CarModel)((carNum + count) % count);
		carNameDisplay.text = model.ToString().ToUpper();
		speedBar.SetProgress(speeds[(int)model]);
		handlingBars.SetProgress(handlings[(int)model]);
	}
	
	void SwapCar(int step) {
		AudioControl.instance.Play(SoundType.CarSwap);
		SelectCar((int)model + step);
	}
	
	#region actions
	void CarLeftAction() {
		SwapCar(-1);
	}
	
	void CarRightAction() {
		SwapCar(1);
	}
	
	void ContinueAction() {
		Global.raceData = new RaceData(new CarInfo(model, 0), OpponentCount);
		MenuController.instance.ContinueFromCarSelect();
	}
	
	void BackAction() {
		MenuController.instance.BackFromCarSelect();
	}
	#endregion
	
	public void EscapeButtonAction() {
		BackAction();
	}
}
