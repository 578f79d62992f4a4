/*
 * Moves the main camera each physics step toward one of three anchors found by name, chosen by the
 * shared Touch_Type and camera_me flags. With Touch_Type false it trails TopPos from a fixed
 * offset and pitch, otherwise it follows CamPos; camera_me switches both modes to FrontPos.
 * Movement stops once Game_Over is set or while no player exists.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	private Transform camera_main;
	private Transform character;
	private Transform standardPos,frontPos,TopPos;
	public float smoothTime=3f;
	
	private float cameraY=26f;
	private float cameraZ=-11f;	
	
	void Start () {
		camera_main = Base.Camera_main.transform;	
        // In top-view mode the camera starts 200 units high, so the first steps show it descending
        // toward the player.
        if (!Base.Touch_Type)
        {
            camera_main.transform.position = new Vector3(Base.cameraX, 200, Base.cameraZ);
        }
	}

	void FixedUpdate () {

		if (Base.Game_Over) {
			return;
		}
		if (Base.Player != null) {
            if (!Base.Touch_Type)
            {
                // Anchors are found once and cached; if none is active with that name, Find
                // returns null and reading transform throws.
                if (standardPos == null)
                {
                    standardPos = GameObject.Find("CamPos").transform;
                }
                if (frontPos == null)
                {
                    frontPos = GameObject.Find("FrontPos").transform;
                }
                if (TopPos == null)
                {
                    TopPos = GameObject.Find("TopPos").transform;
                }
                if (!Base.camera_me)
                {
                    setCameraPositionTopView();
                }
                else
                {
                    setCameraPositionFrontView();
                }
            }
            else
            {
                if (standardPos == null)
                {
                    standardPos = GameObject.Find("CamPos").transform;
                }
                if (frontPos == null)
                {
                    frontPos = GameObject.Find("FrontPos").transform;
                }
                if (TopPos == null)
                {
                    TopPos = GameObject.Find("TopPos").transform;
                }
                if (!Base.camera_me)
                {
                    setCameraPositionNormalView();
                }
                else
                {
                    setCameraPositionFrontView();
                }
            }
		}
	}
	void setCameraPositionTopView(){
		// Target is TopPos raised 26 and moved 11 back; rotation snaps to a fixed 63 degree pitch.
		Vector3 vector = TopPos.position;
		vector.z += cameraZ;
		vector.y += cameraY;
		// With a 0.02 s step and smoothTime 3 the factor is 0.06, so the camera closes 6% of the
		// remaining gap each step and eases in without quite arriving.
		camera_main.transform.position = Vector3.Lerp(camera_main.transform.position, vector, Time.deltaTime * smoothTime);
		camera_main.transform.rotation = Quaternion.Euler(new Vector3(63, 0, 0));
	}
	void setCameraPositionNormalView(){
		camera_main.transform.position = Vector3.Lerp(camera_main.transform.position, standardPos.position, Time.deltaTime * smoothTime);
		// Facing eases toward the anchor's forward too, so rotation follows CamPos rather than
		// being fixed.
		camera_main.transform.forward  = Vector3.Lerp(camera_main.transform.forward, standardPos.forward, Time.deltaTime * smoothTime);
	}
	void setCameraPositionFrontView(){
		camera_main.transform.position = Vector3.Lerp(camera_main.transform.position, frontPos.position, Time.deltaTime * smoothTime);
		camera_main.transform.forward  = Vector3.Lerp(camera_main.transform.forward, frontPos.forward, Time.deltaTime * smoothTime);
	}
}
