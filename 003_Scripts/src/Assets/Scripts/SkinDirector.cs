/*
 * Replaces fonts in four named GUI skins, and in any GUI style passed in, with the same-named font
 * from Resources. The Fonts/_HalfSize folder is used on screens at most 640 pixels wide, Fonts
 * otherwise. A font that fails to load is logged and assigned as null.
 */
using UnityEngine;

public class SkinDirector : MonoBehaviour
{
	public static void CorrectFontSizes()
	{
		CorrectFontSize("MainMenu");
		CorrectFontSize("GameMenu");
		CorrectFontSize("Configurations");
		CorrectFontSize("FollowUsMenu");
	}

	private static void CorrectFontSize(string skinName)
	{
		GUISkin skin = (GUISkin)Resources.Load("Skins/" + skinName);

		if(null != skin)
		{
			if(null != skin.font)
			{
				skin.font = GetProperFont(skin.font.name);
			}
			
			if(null != skin.label.font)
			{
				skin.label.font = GetProperFont(skin.label.font.name);
			}
		}
		else
		{
			Debug.Log("Skin " + skinName + " missing");
		}
	}

	public static void PrepareGUIStyle(GUIStyle style)
	{
		if(null != style.font)
		{
			string fontName = style.font.name;
			
			style.font = GetProperFont(fontName);
		}
	}
	
	private static Font GetProperFont(string fontName)
	{	
		Font font;
		
		// A width of 640 picks the half-size set; 641 picks the full set.
		if(640 >= Screen.width)
		{
			font = (Font)Resources.Load("Fonts/_HalfSize/" + fontName);
		}
		else
		{
			font = (Font)Resources.Load("Fonts/" + fontName);
		}

		if(null == font)
		{
			Debug.Log("Missing half-size font: " + fontName);
		}
		
		return font;
	}
}
