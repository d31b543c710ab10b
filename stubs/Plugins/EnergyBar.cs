// Stand-in for Energy Bar Toolkit's EnergyBar: the scripts only declare fields of this type.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
}
