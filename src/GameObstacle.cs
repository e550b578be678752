using UnityEngine;

/// <summary>
/// One kind of obstacle that LevelLoaderScript can place: its prefab, the range of x it may take
/// on the right side (the left side mirrors it), its rotation on each side and its height.
/// </summary>
public class GameObstacle {
	public GameObject obs;
	public int min_x;
	public int max_x;
	public int left_rotation;
	public int right_rotation;
	public bool y_axis_rotation;
	public int height;
}
