// Stand-ins for the outside packages that src/ names: the follow camera, the car controller and its
// cameras, and the ad wrapper. Only what src/ uses; no car physics, camera work or ad network.
using UnityEngine;

/// <summary>Stands for the follow camera script.</summary>
public class SmoothFollow : MonoBehaviour { }

/// <summary>Stands for the car controller's driving camera.</summary>
public class RCCCarCamera : MonoBehaviour { }

/// <summary>Stands for the car controller's camera switcher.</summary>
public class RCCCamManager : MonoBehaviour { }

/// <summary>Stands for the car controller: only the two steering flags that src/ sets.</summary>
public class RCCCarControllerV2 : MonoBehaviour
{
	public bool useAccelerometerForSteer;
	public bool steeringWheelControl;
}

/// <summary>Stands for the ad wrapper: an interstitial is only logged.</summary>
public class AdsTest : MonoBehaviour
{
	public static void _ShowAdmobIntertitial() => Debug.Log("AdsTest: interstitial ad (no ad network here)");
}
