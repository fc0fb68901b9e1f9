/*
 * Defines two serializable holders for player choices, each field defaulting to -1 for nothing
 * chosen. OutfitConfiguration holds dress, tiara, necklace and shoes indices, and
 * CarriageConfiguration holds wheels, body and top. Both expose their fields through an int
 * indexer and through ToArray in a fixed order, and the configurable collections rely on that
 * order. OutfitConfiguration also maps dress names to ids by their position in dressNames and
 * compares outfits field by field. Its Clean method drops null and fully unset outfits from an
 * array.
 */
using UnityEngine;
using System;

/// <summary>
/// This is basically an outfit. A collection, of somewhat markable pieces.
/// </summary>
[Serializable]
public class OutfitConfiguration
{
    /// <summary>
    /// Each constant matches the position of its name in dressNames; for example, BELLE is 1 and
    /// dressNames[1] is "Belle".
    /// </summary>
    public const int SLEEPING_BEAUTY = 0;
    public const int BELLE = 1;
    public const int PINK_CINDERELLA = 2;
    public const int BLUE_CINDERELLA = 3;
    public const int RAPUNZEL = 4;
    public const int SNOW_WHITE = 5;

    public int dress = -1;
    public int tiara = -1;
    public int necklace = -1;
    public int shoes = -1;

    public OutfitConfiguration() {}

    public OutfitConfiguration(int dressID, int tiaraID, int necklaceID, int shoesID) {
        dress = dressID;
        tiara = tiaraID;
        necklace = necklaceID;
        shoes = shoesID;
    }

    /// <summary>
    /// Returns the ID associated with the string name.
    /// </summary>
    public static int GetOutfitIDByName(string n) {
        // dressNames builds a new array on every access, including every loop-bound check.
        for(int i = 0; i < dressNames.Length; i++) {
            if(dressNames[i] == n) {
                return i;
            }
        }
        Debug.Log("Name " + n + " doesn't exist!");
        // Returns -1, the same value the fields use for no selection.
        return -1;
    }

    /// <summary>
    /// Returns all the dresses' names the list.
    /// </summary>
    /// <returns>String array.</returns>
    public static string[] dressNames {
        get {
            return new string[] { "SleepingBeauty", "Belle", "PinkCinderella", "BlueCinderella", "Rapunzel", "SnowWhite" };
        }
    }

    /// <summary>
    /// Returns all the dress marker names.
    /// </summary>
    public static string[] itemNames {
        get {
            return new string[] { "Dress", "Tiara", "Necklace", "Shoes" };
        }
    }

    /// <summary>
    /// Returns back a blank canvas; a null outfit.
    /// </summary>
    public static OutfitConfiguration Empty {
        get {
            return new OutfitConfiguration();
        }
    }

    /// <summary>
    /// Builds a fresh array in dress, tiara, necklace, shoes order each time, so writing into it or
    /// into ToArray's result does not change the outfit.
    /// </summary>
    private int[] components {
        get {
            return new int[] { dress, tiara, necklace, shoes };
        }
    }

    /// <summary>
    /// other must not be null, because its fields are read directly.
    /// </summary>
    public bool IsSameAs(OutfitConfiguration other) {
        if(dress != other.dress) {
            return false;
        }

        if(tiara != other.tiara) {
            return false;
        }

        if(necklace != other.necklace) {
            return false;
        }

        if(shoes != other.shoes) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reading an index outside 0 to 3 throws from the array, while writing one matches no case and
    /// does nothing.
    /// </summary>
    public int this[int val] {
        get {
            return components[val];
        }
        set {
            switch (val) {
                case 0: dress = value;
                    break;
                case 1: tiara = value;
                    break;
                case 2: necklace = value;
                    break;
                case 3: shoes = value;
                    break;
            }
        }
    }

    public int[] ToArray() {
        return components;
    }

    public string Report() {
        return dress + ", " + tiara + ", " + necklace + ", " + shoes;
    }

    /// <summary>
    /// Drops entries that are null or have all four fields at -1; partly set outfits and duplicates
    /// are kept.
    /// </summary>
    public static OutfitConfiguration[] Clean(OutfitConfiguration[] array) {
        System.Collections.Generic.List<OutfitConfiguration> configs = new System.Collections.Generic.List<OutfitConfiguration>();
        for(int i = 0; i < array.Length; i++) {
            if(array[i] == null) {
                continue;
            }
            // A new all-unset outfit is built for each entry only to serve as the comparison
            // target.
            if(array[i].IsSameAs(new OutfitConfiguration(-1, -1, -1, -1))) {
                continue;
            }
            configs.Add(array[i]);
        }

        return configs.ToArray();
    }
}

[Serializable]
public class CarriageConfiguration
{
    public int wheels = -1;
    public int body = -1;
    public int top = -1;

    public CarriageConfiguration() {}

    public CarriageConfiguration(int wheelsID, int bodyID, int topID) {
        wheels = wheelsID;
        body = bodyID;
        top = topID;
    }

    public static string[] pieceNames {
        get {
            return new string[] { "1", "2", "3", "4" };
        }
    }

    public static string[] itemNames {
        get {
            return new string[] { "Wheels", "Body", "Top" };
        }
    }

    /// <summary>
    /// Builds a fresh array in wheels, body, top order, which matches the carriage collection
    /// order.
    /// </summary>
    private int[] components {
        get {
            return new int[] { wheels, body, top };
        }
    }

    public int[] ToArray() {
        return components;
    }

    /// <summary>
    /// Follows the same rule as the outfit indexer over 0 to 2: reading outside that range throws,
    /// and writing outside it does nothing.
    /// </summary>
    public int this[int val] {
        get {
            return components[val];
        }
        set {
            switch (val) {
                case 0: wheels = value;
                    break;
                case 1: body = value;
                    break;
                case 2: top = value;
                    break;
            }
        }
    }
}
