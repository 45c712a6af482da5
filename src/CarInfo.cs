/// <summary>
/// Pairs a car model with a skin index; the constructor leaves name unset.
/// </summary>
public class CarInfo {
	
	public CarModel model;
	public int skin;
	public string name;
	
	public CarInfo(CarModel model, int skin) {
		this.model = model;
		this.skin = skin;
	}
}
