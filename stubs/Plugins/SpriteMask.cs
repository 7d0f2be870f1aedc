// Stand-in for TrueSoft's SpriteMask: keeps the size and texture it is given; nothing is masked.
using UnityEngine;

public class SpriteMask : MonoBehaviour
{
	public Vector2 size { get; set; }
	public Texture2D texture { get; set; }
}
