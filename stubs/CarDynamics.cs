// Stands in for the car-physics asset (fields only).
using UnityEngine;

public class CarDynamics : MonoBehaviour
{
	public float airDensity = 1.2f;
	public Skidmarks skidmarks;
}

public class Skidmarks : MonoBehaviour {}
