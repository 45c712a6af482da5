/*
 * Holds a spawned car's model, id and driver name; Init copies the name onto the name tag when the
 * car has one.
 */
using UnityEngine;

/// <summary>
/// In the scenes built here, only the ghost prefab gets a nameTag, so only ghosts show a driver
/// name.
/// </summary>
public class Car : MonoBehaviour
{
    public CarModel type;
    public TextMesh nameTag;
    public int id;
    public string driverName;

    public void Init(int id, string name)
    {
        this.id = id;
        driverName = name;
        if (nameTag != null)
            nameTag.text = name;
    }
}
