/*
 * Declares a BaseCanvas subtype that adds no members of its own.
 */
using UnityEngine;
using UnityCustom.CustomUI;
using UnityCustom.Quality.UI;
using UnityCustom.Saves.SerializableDataFramework;


namespace UnityCustom.Quality.DebugQuality
{
    public class DebugQualityPanel : BaseCanvas 
    {
        
    }
}
