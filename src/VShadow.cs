using UnityEngine;

/// <summary>
/// Keeps a shadow at the car's position plus offset. A starting local z other than zero is kept as
/// a distance along the shadow's own forward.
/// </summary>
public class VShadow : MonoBehaviour {
    public Transform car;
    public Vector3 offset;
    private float firstZOffset;
    // Use this for initialization
    private void Awake()
    {
        // Read once in Awake, so changing the local z later has no effect.
        firstZOffset = transform.localPosition.z;
    }

    // Update is called once per frame
    void Update () {
        if(firstZOffset==0)
            transform.position = car.position + offset;// player pos must have same height as shadow
        else
        {
            Vector3 tmpPos = car.position;
            tmpPos += transform.forward * firstZOffset;
            transform.position = tmpPos + offset;// player pos must have same height as shadow
        }
    }
}
