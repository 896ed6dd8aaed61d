/*
 * Dungeon room piece that holds its doorways and takes its world-space bounds from its mesh
 * collider. It logs those bounds at start and outlines them in the editor.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    public Doorway[] doorways;
    public MeshCollider meshCollider;
    public Renderer renderer;

    void Start()
	{
		Debug.Log(gameObject.name + " bounds: " + meshCollider.bounds);
	}

    public Bounds RoomBounds
    {
        get { return meshCollider.bounds; }
    }

	// Draw red box around this room in the Editor
	void OnDrawGizmos()
	{
		Bounds b = RoomBounds;
		// Shrinks each dimension by 0.1, which is 0.05 per side, so the outlines of rooms that
		// share a face don't overlap.
		b.Expand(-0.1f);

		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(b.center, b.size);
	}
}
