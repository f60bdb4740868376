/*
 * Serializable id paired with a local position and local Euler angles.
 */
using System;
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories
{
    [Serializable]
    public class ObjectConfig
    {
        public int id;

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
    }
}
