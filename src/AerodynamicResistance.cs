/*
 * Applies air drag to the attached Rigidbody on each physics step, using the body's velocity and
 * the airDensity of the CarDynamics on the same object.
 */
using UnityEngine;

public class AerodynamicResistance : MonoBehaviour {
    public float Cx = 0.3f;
    public float Area = 1.858f;
    public float dragForce;

    private Rigidbody body;
    private CarDynamics cardynamics;

	// Use this for initialization
	void Start ()
    {
        body = rigidbody;
        cardynamics = GetComponent<CarDynamics>();
	}
	
	void FixedUpdate ()
    {
        if (body.velocity.sqrMagnitude <= 0.001f)
        {
            dragForce = 0;
        }
        else
        {
            // Drag is 0.5·Cx·Area·airDensity·v², applied against the velocity. At 10 m/s with an
            // airDensity of 1.2 it is 0.5 × 0.3 × 1.858 × 1.2 × 100 ≈ 33.4. Below a squared speed
            // of 0.001 the drag is zero.
            dragForce = 0.5f * Cx * Area * cardynamics.airDensity * body.velocity.sqrMagnitude;
        }

        body.AddForce(-dragForce * body.velocity.normalized);
	}
}
