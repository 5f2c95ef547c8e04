/*
 * Controls one falling shoe: it is pushed along a conveyor, bounces off the box lid to gain score,
 * and is reported to ShoeCatcherManager as caught or missed through trigger tags. A shoe's score
 * follows GameBalancing's table of scores by bounce count. Its colour moves from white to green,
 * gold and rainbow as it bounces, unless SetAsPowerup made it a power-up shoe.
 */
using UnityEngine;

// Shoe object is the falling shoe in the minigame and contain logic for that object
public class Shoe : MonoBehaviour {
	public MiniGamePowerUp powerup;
    public tk2dTextMesh multiplierLabel;
    public Rigidbody myRigidBody;
    public tk2dSprite scoreCircleSprite;
    public tk2dSprite shoeSprite;
    public int conveyorNum;
    public float moveSpeed;
    public ParticleSystem burstParticlePrefab;

    public int shoeScore { get; private set; }
    private int numBounces;    
    private bool canFakeBounce = true;

    // Use this for initialization
    void Start () {
        // Each shoe starts at the table's score for zero bounces and gets one initial push of five
        // times moveSpeed.
        shoeScore = GameBalancing.Instance().miniGameCatchShoeScores[0];
        numBounces = 0;
        UpdateScoreLabel();
        
        myRigidBody.AddForce(new Vector3(moveSpeed*5, 0,0));
    }
    
    // Update is called once per frame
    void Update () {
        // The shoe keeps getting pushed while the game is not paused and it is still on a
        // conveyor. A conveyorNum of -1, set by the Finish trigger, stops the push.
        if(Time.timeScale != 0 && conveyorNum >= 0)
        {
            myRigidBody.AddForce(new Vector3(moveSpeed,0,0));
        }
    }

    /// <summary>
    /// A null power-up turns this into a plain white shoe. Otherwise the score circle is hidden,
    /// the sprite is shrunk and recoloured to the power-up's icon, and the label is cleared.
    /// </summary>
    public void SetAsPowerup( MiniGamePowerUp aPowerup)
    {
		powerup = aPowerup;

        if(powerup == null) {
            shoeSprite.SetSprite("Shoe-White");
            return;
        }

		scoreCircleSprite.gameObject.SetActive(false);
        shoeSprite.transform.localScale = new Vector3(0.008f, 0.008f, 1.0f);
		shoeSprite.SetSprite( powerup.spriteName );
		shoeSprite.color = Color.white;
        multiplierLabel.text = string.Empty;
        multiplierLabel.Commit();
	}

    /// <summary>
    /// The sound and particles play on every bounce. The score stops changing once numBounces
    /// reaches the end of the score table.
    /// </summary>
    void IncreaseBounces()
    {   
        numBounces++;
        
        // Play bouncing sound and visual
        AudioController.Play("Bouncing shoe sound");
        Vector3 burstPosition = new Vector3(transform.position.x, -285f, transform.position.z - 150f);
        var particle = (ParticleSystem)Instantiate(burstParticlePrefab, burstPosition, Quaternion.identity);
        Destroy(particle.gameObject, 1f);
        
        // Find shoe look and score
        if(numBounces >= GameBalancing.Instance().miniGameCatchShoeScores.Length)
        {
            return;
        }
        
        int scoreAfterBounce = GameBalancing.Instance().miniGameCatchShoeScores[numBounces];
        int scoreBeforeBounce= GameBalancing.Instance().miniGameCatchShoeScores[numBounces-1];
        // The gain is the step between two table entries. For example, with a table of {10, 20,
        // 40}, the second bounce adds 40 - 20 = 20, and with the BounceMultiplier power-up active
        // and a multiplier of 2 it adds 40.
        int scoreIncrease = scoreAfterBounce - scoreBeforeBounce;
        if(ShoeCatcherManager.Instance.GetActivePowerUpType() == MiniGamePowerUp.PowerUpType.BounceMultiplier) {
            scoreIncrease *= GameBalancing.Instance().miniGameBounceMultiplier;
        }

        shoeScore+=scoreIncrease;
        UpdateScoreLabel();
    }
    
    /// <summary>
    /// Power-up shoes keep their icon and empty label. Three or more bounces all use the rainbow
    /// sprite.
    /// </summary>
    void UpdateScoreLabel()
    {
        if(powerup != null) {
            return;
        }
        
        multiplierLabel.text = string.Empty + shoeScore;
        multiplierLabel.Commit();
        
        if(numBounces == 0)
        {
            shoeSprite.SetSprite("Shoe-White");
        }else if(numBounces == 1) {
             shoeSprite.SetSprite("Shoe-Green");            
        }else if(numBounces == 2) {
            shoeSprite.SetSprite("Shoe-Gold");
        }else if(numBounces >= 3) {
             shoeSprite.SetSprite("Shoe-Rainbow");
        }
    }
    
    /// <summary>
    /// The tags are checked independently, so one collider with several roles would trigger each
    /// matching branch.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        // Used to deactivate conveyor ends when reaching the end of the catcher
        if (other.gameObject.tag == "Finish") {
            conveyorNum = -1;
        }
        
        if(other.gameObject.tag == "BottomCatcher") {
            ShoeCatcherManager.Instance.ShoeMissed(this);
        }
        
        if(other.gameObject.tag == "BoxCatcher") {
            ShoeCatcherManager.Instance.ShoeCaught(this);
        }
    }
    /// <summary>
    /// A lid hit replaces the physics bounce with a fixed upward push. At a time scale of 0.5, both
    /// force components are doubled. canFakeBounce blocks a repeat bounce for 0.6 seconds, and the
    /// mass stays at 0.4 afterwards.
    /// </summary>
    void OnCollisionEnter(Collision other) {
        if(other.gameObject.tag == "BoxLid" && canFakeBounce)
        {
            canFakeBounce = false;
            
            // Simulate a bounce on the invisible top of the box
            
            float currentXVelocity = myRigidBody.velocity.x;
            myRigidBody.velocity = Vector3.zero;
            myRigidBody.mass = 0.4f;
            if(Time.timeScale == 0.5f)
            {
                myRigidBody.AddForce(new Vector3(currentXVelocity*10*2, 20000, 0));
            }else{
                myRigidBody.AddForce(new Vector3(currentXVelocity*10, 10000, 0));    
            }
            
            Invoke("ResetCanFakeBounce", 0.6f);
            IncreaseBounces();
        }
    }
    
    void OnCollisionExit(Collision other) {
    }
    
    /// <summary>
    /// Called by name through Invoke from OnCollisionEnter. It allows the next lid bounce.
    /// </summary>
    private void ResetCanFakeBounce()
    {
        canFakeBounce = true;
    }
}
