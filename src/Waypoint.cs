/*
 * Destroys itself when touching an Obstaculo-tagged collider, raising the shared static flag.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {

	public static bool g_removeuWP = false;

	void OnTriggerEnter(Collider obj)
	{
		if(obj.tag.Equals("Obstaculo"))
		{
			g_removeuWP = true;
			Destroy(gameObject);
		}
	}
}
