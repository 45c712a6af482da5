using UnityEngine;

public static class CreationHelper {
	
	public static T SpawnLocal<T>(string resourcePath, Transform parent) where T : Component {
		return SpawnLocal<T>(Resources.Load(resourcePath), parent);
	}
	
	/// <summary>
	/// Instantiates prefab under parent with the prefab's own local position, rotation and scale.
	/// </summary>
	public static T SpawnLocal<T>(Object prefab, Transform parent) where T : Component {
		Transform source = ((GameObject)prefab).transform;
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Transform tf = go.transform;
		tf.parent = parent;
		tf.localPosition = source.localPosition;
		tf.localEulerAngles = source.localEulerAngles;
		tf.localScale = source.localScale;
		return go.GetComponent<T>();
	}
}
