/*
 * Controls how an enemy looks and how it moves under physics. Start chooses one of two looks. One
 * is a VectorLine wireframe built from the vertex set that vectorName names. The other, used when
 * quality is low or the flash intensity setting is low, is a glowing MeshRenderer. Start then
 * looks up the player and may schedule peg spawning. Update fades the enemy in over half a second
 * and can cycle its color. Every visual change goes through ChangeColor, which drives whichever
 * renderer Start created and stores the result in vectorColor. FixedUpdate pushes the enemy away
 * from or toward the player's balls and can spin it. OnCollisionEnter then kicks balls away, and
 * OnDestroy frees the per-enemy material.
 */
using UnityEngine;

[System.Serializable]
public class EnemyBase : MonoBehaviour {

	public float splitFactor;

	/// <summary>
	/// Base wireframe width. Start multiplies it by the wireframe thickness setting, and in the
	/// in-game gray-gradient branch also divides it by three. For example, 8 with a setting of 1.5
	/// gives 12, or 4 in that branch.
	/// </summary>
	public float lineThickness = 8;
	/// <summary>
	/// Picks the vertex set in Start by exact, case-sensitive string comparison. The names handled
	/// are Cube, Pyramid, Sphere, Cylinder, Octa, Wheel, Diamond, Asteroid and Gengon.
	/// </summary>
	public string vectorName;
	/// <summary>
	/// Holds the color currently shown. ChangeColor rewrites it, and the color cycle rewrites its
	/// RGB each frame. Its alpha matters at start only on the mesh path, where Start applies it
	/// directly.
	/// </summary>
	public Color vectorColor;
	public string sourcePrefabName;
	/// <summary>
	/// Gates both the fade-in and the color cycle in Update. When it is false, Update changes
	/// nothing visual, even if colorCycle is true.
	/// </summary>
	public bool canFadeIn = true;
	/// <summary>
	/// Only takes effect while canFadeIn is true; see Update.
	/// </summary>
	public bool colorCycle = false;
	/// <summary>
	/// Per-channel rate of the color cycle in radians per second, with x, y and z driving red,
	/// green and blue. A value of 0 freezes that channel at the value its offset gives.
	/// </summary>
	public Vector3 colorCycleFreq = new Vector3(0,0,0);
	/// <summary>
	/// Per-channel phase in radians, added before the sine or cosine is taken. It lets enemies with
	/// the same frequency show different colors at the same moment.
	/// </summary>
	public Vector3 colorCycleOffset = new Vector3(0,0,0);
	public Vector3 shieldScaleOffset = new Vector3(1,1,1);
	/// <summary>
	/// Checked before attractPlayerBalls in FixedUpdate, so when both are true the enemy only
	/// avoids balls.
	/// </summary>
	public bool avoidPlayerBalls = false;
	public bool attractPlayerBalls = false;
	/// <summary>
	/// Only its sign is read here, and Start forces it to 0 outside the normal game type.
	/// </summary>
	public float spawnPegFrequency = 0;
	/// <summary>
	/// Adds a constant torque in FixedUpdate and makes ball collisions throw the ball in a random
	/// direction.
	/// </summary>
	public bool superSpin = false;

	//  Private Variables
	VectorLine line;
	/// <summary>
	/// Vertex list handed to the VectorLine. The inline labels in the Pyramid set show the points
	/// are laid out in pairs, one pair per edge.
	/// </summary>
	Vector3[] linePoints;
	/// <summary>
	/// Runs from 0 to 1 and doubles as the alpha passed to ChangeColor, so 1 means fully faded in.
	/// </summary>
	float fadeInTime = 0;
	/// <summary>
	/// Set in Start only when an object named Player exists. FixedUpdate reads its ballsInPlay
	/// whenever avoidPlayerBalls or attractPlayerBalls is set.
	/// </summary>
	Player playerScript;
	/// <summary>
	/// Assigned only on the low-quality path in Start, and line only on the wireframe path. After
	/// Start, exactly one of the two is non-null, and ChangeColor relies on that to decide what to
	/// update.
	/// </summary>
	MeshRenderer meshRenderer;
	/// <summary>
	/// Cached in Start. If the object has no Rigidbody it stays null and FixedUpdate does nothing.
	/// </summary>
	Rigidbody thisRigidbody;
	/// <summary>
	/// Set only in the in-game gray-gradient branch of Start, to a per-enemy copy of the material,
	/// so that OnDestroy can release that copy.
	/// </summary>
	Material lineMaterial;

	/// <summary>
	/// Virtual so subclasses can add effects before removal. Unity defers the actual destruction to
	/// the end of the current frame, and then OnDestroy runs.
	/// </summary>
	public virtual void DestroyEnemy (){
		
		//  Destroy this enemy
		Destroy (gameObject);
	}

	/// <summary>
	/// Materials created with Instantiate are not freed along with the GameObject, so the copy made
	/// in Start must be destroyed here. On every other path lineMaterial is null and nothing is
	/// destroyed.
	/// </summary>
	public virtual void OnDestroy (){

		//  Release this enemy's copy of the line material
		if (null != lineMaterial)
			Destroy (lineMaterial);
	}

	/// <summary>
	/// The single route for visual changes: ChangeAlpha, Update and Start all call it. Both
	/// renderer paths use the same visibility rule: an alpha of exactly 0 disables the renderer and
	/// any positive alpha enables it. On the first fade-in frame, with an alpha of about 0.03, the
	/// renderer is already switched back on.
	/// </summary>
	public virtual void ChangeColor (Color newColor){

		//  If this object has a vector graphic attached...
		if(null != line){
			// Gives the line itself the requested color, alpha included.
			Vector.SetColor(line, newColor);

			// vectorObject's material is given an opaque tint, so on this path the renderer's
			// enabled flag is what hides the enemy at alpha 0.
			if(null != line.vectorObject){
		    	line.vectorObject.renderer.material.color = new Color(newColor.r, newColor.g, newColor.b, 1);
				if (newColor.a == 0)
					line.vectorObject.renderer.enabled = false;
				else
					line.vectorObject.renderer.enabled = true;
			}
		}

		// On the mesh path, reading material gives this renderer its own instance, so changing the
		// color does not affect other enemies that use glowfram.
		if (null != meshRenderer){
    		// Sets the shader's emission property as well as the main color, so the glow follows
    		// the same color and fade.
    		meshRenderer.material.SetColor("_Emission", newColor);
    		meshRenderer.material.color = newColor;
			if (newColor.a == 0)
				meshRenderer.enabled = false;
			else
				meshRenderer.enabled = true;
		}

		//  Update our stored color value
		vectorColor = newColor;
	}

	/// <summary>
	/// Keeps the current RGB and replaces only the alpha. For example, with vectorColor at (1, 0,
	/// 0, 1), ChangeAlpha(0.5) shows (1, 0, 0, 0.5) and stores it back into vectorColor.
	/// </summary>
	public virtual void ChangeAlpha (float value){
		ChangeColor(new Color(vectorColor.r, vectorColor.g, vectorColor.b, value));
	}

