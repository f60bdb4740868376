/*
 * Declares a serializable, obsolete CanvasInfo bound to BaseCanvas, adding no members of its own.
 */
using System;
using UnityEngine;
using UnityCustom.Sounds.UISounds;

namespace UnityCustom.CustomUI
{
    [Serializable]
    [System.Obsolete]
    public class BaseCanvasInfo : CanvasInfo<BaseCanvas>
    {
    }
}
