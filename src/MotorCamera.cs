/*
 * Draws a speed bar and a camera-toggle button, laid out in 2048x1536 units and scaled to the
 * actual screen. Start finds an AutoCam and a FreeLookCam and shows only the first. Each OnGUI
 * pass draws the bar from the car's speed and handles clicks that alternate which camera is
 * active. Nothing is drawn once levelclear is true.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;

public class MotorCamera : MonoBehaviour {
    public float originalWid = 2048f;
    public float originalHeig = 1536f;
    public GUISkin GUISkin;
    public GUIStyle camswitch;
    public bool levelclear;
    public float curRotation;
    public CarController car;
    public Transform[] cameraSwitchView;
    Vector3 scale;
    public int x1;
    public int y1;
    public int x2;
    public int y2;
    public float progress;
    public int Switch;
    public Texture2D ProgressBarTexture1;
    public Texture2D ProgressBarTexture2;
    public Texture2D ProgressBarTexture3;
    public GUIStyle speedstyle;

    private void Start () {
        // Slots 0 and 1 are written directly, so the Inspector array must already hold at least
        // two entries.
        cameraSwitchView[0] = FindObjectOfType<AutoCam>().transform;
        cameraSwitchView[1] = FindObjectOfType<FreeLookCam>().transform;
        cameraSwitchView[0].gameObject.SetActive(true);
        cameraSwitchView[1].gameObject.SetActive(false);
    }

    void OnGUI() {

        // At 1024x768 the scale is 0.5 on both axes, so every layout rect is drawn at half size.
        scale.x = (Screen.width) / originalWid;
        scale.y = (Screen.height) / originalHeig;
        scale.z = 1;
        var svMat = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
        GUI.depth = 0;
        if (levelclear == false) {
            // A speed of 50 gives 0.5, making the fill 307.5 layout units wide; speeds above 100
            // draw wider than the 615-unit frame.
            curRotation = car.CurrentSpeed / 100;

            GUI.DrawTexture (new Rect (originalWid - 1331, originalHeig - 1426, 615, 16), ProgressBarTexture1);

            GUI.DrawTexture (new Rect (originalWid - 1333, originalHeig - 1422, 615 * curRotation, 11), ProgressBarTexture2);

            GUI.DrawTexture (new Rect (originalWid - 1333, originalHeig - 1430, 617, 25), ProgressBarTexture3);
            if (GUI.Button (new Rect (originalWid - 222, originalHeig - 1528, 223, 173),string.Empty, camswitch)) {

                // While paused, Switch is not advanced, so a click just reapplies the current
                // view.
                if (Time.timeScale != 0) {
                    Switch++;
                    if (Switch > cameraSwitchView.Length-1) {

                        Switch = 0;
                    }
                }
                // Any nonzero Switch shows view 1.
                switch (Switch) {
                    case 0:

                        cameraSwitchView [0].gameObject.SetActive (true);
                        cameraSwitchView [1].gameObject.SetActive (false);

                        break;
                    default:
                        
                        cameraSwitchView [1].gameObject.SetActive (true);
                        cameraSwitchView [0].gameObject.SetActive (false);
                        break;
                
                }

                            }

                    
        }
        // Restores the saved matrix so later GUI drawing is not scaled.
        GUI.matrix = svMat;
    }
}
