using UnityEngine;

public class ToolBall : FixedBall
{
    // Use this for initialization
    void Start()
    {
    }




    // Update is called once per frame
    void Update()
    {

    }




}
