/*
 * Eases this object's renderer material color from colorIn toward colorOut as the base timer
 * moves, and writes the result into the property named by colorName. InternalInit caches the
 * material and reads the start color, so Init must run before playback.
 */
using UnityEngine;

// Tweens the color of an object.
public class UIEffectColor : UIEffectTemplate
{
	private Color 	m_oColorIn;
	private Color 	m_oColorOut;
	/// <summary>
	/// This is colorOut minus colorIn, and both setters keep it current; for example, in (1,0,0,1)
	/// and out (0,0,1,1) give (-1,0,1,0).
	/// </summary>
	private Color 	m_oDistanceBetweenColors;
	private Material m_rCachedMaterial;
	private string m_rColorName;
	
	public Color colorIn
	{
		get { return m_oColorIn; }
		set 
		{ 
			m_oColorIn = value;
			m_oDistanceBetweenColors = m_oColorOut - m_oColorIn;
		}
	}

	public Color colorOut
	{
		get { return m_oColorOut; }
		set 
		{ 
			m_oColorOut = value;
			m_oDistanceBetweenColors = m_oColorOut - m_oColorIn;
		}
	}

	public Color currentColor
	{
		get 
		{
			Color colorTemp = Color.black;
			
			// Each channel is eased on its own, from its colorIn value by its share of the
			// difference, at the current timer and duration.
			colorTemp.r = m_dEasingFunction(m_oColorIn.r, m_oDistanceBetweenColors.r, m_fTimer, m_fDuration);
			colorTemp.g = m_dEasingFunction(m_oColorIn.g, m_oDistanceBetweenColors.g, m_fTimer, m_fDuration);
			colorTemp.b = m_dEasingFunction(m_oColorIn.b, m_oDistanceBetweenColors.b, m_fTimer, m_fDuration);
			colorTemp.a = m_dEasingFunction(m_oColorIn.a, m_oDistanceBetweenColors.a, m_fTimer, m_fDuration);
			return colorTemp;
		}
	}

	public string colorName
	{
		get { return m_rColorName; }
		set { m_rColorName = value; }
	}

	protected override void InternalInit()
	{
		base.InternalInit();

		m_rCachedMaterial = GetComponent<Renderer>().material;
		m_rColorName = "_Color";

		// The start color comes from the material, and out equals in with a zero difference, so
		// nothing changes until colorOut is set.
		m_oColorIn = m_rCachedMaterial.GetColor(m_rColorName);
		m_oColorOut = m_oColorIn;
		m_oDistanceBetweenColors = Color.clear;
	}
	
	protected override void EffectUpdate()
	{
		Color colorTemp = Color.black;
		
		colorTemp.r = m_dEasingFunction(m_oColorIn.r, m_oDistanceBetweenColors.r, m_fTimer, m_fDuration);
		colorTemp.g = m_dEasingFunction(m_oColorIn.g, m_oDistanceBetweenColors.g, m_fTimer, m_fDuration);
		colorTemp.b = m_dEasingFunction(m_oColorIn.b, m_oDistanceBetweenColors.b, m_fTimer, m_fDuration);
		colorTemp.a = m_dEasingFunction(m_oColorIn.a, m_oDistanceBetweenColors.a, m_fTimer, m_fDuration);
		
		m_rCachedMaterial.SetColor(m_rColorName, colorTemp);
	}
}
