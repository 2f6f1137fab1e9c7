/*
 * Marks a pickup as food or wood; Homem reads tipo on contact.
 */
using UnityEngine;

public class Item : MonoBehaviour
{

	public enum EnumItens
	{				
		COMIDA,
		LENHA
	}
	
	public EnumItens tipo;
	
}
