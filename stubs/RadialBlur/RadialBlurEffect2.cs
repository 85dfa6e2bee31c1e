// Stand-in for the radial blur image effect (RadialBlurEffect2) on the race camera: renders nothing; only switched on and off.
using UnityEngine;

public class RadialBlurEffect2 : MonoBehaviour
{
}
