/*
 * Holds an ordered array of configurable parts and a focused index. Next, Previous and Set go
 * either to an explicit part or to the focused one.
 */
using UnityEngine;

public abstract class ConfigurableComponentCollection : MonoBehaviour
{
    public ConfigurableComponent[] collection;
    protected int _focused;

    public int focused {
        get {
            return _focused;
        }
    }

    public ConfigurableComponent GetFocused() {
        // An out-of-range focus returns null here, while the index-based methods below throw
        // instead.
        if (_focused >= 0 && _focused < collection.Length) {
            return collection[_focused];
        }
        return null;
    }

    public void Focus(int index) {
        // No range check is made; the index is used as given.
        _focused = index;
    }

    public void Next() {
        // Moves focus to the following part, wrapping to 0 after the last, then advances that
        // part's variant. With 3 parts, focus 2 becomes 0 and part 0 steps forward.
        _focused++;
        if (_focused == collection.Length) {
            _focused = 0;
        }
        Next(_focused);
    }

    public void Next(int componentIndex) {
        collection[componentIndex].Next();
    }

    public void Previous() {
        // Mirror of Next: focus 0 wraps to the last part, which then steps back one variant.
        _focused--;
        if (_focused < 0) {
            _focused = collection.Length - 1;
        }
        Previous(_focused);
    }

    public void Previous(int componentIndex) {
        collection[componentIndex].Previous();
    }

    public void Set(int index) {
        Set(_focused, index);
    }

    public void Set(int componentIndex, int index) {
        collection[componentIndex].Set(index);
    }

    public ConfigurableComponent this[int value] {
        get {
            return collection[value];
        }
    }

    public virtual void LoadConfiguration() {

    }
    public virtual void SaveConfiguration() {

    }
}
