/*
 * Main menu buttons: Start loads scene index 1, Help and Credits open their panels, Close hides
 * both (Start also does this on load), and Exit quits.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	
	public GameObject objHelp;
	public GameObject objCreditos;
	
	public void Start()
	{
		ClicouFechar();
	}
	
	public void ClicouStart()
	{
		Application.LoadLevel(1);
	}
	
	public void ClicouHelp()
	{
		objHelp.SetActive(true);
	}
	
	public void ClicouCreditos()
	{
		objCreditos.SetActive(true);
	}
	
	public void ClicouFechar()
	{
		objHelp.SetActive(false);
		objCreditos.SetActive(false);
	}
	
	public void ClicouExit()
	{
		Application.Quit();
	}
}
