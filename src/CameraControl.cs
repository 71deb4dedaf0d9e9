/*
 * Orbits the camera around targetPos from mouse and touch input. Each frame one input mode is
 * chosen in priority order: an ignore timer, more than two touches, a two-finger pinch, a
 * one-finger drag, the left mouse button, and finally the scroll wheel. Drags feed a smoothed
 * dragDelta that turns angleX and angleY, and pinch or scroll set zoomPower, which scales
 * distance. The transform is then placed distance units behind targetPos. StopAllDrags cancels
 * motion and can suppress input for a time, and ResetCamera sets a fixed view around
 * Global.instance.camPoint.
 */
using UnityEngine;

public class CameraControl:MonoBehaviour
{
    [HideInInspector]
    public float angleX = 0, angleY = 0;
    public float xSpeed = 1, ySpeed = 1;
    public float mouseScrollPower = 0.5f;
    public float dragSpeedKoeff = 0.5f; 
    public float touchZoomKoeff = 1f; 
    public float orbitSpeed = 1f;
    public float distance = 1;
    public Vector3 targetPos = Vector3.zero;
    void Start ()
    {
        angleX = transform.eulerAngles.y;
        angleY = transform.eulerAngles.x;
    }
    float ignoreTouchTimer = 0;
    float timeDraggingMouse = 0;
    bool isDraggingTouch = false;
    bool isZoomingTouch = false;
    Vector3 dragPoint;
    Vector3 dragDelta;
    float zoomPower = 0;
    float zoomOrigTouchPointDistance = 0;
    float zoomOrigDistance = 0;
    void Update ()
    {
        // Overwrites any inspector value so drag speed scales inversely with screen width, for
        // example 0.66 at 2000 pixels wide and 1.32 at 1000.
        dragSpeedKoeff = 0.66f*(2000f / Screen.width);
       
        // Halving every frame makes each zoom impulse fade, for example 0.1, then 0.05, then
        // 0.025.
        zoomPower *= 0.5f;

        // While the timer runs, touch, mouse and scroll input are all ignored.
        if (ignoreTouchTimer > 0)
        {
            ignoreTouchTimer -= Time.deltaTime;

            isZoomingTouch = false;
            isDraggingTouch = false;
            // A value of -1 marks the mouse as not dragging, and anything below -0.5 starts a
            // fresh drag on the next press.
            timeDraggingMouse = -1;
        }else
        if (W7TouchManager.GetTouchCount() > 2)
        {
            isZoomingTouch = false;
            timeDraggingMouse = -1;
            isDraggingTouch = false;
        }
        else
        if (W7TouchManager.GetTouchCount() == 2)
        {
            if (!isZoomingTouch)
            {
                isZoomingTouch = true;
                zoomOrigDistance = distance;
                // Stores the starting finger spacing; later frames compare against the previous
                // frame's spacing, so the zoom is incremental.
                zoomOrigTouchPointDistance = Vector3.Distance(W7TouchManager.GetTouch(0).Position, W7TouchManager.GetTouch(1).Position);
            }else
            {
                float d = Vector3.Distance(W7TouchManager.GetTouch(0).Position, W7TouchManager.GetTouch(1).Position);
                zoomPower = (d - zoomOrigTouchPointDistance)*touchZoomKoeff;
                zoomOrigTouchPointDistance = Vector3.Distance(W7TouchManager.GetTouch(0).Position, W7TouchManager.GetTouch(1).Position);

            }
            timeDraggingMouse = -1;
            isDraggingTouch = false;
        }else
        if (W7TouchManager.GetTouchCount() == 1)
        {   
            if (!isDraggingTouch)
            {
                isDraggingTouch = true;

                dragPoint = W7TouchManager.GetTouch(0).Position; 
            }else
            {
                // The finger's movement since the last frame is scaled and blended halfway into
                // dragDelta to smooth jitter.
                Vector3 dragCurpos = new Vector3(W7TouchManager.GetTouch(0).Position.x, W7TouchManager.GetTouch(0).Position.y) - dragPoint;
                dragCurpos *= dragSpeedKoeff;

                dragDelta = Vector3.Lerp(dragDelta, dragCurpos, 0.5f);
                dragPoint = W7TouchManager.GetTouch(0).Position;
            }

            timeDraggingMouse = -1;
            isZoomingTouch = false;
        }else 
        if (Input.GetMouseButton(0))
        {
            if (timeDraggingMouse < -0.5f)
            {
                // On the first pressed frame only the anchor point is recorded, so the camera does
                // not jump.
                timeDraggingMouse = 0.5f;
                dragPoint = Input.mousePosition;

            }else
            {
                Vector3 dragCurpos = Input.mousePosition - dragPoint;
                dragCurpos*=dragSpeedKoeff;

                dragDelta = Vector3.Lerp(dragDelta, dragCurpos, 0.5f);

                dragPoint = Input.mousePosition;
            }

            isDraggingTouch = false;
            isZoomingTouch = false;
        }else 
        {   
            isZoomingTouch = false;
            isDraggingTouch = false;
            timeDraggingMouse = -1;
            if (Mathf.Abs(Input.GetAxis("Mouse ScrollWheel")) > 0.01f)
            {
                zoomPower = Input.GetAxis("Mouse ScrollWheel") * mouseScrollPower;
            }
        }


        if ((!isDraggingTouch) && (timeDraggingMouse < 0))
        {
            // With no active drag, the remaining dragDelta shrinks by 10% per frame, which gives
            // the rotation inertia.
            dragDelta *= 0.9f;
        }

      

        // Zoom is proportional: a distance of 8 with a zoomPower of 0.1 becomes 8.8.
        distance += distance*zoomPower;

        if (zoomPower < 0)
        {
            // When zooming in, the target slides toward camPoint by the fraction |zoomPower| of
            // the gap, for example 1 unit when the gap is 10 and zoomPower is -0.1.
            float dist = Vector3.Distance(targetPos, Global.instance.camPoint);
            targetPos = Vector3.MoveTowards(targetPos, Global.instance.camPoint, Mathf.Abs(dist * zoomPower));
        }


        angleX += dragDelta.x * xSpeed * Time.deltaTime;
        angleY -= dragDelta.y * ySpeed * Time.deltaTime;
        // DeltaAngle wraps the pitch into the range -180 to 180 before it is clamped, so the
        // camera never passes straight up or down.
        angleY = Mathf.Clamp(Mathf.DeltaAngle(0, angleY), -90, 90);

        if (Global.isOrbit)
        {
            angleX += orbitSpeed*Time.deltaTime;

        }

        if (distance < 0.1f)
        {
            // Eases distance halfway back to 0.1 each frame rather than clamping it hard.
            distance = Mathf.Lerp(distance, 0.1f, 0.5f);
        }

        transform.rotation = Quaternion.Euler(angleY, angleX,0);
        transform.position = targetPos +  transform.rotation * Vector3.forward * -distance;
    }

    public void ResetCamera()
    {
        angleX = 180;
        angleY = 20;
        targetPos = Global.instance.camPoint;
        distance = 8;
    }

    public void StopAllDrags(float ignoreTime = 0)
    {
        isZoomingTouch = false;
        isDraggingTouch = false;
        timeDraggingMouse = -1;
        dragDelta = Vector3.zero;
        // A positive ignoreTime makes Update skip all input until it counts down.
        ignoreTouchTimer = ignoreTime;
    }
}
