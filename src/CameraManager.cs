using UnityEngine;

/// <summary>
/// Main camera: follows the active player at a fixed offset.
/// </summary>
public class CameraManager : MonoBehaviour {

	public Vector3 distancia;
	
	Transform _player;
	
	public void SetarPlayer()
	{
		_player = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	void LateUpdate()
	{
		transform.position = _player.position + distancia;
	}
}
