// Stand-in for the lightning effect package: SoxLtnRecycle (marks a pooled lightning object) and Line
// (a bolt between two points). They only keep state; nothing is drawn.
using UnityEngine;

public class SoxLtnRecycle : MonoBehaviour
{
}

public class Line : MonoBehaviour
{
	public Vector3 A;
	public Vector3 B;

	/// <summary>Rebuilds the bolt between A and B; with nothing drawn there is nothing to rebuild.</summary>
	public void Initialize()
	{
	}
}
