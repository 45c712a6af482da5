/// <summary>
/// Something the Escape (Android back) key can step back from; see EscapeButtonHandler.
/// </summary>
public interface IEscapeBackable {
	void EscapeButtonAction();
}
