// Small helpers for building scene objects and prefabs in code.
using System;
using UnityEngine;

public static class Build
{
	// A new object, optionally under a parent, at a local position, with a tag
	public static GameObject Obj (string name, Transform parent = null, Vector3 position = default(Vector3), string tag = null)
	{
		GameObject go = new GameObject (name);
		if (null != parent)
			go.transform.parent = parent;
		go.transform.localPosition = position;
		if (null != tag)
			go.tag = tag;
		return go;
	}

	// An object drawn with a mesh renderer (and a collider, for things the ball touches)
	public static GameObject Shape (string name, Transform parent = null, Vector3 position = default(Vector3), string tag = null, bool collider = false, bool trigger = false)
	{
		GameObject go = Obj (name, parent, position, tag);
		go.AddComponent<MeshFilter> ();
		go.AddComponent<MeshRenderer> ();
		if (collider)
			go.AddComponent<SphereCollider> ().isTrigger = trigger;
		return go;
	}

	// A 3D text object
	public static TextMesh Text (string name, Transform parent = null, Vector3 position = default(Vector3), string text = "")
	{
		GameObject go = Obj (name, parent, position);
		go.AddComponent<MeshRenderer> ();
		TextMesh t = go.AddComponent<TextMesh> ();
		t.text = text;
		return t;
	}

	// A prefab asset, registered for Resources.Load when a path is given ("Prefabs/Ball": named "Ball")
	public static GameObject Prefab (string path, Action<GameObject> build, bool register = true)
	{
		GameObject prefab = Host.Prefab (path.Substring (path.LastIndexOf ('/') + 1), build);
		if (register)
			Host.RegisterResource (path, prefab);
		return prefab;
	}

	public static AudioClip Sound (string name)
	{
		return (AudioClip)Resources.Load ("Sounds/" + name);
	}

	public static Material Material (string name)
	{
		return (Material)Resources.Load ("Materials/" + name);
	}
}
