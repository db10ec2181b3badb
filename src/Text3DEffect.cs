/*
 * Gives a UI element a stacked 3D look by adding Shadow components tinted from its Text color at
 * Awake. When Extrude is set, Down and Up each add three shadows at vertical offsets of 1, 3 and 5
 * times size, each darker than the one before. When GlowShadow is set, each direction adds a faint
 * black shadow at 8 times size. Setting both directions adds both sets. ResetObjectColor removes
 * the existing shadows and builds them again from the current color.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Text3DEffect : MonoBehaviour
{
	
	public bool Extrude;
	public bool BlackBorder;
	public bool GlowShadow;
	public float size;
	public bool Down;
	public bool Up;
	
	/// <summary>
	/// Read once per build, so a later change to the Text color shows only after ResetObjectColor.
	/// </summary>
	Color refCol;
	
	public void ResetObjectColor()
	{
		Shadow[] allShadow = gameObject.GetComponents<Shadow>();
		foreach (Shadow s in allShadow) Destroy(s);
		Awake();
	}
	
	void Awake ()
	{
		// With useGraphicAlpha, each shadow's alpha is multiplied by the text's alpha, so fading
		// the text fades the shadows too.
		bool inheritAlpha = true;
		
		
		// Without a Text component the shadows are tinted as if the text were white.
		if (gameObject.GetComponent<Text>() != null) refCol = gameObject.GetComponent<Text>().color;
		else refCol = Color.white;
		
		if (Down)
		{
			if (Extrude)
			{
				//extrude down
				AddShadow(Mathf.Max(0,refCol.r*255 - 55), Mathf.Max(0,refCol.g*255 - 55), Mathf.Max(0,refCol.b*255 - 55), 1, 0, -1 * size, inheritAlpha);
				// Each channel drops by 55, 70, then 85 on the 0–255 scale and is clamped at 0.
				// White gives 200, 185 and 170, which AddShadow divides back to the 0–1 range.
				AddShadow(Mathf.Max(0,refCol.r*255 - 70), Mathf.Max(0,refCol.g*255 - 70), Mathf.Max(0,refCol.b*255 - 70), 1, 0, -3 * size, inheritAlpha);
				AddShadow(Mathf.Max(0,refCol.r*255 - 85), Mathf.Max(0,refCol.g*255 - 85), Mathf.Max(0,refCol.b*255 - 85), 1, 0, -5 * size, inheritAlpha);			
			}
			if (GlowShadow)
			{
				// Black at alpha 0.1 gives a faint drop. With size 2 it sits 16 units below the
				// text.
				AddBorder(0, 0, 0, 0.1f, 0, -8 * size, inheritAlpha);
			}
		}
		
		if (Up)
		{
			if (Extrude)
			{
				//extrude up
				AddShadow(Mathf.Max(0,refCol.r*255 - 55), Mathf.Max(0,refCol.g*255 - 55), Mathf.Max(0,refCol.b*255 - 55), 1, 0, 1 * size, inheritAlpha);
				AddShadow(Mathf.Max(0,refCol.r*255 - 70), Mathf.Max(0,refCol.g*255 - 70), Mathf.Max(0,refCol.b*255 - 70), 1, 0, 3 * size, inheritAlpha);
				AddShadow(Mathf.Max(0,refCol.r*255 - 85), Mathf.Max(0,refCol.g*255 - 85), Mathf.Max(0,refCol.b*255 - 85), 1, 0, 5 * size, inheritAlpha);
			}
			if (GlowShadow)
			{
				AddBorder(0, 0, 0, 0.1f, 0, 8 * size, inheritAlpha);
			}
			
		}
		
	}
	
	/// <summary>
	/// Takes color channels on the 0–255 scale. A negative Y offset places the shadow below the
	/// graphic.
	/// </summary>
	void AddShadow (float r, float g, float b, float a, float X, float Y, bool inheritAlpha)
	{
		Shadow fx = gameObject.AddComponent <Shadow>();
		fx.effectColor = new Color (r / 255 , g / 255, b / 255, a);
		fx.effectDistance = new Vector2 (X, Y);
		fx.useGraphicAlpha = inheritAlpha;
	}
	void AddBorder (float r, float g, float b, float a, float X, float Y, bool inheritAlpha)
	{
		Shadow fx = gameObject.AddComponent <Shadow>();
		fx.effectColor = new Color (r / 255 , g / 255, b / 255, a);
		fx.effectDistance = new Vector2 (X, Y);
		fx.useGraphicAlpha = inheritAlpha;
	}
	void AddOutline (float r, float g, float b, float a, float X, float Y, bool inheritAlpha)
	{
		Outline fx = gameObject.AddComponent <Outline>();
		fx.effectColor = new Color (r / 255 , g / 255, b / 255, a);
		fx.effectDistance = new Vector2 (X, Y);
		fx.useGraphicAlpha = inheritAlpha;
	}
	
}
