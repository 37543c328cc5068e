/*
 * Dresses the first celebration phase from the current brusher's selected character. The character
 * chooses a cover image and one cover object, the image is loaded from the asset bundle onto that
 * cover, and all other covers are hidden. The current sticker is shown at 40% of its pixel size.
 */
using UnityEngine;

public class CelebratePhaseOnePanel : CelebratePanel 
{
	public UITexture stickerTexture;
	public GameObject[] covers;
	public string[] coverImages;
	
	private int whichImage = 0;
	private int whichObject = 0;
	
	public override void SetVisuals ()
	{
		int currentChar = (int)Data.Runtime.currentBrusher.selectedCharacter;
		
		// Logs the character number that drives both switches below.
		Debug.Log("ACTIVE CHAR: " + currentChar);
		// Maps character groups to an index into coverImages; any value missing from the cases,
		// for example 2, 3, 4, 15, 24 or 25, uses index 1.
		switch(currentChar)
		{
		case 0:
		case 1:
		case 9:
		case 10:
			whichImage= 3;
			break;
		case 5:
		case 6:
		case 7:
		case 8:
			whichImage = 0;
			break;
		case 11:
		case 12:
		case 13:
		case 14:
			whichImage = 2;
			break;
		case 16:
		case 17:
		case 18:
		case 19:
		case 20:
		case 21:
		case 22:
		case 23:
			whichImage = 4;
			break;
		case 26:
			whichImage = 5;
			break;
		case 27:
		case 28:
		case 29:
		case 30:
			whichImage = 6;
			break;
		default:
			whichImage = 1;
			break;
		}
		
		// Chooses the cover object. Without a default, a value not listed here (24, 25, over 30)
		// leaves whichObject as the previous call set it, or 0 on first use.
		switch(currentChar)
		{
		case 2: // Bob
		case 8: // Noize
		case 10: // Coral
		case 12: // Rex
			whichObject = 0;
			break;
		case 1: // Cleo
		case 3: // Radio
		case 5: // Wild Kratts (Chris)
		case 14: // Zack
			whichObject = 1;
			break;
		case 0: // Gavin
		case 7: // Aviva
		case 13: // Aviva
		case 15: // Scamper
			whichObject = 2;
			break;
		case 4: // Goby
		case 6: // Martin
		case 9: // Triton
		case 11: // Koinup
			whichObject = 3;
			break;
		case 17: // Day Patrol
			whichObject = 1;
			break;
		case 16: // Alex
		case 19: // Chase
		case 20: // KingJulien
			whichObject = 0;
			break;
		case 18: // Kate
		case 21: // Marshall
		case 22: // Skye
			whichObject = 2;
			break;
		case 23: // Professor U
		case 26: // Incredibles
		case 27: // Ned And Todd
		case 28: // LionGuard
		case 29: // WildKratts
		case 30: // KnightForce
			whichObject = 3;
			break;
		}
		stickerTexture.mainTexture = ImageManager.says.currentSticker;
		stickerTexture.MakePixelPerfect();
		// Example: a 300 by 150 sticker ends up 120 by 60, with any fraction dropped.
		stickerTexture.width = (int)(stickerTexture.width * 0.4f);
		stickerTexture.height = (int)(stickerTexture.height * 0.4f);
		
		// Activates only the chosen cover; the array must be longer than whichObject for the
		// renderer lookup below to work.
		for(int i = 0; i < covers.Length; i++)
		{
			if(whichObject != i)
			{
				covers[i].SetActive(false);
			} else {
				covers[i].SetActive(true);
			}
		}
		
		Texture2D tex = AssetBundleFileManager.Instance.LoadAsset<Texture2D>("Covers/" + coverImages[whichImage]);
		covers[whichObject].GetComponent<Renderer>().material.mainTexture = tex;
        // From character 26 on, the cover texture is scaled 2.59 by 2; below that it is reset to 1
        // so a previous scale is not left on the material.
        if (currentChar >= 26)
        {
            covers[whichObject].GetComponent<Renderer>().material.mainTextureScale = new Vector2(2.59f, 2f);
        }
        else
        {
            covers[whichObject].GetComponent<Renderer>().material.mainTextureScale = Vector2.one;
        }
	}
}
