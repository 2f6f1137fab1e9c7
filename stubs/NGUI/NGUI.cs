// Stand-in for NGUI's two HUD widgets that the game sets: they hold the value and draw nothing.
using UnityEngine;

public class UISlider : MonoBehaviour {
	public float value;
}

public class UILabel : MonoBehaviour {
	public string text;
}
