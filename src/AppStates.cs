/// <summary>
/// Names the app screens as strings that are handed to the transition system, as ARKitModeManager
/// does when it passes one to Transition.says.Go. Each value equals its field name. The fields are
/// static but neither const nor readonly, so any code may reassign one, and every later transition
/// that uses it would follow the new value.
/// </summary>
public static class AppStates
{
	public static string Initialize 			= "Initialize";
	public static string Settings  			= "Settings";
	public static string Parents                = "Parents";
	public static string Home 					= "Home";
	public static string SelectBrusher 			= "SelectBrusher";
	public static string EditBrusher 			= "EditBrusher";
	public static string BrushDetection 		= "BrushDetection";
	public static string CharacterIntro 		= "CharacterIntro";
	public static string BubbleBrushing 		= "BubbleBrushing";
	public static string Celebrate 				= "Celebrate";
	public static string Calendar 				= "Calendar";
	public static string StickerBook 			= "StickerBook";
	public static string BrushOrScan 			= "BrushOrScan";
	public static string CharacterUnlocked 		= "CharacterUnlocked";
	public static string ARKitMode 			    = "ARKitMode";
	public static string ARKitModeUnlocked 		= "ARKitModeUnlocked";
	public static string CharacterPreviewReward = "CharacterPreviewReward";
	public static string RateApp 				= "RateApp";
	public static string WhatsNew 				= "WhatsNew";
}
