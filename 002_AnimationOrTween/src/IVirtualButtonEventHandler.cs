/*
 * Paired press and release callbacks, each receiving the VirtualButtonBehaviour involved.
 */
using UnityEngine;

public interface IVirtualButtonEventHandler
{
    #region PUBLIC_METHODS
    void OnButtonPressed(VirtualButtonBehaviour vb);
    void OnButtonReleased(VirtualButtonBehaviour vb);
    #endregion // PUBLIC_METHODS
}
