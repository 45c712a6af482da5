/*
 * Makes an empty child named "Shadow" at the car's origin, scaled evenly by scale, and returns the
 * CarShadowProjector added to it.
 */
using UnityEngine;

/// <summary>A blob shadow under a car.</summary>
public class CarShadowProjector : MonoBehaviour
{
    public static CarShadowProjector CreateFor(Transform car, float scale)
    {
        GameObject shadow = new GameObject("Shadow");
        shadow.transform.parent = car;
        shadow.transform.localPosition = Vector3.zero;
        shadow.transform.localScale = Vector3.one * scale;
        return shadow.AddComponent<CarShadowProjector>();
    }
}
