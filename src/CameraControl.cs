/*
 * Keeps the main camera between the ships and sets its orthographic size from their distance,
 * within a lower limit that grows with the larger fleet. GetCameraSize lets other scripts read
 * that size.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public GameObject ship1;
    public GameObject ship2;
    public float minZoomFactor = .3f;

    public static float GetCameraSize() {
        return Camera.main.orthographicSize;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    float zoomLim = 5;
    // Past ten parts, the floor becomes the larger fleet's part count times minZoomFactor. With 20
    // parts and 0.3, the floor is 6.
    if(GroupManager.GetPlayer1NumParts() > GroupManager.GetPlayer2NumParts() && GroupManager.GetPlayer1NumParts() > 10) {
        zoomLim = GroupManager.GetPlayer1NumParts() * minZoomFactor;
    } else if (GroupManager.GetPlayer2NumParts() > 10) {
        zoomLim = GroupManager.GetPlayer2NumParts() * minZoomFactor;
    }
        // If only ship2 remains, no branch runs and the camera stays where it last was.
        if (ship1 && !ship2) {
            
            Vector3 pos1 = ship1.transform.position;

            pos1.z = -10;

            transform.position = pos1;

        } else if (ship1 && ship2) {
            Vector3 pos1 = ship1.transform.position;
            Vector3 pos2 = ship2.transform.position;

            pos1.z = -10;
            pos2.z = -10;

            Vector3 posMid;
            posMid = new Vector3();
           posMid.x = (pos1.x + pos2.x) / 2;
            posMid.y = (pos1.y+pos2.y) /2;
            posMid.z = -10;


            transform.position = posMid;

            // Half the distance between ships. Ships 12 units apart give 6, which becomes the size
            // when it lies between the floor and 10.
            float dist = Mathf.Sqrt(
                (Mathf.Pow(Mathf.Abs(pos1.x - pos2.x), 2) + 
                Mathf.Pow(Mathf.Abs(pos1.y - pos2.y), 2)))
                 * .5f;
            
            if (dist < 10 && dist > zoomLim) {
                    Camera.main.orthographicSize = dist;
                    
            } else if ( dist > 10) {
                Camera.main.orthographicSize = 10;
            } else if (dist  < zoomLim) {
                if(zoomLim > Camera.main.orthographicSize ) 
                    Camera.main.orthographicSize += .05f;
            }
        } 
    }
}
