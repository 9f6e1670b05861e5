/*
 * Each frame, places this object just past the main camera's near clip plane, facing the camera,
 * and scales it to cover the whole view.
 */
using UnityEngine;

public class TG_FillScreen : MonoBehaviour {
    void Update () {
        Camera cam = Camera.main;

        float dist = cam.nearClipPlane + 0.01f;      
        transform.position = cam.transform.position + cam.transform.forward * dist;  
        transform.LookAt(cam.transform);
        transform.Rotate (90f, 0f, 0f);  

         // Frustum height at dist is 2·dist·tan(fov/2), divided by 10 for a mesh ten units across;
         // width follows from the aspect.
         float h = Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad * 0.5f) * dist * 2f / 10f;
        transform.localScale = new Vector3(h*cam.aspect, 1f, h);
    }
}
