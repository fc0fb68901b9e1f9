/*
 * Shows one of several renderers as the selected variant of a carriage part. Next and Previous
 * cycle through them with wrap-around, Set jumps to an index, and changes are reported through
 * ComponentUpdated with this part's id.
 */
using UnityEngine;
using System;

public class CarriageComponent : ConfigurableComponent
{
    public Action<int> ComponentUpdated;
    public Renderer[] components;
    /// <summary>
    /// Assigned by ConfigurableCarriage from the part's position in its collection.
    /// </summary>
    [HideInInspector] public int id;

    public override void Next() {
        // Starting from -1 (cleared), this check skips the disable and the index becomes 0; from
        // the last index it wraps to 0.
        if(_current >= 0 && _current < components.Length) {
            components[_current].enabled = false;
        }
        _current++;
        if (_current == components.Length) {
            _current = 0;
        }
        components[_current].enabled = true;
        if(ComponentUpdated != null) {
            ComponentUpdated(id);
        }
    }

    public override void Previous() {
        if (_current >= 0 && _current < components.Length) {
            components[_current].enabled = false;
        }
        _current--;
        // Wraps from 0, and from -1 too. With 3 renderers, -1 becomes -2 and then 2.
        if (_current < 0) {
            _current = components.Length - 1;
        }
        components[_current].enabled = true;
        if (ComponentUpdated != null) {
            ComponentUpdated(id);
        }
    }

    /// <summary>
    /// Hides every renderer, skipping null entries. An index of -1 leaves everything hidden and
    /// raises nothing, and otherwise the event fires only if the index actually changed.
    /// </summary>
    public override void Set(int i) {
        int last = _current;

        foreach(Renderer r in components) {
            if(r != null) {
                r.enabled = false;
            }
        }

        if (i == -1) {
            _current = i;
            return;
        }

        _current = i;
        components[_current].enabled = true;

        if(_current != last && ComponentUpdated != null) {
            ComponentUpdated(id);
        }
    }
}
