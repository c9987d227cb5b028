/*
 * Pulses an object's size: x and y scale grow by speed1 per second until x reaches 1.04, then
 * shrink by speed2 per second until x is at or below 1.0, with the direction flipping each time a
 * bound is crossed. Z scale never changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class HadsBtnEffect : MonoBehaviour
{
    private float scaleX;
    private float scaleY;
    public float speed1;
    public float speed2;
    private bool changeAnim = true;

    void Update()
    {
        if (changeAnim)
        {
            // Only x is tested; y changes by the same step, so any starting gap between x and y
            // stays.
            if (transform.localScale.x >= 1.04f)
            {
                ChangeScale();    
            }
            else
            {    
                // The step depends on frame time. For example, speed1 of 0.6 at 60 frames per
                // second adds 0.01 per frame, so x can pass 1.04 by up to one step before the
                // direction flips.
                float temp = speed1 * Time.deltaTime;
                transform.localScale = new Vector3(transform.localScale.x + temp, transform.localScale.y + temp, transform.localScale.z);
            }
        }
        else
        {
            if (transform.localScale.x <= 1.0f)
            {
                ChangeScale();    
            }
            else
            {
                float temp = speed2 * Time.deltaTime;
                transform.localScale = new Vector3(transform.localScale.x - temp, transform.localScale.y - temp, transform.localScale.z);
            }
        }
    }

    private void ChangeScale()
    {
        changeAnim = !changeAnim;
    }
}
