// Stand-in for the path component of the tween library (iTweenPath): a path's nodes.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public List<Vector3> nodes = new List<Vector3> ();

	public void SettingPath (iTweenPath other) { nodes = new List<Vector3> (other.nodes); }
}
