/*
 * Drives a chase camera around a target rigidbody, steered by the mode string of the scene's Game
 * object. While mode is "pan", Start cycles the camera between scene objects named CamPan1 to
 * CamPan{totalPans} every 2.5 seconds. FixedUpdate relies on the g found in Start.
 */
using Assets;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CarCam : MonoBehaviour {
    private Game g;
    public Rigidbody target;
    public float height = 1.0f;
    public float targetHeight = 2.0f;
    public float distance = 7.5f;
    public float speed = 0.2f;
    public int totalPans = 4;
    public Transform insideCarCamT;

    public IEnumerator Start () {
        var camPanNum = 0;
        g = (Game)Object.FindObjectOfType(typeof(Game));
        while (g.mode == "pan") {
            // Pre-increment with reset gives the sequence 1, 2, 3, 4, 1 when totalPans is 4.
            if (++camPanNum > totalPans)
                camPanNum = 1;
            transform.position = GameObject.Find("CamPan" + camPanNum).transform.position;
            yield return (new WaitForSeconds(2.5f));
        }
    }
	
    public void FixedUpdate () {
        var speed = this.speed;
        if (g.mode == "countdown" || g.mode == "pan")
            speed = 0.1f;
        Vector3 wantedPos;
        var lookPos = target.position + Vector3.up * height;
		
        if (g.mode == "finish") {
            wantedPos = target.position + target.transform.forward * distance * 3; // Extend camera distance during end of race sequence
            wantedPos.y += 5; // Height of camera
            speed = 2.0f;
            // Each step covers deltaTime * speed of the remaining gap, so the camera eases in
            // rather than snapping.
            transform.position = Vector3.Lerp(transform.position, wantedPos, Time.deltaTime * speed);
            transform.LookAt (lookPos + Vector3.up * targetHeight);
            var angles = transform.localEulerAngles;
            // Zeroing pitch keeps the camera level.
            angles.x = 0;
            transform.localEulerAngles = angles;
        } else {
            wantedPos = target.position - target.transform.forward * distance;
            // Sits at the look height rather than the body's height.
            wantedPos.y = lookPos.y;
            transform.position = Vector3.Lerp(transform.position, wantedPos, Time.deltaTime * speed);
            transform.LookAt (lookPos + Vector3.up * targetHeight);
        }
    }
}
