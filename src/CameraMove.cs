/*
 * Drags the camera over the ground plane while the left button is held, but only if the press
 * began on a collider in layer 17. Dragging keeps x and z roughly within -4 to 4.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public float xSensitivity;
    public float ySensitivity;
    bool ison=true;
    Ray ray;
    RaycastHit hit;
    Vector3 startPos;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A press that hits no collider leaves ison as it was, so the previous decision still
            // holds.
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.layer == 17)
                {
                    ison = true;
                }
                else
                {
                    ison = false;
                }
            }
        }
        if (Input.GetMouseButton(0)&&ison)
        {
            float xMoveValue = Input.GetAxis("Mouse X") * xSensitivity;
            float yMoveValue = Input.GetAxis("Mouse Y") * ySensitivity;
            // Movement is negated, so moving the mouse left moves the camera toward +x, which
            // stops once x reaches 4. The check runs before the step, so the camera can end up one
            // step past ±4.
            if ((xMoveValue < 0 && transform.position.x >= 4)||(xMoveValue > 0 && transform.position.x <= -4))
            {
                xMoveValue = 0;
            }
            if ((yMoveValue < 0 && transform.position.z >= 4)||(yMoveValue > 0 && transform.position.z <= -4))
            {
                yMoveValue = 0;
            }
            transform.position+=new Vector3(-xMoveValue,0,-yMoveValue);
        }
    }
}
