using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float variable = 10f;
    public bool activate = false; 

    // Update is called once per frame
    void Update()
    {
        if (activate == true)
        {
            // The step is applied per frame and not scaled by Time.deltaTime, so spin speed
            // follows the frame rate.
            this.transform.Rotate(Vector3.right * variable);
        }

    }
}
