using UnityEngine;

[System.Serializable]
public class Bumper : MonoBehaviour
{
    public GameObject affectTarget;     // mesh to animated the light on
    
    public AudioClip sndHitBumper;
   
    public int bumperScore = 10;     // points per bumper
 
    private Player gamePlayer;
    private LevelDirector levelDirector;

    private BackLayerColor backLayerColor;

    private float tElapsed;	    
    private float tSinceHit = 1;
    
    private GameObject transparentClone;
    private float tClone;
    private Shader cloneShader;
    
    private Transform thisTransform;

    /// <summary>
    /// Update reads BackLayerColor every frame, so affectTarget must carry that component.
    /// </summary>
    public virtual void Awake ()
    {		
	    // cache the game player object
	    gamePlayer = Player.Get();
        levelDirector = LevelDirector.Get();

        backLayerColor = (BackLayerColor)affectTarget.GetComponent("BackLayerColor");
		cloneShader = Shader.Find("Transparent/Diffuse");
        
        thisTransform = transform;
    }
    
    public virtual void OnDisable()
    {
        // If the level is unloaded with an active clone, then
        // make sure the fade-out animation stops, otherwise the
        // bumper will not revert to its original location or scale.
        DestroyAllClones();
    }
    
    /// <summary>
    /// A non-static bumper gets one hidden transparent copy of affectTarget, which grows and fades
    /// on each hit. Its Bumper script, mesh collider and children are removed so the copy neither
    /// scores nor collides.
    /// </summary>
    public virtual void Start()
    {
        // set up flash-on-hit    
        if (false == gameObject.isStatic)
        {
		    transparentClone = (GameObject)Instantiate(affectTarget, affectTarget.transform.position, affectTarget.transform.localRotation);
		    transparentClone.transform.localScale = affectTarget.transform.localScale;
		    transparentClone.renderer.enabled = true;

		    // make the bumper render with transparency
		    transparentClone.renderer.material.shader = cloneShader;
		    transparentClone.renderer.material.color = new Color(1, 1, 1, 1);
		    transparentClone.name = "Bumper Clone";
       			
		    // remove all scripts, mesh colliders, and possible child objects
		    Destroy(transparentClone.GetComponent("Bumper"));
		    Destroy((MeshCollider)transparentClone.GetComponent(typeof(MeshCollider)));				
		    foreach (Transform t in transparentClone.transform)
		    {
			    Destroy(t.gameObject);
		    }
            transparentClone.active = false;
            gameObject.isStatic = true;
        }
    }

    public virtual void Update ()
    {
	    // Both timers run at twice real time. The hit flash lasts 0.5 s, and the sine glow repeats
	    // about every 3.14 s.
	    tElapsed += Time.deltaTime * 2.0f;
	    if (tSinceHit < 1)
	        tSinceHit += Time.deltaTime * 2.0f;
	
	    // pulsate to a sign wave
	    float glow = 0.85f + 0.15f * Mathf.Sin(tElapsed);
	    
	    // flash on hit
	    if (tSinceHit < 1)
	        glow += 1 - tSinceHit;
	        
        // update backdrop
        Color c = backLayerColor.GetCurrentColor() * 2.0f;  
	    // Emission is the backdrop colour doubled, times glow. Glow swings between 0.7 and 1.0,
	    // and right after a hit it gains up to 1 more, fading to nothing in 0.5 s. Alpha keeps the
	    // backdrop's own value.
	    affectTarget.renderer.material.SetColor("_Emission", new Color(c.r * glow, c.g * glow, c.b * glow, c.a));
	    
		if (null != transparentClone && transparentClone.active)
		{
			tClone += Time.deltaTime * 2.0f;
			// The clone animates for 0.5 s, growing from 1x to 2x scale while its alpha drops from
			// 1 to 0, and is then hidden.
			if (tClone >= 1)
			{		
				transparentClone.active = false;
			}
			else
			{				
				transparentClone.renderer.material.color = new Color(c.r, c.g, c.b, 1 - tClone);
				transparentClone.transform.localScale = affectTarget.transform.localScale * (1 + tClone);
			}
		}	
    }

    public virtual void OnCollisionEnter(Collision collisionInfo) 
    {
		if (collisionInfo.gameObject.tag == "Ball")
		{		
		    Ball ball = (Ball)collisionInfo.gameObject.GetComponent("Ball");
		    int multiplier = ball.GetBumperMultiplier();		    
		    
		    // The flash restarts even in boss-run mode, where no score or multiplier increase is
		    // given.
		    tSinceHit = 0;
		    
		    // add points for hitting the bumper
		    if (null != levelDirector && false == levelDirector.InBossRunMode())
		    {
		        // The multiplier is read before it is increased, so with bumperScore 10 and
		        // multiplier 3 this hit scores 30. The increase applies from the next hit on.
		        gamePlayer.AddScoreAnimated(ball, bumperScore*multiplier, thisTransform.position, new Color(1, 1, 1, 1), 0.2f);
     		    ball.IncreaseBumperMultiplier(1);
     		}
            
                                  
            // make a sound for the bumper
            SFXDirector.Play(sndHitBumper, thisTransform.position * 0.02f, 1);
            
			if (null != transparentClone)
			{
				transparentClone.active = true;
				// The clone is a separate root object, so it is re-placed on affectTarget at each
				// hit.
				transparentClone.transform.position = affectTarget.transform.position;
			}
			tClone = 0;
		}
    }
    
    public virtual void DestroyAllClones()
    {
        if (null != transparentClone)
            transparentClone.active = false;
    }
}
