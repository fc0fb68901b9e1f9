/*
 * Reactive animation manager for a bird whose item-selection handler picks one of three cases at
 * random.
 */
using UnityEngine;
using System;

public class BirdReaction : ReactiveAnimationManager
{
    protected override void Init() {
    }

    private void OnItemSelect(object obj) {
        // Integer Random.Range excludes the maximum, so rand is 0, 1 or 2.
        int rand = UnityEngine.Random.Range(0, 3);

        switch (rand) {
            case 0:

            break;

            case 1:

            break;

            case 2:

            break;
        }
    }
}
