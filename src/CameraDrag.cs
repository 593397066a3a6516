/*
 * Pans the main camera while the middle mouse button is held. The camera's height stays at 10.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour {
    private Vector3 Origin;
    private Vector3 Diference;
    private bool Drag = false;

    void LateUpdate() {
        if (Input.GetMouseButton(2)) {
            Diference = Camera.main.ScreenToWorldPoint(Input.mousePosition) - Camera.main.transform.position;
            if (!Drag) {
                Drag = true;
                // The world point under the cursor when the drag starts; each frame the camera
                // moves so that this point stays under the cursor.
                Origin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
        } else {
            Drag = false;
        }
        if (Drag) {
            Vector3 v = Origin - Diference;
            Camera.main.transform.position = new Vector3(v.x, 10, v.z);
        }
    }
}
