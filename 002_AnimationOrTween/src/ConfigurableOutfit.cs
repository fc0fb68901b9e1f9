/*
 * Applies outfit selections from GameData to four parts (dress, tiara, necklace and shoes, in
 * collection order) on Awake and whenever OnOutfitUpdated fires. CacheConfiguration copies the
 * parts' current indices into GameData.dressConfig and calls CacheOutfit. SaveConfiguration builds
 * the same OutfitConfiguration but passes it to GameData.SaveOutfit without assigning dressConfig.
 */
using UnityEngine;

public class ConfigurableOutfit : ConfigurableComponentCollection
{
    private const int DRESS = 0;
    private const int TIARA = 1;
    private const int NECKLACE = 2;
    private const int SHOES = 3;

    private void Awake() {
        // Subscribing before the cached outfit is loaded means any update event raised during that
        // load also reaches this component.
        GameData.OnOutfitUpdated += LoadConfiguration;
        GameData.LoadCachedOutfit();
        LoadConfiguration();
    }

    private void OnDestroy() {
        GameData.OnOutfitUpdated -= LoadConfiguration;
    }

    public void LoadConfiguration(OutfitConfiguration outfit) {
        LoadConfiguration(outfit.ToArray());
    }

    public void LoadConfiguration(int[] array) {
        // Applies entries by position; an array longer than collection throws.
        for (int i = 0; i < array.Length; i++) {
            collection[i].Set(array[i]);
        }
    }

    public override void LoadConfiguration() {
        collection[0].Set(GameData.dressConfig.dress);
        collection[1].Set(GameData.dressConfig.tiara);
        collection[2].Set(GameData.dressConfig.necklace);
        collection[3].Set(GameData.dressConfig.shoes);
    }

    public void CacheConfiguration() {
        GameData.dressConfig = new OutfitConfiguration(
            collection[0].current,
            collection[1].current,
            collection[2].current,
            collection[3].current
            );

        GameData.CacheOutfit();
    }

    public override void SaveConfiguration() {
        GameData.SaveOutfit(new OutfitConfiguration(
            collection[0].current,
            collection[1].current,
            collection[2].current,
            collection[3].current
            )
        );
    }

    public int[] ToArray() {
        return new int[] { collection[0].current, collection[1].current, collection[2].current, collection[3].current };
    }
}
