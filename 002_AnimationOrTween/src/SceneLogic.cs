/*
 * Base for scene scripts: Awake calls the overridable Init, and OnDestroy calls the overridable
 * Deinit.
 */
using UnityEngine;

public class SceneLogic : MonoBehaviour
{
    void Awake()
    {
        Init();
    }

    protected virtual void Init()
    {

    }


    void OnDestroy()
    {
        Deinit();
    }

    protected virtual void Deinit()
    {
    }
}
