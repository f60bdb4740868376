/*
 * Quality manager that casts the current quality config to the sports config and reads its
 * reflection resolution and crowd flag from it.
 */
using UnityCustom.Quality;
using UnityCustom.ResourcesManagement.Factories;
using UnityEngine;

namespace LanvaNix.Quality
{
    public class SportsQualityManager : QualityManager
    {
        public int GetReflectiveSurfaceResolution()
        {
            // The current config must be a SportsQualityConfig. Otherwise the 'as' cast yields
            // null and reading the property throws.
            SportsQualityConfig havokConfig = GetCurrentQualityConfig() as SportsQualityConfig;

            return havokConfig.ReflectiveSurfaceResolution;
        }

        public bool MustHideCrowd()
        {
            SportsQualityConfig havokConfig = GetCurrentQualityConfig() as SportsQualityConfig;

            return havokConfig.HideCrowd;
        }
    }
}
