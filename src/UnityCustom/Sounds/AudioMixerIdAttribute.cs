/*
 * Marker attribute tagging an int field as an audio mixer group id.
 */
using UnityEngine;

namespace UnityCustom.Sounds
{
    public class AudioMixerIdAttribute : PropertyAttribute
    { }
}
