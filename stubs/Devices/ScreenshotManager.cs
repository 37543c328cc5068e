// Stand-in for the ScreenshotManager plug-in: saves the image as a file in an album folder under Application.persistentDataPath.
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
	/// <summary>Writes the texture to persistentDataPath/ALBUM/NAME_N.EXT (JPEG bytes for jpg/jpeg, else PNG) and returns the path.</summary>
	public static string SaveImage(Texture2D texture, string albumName, string fileName, string fileType)
	{
		if (texture == null) return null;
		string dir = Path.Combine(Application.persistentDataPath, albumName);
		Directory.CreateDirectory(dir);
		string ext = (fileType ?? "png").ToLowerInvariant();
		int n = 1;
		string path;
		do path = Path.Combine(dir, fileName + "_" + n++ + "." + ext); while (File.Exists(path));
		File.WriteAllBytes(path, ext == "jpg" || ext == "jpeg" ? texture.EncodeToJPG() : texture.EncodeToPNG());
		return path;
	}
}