	/*
	 * Start is called just before any of the Update methods is called the first time.
	 */
	public virtual void Start (){

		// Must come before the InvokeRepeating check at the end of Start. Forcing the value to 0
		// here is what stops peg spawning outside the normal game type.
		if (ConfigurationDirector.GetCurrentGameType() != GameType.NORMAL)
			spawnPegFrequency = 0;

		thisRigidbody = (Rigidbody)rigidbody;

		// The first flash threshold, 0.11, decides between wireframe and mesh; a second threshold,
		// 0.26, below decides the material. For example, high quality with a flash of 0.2 in the
		// Game level gives the gray gradient line, and a flash of 0.05 gives the mesh renderer.
		if (ConfigurationDirector.GetHighQuality() && ConfigurationDirector.GetFlashIntensity() >= 0.11f){
			
			//  Create the vector shape object for this enemy
			if("Cube" == vectorName)
	            linePoints = new Vector3[] {
	                new Vector3(-0.5f, -0.5f,  0.5f), new Vector3(0.5f, -0.5f,  0.5f),
	                new Vector3(-0.5f, 0.5f,  0.5f), new Vector3(-0.5f, -0.5f,  0.5f), new Vector3(0.5f, -0.5f,  0.5f),
	                new Vector3(0.5f, 0.5f,  0.5f), new Vector3(0.5f, 0.5f,  0.5f), new Vector3(-0.5f, 0.5f,  0.5f), new Vector3(-0.5f, 0.5f, -0.5f),
	                new Vector3(-0.5f, 0.5f,  0.5f), new Vector3(0.5f, 0.5f,  0.5f), new Vector3(0.5f, 0.5f, -0.5f),
	                new Vector3(0.5f, 0.5f, -0.5f), new Vector3(-0.5f, 0.5f, -0.5f), new Vector3(-0.5f, -0.5f, -0.5f),
	                new Vector3(-0.5f, 0.5f, -0.5f), new Vector3(0.5f, 0.5f, -0.5f), new Vector3(0.5f, -0.5f, -0.5f),
	                new Vector3(0.5f, -0.5f, -0.5f), new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(-0.5f, -0.5f,  0.5f),
	                new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, -0.5f, -0.5f), new Vector3(0.5f, -0.5f,  0.5f)
	    		};
			else if("Pyramid" == vectorName)
	            linePoints = new Vector3[] {
	                new Vector3(0f, 1f, 0f), new Vector3(-0.5f, 0f, 0.5f), // fwd left
	                new Vector3(-0.5f, 0f, 0.5f), new Vector3(0.5f, 0f, 0.5f), // bottom forward
	                new Vector3(0.5f, 0f, 0.5f), new Vector3(0f, 1f, 0f), // fwd right
	                new Vector3(0f, 1f, 0f), new Vector3(-0.5f, 0f, -0.5f), // back left
	                new Vector3(-0.5f, 0f, -0.5f), new Vector3(-0.5f, 0f, 0.5f), // bottom left
	                new Vector3(0f, 1f, 0f), new Vector3(0.5f, 0f, -0.5f), // back right
	                new Vector3(0.5f, 0f, -0.5f), new Vector3(-0.5f, 0f, -0.5f), // bottom back
	                new Vector3(0.5f, 0f, 0.5f), new Vector3(0.5f, 0f, -0.5f), // bottom right

	                // SPLIT BOTTOM
	                new Vector3(0.5f, 0f, 0.5f), new Vector3(0,0,0),
	                new Vector3(0,0,0), new Vector3(0.5f, 0f, -0.5f),
	                new Vector3(-0.5f, 0f, 0.5f), new Vector3(0,0,0),
	                new Vector3(-0.5f, 0f, -0.5f), new Vector3(0,0,0)
	    		};
			else if("Sphere" == vectorName)
	            linePoints = new Vector3[] {
	                // TOP
	                new Vector3(-0.707f, 0.707f, 0), new Vector3(0, 0.707f, -0.707f),
	                new Vector3(0, 0.707f, -0.707f), new Vector3(-0.707f, 0, -0.707f),
	                new Vector3(-0.707f, 0, -0.707f), new Vector3(-0.707f, 0.707f, 0),
	                new Vector3(0, 0.707f, -0.707f), new Vector3(0, 0, -1),
	                new Vector3(0, 0, -1), new Vector3(-0.707f, 0,- 0.707f),
	                new Vector3(0, 0, -1), new Vector3(0, -0.707f, -0.707f),
	                new Vector3(0, -0.707f, -0.707f), new Vector3(-0.707f, 0, -0.707f),
	                new Vector3(0, 0, -1), new Vector3(0.707f, 0, -0.707f),
	                new Vector3(0.707f, 0, -0.707f), new Vector3(0, -0.707f, -0.707f),
	                new Vector3(0.707f, 0, -0.707f), new Vector3(0.707f, -0.707f, 0),
	                new Vector3(0.707f, -0.707f, 0), new Vector3(0, -0.707f, -0.707f),
	                new Vector3(0.707f, 0, -0.707f), new Vector3(1, 0, 0),
	                new Vector3(1, 0, 0), new Vector3(0.707f, -0.707f, 0),
	                new Vector3(1, 0, 0), new Vector3(0.707f, 0, 0.707f),
	                new Vector3(0.707f, 0, 0.707f), new Vector3(0.707f, -0.707f, 0),
	                new Vector3(1, 0, 0), new Vector3(0.707f, 0.707f, 0),
	                new Vector3(0.707f, 0.707f, 0), new Vector3(0.707f, 0, 0.707f),
	                new Vector3(0.707f, 0.707f, 0), new Vector3(0, 0.707f, 0.707f),
	                new Vector3(0, 0.707f, 0.707f), new Vector3(0.707f, 0, 0.707f),
	                new Vector3(0.707f, 0.707f, 0), new Vector3(0, 1, 0),
	                new Vector3(0, 1, 0), new Vector3(0, 0.707f, 0.707f),
	                new Vector3(0, 1, 0), new Vector3(-0.707f, 0.707f, 0),
	                new Vector3(-0.707f, 0.707f, 0), new Vector3(0, 0.707f, 0.707f),
	                new Vector3(0, 1, 0), new Vector3(0, 0.707f, -0.707f),
	                
	                // SIDES
	                new Vector3(-1, 0, 0), new Vector3(-0.707f, 0, -0.707f),
	                new Vector3(-0.707f, 0, -0.707f), new Vector3(-0.707f, -0.707f, 0),
	                new Vector3(-0.707f, -0.707f, 0), new Vector3(-1, 0, 0),
	                new Vector3(0, -0.707f, -0.707f), new Vector3(-0.707f, -0.707f, 0),
	                new Vector3(0, -0.707f, -0.707f), new Vector3(0, -1, 0),
	                new Vector3(0, -1, 0), new Vector3(-0.707f, -0.707f, 0), 
	                new Vector3(0.707f, -0.707f, 0), new Vector3(0, -1, 0),
	                new Vector3(0.707f, -0.707f, 0), new Vector3(0, -0.707f, 0.707f),
	                new Vector3(0, -0.707f, 0.707f), new Vector3(0, -1, 0),
	                new Vector3(0.707f, 0, 0.707f), new Vector3(0, -0.707f, 0.707f),
	                new Vector3(0.707f, 0, 0.707f), new Vector3(0, 0, 1),
	                new Vector3(0, 0, 1), new Vector3(0, -0.707f, 0.707f),
	                new Vector3(0, 0.707f, 0.707f), new Vector3(0, 0, 1),
	                new Vector3(0, 0.707f, 0.707f), new Vector3(-0.707f, 0, 0.707f),
	                new Vector3(-0.707f, 0, 0.707f), new Vector3(0, 0, 1),
	                new Vector3(-0.707f, 0.707f, 0), new Vector3(-0.707f, 0, 0.707f),
	                new Vector3(-0.707f, 0.707f, 0), new Vector3(-1, 0, 0),
	                new Vector3(-1, 0, 0), new Vector3(-0.707f, 0, 0.707f),
	                new Vector3(0.707f, 0, -0.707f), new Vector3(0.707f, 0.707f, 0),
	                new Vector3(0.707f, 0, -0.707f), new Vector3(0, 0.707f, -0.707f),
	                new Vector3(0, 0.707f, -0.707f), new Vector3(0.707f, 0.707f, 0),
	                new Vector3(-0.707f, 0, 0.707f), new Vector3(0, -0.707f, 0.707f),
	                new Vector3(-0.707f, 0, 0.707f), new Vector3(-0.707f, -0.707f, 0),
	                new Vector3(-0.707f, -0.707f, 0), new Vector3(0, -0.707f, 0.707f)
	    		};
			else if("Cylinder" == vectorName)
	            linePoints = new Vector3[] {
	                // TOP
					new Vector3(-1f, 0f, 0f), new Vector3(-0.707f, 0f, -0.707f),
					new Vector3(-0.707f, 0f, -0.707f), new Vector3(0f, 0f, 0f),
					new Vector3(0f, 0f, 0f), new Vector3(-1f, 0f, 0f),
					new Vector3(-0.707f, 0f, -0.707f), new Vector3(0f, 0f, -1f),
					new Vector3(0f, 0f, -1f), new Vector3(0f, 0f, 0f),
					new Vector3(0f, 0f, -1f), new Vector3(0.707f, 0f, -0.707f),
					new Vector3(0.707f, 0f, -0.707f), new Vector3(0f, 0f, 0f),
					new Vector3(0.707f, 0f, -0.707f), new Vector3(1f, 0f, 0f),
					new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 0f),
					new Vector3(1f, 0f, 0f), new Vector3(0.707f, 0f, 0.707f),
					new Vector3(0.707f, 0f, 0.707f), new Vector3(0f, 0f, 0f),
					new Vector3(0.707f, 0f, 0.707f), new Vector3(0f, 0f, 1f),
					new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, 0f),
					new Vector3(0f, 0f, 0f), new Vector3(-0.707f, 0f, 0.707f),
					new Vector3(-0.707f, 0f, 0.707f), new Vector3(-1f, 0f, 0f),
					new Vector3(0f, 0f, 1f), new Vector3(-0.707f, 0f, 0.707f),	
					new Vector3(-1f, 0f, 0f), new Vector3(-0.707f, 2f, -0.707f),
					new Vector3(-0.707f, 2f, -0.707f), new Vector3(-0.707f, 0f, -0.707f),
					new Vector3(-0.707f, 2f, -0.707f), new Vector3(0f, 2f, -1f),
					new Vector3(0f, 2f, -1f), new Vector3(-0.707f, 0f, -0.707f),
					new Vector3(0f, 2f, -1f), new Vector3(0f, 0f, -1f),
					new Vector3(0f, 2f, -1f), new Vector3(0.707f, 2f, -0.707f),
					new Vector3(0.707f, 2f, -0.707f), new Vector3(0f, 0f, -1f),
					new Vector3(0.707f, 2f, -0.707f), new Vector3(0.707f, 0f, -0.707f),
					new Vector3(0.707f, 2f, -0.707f), new Vector3(1f, 2f, 0f),
					new Vector3(1f, 2f, 0f), new Vector3(0.707f, 0f, -0.707f),
					new Vector3(1f, 2f, 0f), new Vector3(1f, 0f, 0f),
					new Vector3(1f, 2f, 0f), new Vector3(0.707f, 2f, 0.707f),
					new Vector3(0.707f, 2f, 0.707f), new Vector3(1f, 0f, 0f),
					new Vector3(0.707f, 2f, 0.707f), new Vector3(0.707f, 0f, 0.707f),
					new Vector3(0.707f, 2f, 0.707f), new Vector3(0f, 2f, 1f),
					new Vector3(0f, 2f, 1f), new Vector3(0.707f, 0f, 0.707f),
					new Vector3(0f, 2f, 1f), new Vector3(0f, 0f, 1f),
					new Vector3(0f, 2f, 1f), new Vector3(-0.707f, 2f, 0.707f),
					new Vector3(-0.707f, 2f, 0.707f), new Vector3(0f, 0f, 1f),
					new Vector3(-0.707f, 2f, 0.707f), new Vector3(-0.707f, 0f, 0.707f),
					new Vector3(-0.707f, 2f, 0.707f), new Vector3(-1f, 2f, 0f),
					new Vector3(-1f, 2f, 0f), new Vector3(-0.707f, 0f, 0.707f),
					new Vector3(-1f, 2f, 0f), new Vector3(-1f, 0f, 0f),
					new Vector3(-1f, 2f, 0f), new Vector3(-0.707f, 2f, -0.707f),
					new Vector3(-1f, 2f, 0f), new Vector3(0f, 2f, 0f),
					new Vector3(0f, 2f, 0f), new Vector3(-0.707f, 2f, -0.707f),
					new Vector3(-0.707f, 2f, 0.707f), new Vector3(0f, 2f, 0f),
					new Vector3(0f, 2f, 1f), new Vector3(0f, 2f, 0f),
					new Vector3(0.707f, 2f, -0.707f), new Vector3(0f, 2f, 0f),
					new Vector3(0f, 2f, 0f), new Vector3(1f, 2f, 0f),
					new Vector3(0f, 2f, -1f), new Vector3(0f, 2f, 0f),	
					new Vector3(0f, 2f, 0f), new Vector3(0.707f, 2f, 0.707f),
	    		};
			else if("Octa" == vectorName)
	            linePoints = new Vector3[] {
					//TOP
	                new Vector3(-0.707f, 0.5f, 0.5f), new Vector3(-0.707f, 0.5f, -0.5f),
	                new Vector3(-0.707f, 0.5f, -0.5f), new Vector3(-0.707f, -0.5f, -0.5f),
	                new Vector3(-0.707f, -0.5f, -0.5f), new Vector3(-0.707f, 0.5f, 0.5f),
	                new Vector3(-0.707f, 0.5f, -0.5f), new Vector3(0f, 0f, -1f),
	                new Vector3(0f, 0f, -1f), new Vector3(-0.707f, -0.5f, -0.5f),
	                new Vector3(0f, 0f, -1f), new Vector3(0f, -1f, 0f),
	                new Vector3(0f, -1f, 0f), new Vector3(-0.707f, -0.5f, -0.5f),
	                new Vector3(0f, 0f, -1f), new Vector3(0.707f, -0.5f, -0.5f),
	                new Vector3(0.707f, -0.5f, -0.5f), new Vector3(0f, -1f, 0f),
	                new Vector3(0.707f, -0.5f, -0.5f), new Vector3(0.707f, -0.5f, 0.5f),
	                new Vector3(0.707f, -0.5f, 0.5f), new Vector3(0f, -1f, 0f),
	                new Vector3(0.707f, -0.5f, -0.5f), new Vector3(0.707f, 0.5f, -0.5f),
	                new Vector3(0.707f, 0.5f, -0.5f), new Vector3(0.707f, -0.5f, 0.5f),
	                new Vector3(0.707f, 0.5f, -0.5f), new Vector3(0.707f, 0.5f, 0.5f),
	                new Vector3(0.707f, 0.5f, 0.5f), new Vector3(0.707f, -0.5f, 0.5f),
	                new Vector3(0.707f, 0.5f, -0.5f), new Vector3(0f, 1f, 0f),
	                new Vector3(0f, 1f, 0f), new Vector3(0.707f, 0.5f, 0.5f),
	                new Vector3(0f, 1f, 0f), new Vector3(-0.707f, 0.5f, 0.5f),
	                new Vector3(-0.707f, 0.5f, 0.5f), new Vector3(0.707f, 0.5f, 0.5f),
	                new Vector3(0f, 1f, 0f), new Vector3(-0.707f, 0.5f, -0.5f),
	                new Vector3(0f, 0f, -1f), new Vector3(0.707f, 0.5f, -0.5f),
	                new Vector3(-0.707f, 0.5f, -0.5f), new Vector3(0.707f, 0.5f, -0.5f),
	                new Vector3(-0.707f, -0.5f, -0.5f), new Vector3(-0.707f, -0.5f, 0.5f),
	                new Vector3(-0.707f, -0.5f, 0.5f), new Vector3(-0.707f, 0.5f, 0.5f),	                
	                new Vector3(0f, -1f, 0f), new Vector3(-0.707f, -0.5f, 0.5f),
	                new Vector3(0f, -1f, 0f), new Vector3(0f, 0f, 1f),
	                new Vector3(0f, 0f, 1f), new Vector3(-0.707f, -0.5f, 0.5f),
	                new Vector3(0.707f, -0.5f, 0.5f), new Vector3(0f, 0f, 1f),
	                new Vector3(0.707f, 0.5f, 0.5f), new Vector3(0f, 0f, 1f),
	                new Vector3(0f, 0f, 1f), new Vector3(-0.707f, 0.5f, 0.5f)
	    		};
			else if("Wheel" == vectorName)
	            linePoints = new Vector3[] {
					new Vector3(-0.566f, 0.25f, -0.566f), new Vector3(-0.742f, 0f, -0.742f),
	                new Vector3(-0.742f, 0f, -0.742f), new Vector3(-0.8f, 0.25f, 0f),
	                new Vector3(-0.8f, 0.25f, 0f), new Vector3(-0.566f, 0.25f, -0.566f),
	                new Vector3(-0.742f, 0f, -0.742f), new Vector3(-1.05f, 0f, 0f),
	                new Vector3(-1.05f, 0f, 0f), new Vector3(-0.8f, 0.25f, 0f),
					new Vector3(-1.05f, 0f, 0f), new Vector3(-0.566f, 0.25f, 0.566f),
	                new Vector3(-0.566f, 0.25f, 0.566f), new Vector3(-0.8f, 0.25f, 0f),
					new Vector3(-1.05f, 0f, 0f), new Vector3(-0.742f, 0f, 0.742f),
	                new Vector3(-0.742f, 0f, 0.742f), new Vector3(-0.566f, 0.25f, 0.566f),
					new Vector3(-0.742f, 0f, 0.742f), new Vector3(0f, 0.25f, 0.8f),
	                new Vector3(0f, 0.25f, 0.8f), new Vector3(-0.566f, 0.25f, 0.566f),
					new Vector3(-0.742f, 0f, 0.742f), new Vector3(0f, 0f, 1.05f),
	                new Vector3(0f, 0f, 1.05f), new Vector3(0f, 0.25f, 0.8f),
					new Vector3(0f, 0f, 1.05f), new Vector3(0.566f, 0.25f, 0.566f),
	                new Vector3(0.566f, 0.25f, 0.566f), new Vector3(0f, 0.25f, 0.8f),
					new Vector3(0f, 0f, 1.05f), new Vector3(0.742f, 0f, 0.742f),
	                new Vector3(0.742f, 0f, 0.742f), new Vector3(0.566f, 0.25f, 0.566f),
					new Vector3(0.742f, 0f, 0.742f), new Vector3(0.8f, 0.25f, 0f),
	                new Vector3(0.8f, 0.25f, 0f), new Vector3(0.566f, 0.25f, 0.566f),
					new Vector3(0.742f, 0f, 0.742f), new Vector3(1.05f, 0f, 0f),
	                new Vector3(1.05f, 0f, 0f), new Vector3(0.8f, 0.25f, 0f),
					new Vector3(1.05f, 0f, 0f), new Vector3(0.566f, 0.25f, -0.566f),
	                new Vector3(0.566f, 0.25f, -0.566f), new Vector3(0.8f, 0.25f, 0f),
					new Vector3(1.05f, 0f, 0f), new Vector3(0.742f, 0f, -0.742f),
	                new Vector3(0.742f, 0f, -0.742f), new Vector3(0.566f, 0.25f, -0.566f),
					new Vector3(0.742f, 0f, -0.742f), new Vector3(0f, 0.25f, -0.8f),
	                new Vector3(0f, 0.25f, -0.8f), new Vector3(0.566f, 0.25f, -0.566f),
					new Vector3(0.742f, 0f, -0.742f), new Vector3(0f, 0f, -1.05f),
	                new Vector3(0f, 0f, -1.05f), new Vector3(0f, 0.25f, -0.8f),
					new Vector3(0f, 0f, -1.05f), new Vector3(-0.566f, 0.25f, -0.566f),
	                new Vector3(-0.566f, 0.25f, -0.566f), new Vector3(0f, 0.25f, -0.8f),
					new Vector3(0f, 0f, -1.05f), new Vector3(-0.742f, 0f, -0.742f),
	                // SPLIT 1
					new Vector3(-0.389f, 0f, -0.389f), new Vector3(-0.566f, 0.25f, -0.566f),
	                new Vector3(-0.566f, 0.25f, -0.566f), new Vector3(-0.55f, 0f, 0f),
	                new Vector3(-0.55f, 0f, 0f), new Vector3(-0.389f, 0f, -0.389f),
					new Vector3(-0.8f, 0.25f, 0f), new Vector3(-0.55f, 0f, 0f),
	                new Vector3(-0.8f, 0.25f, 0f), new Vector3(-0.389f, 0f, 0.389f),
					new Vector3(-0.389f, 0f, 0.389f), new Vector3(-0.55f, 0f, 0f),
					new Vector3(-0.566f, 0.25f, 0.566f), new Vector3(-0.389f, 0f, 0.389f),
	                new Vector3(-0.566f, 0.25f, 0.566f), new Vector3(0f, 0f, 0.55f),
					new Vector3(0f, 0f, 0.55f), new Vector3(-0.389f, 0f, 0.389f),
	                new Vector3(0f, 0.25f, 0.8f), new Vector3(0f, 0f, 0.55f),
					new Vector3(0f, 0.25f, 0.8f), new Vector3(0.389f, 0f, 0.389f),
	                new Vector3(0.389f, 0f, 0.389f), new Vector3(0f, 0f, 0.55f),
					new Vector3(0.566f, 0.25f, 0.566f), new Vector3(0.389f, 0f, 0.389f),
	                new Vector3(0.566f, 0.25f, 0.566f), new Vector3(0.55f, 0f, 0f),
					new Vector3(0.55f, 0f, 0f), new Vector3(0.389f, 0f, 0.389f),
	                new Vector3(0.8f, 0.25f, 0f), new Vector3(0.55f, 0f, 0f),
					new Vector3(0.8f, 0.25f, 0f), new Vector3(0.389f, 0f, -0.389f),
	                new Vector3(0.389f, 0f, -0.389f), new Vector3(0.55f, 0f, 0f),
					new Vector3(0.566f, 0.25f, -0.566f), new Vector3(0.389f, 0f, -0.389f),
	                new Vector3(0.566f, 0.25f, -0.566f), new Vector3(0f, 0f, -0.55f),
					new Vector3(0f, 0f, -0.55f), new Vector3(0.389f, 0f, -0.389f),
	                new Vector3(0f, 0.25f, -0.8f), new Vector3(0f, 0f, -0.55f),
					new Vector3(0f, 0.25f, -0.8f), new Vector3(-0.389f, 0f, -0.389f),
	                new Vector3(-0.389f, 0f, -0.389f), new Vector3(0f, 0f, -0.55f),
	                new Vector3(-0.566f, -0.25f, -0.566f), new Vector3(-0.389f, 0f, -0.389f),
	    			new Vector3(-0.389f, 0f, -0.389f), new Vector3(-0.8f, -0.25f, 0f),
	    			new Vector3(-0.8f, -0.25f, 0f), new Vector3(-0.566f, -0.25f, -0.566f),
	    			new Vector3(-0.55f, 0f, 0f), new Vector3(-0.8f, -0.25f, 0f),
	    			new Vector3(-0.55f, 0f, 0f), new Vector3(-0.566f, -0.25f, 0.566f),
	                new Vector3(-0.566f, -0.25f, 0.566f), new Vector3(-0.8f, -0.25f, 0f),
	                new Vector3(-0.389f, 0f, 0.389f), new Vector3(-0.566f, -0.25f, 0.566f),
	                new Vector3(-0.389f, 0f, 0.389f), new Vector3(0f, -0.25f, 0.8f),
	                new Vector3(0f, -0.25f, 0.8f), new Vector3(-0.566f, -0.25f, 0.566f),
					new Vector3(0f, 0f, 0.55f), new Vector3(0f, -0.25f, 0.8f),
	                new Vector3(0f, 0f, 0.55f), new Vector3(0.566f, -0.25f, 0.566f),
	                new Vector3(0.566f, -0.25f, 0.566f), new Vector3(0f, -0.25f, 0.8f),
					new Vector3(0.389f, 0f, 0.389f), new Vector3(0.566f, -0.25f, 0.566f),
					new Vector3(0.389f, 0f, 0.389f), new Vector3(0.8f, -0.25f, 0f),
					new Vector3(0.8f, -0.25f, 0f), new Vector3(0.566f, -0.25f, 0.566f),
					new Vector3(0.55f, 0f, 0f), new Vector3(0.8f, -0.25f, 0f),
					new Vector3(0.55f, 0f, 0f), new Vector3(0.566f, -0.25f, -0.566f),
					new Vector3(0.566f, -0.25f, -0.566f), new Vector3(0.8f, -0.25f, 0f),
					new Vector3(0.389f, 0f, -0.389f), new Vector3(0.566f, -0.25f, -0.566f),
					new Vector3(0.389f, 0f, -0.389f), new Vector3(0f, -0.25f, -0.8f),
	                new Vector3(0f, -0.25f, -0.8f), new Vector3(0.566f, -0.25f, -0.566f),
					new Vector3(0f, 0f, -0.55f), new Vector3(0f, -0.25f, -0.8f),
	                new Vector3(0f, 0f, -0.55f), new Vector3(-0.566f, -0.25f, -0.566f),
					new Vector3(-0.566f, -0.25f, -0.566f), new Vector3(0f, -0.25f, -0.8f),
	                new Vector3(-0.742f, 0f, -0.742f), new Vector3(-0.566f, -0.25f, -0.566f),
					new Vector3(-0.566f, -0.25f, -0.566f), new Vector3(-1.05f, 0f, 0f),
	                new Vector3(-0.8f, -0.25f, 0f), new Vector3(-1.05f, 0f, 0f),
					new Vector3(-0.8f, -0.25f, 0f), new Vector3(-0.742f, 0f, 0.742f),
	                new Vector3(-0.566f, -0.25f, 0.566f), new Vector3(-0.742f, 0f, 0.742f),
					new Vector3(-0.566f, -0.25f, 0.566f), new Vector3(0f, 0f, 1.05f),
					new Vector3(0f, -0.25f, 0.8f), new Vector3(0f, 0f, 1.05f),
					new Vector3(0f, -0.25f, 0.8f), new Vector3(0.742f, 0f, 0.742f),
					new Vector3(0.566f, -0.25f, 0.566f), new Vector3(0.742f, 0f, 0.742f),
					new Vector3(0.566f, -0.25f, 0.566f), new Vector3(1.05f, 0f, 0f),
					new Vector3(0.8f, -0.25f, 0f), new Vector3(1.05f, 0f, 0f),
					new Vector3(0.8f, -0.25f, 0f), new Vector3(0.742f, 0f, -0.742f),
					new Vector3(0.566f, -0.25f, -0.566f), new Vector3(0.742f, 0f, -0.742f),
					new Vector3(0.566f, -0.25f, -0.566f), new Vector3(0f, 0f, -1.05f),
					new Vector3(0f, -0.25f, -0.8f), new Vector3(0f, 0f, -1.05f),
					new Vector3(0f, -0.25f, -0.8f), new Vector3(-0.742f, 0f, -0.742f)
				};
			else if("Diamond" == vectorName)
	            linePoints = new Vector3[] {
	                new Vector3(0f, 1f, 0f), new Vector3(-0.5f, 0f, 0.5f),
	                new Vector3(-0.5f, 0f, 0.5f), new Vector3(0.5f, 0f, 0.5f),
	                new Vector3(0.5f, 0f, 0.5f), new Vector3(0f, 1f, 0f),
	                new Vector3(0f, 1f, 0f), new Vector3(-0.5f, 0f, -0.5f),
	                new Vector3(-0.5f, 0f, -0.5f), new Vector3(-0.5f, 0f, 0.5f),
	                new Vector3(0f, 1f, 0f), new Vector3(0.5f, 0f, -0.5f),
	                new Vector3(0.5f, 0f, -0.5f), new Vector3(-0.5f, 0f, -0.5f),
	                new Vector3(0.5f, 0f, 0.5f), new Vector3(0.5f, 0f, -0.5f),
	                new Vector3(0f, -1f, 0f), new Vector3(0.5f, 0f, 0.5f),
	                new Vector3(0.5f, 0f, 0.5f), new Vector3(-0.5f, 0f, 0.5f),
	                new Vector3(-0.5f, 0f, 0.5f), new Vector3(0f, -1f, 0f),
					new Vector3(0f, -1f, 0f), new Vector3(0.5f, 0f, -0.5f),
	                new Vector3(0.5f, 0f, -0.5f), new Vector3(0.5f, 0f, 0.5f),
					new Vector3(0f, -1f, 0f), new Vector3(-0.5f, 0f, -0.5f),
	                new Vector3(-0.5f, 0f, -0.5f), new Vector3(0.5f, 0f, -0.5f),
	                new Vector3(-0.5f, 0f, 0.5f), new Vector3(-0.5f, 0f, -0.5f),
					new Vector3(0.5f, 0f, 0.5f), new Vector3(0f, 0f, 0f),
					new Vector3(0f, 0f, 0f), new Vector3(0.5f, 0f, -0.5f),
					new Vector3(-0.5f, 0f, 0.5f), new Vector3(0f, 0f, 0f),
					new Vector3(-0.5f, 0f, -0.5f), new Vector3(0f, 0f, 0f),
					new Vector3(-0.5f, 0f, 0.5f), new Vector3(0f, 0f, 0f),
					new Vector3(0.5f, 0f, -0.5f), new Vector3(0f, 0f, 0f)
	    		};
			else if("Asteroid" == vectorName)
	            linePoints = new Vector3[] {
	                // TOP
	                new Vector3(-0.801f, 0.566f, 0.566f), new Vector3(-0.801f, 0.566f, -0.566f),
	                new Vector3(-0.801f, 0.566f, -0.566f), new Vector3(-0.801f, -0.566f, -0.566f),
	                new Vector3(-0.801f, -0.566f, -0.566f), new Vector3(-0.801f, 0.566f, 0.566f),
	                new Vector3(-0.801f, 0.566f, -0.566f), new Vector3(0, 0, -1.133f),
	                new Vector3(0, 0, -1.133f), new Vector3(-0.801f, -0.566f, -0.566f),
	                new Vector3(0, 0, -1.133f), new Vector3(0, -1.133f, 0f),
	                new Vector3(0, -1.133f, 0f), new Vector3(-0.801f, -0.566f, -0.566f),
	                new Vector3(0, 0, -1.133f), new Vector3(0.801f, -0.566f, -0.566f),
	                new Vector3(0.801f, -0.566f, -0.566f), new Vector3(0, -1.133f, 0),
	                new Vector3(0.801f, -0.566f, -0.566f), new Vector3(0.801f, -0.566f, 0.566f),
	                new Vector3(0.801f, -0.566f, 0.566f), new Vector3(0, -1.133f, 0),
	                new Vector3(0.801f, -0.566f, -0.566f), new Vector3(0.801f, 0.566f, -0.566f),
	                new Vector3(0.801f, 0.566f, -0.566f), new Vector3(0.801f, -0.566f, 0.566f),
	                new Vector3(0.801f, 0.566f, -0.566f), new Vector3(0.801f, 0.566f, 0.566f),
	                new Vector3(0.801f, 0.566f, 0.566f), new Vector3(0.801f, -0.566f, 0.566f),
	                new Vector3(0.801f, 0.566f, -0.566f), new Vector3(0, 1.133f, 0),
	                new Vector3(0, 1.133f, 0), new Vector3(0.801f, 0.566f, 0.566f),
	                new Vector3(0, 1.133f, 0), new Vector3(-0.801f, 0.566f, 0.566f),
	                new Vector3(-0.801f, 0.566f, 0.566f), new Vector3(0.801f, 0.566f, 0.566f),
	                new Vector3(0, 1.133f, 0), new Vector3(-0.801f, 0.566f, -0.566f),
					// STRAIGHT LINES
	                new Vector3(0, 0, -1.133f), new Vector3(0.801f, 0.566f, -0.566f),
	                new Vector3(-0.801f, 0.566f, -0.566f), new Vector3(0.801f, 0.566f, -0.566f),
	                new Vector3(-0.801f, -0.566f, -0.566f), new Vector3(-0.801f, -0.566f, 0.566f),
	                new Vector3(-0.801f, -0.566f, 0.566f), new Vector3(-0.801f, 0.566f, 0.566f),
	                new Vector3(0, -1.133f, 0), new Vector3(-0.801f, -0.566f, 0.566f),
	                new Vector3(0, -1.133f, 0), new Vector3(0, 0, 1.133f),
	                new Vector3(0, 0, 1.133f), new Vector3(-0.801f, -0.566f, 0.566f),
	                new Vector3(0.801f, -0.566f, 0.566f), new Vector3(0, 0, 1.133f),
	                new Vector3(0.801f, 0.566f, 0.566f), new Vector3(0, 0, 1.133f),
	                new Vector3(0, 0, 1.133f), new Vector3(-0.801f, 0.566f, 0.566f)
	    		};
			else if("Gengon" == vectorName)
	            linePoints = new Vector3[] {
					//TOP
					new Vector3(-17.678f, 30f, -17.678f), new Vector3(-25f, 30f,  0f),
	                new Vector3(-25f, 30f,  0f), new Vector3(0f, 30f, 0),
					new Vector3(0f, 30f, 0), new Vector3(-17.678f, 30f, -17.678f),
	                new Vector3(-25f, 30f,  0f), new Vector3(-17.678f, 30f,  17.678f),
	                new Vector3(-17.678f, 30f,  17.678f), new Vector3(0f, 30f, 0),
	                new Vector3(-17.678f, 30f,  17.678f), new Vector3(0f, 30f, 25),
	                new Vector3(0f, 30f, 25), new Vector3(0f, 30f, 0),
	                new Vector3(25f, 30f, 0), new Vector3(17.678f, 30f,  -17.678f),
					new Vector3(17.678f, 30f,  -17.678f), new Vector3(0f, 30f, 0),
					new Vector3(0f, 30f, 0), new Vector3(25f, 30f, 0),
	                new Vector3(17.678f, 30f,  -17.678f), new Vector3(0f, 30f, -25f),
	                new Vector3(0f, 30f, -25f), new Vector3(0f, 30f, 0),
	                new Vector3(0f, 30f, -25f), new Vector3(-17.678f, 30f, -17.678f),
					new Vector3(0f, 30f, 0), new Vector3(17.678f, 30f,  17.678f),
					new Vector3(17.678f, 30f,  17.678f), new Vector3(25f, 30f, 0),
					new Vector3(0f, 30f, 25), new Vector3(17.678f, 30f,  17.678f),
	                new Vector3(-25f, 30f,  0f), new Vector3(-35f, 20f,  0f),
	                new Vector3(-35f, 20f,  0f), new Vector3(-17.678f, 30f,  17.678f),
					new Vector3(-35f, 20f,  0f), new Vector3(-24.749f, 20f,  24.749f),
					new Vector3(-24.749f, 20f,  24.749f), new Vector3(-17.678f, 30f,  17.678f),
	                new Vector3(-24.749f, 20f,  24.749f), new Vector3(0f, 30f, 25),
					new Vector3(-24.749f, 20f,  24.749f), new Vector3(0f, 20f,  35),
					new Vector3(0f, 20f,  35), new Vector3(0f, 30f, 25),
					new Vector3(0f, 20f,  35), new Vector3(17.678f, 30f,  17.678f),
					new Vector3(0f, 20f,  35), new Vector3(24.749f, 20f,  24.749f),
					new Vector3(24.749f, 20f,  24.749f), new Vector3(17.678f, 30f,  17.678f),
					new Vector3(24.749f, 20f,  24.749f), new Vector3(25f, 30f,  0f),
					new Vector3(24.749f, 20f,  24.749f), new Vector3(35f, 20f,  0f),
					new Vector3(35f, 20f,  0f), new Vector3(25f, 30f,  0f),
					new Vector3(35f, 20f,  0f), new Vector3(17.678f, 30f,  -17.678f),
					new Vector3(35f, 20f,  0f), new Vector3(24.749f, 20f,  -24.749f),
					new Vector3(24.749f, 20f,  -24.749f), new Vector3(17.678f, 30f,  -17.678f),
					new Vector3(24.749f, 20f,  -24.749f), new Vector3(0f, 30f, -25f),
					new Vector3(24.749f, 20f,  -24.749f), new Vector3(0f, 20f,  -35f),
					new Vector3(0f, 20f,  -35f), new Vector3(0f, 30f, -25f),
					new Vector3(0f, 20f,  -35f), new Vector3(-17.678f, 30f, -17.678f),
					new Vector3(0f, 20f,  -35f), new Vector3(-24.749f, 20f,  -24.749f),
					new Vector3(-24.749f, 20f,  -24.749f), new Vector3(-17.678f, 30f, -17.678f),
					new Vector3(-24.749f, 20f,  -24.749f), new Vector3(-25f, 30f,  0f),
					new Vector3(-24.749f, 20f,  -24.749f), new Vector3(-35f, 20f,  0f),
					//MID
					new Vector3(-35f, 20f,  0f), new Vector3(-35f, 10f,  0f),
					new Vector3(-35f, 10f,  0f), new Vector3(-24.749f, 20f,  24.749f),
					new Vector3(-35f, 10f,  0f), new Vector3(-24.749f, 10f,  24.749f),
					new Vector3(-24.749f, 10f,  24.749f), new Vector3(-24.749f, 20f,  24.749f),
					new Vector3(-24.749f, 10f,  24.749f), new Vector3(0f, 20f,  35),
					new Vector3(-24.749f, 10f,  24.749f), new Vector3(0f, 10f,  35),
					new Vector3(0f, 10f,  35), new Vector3(0f, 20f,  35),
					new Vector3(0f, 10f,  35), new Vector3(24.749f, 20f,  24.749f),
					new Vector3(0f, 10f,  35), new Vector3(24.749f, 10f,  24.749f),
					new Vector3(24.749f, 10f,  24.749f), new Vector3(24.749f, 20f,  24.749f),
					new Vector3(24.749f, 10f,  24.749f), new Vector3(35f, 20f,  0f),
					new Vector3(24.749f, 10f,  24.749f), new Vector3(35f, 10f,  0f),
					new Vector3(35f, 10f,  0f), new Vector3(35f, 20f,  0f),
					new Vector3(35f, 10f,  0f), new Vector3(24.749f, 20f,  -24.749f),
					new Vector3(35f, 10f,  0f), new Vector3(24.749f, 10f,  -24.749f),
					new Vector3(24.749f, 10f,  -24.749f), new Vector3(24.749f, 20f,  -24.749f),
					new Vector3(24.749f, 10f,  -24.749f), new Vector3(0f, 20f,  -35f),
					new Vector3(24.749f, 10f,  -24.749f), new Vector3(0f, 10f,  -35f),
					new Vector3(0f, 10f,  -35f), new Vector3(0f, 20f,  -35f),
					new Vector3(0f, 10f,  -35f), new Vector3(-24.749f, 20f,  -24.749f),
					new Vector3(0f, 10f,  -35f), new Vector3(-24.749f, 10f,  -24.749f),
					new Vector3(-24.749f, 10f,  -24.749f), new Vector3(-24.749f, 20f,  -24.749f),
					new Vector3(-24.749f, 10f,  -24.749f), new Vector3(-35f, 20f,  0f),
					new Vector3(-24.749f, 10f,  -24.749f), new Vector3(-35f, 10f,  0f),
					new Vector3(-35f, 10f,  0f), new Vector3(-25f, 0f,  0f),
					new Vector3(-25f, 0f,  0f), new Vector3(-24.749f, 10f,  24.749f),
					new Vector3(-25f, 0f,  0f), new Vector3(-17.678f, 0f,  17.678f),
					new Vector3(-17.678f, 0f,  17.678f), new Vector3(-24.749f, 10f,  24.749f),
					new Vector3(-17.678f, 0f,  17.678f), new Vector3(0f, 10f,  35),
					new Vector3(-17.678f, 0f,  17.678f), new Vector3(0f, 0f,  25f),
					new Vector3(0f, 0f,  25f), new Vector3(0f, 10f,  35),
					new Vector3(0f, 0f,  25f), new Vector3(24.749f, 10f,  24.749f),
					new Vector3(0f, 0f,  25f), new Vector3(17.678f, 0f,  17.678f),
					new Vector3(17.678f, 0f,  17.678f), new Vector3(24.749f, 10f,  24.749f),
					new Vector3(17.678f, 0f,  17.678f), new Vector3(35f, 10f,  0f),
					new Vector3(17.678f, 0f,  17.678f), new Vector3(25f, 0f,  0f),
					new Vector3(25f, 0f,  0f), new Vector3(35f, 10f,  0f),
					new Vector3(25f, 0f,  0f), new Vector3(24.749f, 10f,  -24.749f),
					new Vector3(25f, 0f,  0f), new Vector3(17.678f, 0f,  -17.678f),
					new Vector3(17.678f, 0f,  -17.678f), new Vector3(24.749f, 10f,  -24.749f),
					new Vector3(17.678f, 0f,  -17.678f), new Vector3(0f, 10f,  -35f),
					new Vector3(17.678f, 0f,  -17.678f), new Vector3(0f, 0f,  -25f),
					new Vector3(0f, 0f,  -25f), new Vector3(0f, 10f,  -35f),
					new Vector3(0f, 0f,  -25f), new Vector3(-24.749f, 10f,  -24.749f),
					new Vector3(0f, 0f,  -25f), new Vector3(-17.678f, 0f,  -17.678f),
					new Vector3(-17.678f, 0f,  -17.678f), new Vector3(-24.749f, 10f,  -24.749f),
					new Vector3(-17.678f, 0f,  -17.678f), new Vector3(-35f, 10f,  0f),
					new Vector3(-17.678f, 0f,  -17.678f), new Vector3(-25f, 0f,  0f),
					//BOT
					new Vector3(-25f, 0f,  0f), new Vector3(0f, 0f,  0f),
	                new Vector3(0f, 0f,  0f), new Vector3(-17.678f, 0f,  17.678f),
                	new Vector3(-17.678f, 0f, -17.678f), new Vector3(0f, 0f,  0f),
	                new Vector3(0f, 0f, -25f), new Vector3(0f, 0f,  0f),
                	new Vector3(17.678f, 0f, -17.678f), new Vector3(0f, 0f,  0f),
	                new Vector3(25f, 0f, 0f), new Vector3(0f, 0f,  0f),
                	new Vector3(17.678f, 0f, 17.678f), new Vector3(0f, 0f,  0f),
	                new Vector3(0f, 0f, 25f), new Vector3(0f, 0f,  0f)
	    		};

			//  Configure the line
			if("Game" != Application.loadedLevelName || ConfigurationDirector.GetFlashIntensity() >= 0.26f) {
				// Outside the Game level, or with a flash of at least 0.26, the line uses the
				// shared glow material at full thickness. Its starting alpha is 0, so the enemy is
				// invisible until the fade-in in Update raises it.
				line = new VectorLine("Line", linePoints, new Color(vectorColor.r, vectorColor.g, vectorColor.b, 0),
	                (Material)Resources.Load("VectorMaterials/VectorLineGlow"), 
	    				lineThickness * ConfigurationDirector.GetWireframeThickness());
			}
			else {
				//  This works in-game
				line = new VectorLine("Line", linePoints, new Color(vectorColor.r, vectorColor.g, vectorColor.b, 0), 
					lineMaterial = (Material)Instantiate((Material)Resources.Load("VectorMaterials/Gradient_Gray", typeof(Material))), lineThickness * ConfigurationDirector.GetWireframeThickness() / 3);
	            // This branch stores its instantiated material in lineMaterial inside the
	            // constructor call and draws at a third of the thickness. The renderer's material
	            // then gets an opaque tint, and the line's own color still starts at alpha 0.
	            line.vectorObject.renderer.material.color = new Color(vectorColor.r, vectorColor.g, vectorColor.b, 1);
			}

			// Runs in both wireframe branches, after line exists and is configured. From this
			// point on, ChangeColor sees a non-null line and takes the wireframe path.
			VectorManager.ObjectSetup(gameObject, line, Visibility.Always, Brightness.None);
		}
		else {
	        // Low-quality path: the enemy is drawn with a MeshRenderer added at runtime instead of
	        // a wireframe.
	        meshRenderer = (MeshRenderer)gameObject.AddComponent(typeof(MeshRenderer));
			meshRenderer.material = (Material)Resources.Load("Materials/glowfram");
			// Applies vectorColor as it is, including its alpha. A serialized alpha of 0 leaves
			// the renderer disabled until the fade-in reaches the first frame.
			ChangeColor(vectorColor);
		}

		// Lookup by object name. If no Player object exists, playerScript stays null.
		GameObject player = GameObject.Find("Player");
		if(null != player)
			playerScript = (Player)player.GetComponent("Player");

		// The delay and repeat interval are both fixed at 4 seconds, whatever the positive value
		// is. The first peg is attempted 4 seconds after Start and then every 4 seconds.
		if(spawnPegFrequency > 0)
			InvokeRepeating("OnSpawnPeg", 4, 4);
	}

	/*
	 * Update is called every frame, if the MonoBehaviour is enabled.
	 */
	public virtual void Update (){

		//  Handle visuals
		if (canFadeIn) {
			//  Fade in
			bool performUpdate = false;
			// Fades in at twice real speed, so the fade finishes after half a second of game time.
			// At 60 frames per second each frame adds about 0.033, and the clamp stops it at
			// exactly 1.
			if (fadeInTime < 1) {
				fadeInTime += Time.deltaTime * 2;
				if (fadeInTime > 1)
					fadeInTime = 1;
				// Makes this frame push the new alpha through ChangeColor.
				performUpdate = true;
			}

			//  Color cycling
			if (colorCycle) {
				// Each channel swings between 0.2 and 1.0. It uses time since the level loaded,
				// not since spawn, so enemies with the same frequency and offset stay in step. For
				// example, with zero offsets at time 0, red is 0.6.
				vectorColor.r = 0.6f + (0.4f * Mathf.Sin(colorCycleOffset.x + colorCycleFreq.x * Time.timeSinceLevelLoad));
				// Uses cosine, so with the same frequency and offset green leads red by a quarter
				// cycle. At time 0 with a zero offset it is 1.0.
				vectorColor.g = 0.6f + (0.4f * Mathf.Cos(colorCycleOffset.y + colorCycleFreq.y * Time.timeSinceLevelLoad));
				// Uses a negated sine, so with matching settings blue mirrors red around 0.6.
				vectorColor.b = 0.6f + (0.4f * -Mathf.Sin(colorCycleOffset.z + colorCycleFreq.z * Time.timeSinceLevelLoad));
				// The alpha passed below is fadeInTime, so while cycling, any alpha set by
				// ChangeAlpha is replaced by fadeInTime (1 once the fade-in is complete).
				performUpdate = true;
			}

			// Skips ChangeColor once the fade-in is done and no cycling is on, so a settled enemy
			// does not rewrite its materials every frame.
			if (performUpdate)
				ChangeColor(new Color(vectorColor.r, vectorColor.g, vectorColor.b, fadeInTime));
		}
	}

	/* This function is called every fixed framerate frame */
	public virtual void FixedUpdate (){
		// Every physical effect here needs the cached Rigidbody from Start.
		if(null != thisRigidbody){
			//  Test for ball repulsion
			Vector3 direction = new Vector3();
			float distance = 0;
			Ball ballScript = null;
			if (avoidPlayerBalls) {
				// Entries that are null are skipped, and balls with isNexusActive set exert no
				// push. Each remaining ball adds its own force, so several nearby balls add
				// together.
				foreach (GameObject ball in playerScript.ballsInPlay) {
					if (null != ball) {
						ballScript = (Ball)ball.GetComponent("Ball");
						if (false == ballScript.isNexusActive) {
							// The force falls off with the square root of distance. At 100 units
							// the divisor is sqrt(100) × 0.1 = 1. At 4 units it is sqrt(4) × 0.1 =
							// 0.2, which gives five times the force.
							distance = Mathf.Sqrt(Vector3.Distance(transform.position, ball.transform.position)) * 0.1f;
							// Points from the ball toward the enemy, so the force pushes the enemy
							// away.
							direction = Vector3.Normalize(transform.position - ball.transform.position);
							// Zeroing z keeps the force in the XY play plane. It is done after
							// normalizing, so any z difference makes the vector shorter than 1.
							direction.z = 0;
							// Inside FixedUpdate, Time.deltaTime is the fixed step. With a step of
							// 0.02 and a divisor of 1, the force is 5000 × 0.02 = 100 per step.
							thisRigidbody.AddForce(direction * 5000 * Time.deltaTime / distance);
						}
					}
				}
			}
			else if (attractPlayerBalls) {
				// Mirrors the avoidance loop above, with the same skips and the same distance
				// falloff.
				foreach (GameObject ball in playerScript.ballsInPlay) {
					if (null != ball) {
						ballScript = (Ball)ball.GetComponent("Ball");
						if (false == ballScript.isNexusActive) {
							distance = Mathf.Sqrt(Vector3.Distance(transform.position, ball.transform.position)) * 0.1f;
							// Points from the enemy toward the ball, so the same force formula
							// pulls the enemy toward it.
							direction = Vector3.Normalize(ball.transform.position - transform.position);
							direction.z = 0;
							thisRigidbody.AddForce(direction * 5000 * Time.deltaTime / distance);
						}
					}
				}
			}

			// Torque about the enemy's own up axis. With a fixed step of 0.02 this adds 200 per
			// physics step.
			if (superSpin)
				thisRigidbody.AddTorque(transform.up * Time.deltaTime * 10000);
		}
	}

	/**
	 *  Event invoked at intervals to spawn a peg adjacent to this enemy
	 */
	public virtual void OnSpawnPeg (){
		// The check counts every object tagged Enemy in the scene. No peg is spawned while 16 or
		// more exist.
		if (GameObject.FindGameObjectsWithTag("Enemy").Length < 16){
			// The peg spawns at this enemy's exact position and rotation.
			Instantiate(Resources.Load("Prefabs/Enemy/Peg"), transform.position, transform.rotation);
		}
	}

	/// <summary>
	/// Only balls tagged Ball are affected, and only while superSpin is set.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collisionInfo){
		//  Repel balls
		if (superSpin && collisionInfo.gameObject.tag == "Ball") {
			float forceMag = PinballPhysics.EnemyKickbackStrength;
			// The x and y kicks are each drawn at random between -forceMag and +forceMag, and z
			// stays 0. For example, with forceMag 10 and a random value of 0.25, the x kick is -10
			// + 5 = -5.
			collisionInfo.gameObject.rigidbody.AddForce(-forceMag + Random.value * forceMag * 2, -forceMag + Random.value * forceMag * 2, 0);
		}
	}
}
