/*
 * Fills three carriage parts (wheels, body and top, in collection order) from GameData and reloads
 * them whenever GameData.OnCarriageUpdated fires. When animated is set, each part gets its index
 * as id, and a change to a part plays the matching carriage clip. SaveConfiguration writes the
 * parts' current indices back into GameData.carriageConfig and saves them.
 */
using UnityEngine;

public class ConfigurableCarriage : ConfigurableComponentCollection
{
    private const int WHEELS = 0;
    private const int BODY = 1;
    private const int TOP = 2;

    public bool animated;

    private void Awake() {
        GameData.LoadCarriage();
        // The first load happens before the parts get ids and subscriptions, so it plays no
        // animation.
        LoadConfiguration();
        GameData.OnCarriageUpdated += LoadConfiguration;
        if (!animated) {
            return;
        }
        for (int i = 0; i < collection.Length; i++) {
            // The cast assumes every entry is a CarriageComponent; any other ConfigurableComponent
            // type throws InvalidCastException.
            CarriageComponent c = (CarriageComponent)collection[i];
            c.id = i;
            c.ComponentUpdated += OnComponentUpdated;
        }
    }

    private void OnDestroy() {
        GameData.OnCarriageUpdated -= LoadConfiguration;
    }

    public void LoadConfiguration(int[] array) {
        // Applies entries by position: an array longer than collection throws, and a shorter one
        // leaves the remaining parts unchanged.
        for (int i = 0; i < array.Length; i++) {
            collection[i].Set(array[i]);
        }
    }

    private void OnComponentUpdated(int componentID) {
        if(!animated) {
            return;
        }
        Debug.Log("component " + componentID + " was updated!");
        // Ids map to clips by collection order: 0 is the base clip, 1 the body and 2 the top; any
        // other id plays nothing.
        switch (componentID) {
            case WHEELS: animation.Play("Carriage_Base");
            break;

            case BODY: animation.Play("Carriage_Body");
            break;

            case TOP: animation.Play("Carriage_Top");
            break;
        }
    }

    public override void LoadConfiguration() {
        LoadConfiguration(GameData.carriageConfig);
    }

    public void LoadConfiguration(CarriageConfiguration carriageConfig) {
        collection[0].Set(carriageConfig.wheels);
        collection[1].Set(carriageConfig.body);
        collection[2].Set(carriageConfig.top);
    }

    public override void SaveConfiguration() {
        // Reads collection positions 0, 1 and 2 as wheels, body and top, the same mapping
        // LoadConfiguration uses.
        GameData.carriageConfig = new CarriageConfiguration(collection[0].current, collection[1].current, collection[2].current);
        GameData.SaveCarriage();
    }

    public int[] ToArray() {
        return new int[] { collection[0].current, collection[1].current, collection[2].current };
    }
}
