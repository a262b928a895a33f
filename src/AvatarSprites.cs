/*
 * Builds on the first call to either getter a cached array of 81 avatar sprites, loaded from the
 * Characters_FULL resources folder and ordered by a naming scheme. Both getters share that static
 * array, so later calls return the same instances without loading again.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarSprites
{
    private static Sprite[] _avatarsSprites;

    public static Sprite[] GetSprites()
    {
        if (_avatarsSprites == null)
        {
            LoadSprite();
        }
        return _avatarsSprites;
    }

    public static Sprite GetSprite(int index)
    {
        if (_avatarsSprites == null)
        {
            LoadSprite();
        }
        // index must be 0 to 80; any other value throws from the array access.
        return _avatarsSprites[index];
    }

    private static void LoadSprite()
    {
        const int spritesCount = 81;
        _avatarsSprites = new Sprite[spritesCount];

        // Sprites are keyed by name so that each slot is filled by an exact name match. Duplicate
        // names keep the last one loaded, and a name missing from the folder makes dict[name]
        // throw KeyNotFoundException.
        Dictionary<string, Sprite> dict = new Dictionary<string, Sprite>();
        Sprite[] allSprites = Resources.LoadAll<Sprite>("Sprites/Characters_FULL");
        foreach(var s in allSprites)
        {
            dict[s.name] = s;
        }
        for(int i = 0; i < spritesCount; i++)
        {
            string name = SpriteNameFromIndex(i);
            _avatarsSprites[i] = dict[name];
        }
    }

    private static string SpriteNameFromIndex(int i)
    {
        // There are nine sprites per group: x is the position within the group and y picks the
        // prefix. For example, index 20 gives y 2 and x 2, so the name is trungcap2. Indexes below
        // 81 never give a y above 8.
        var x = i % 9;
        var y = i / 9;
        var result = string.Empty;
        switch (y)
        {
            case 0:
                result = "tapchoi" + x;
                break;
            case 1:
                result = "socap" + x;
                break;
            case 2:
                result = "trungcap" + x;
                break;
            case 3:
                result = "laolang" + x;
                break;
            case 4:
                result = "chuyennghiep" + x;
                break;
            case 5:
                result = "caothu" + x;
                break;
            case 6:
                result = "sieucaothu" + x;
                break;
            case 7:
                result = "thanbai" + x;
                break;
            case 8:
                result = "vuabacbip" + x;
                break;
            default:
                result = "vuabacbip" + x;
                break;
        }
        return result;
    }
}
