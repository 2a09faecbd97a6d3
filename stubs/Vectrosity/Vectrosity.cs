// Stand-in for the Vectrosity line-drawing plug-in (a renderer): keeps each line's data and draws nothing.
using UnityEngine;

public enum Visibility { Always }

public enum Brightness { None }

public class VectorLine
{
	public string name;
	public Vector3[] points;
	public Color color;
	public float lineWidth;
	// The object that would carry the drawn mesh
	public GameObject vectorObject;

	public VectorLine (string lineName, Vector3[] linePoints, Color color, Material lineMaterial, float width)
	{
		name = lineName;
		points = linePoints;
		this.color = color;
		lineWidth = width;
		vectorObject = new GameObject (lineName);
		MeshRenderer r = vectorObject.AddComponent<MeshRenderer> ();
		r.material = lineMaterial;
	}
}

public static class Vector
{
	// Lines are not drawn, so no camera is needed
	public static void SetCamera ()
	{
	}

	public static void SetCamera3D ()
	{
	}

	public static void SetColor (VectorLine line, Color color)
	{
		line.color = color;
	}
}

public static class VectorManager
{
	public static bool useDrawLine3D;

	// Ties the line to the object, as Vectrosity does with a visibility-control script on it: the line goes with
	// the object. The line's own object stays outside the object's hierarchy (children are the game's own).
	public static void ObjectSetup (GameObject go, VectorLine line, Visibility visibility, Brightness brightness)
	{
		go.AddComponent<VisibilityControlAlways> ().line = line;
	}
}

public class VisibilityControlAlways : MonoBehaviour
{
	public VectorLine line;

	void OnDestroy ()
	{
		if (null != line)
			Object.Destroy (line.vectorObject);
	}
}
