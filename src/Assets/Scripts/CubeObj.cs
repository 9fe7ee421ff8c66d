/*
 * Rolls a cube a quarter turn per move. startMoving picks a pivot on one bottom edge and an axis
 * from the sign of the horizontal or vertical input. Update then calls move each frame while
 * isMoving is set, and move snaps the cube to the grid on its last step. isMoving is the only
 * lock, so input that arrives mid-roll is dropped.
 */
using UnityEngine;

public class CubeObj : MonoBehaviour {
    /// <summary>
    /// Position captured in Start; used as the pivot only when startMoving gets zero on both
    /// inputs.
    /// </summary>
    private Vector3 old_rotationPoint;

    // movement
    private Vector3 rotationPoint;
    private Vector3 rotationAxis;
    private float targetAngle;
    /// <summary>
    /// Degrees per second; at 270 a 90-degree roll takes about a third of a second.
    /// </summary>
    private float rotationDegree = 270.0f; // must rotate to edge

    bool isMoving;

    // Use this for initialization
    void Start () {
        old_rotationPoint = new Vector3(transform.position.x, transform.position.y, transform.position.z);
    }
	
	// Update is called once per frame
	void Update () {
        if (isMoving) move();
    }

    public void startMoving(float p_horz, float p_vert)
    {
        if (isMoving)
        {
            return;
        }
        // define rotation rotating point
        rotationPoint = old_rotationPoint;
        // These checks run in sequence, so a later match overwrites an earlier one: with both
        // inputs non-zero the vertical pivot and axis win, and with both zero the axis keeps its
        // previous value.
        if (p_horz < 0)
        {
            rotationPoint = new Vector3(transform.position.x - 0.5f, transform.position.y - 0.5f, transform.position.z);
            rotationAxis = Vector3.forward;
        }
        if (p_horz > 0)
        {
            rotationPoint = new Vector3(transform.position.x + 0.5f, transform.position.y - 0.5f, transform.position.z);
            rotationAxis = Vector3.back;
        }

        if (p_vert < 0)
        {
            rotationPoint = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z - 0.5f);
            rotationAxis = Vector3.left;
        }
        if (p_vert > 0)
        {
            rotationPoint = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z + 0.5f);
            rotationAxis = Vector3.right;
        }
        targetAngle = 90.0f;
        isMoving = true;
        print("start Moving 2: "+ rotationAxis);
    }

    void move()
    {
        if (!isMoving)
        {
            return;
        }
        float currentAngle = rotationDegree * Time.deltaTime;
        // Turns the whole remainder once less than two steps are left: with 8 degrees left and a
        // 4.5 step, 8 - 4.5 = 3.5 < 4.5, so all 8 turn at once.
        if (targetAngle - currentAngle < currentAngle)
        {
            print("current:"+ currentAngle+", target:" + targetAngle + ", left:" + (targetAngle - currentAngle));
            currentAngle = targetAngle;
            transform.RotateAround(rotationPoint, rotationAxis, currentAngle);
            // Rounding position to whole units and each Euler angle to a multiple of 90 removes
            // the float drift built up over many frames.
            transform.position = new Vector3(Mathf.Round(transform.position.x), Mathf.Round(transform.position.y), Mathf.Round(transform.position.z));
            transform.rotation = Quaternion.Euler(
                    new Vector3(Mathf.Round(transform.eulerAngles.x / 90.0f) * 90.0f,
                                Mathf.Round(transform.eulerAngles.y / 90.0f) * 90.0f,
                                Mathf.Round(transform.eulerAngles.z / 90.0f) * 90.0f)
                                );
            isMoving = false;
        }
        else
        {
            transform.RotateAround(rotationPoint, rotationAxis, currentAngle);
            targetAngle = targetAngle - currentAngle;
        }
    }
}
