/*
 * Base for a selectable part that holds the current variant index, where -1 means nothing is
 * selected. Subclasses implement Next, Previous and Set, and Clear passes -1 to Set.
 */
using UnityEngine;

public abstract class ConfigurableComponent : MonoBehaviour
{
    protected int _current;

    public int current {
        get {
            return _current;
        }
    }

    public virtual void Next() {
    }

    public virtual void Previous() {

    }

    public virtual void Set(int i) {

    }

    public void Clear() {
        _current = -1;
        Set(_current);
    }
}
