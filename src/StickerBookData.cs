/*
 * Sticker book asset that presents its prefetched and downloadable sticker lists as one index
 * range, with the prefetched stickers first.
 */
using UnityEngine;
using System.Collections.Generic;

public class StickerBookData : ScriptableObject
{
    public string Name;
    public int IndexInTheStickerBookList;
    public string BaseUrl;
    public string FileFormat;
    public string Parameters;
    public List<StickerData> PrefetchedStickersList;
    public List<StickerData> DownloadableStickersList;

    void OnEnable()
    {
        // Assets loaded without lists start with empty ones, so the indexer and StickersCount do
        // not meet null.
        if (PrefetchedStickersList == null)
            PrefetchedStickersList = new List<StickerData>();

        if (DownloadableStickersList == null)
            DownloadableStickersList = new List<StickerData>();
    }

    public StickerData this[int index]
    {
        get
        {
            // Example: with 3 prefetched stickers, index 4 maps to downloadable[1]; a negative
            // index, or one at or past StickersCount, throws from the list.
            if (index < PrefetchedStickersList.Count)
                return PrefetchedStickersList[index];
            else
                return DownloadableStickersList[index - PrefetchedStickersList.Count];
        }
    }

    public int StickersCount
    {
        get
        {
            return PrefetchedStickersList.Count + DownloadableStickersList.Count;
        }
    }
}
