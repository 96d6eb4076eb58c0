/*
 * Moves the turn points of three ball paths according to the tilt of the object found as Jun.
 * Start looks up the path points by name and builds a common path and two prop paths, whose last
 * two points are shared with the common one. It also stores each path's third point as its turn
 * point, along with that point's starting position. Each public refresh method passes its own turn
 * point, stored position and four offset factors to Refresh_Path. Refresh_Path picks the left or
 * right pair from the side of the shared fourth point. Start must have run before any refresh
 * call.
 */
using UnityEngine;

public class PathController : MonoBehaviour
{
    public GameObject jun;
    /// <summary>
    /// Last x euler angle read from Jun by Refresh_Path.
    /// </summary>
    public float angle;

    public GameObject directionOj;

    public Transform[] path_Common;
    public GameObject common_TurnPoint;
    /// <summary>
    /// Captured once in Start. Refreshes add offsets to this base rather than to the current
    /// position, so repeated calls do not accumulate.
    /// </summary>
    public Vector3 common_TurnPos;

    public Transform[] path_Prop_1;
    public GameObject prop_1_TurnPoint;
    public Vector3 prop_1_TurnPos;

    public Transform[] path_Prop_2;
    public GameObject prop_2_TurnPoint;
    public Vector3 prop_2_TurnPos;

    void Start()
    {
        jun = GameObject.Find("Jun");
        // Every named object must exist when Start runs: a missing one makes GameObject.Find
        // return null, and the .transform access then throws.
        path_Common = new Transform[]
        {
                GameObject.Find("Path Point C 1").transform,
                GameObject.Find("Path Point C 2").transform,
                GameObject.Find("Path Point C 3").transform,
                GameObject.Find("Path Point 4").transform,
                GameObject.Find("Path Point 5").transform
      };
        directionOj = path_Common[3].gameObject;

        common_TurnPoint = path_Common[2].gameObject;
        common_TurnPos = common_TurnPoint.transform.position;

        path_Prop_1 = new Transform[]
        {
                GameObject.Find("Path Point P1 1").transform,
                GameObject.Find("Path Point P1 2").transform,
                GameObject.Find("Path Point P1 3").transform,
                path_Common[3],
                path_Common[4]
         };
        prop_1_TurnPoint = path_Prop_1[2].gameObject;
        prop_1_TurnPos = prop_1_TurnPoint.transform.position;

        path_Prop_2 = new Transform[]
        {
                GameObject.Find("Path Point P2 1").transform,
                GameObject.Find("Path Point P2 2").transform,
                GameObject.Find("Path Point P2 3").transform,
                path_Common[3],
                path_Common[4]
         };

        prop_2_TurnPoint = path_Prop_2[2].gameObject;
        prop_2_TurnPos = prop_2_TurnPoint.transform.position;
    }

    void Update()
    {
    }

    public void Refresh_Common_Path()
    {
        this.Refresh_Path(common_TurnPoint, common_TurnPos, -2f, -7.2f, 5.3f, 0.6f);
    }

    public void Refresh_Prop_1_Path()
    {
        this.Refresh_Path(prop_1_TurnPoint, prop_1_TurnPos, -8.4f, -0.6f, 2.5f, -6.8f);
    }

    public void Refresh_Prop_2_Path()
    {
        this.Refresh_Path(prop_2_TurnPoint, prop_2_TurnPos, -12.3f, 1f, 3.4f, -5.8f);
    }

    private void Refresh_Path(GameObject turnPoint, Vector3 turnPos,
        float Left_X_Offest, float Left_Y_Offest,
        float Right_X_Offest, float Right_Y_Offest)
    {
        angle = jun.transform.localEulerAngles.x;

        // The side comes from the shared fourth point's world x, where zero or less counts as
        // left.
        if (directionOj.transform.position.x <= 0f) //left
        {
            // The offset scales linearly with the x angle from 270 to 343 degrees: 270 gives no
            // offset and 343 gives the full factor. For the common path on the left at 306.5
            // degrees the scale is 36.5/73 = 0.5, giving an offset of (-1, -3.6). Angles outside
            // that span extrapolate past those ends.
            float offset_x = Left_X_Offest * (angle - 270) / (343 - 270);
            float offset_y = Left_Y_Offest * (angle - 270) / (343 - 270);
            turnPoint.transform.position = turnPos +
                new Vector3(offset_x, offset_y, 0);
        }
        else //right
        {
            float offset_x = Right_X_Offest * (angle - 270) / (343 - 270);
            float offset_y = Right_Y_Offest * (angle - 270) / (343 - 270);
            turnPoint.transform.position = turnPos +
                new Vector3(offset_x, offset_y, 0);
        }
    }
}
