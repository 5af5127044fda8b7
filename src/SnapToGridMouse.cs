/*
 * Moves the object with the mouse each physics step at a fixed depth, optionally snapping each
 * axis on its own to the nearest marker under the grid's GridX and GridY children.
 */
using UnityEngine;

public class SnapToGridMouse : MonoBehaviour {
    // variables
    private float z;
    public GameObject grid;
    // booleans
    private bool snap;
    
	
	void Start () {
        snap = false;
        z = -.21f;
    }
	
	void Update () {
        
    }

    public void Snapping(bool b)
    {
        snap = b;
    }

    void FixedUpdate()
    {
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (snap && grid != null)
        {
            // Snapping applies only while Snapping(true) is in effect and a grid is assigned.
            gameObject.transform.position = snapToGrid(new Vector3(mousePosition.x, mousePosition.y, z));
        }
        else
        {
            gameObject.transform.position = new Vector3(mousePosition.x, mousePosition.y, z);
        }
    }

    void decreaseZ()
    {
        z -= .0011f;
    }

    Vector3 snapToGrid(Vector3 pos)
    {
        // The starting distance is 999, so markers farther than that are never chosen and that
        // axis stays at 0; ties keep the earlier child.
        Vector2 closest = new Vector2(999, 999);
        Vector3 newPos = Vector3.zero;

        // check x position against x grid
        Transform GXform = grid.transform.Find("GridX");
        foreach (Transform child in GXform)
        {
            // E.g. pos.x 1.3 with markers at 1 and 2 gives differences 0.3 and 0.7, so x snaps to
            // 1.
            float diff = Mathf.Abs(pos.x - child.position.x);

            if (diff < closest.x)
            {
                newPos.x = child.position.x;
                closest.x = diff;
            }
        }

        // check y position against y grid
        Transform GYform = grid.transform.Find("GridY");
        foreach (Transform child in GYform)
        {
            float diff = Mathf.Abs(pos.y - child.position.y);

            if (diff < closest.y)
            {
                newPos.y = child.position.y;
                closest.y = diff;
            }
        }


        // no z
        newPos.z = pos.z;


        return newPos;
    }

}
