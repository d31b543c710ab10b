// Stand-in for Cinemachine's target group (Cinemachine): the list of weighted targets the camera
// frames. No camera runs here; the weights are kept.
using System;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineTargetGroup : MonoBehaviour
    {
        [Serializable]
        public struct Target
        {
            public Transform target;
            public float weight;
            public float radius;
        }

        public Target[] m_Targets = new Target[0];
    }
}
