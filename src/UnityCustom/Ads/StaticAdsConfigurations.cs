/*
 * Serializable inspector data for one static ad placement, holding its ad and application
 * identifiers and how the placement is aligned horizontally and vertically.
 */
using System;
using UnityEngine;


namespace UnityCustom.Ads
{
    [Serializable]
    public class StaticAdsConfigurations
    {
        public enum HorizontalAlignment
        {
            CENTER, LEFT, RIGHT, STRETCH
        }

        public enum VerticalAlignment
        {
            CENTER, BOTTOM, TOP, STRETCH
        }

        public string m_adId;
        public string m_applicationId;
        public HorizontalAlignment m_horizontalAlignment;
        public VerticalAlignment m_verticalAlignment;
    }
}
