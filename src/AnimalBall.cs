/*
 * Removes a tool ball with a fish effect: it plays the fish sound, spawns fishAnimation and a
 * short-lived bomb particle, shows the fish score, frees its grid slot and destroys the object
 * after time seconds.
 */
using UnityEngine;

public class AnimalBall : ToolBall {
	public GameObject fishAnimation;
	// Use this for initialization
	void Start () {
	
	}
	
	void Update () {
	
	}
    
    public void shootDestory(BallManager ballGroup, float time = 0.0f)
    {
		 // A destroyed Unity object compares equal to null, so a call on an already destroyed ball
		 // returns here.
		 if(this == null)
		{
			return;
		}
		AudioControl audioControl = GameObject.Find("tk2dCamera").GetComponent<AudioControl>();
		audioControl.fish.Play();
        GameObject fish = Instantiate(fishAnimation, transform.position, Quaternion.identity) as GameObject;
		// Balls right of x = 0 get a fish turned 180 degrees about Y.
		if(transform.position.x > 0)
		{
			fish.transform.localEulerAngles = new Vector3(0, 180, 0);
		}
        GameObject wfire = Instantiate(particle.Pt_Bomb, transform.position + new Vector3(0, 3.9f, -0.4f), Quaternion.identity) as GameObject;
        Destroy(wfire, 0.77f);

        int fishScore = ScoreManager.instance.FishScore();
        GameWidget.ShowScore(this, 1, 1, fishScore);
        // Only a ball without a MoveBall component has its slot in the group's grid cleared.
        if (gameObject.GetComponent<MoveBall>() == null)
        {
            ballGroup[position.x, position.y] = null;
        }
        Destroy(gameObject, time);
    
    }
}
