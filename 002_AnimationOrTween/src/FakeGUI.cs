/*
 * Holds screen ID constants and flags; defining Awake here replaces GUIManager's, so Init isn't
 * run from it.
 */
using UnityEngine;
public class FakeGUI : GUIManager
{

    bool AR;
    public bool wardrobe;
    public bool photoOp;
    bool invitation;
    public bool ADMIN;
    bool tracking;
    public const int MAIN_MENU = 0x00;
    public const int DRESSUP = 0x01;
    public const int CARRIAGE = 0x02;
    public const int DANCE = 0x03;
    int focused = -1;

    void Awake()
    {
        GameData.LOG();
    }
}
