using UnityEngine;

/// <summary>Shows the target's speed in km/h on this object's TextMesh; GameController sets the target.</summary>
public class SpeedDisplay : MonoBehaviour
{
    public Rigidbody target;
    private TextMesh display;

    private void Awake()
    {
        display = GetComponent<TextMesh>();
    }

    private void Update()
    {
        if (target != null)
            display.text = Mathf.RoundToInt(target.velocity.magnitude * 3.6f).ToString();
    }
}
