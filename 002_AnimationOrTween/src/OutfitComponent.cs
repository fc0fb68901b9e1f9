/*
 * An outfit part whose variants are renderers. Next and Previous hide the current one and show the
 * following or preceding one with wrap-around. Set hides all of them and then shows index i, and
 * -1 leaves everything hidden.
 */
using UnityEngine;

public class OutfitComponent : ConfigurableComponent
{
    public Renderer [] components;

    public override void Next() {
        // From -1 (cleared) nothing is hidden and the index becomes 0; from the last index it
        // wraps to 0.
        if(_current >= 0 && _current < components.Length) {
            components[_current].enabled = false;
        }
        _current++;
        if(_current == components.Length) {
            _current = 0;
        }
        components[_current].enabled = true;
    }

    public override void Previous() {
        if (_current >= 0 && _current < components.Length) {
            components[_current].enabled = false;
        }
        _current--;
        if (_current < 0) {
            _current = components.Length - 1;
        }
        components[_current].enabled = true;
    }

    /// <summary>
    /// Unlike the carriage part, raises no change event, so no animation follows an outfit change.
    /// </summary>
    public override void Set(int i) {
        foreach(Renderer r in components) {
            r.enabled = false;
        }
        if (i == -1) {
            _current = i;
            return;
        }
        _current = i;
        components[_current].enabled = true;
	}
}
