using UnityEngine;

/// <summary>
/// Points this object at the current destination every frame; the destination is changed from
/// PlayerHandling.
/// </summary>
public class ArrowDirection : MonoBehaviour
{
    public Transform destination;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The destination must be assigned before this runs, since Transform.LookAt needs a
        // target.
        lookingAt(destination);
    }

    public void lookingAt(Transform target)
    {
        transform.LookAt(target);
    }


}
