/*
 * Debug text overlay. Outside debug builds the object disables itself and the static Text and Add
 * calls do nothing; otherwise Text replaces the shown text and Add appends a line.
 */
using UnityEngine;

public class Test : MonoBehaviour 
{
	private static GUIText _GUIText;
	
	private void Start()
	{
		if (!Main.DEBUG__DEBUG_BUILD)
		{
			gameObject.SetActive (false);
		}
		else
		{
			_GUIText = GetComponent<GUIText>();
		}
	}
	
	public static void Text (string text) 
	{
		if (Main.DEBUG__DEBUG_BUILD)
		{
			_GUIText.text = text;
		}
	}

	public static void Add(string add_text)
	{
		if (Main.DEBUG__DEBUG_BUILD)
		{
			_GUIText.text += "\n" + add_text;
		}
	}
}
