/*
 * Each GUI pass moves this object to mid-height at a screen x running from 30 pixels at
 * screenRatio 0 to Screen.width minus 70 at 1, and labels it with val to two decimals, so 0.5
 * shows as ".50".
 */
using System;
using UnityEngine;

[Serializable]
public class xvalHold : MonoBehaviour
{
    public float val;
    public float screenRatio;
    public GUISkin gameSkin;
    public Camera cam;

    public virtual void Start()
    {
        // Looks up the camera on the object named MyGUICamera once.
        cam = (GameObject.Find("MyGUICamera")).camera;
    }

    public virtual void OnGUI()
    {
        transform.position = (Vector2)cam.ScreenToWorldPoint(new Vector3(30 + (Screen.width - 100) * screenRatio, Screen.height / 2f, cam.transform.position.z));
        GUI.Label(new Rect(30 + (Screen.width - 100) * screenRatio + 4, Screen.height / 2, 50, 25), val.ToString("#.00"), gameSkin.customStyles[2]);
    }

    public virtual void Main()
    {
    }
}
