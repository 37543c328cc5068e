using System;

/// <summary>
/// One sticker of a sticker book: the name of its big image, which is saved as
/// &lt;persistentDataPath&gt;/&lt;BigImageName&gt;&lt;FileFormat&gt; once downloaded.
/// </summary>
[Serializable]
public class StickerData
{
	public string BigImageName;
}
