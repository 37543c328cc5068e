/*
 * Chooses, loads and records sticker images for a brusher. GetNextImage gathers the indices the
 * brusher already owns in the selected character's sticker book via GetStickerBookId, takes the
 * lowest unowned index from FindEarliestMissing, picks a random index once the book is full, and
 * loads the image through LoadImage. The texture and a StickerUnlocked record end up in shared
 * fields: currentSticker and brushAward for brushing rewards, awardSticker and achieveAward for
 * achievement or dentist rewards. Other states reach these fields through the static says
 * reference set in Awake.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ImageManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is unset until this object has awoken; other states read and reset
    /// the sticker fields through it.
    /// </summary>
    public static ImageManager says;

    public string rewardImage;

    public Texture2D currentSticker;

    public Texture2D awardSticker;

    public StickerUnlocked brushAward;

    public StickerUnlocked achieveAward;

    private int freeUnlockableStickersLimit = 25;
    public UIAtlas characterAtlas;
    public UIAtlas starWarsAtlas;
    public UIAtlas doryAtlas;
    public UIAtlas rewardsAtlas;
    public UIAtlas incredbilesAtlas;

    void Awake()
    {
        says = gameObject.GetComponent<ImageManager>();
    }

    /// <summary>
    /// Gets the next sticker based on Brusher's stickers already downloaded.
    /// </summary>
    public void GetNextImage(UITexture imageHolder = null, int achieveIndex = -99, Brusher brusher = null, int achieveIdentifier = -99)
    {
        // Passing no brusher uses the runtime's current brusher. The -99 defaults mean no texture
        // holder, a brushing reward rather than an achievement, and no dentist identifier.
        if (brusher == null)
        {
            brusher = Data.Runtime.currentBrusher;
        }

        Texture2D daTexture;
        var characterId = GetStickerBookId(brusher.selectedCharacter);
        var imageName = string.Empty;
        var imageIndex = 0;

        // Compares book ids rather than characters, so characters that share a book also share one
        // run of image indices.
        List<int> daNumbers = new List<int>();

        for (int i = 0; i < brusher.stickerUnlocks.Count; i++)
        {
            int symbolCharacter = GetStickerBookId(brusher.stickerUnlocks[i].character);
            if (symbolCharacter == characterId)
            {
                daNumbers.Add(brusher.stickerUnlocks[i].imageIndex);
            }
        }

        // This is looking for missing stickers.
        if (daNumbers.Count > 0)
        {
            // Example: owned indices 0, 1, 1 and 3 give 2. With no owned stickers this is skipped
            // and index 0 is used.
            imageIndex = FindEarliestMissing(daNumbers);
        }

        // If the maximum number of stickers has been reached, then choose any at random.
        if (imageIndex >= CharacterManager.Instance.GetCharacterByLegacyId(characterId).Book.StickersCount)
        {
            // Random.Range with int bounds excludes the upper bound, so a full book of 10 gives an
            // index from 0 to 9 and a sticker may repeat.
            imageIndex = UnityEngine.Random.Range(0, CharacterManager.Instance.GetCharacterByLegacyId(characterId).Book.StickersCount);
        }

        imageName = Application.persistentDataPath + "/" + CharacterManager.Instance.GetCharacterByLegacyId(characterId).Book[imageIndex].BigImageName;

        Debug.LogWarning(imageName);

        daTexture = LoadImage(imageName);

        if (imageHolder != null)
        {
            imageHolder.mainTexture = daTexture;
        }

        // A negative achieveIndex marks a brushing reward: the texture becomes currentSticker and
        // brushAward is rebuilt with achievementID -1 and an empty achievement name.
        if (achieveIndex < 0)
        {
            currentSticker = daTexture;

            brushAward = new StickerUnlocked();
            brushAward.character = brusher.selectedCharacter;
            brushAward.imageIndex = imageIndex;
            brushAward.achievementID = -1;
            brushAward.imageName = imageName;
            brushAward.when = DateTime.Now;
            brushAward.achieveName = String.Empty;
            brushAward.achieveIndex = achieveIndex;
        }
        else
        {
            // In the dentist reward state the award texture is also shown as the current sticker.
            if (Data.Runtime.isDentistRewardState)
            {
                awardSticker = currentSticker = daTexture;
            }
            else
            {
                awardSticker = daTexture;
            }

            achieveAward = new StickerUnlocked();
            achieveAward.character = brusher.selectedCharacter;
            achieveAward.imageIndex = imageIndex;

            // A non-negative achieveIdentifier marks a dentist reward; otherwise achieveIndex must
            // be a valid position in the achievement manager's core list, whose entry supplies the
            // achievement id.
            if (achieveIdentifier >= 0)
            {
                achieveAward.SetDentistParameters(achieveIdentifier);
            }
            else
            {
                achieveAward.isDentistReward = false;
                achieveAward.achievementID = AchievementManager.Instance.coreList[achieveIndex].identifier;
                achieveAward.achieveIndex = achieveIndex;
            }

            achieveAward.imageName = imageName;
            achieveAward.when = DateTime.Now;

            Character character = brusher.selectedCharacter;
            // For this character both sticker textures become the shared empty texture and the
            // method returns before the dentist branch, so nothing is added to the brusher.
            if (character == Character.INCREDIBLES)
            {
                awardSticker = currentSticker = Data.Runtime.emptyTexture;
                return;
            }

            // Only dentist rewards are added to the brusher here; any other award is only kept in
            // achieveAward.
            if (Data.Runtime.isDentistRewardState)
            {
                brusher.AddUnlockedSticker(achieveAward);
            }
        }
        daTexture = null;
    }

    /// <summary>
    /// Loads the image.
    /// </summary>
    /// <param name="imageName">Path to the image file, looked up in Resources or persistentDataPath.</param>
    public Texture2D LoadImage(string imageName)
    {
        bool missingFile = false;

        string path = Application.persistentDataPath + "/" + imageName + ".jpg";
        string fileName = Path.GetFileName(path);
        string fullPath = Application.persistentDataPath + "/" + fileName;

        // A prefetched copy in Resources, looked up by file name only, wins over any file on disk.
        Texture2D texture = Resources.Load("Prefetched/" + Path.GetFileName(imageName), typeof(Texture2D)) as Texture2D;

        if (texture != null)
        {
            return texture;
        }

        byte[] bytes = new byte[0];
        // Files are tried in order: the name as given plus .jpg, then the name under the
        // persistent data path, then just its file name under that path.
        if (File.Exists(imageName + ".jpg"))
        {
            bytes = File.ReadAllBytes(imageName + ".jpg");
        }
        else if (File.Exists(path))
        {
            bytes = File.ReadAllBytes(path);
        }
        else if(File.Exists(fullPath))
        {
            bytes = File.ReadAllBytes(fullPath);
        }
        else
        {
            missingFile = true;
        }

        // Texture2D.LoadImage replaces the size and format with those of the decoded image, so
        // 1024 by 768 is only a starting size.
        texture = new Texture2D(1024, 768, TextureFormat.RGB24, false);
        texture.filterMode = FilterMode.Point;

        if (missingFile == false)
        {
            texture.LoadImage(bytes);
        }
        else
        {
            // When no file was found the unused texture is destroyed and a fallback image from
            // Resources is returned instead.
            Destroy(texture);
            texture = Resources.Load("Fallback/noDownload", typeof(Texture2D)) as Texture2D;
        }

        return texture;
    }

    /// <summary>
    /// Returns the lowest non-negative index absent from the list, or one past the largest when
    /// there is no gap. The list must not be empty, since the last step reads its final element;
    /// GetNextImage only calls this with at least one entry.
    /// </summary>
    public int FindEarliestMissing(List<int> daNumbers)
    {
        var missing = -1;

        List<int> thinnedOut = new List<int>();

        //reduce the list to a list of unique numbers

        for (int i = 0; i < daNumbers.Count; i++)
        {
            if (thinnedOut.Count == 0)
            {
                thinnedOut.Add(daNumbers[i]);
            }
            else
            {
                bool isListed = false;
                for (int j = 0; j < thinnedOut.Count; j++)
                {
                    if (daNumbers[i] == thinnedOut[j])
                    {
                        isListed = true;
                    }

                }
                if (isListed == false)
                {
                    thinnedOut.Add(daNumbers[i]);
                }
            }
        }

        //now sort the list

        thinnedOut.Sort(delegate(int entryA, int entryB)
        {
            return entryA.CompareTo(entryB);
        });


        // After duplicates are removed and the list is sorted, the first value larger than its
        // position marks the gap: [0, 1, 3] gives 2 and [2, 5] gives 0. Adding daNumbers.Count to
        // i ends the loop, because the unique list is never longer than the input.
        for (int i = 0; i < thinnedOut.Count; i++)
        {
            if (thinnedOut[i] > i)
            {
                missing = i;
                i += daNumbers.Count;
            }
        }

        if (missing < 0)
        {
            // With no gap, [0, 1, 2] returns 3.
            missing = thinnedOut[(thinnedOut.Count - 1)] + 1;
        }

        return missing;
    }

    /// <summary>
    /// Maps characters that share a sticker book onto that book's identifier.
    /// </summary>
    /// <returns>The sticker book identifier.</returns>
    /// <param name="character">Character.</param>
    public static int GetStickerBookId(Character character)
    {
        // Three groups of characters are mapped onto another character's book id; every other
        // character is its own book, identified by its enum's integer value.
        if (character == Character.YODA_NoSticker || character == Character.STORMTROOPER_NoSticker)
        {
            return (int)Character.VADER;
        }

        if (character == Character.ANNA_NoSticker || character == Character.OLAF_NoSticker)
        {
            return (int)Character.ELSA;
        }

        if (character == Character.REY || character == Character.STORMTROOPER)
        {
            return (int)Character.BB8;
        }

        return (int)character;
    }
}
