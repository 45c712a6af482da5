// Builds the game's scenes in code, as the editor's scene files would; art is a blank placeholder (a named material, texture or mesh).
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Loader", Loader);
		Host.RegisterScene("LoaderExample", LoaderExample);
		Host.RegisterScene("AdDebug", AdDebug);
		Host.RegisterScene("Main", Menu);
		Host.RegisterScene("MenuSceneExample", Menu);
		Host.RegisterScene("Monza", Race);
		Host.RegisterScene("Canyon", Race);
		Host.RegisterPrefab("Cars/Prefabs/CarResourceManager", CarResources);
	}

	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static Material Mat(string name) => new Material(name);

	// A visible placeholder: a quad renderer with a named material.
	static Renderer Quad(string name, Transform parent, string material, bool active = true)
	{
		var r = Add<MeshRenderer>(name, parent, active);
		r.material = Mat(material);
		return r;
	}

	static TextMesh Label(string name, Transform parent, string text = "", bool active = true)
	{
		var t = Add<TextMesh>(name, parent, active);
		t.text = text;
		return t;
	}

	// A touch button that calls the named action on its control.
	static Button Btn(string name, Transform parent, MonoBehaviour control, string action)
	{
		var b = Add<Button>(name, parent);
		b.control = control;
		b.action = action;
		return b;
	}

	static AudioSource Sound(string name, Transform parent, float volume)
	{
		var a = Add<AudioSource>(name, parent);
		a.volume = volume;
		return a;
	}

	static Camera Cam(string name, Transform parent = null)
	{
		return Add<Camera>(name, parent);
	}
}
