using UnityEngine;
using Cinemachine;

/// <summary>
/// Runs in edit mode so the proximity square tracks Proximity changes in the editor.
/// </summary>
[ExecuteInEditMode]
public class CameraMagnetProperty : MonoBehaviour
{
    [Range(0.1f, 50f)]
    public float MagnetStrength = 5.0f;

    [Range(0.1f, 50f)]
    public float Proximity = 5.0f;

    //the square which represents what can be magnetted. Gets scaled according to Proximity value
    public Transform ProximityVisualization;

    [HideInInspector]
    public Transform myTransform;

    void Start()
    {
        myTransform = transform;
    }

    void Update()
    {
        // Proximity acts as a radius, so 5 gives a 10 × 10 square.
        if (ProximityVisualization != null) ProximityVisualization.localScale = new Vector3(Proximity * 2, Proximity * 2, 1);
    }
}

/// <summary>
/// Target 0 of the group is the player, and target i pairs with the (i-1)th child magnet, so both
/// orders must match.
/// </summary>
public class CameraMagnetTargetController : MonoBehaviour {

    public CinemachineTargetGroup targetGroup;

    private int playerIndex;
    private CameraMagnetProperty[] cameraMagnets;

	// Use this for initialization
	void Start () {
        cameraMagnets = GetComponentsInChildren<CameraMagnetProperty>();
        playerIndex = 0;
    }
	
	// Update is called once per frame
	void Update () {
         for (int i = 1; i < targetGroup.m_Targets.Length; i++)
         {
            float distance = (targetGroup.m_Targets[playerIndex].target.position - targetGroup.m_Targets[i].target.position).magnitude;

            //The magnet has a magnetized proximity distance. Once within that magnetized proximity, the magnet's weight begins to increase.
            if (distance < cameraMagnets[i - 1].Proximity)
            {
                // Weight falls linearly to 0 at the edge: strength 5, proximity 5 and distance 2
                // give 5 × 0.6 = 3.
                targetGroup.m_Targets[i].weight = cameraMagnets[i - 1].MagnetStrength * (1.0f - (distance / cameraMagnets[i - 1].Proximity));
            }
            else
            {
                targetGroup.m_Targets[i].weight = 0;
            }
        }	
	}
}
