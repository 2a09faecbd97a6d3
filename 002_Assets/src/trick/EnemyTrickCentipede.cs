/*
 * Drives a segmented centipede enemy: only the head (role 1) steers, and each segment passes an
 * older pose down the chain so the body trails along the head's path. A fixed-size ring of past
 * poses per node sets that trailing delay, and filling it the first time is what spawns the next
 * segment, until childNodeCount reaches zero and the boss director is told the whole chain exists.
 * Ball hits either bounce, cost hitpoints, split the chain at the hit node or, for single-shot
 * centipedes, destroy every node while a time-based vulnerable window covers the struck one.
 * parentNode and childNode form a doubly linked list that Split and the destroy methods relink or
 * walk.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
[Serializable]
public class EnemyTrickCentipede : MonoBehaviour
{
    /// <summary>
    /// Width of the area the head wanders in; the constructor uses it to centre bound on x = 0.
    /// </summary>
    private float boundWidth;
    /// <summary>
    /// With boundWidth 64 this spans x from -32 to 32 and y from -10 to 55, so its centre is (0,
    /// 22.5).
    /// </summary>
    private Rect bound;

    private Vector2 vTarget;
    private Vector2 vVelDir;
    /// <summary>
    /// Heading in radians; vVelDir is kept equal to (cos, sin) of this value whenever DoMove turns.
    /// </summary>
    private float velDirAngle;

    public int role;//0: body node 1:head node
    public int testCode;//0: default value. 1: node starts turned around and lowered

    public GameObject fireballPrefab;
    public EnemyTrickCentipede parentNode;
    public EnemyTrickCentipede childNode;
    /// <summary>
    /// Number of segments still to follow this node; SpawnChild hands each new child one less, and
    /// zero ends spawning.
    /// </summary>
    public int childNodeCount;

    public int maxHitpoints = 2;
    public int hitpoints = 2;
    private BossStageDirector bossStageDirector;
    public bool hasSpawningFinished;
    public bool collidedThisFrame;

    private EnemyBase enemyBase;

    private Player playerScript;

    public float speed = 50.0f;
    public float turnSpeed = 3.0f;
    public float shootRate;
    public string childPrefabName = String.Empty;

    private Transform xform;
    public bool isSingleShotCentipede;
    /// <summary>
    /// Segment count used for the single-shot vulnerable window; it must be nonzero whenever
    /// IsOneShotVulnerableNode runs, since that method takes a modulo by it.
    /// </summary>
    public int totalCentipedeLength;
    private Vector3 originalLocalScale;

    public AudioClip sndRicochet;
    public AudioClip sndDetonate;
    public AudioClip sndFire;
    public EnemyColorShift enemyColorShift;
    public EnemyTrickCentipedeMouth trickMouth;

    public EnemyTrickCentipede()
    {
        boundWidth = 64;
        bound = new Rect( -(boundWidth * 0.5f), -10 , boundWidth, 65);
        vVelDir = new Vector2(1, 0);
        // Each follower trails its parent by this many ChangePosition calls, because the child is
        // given the pose stored that many steps earlier.
        segmentHistorySize = 10;
    }

    /// <summary>
    /// Only the head moves itself here; body nodes are moved through the head's ChangePosition
    /// chain.
    /// </summary>
    public virtual void DoMove() {
        if (1 == role) {
            Vector2 targetDir = vTarget - new Vector2(xform.position.x, xform.position.y);
            targetDir.Normalize();
            float targetAngle = Vector2.Angle(targetDir, vVelDir);

            float curSpeed = speed;
            float curTurnSpeed = turnSpeed;

            // A ball held in the head's mouth makes it move 1.5 times faster and turn 3 times
            // faster.
            if (null != trickMouth && null != trickMouth.trappedBall) { // when struggling
                curSpeed *= 1.5f;
                curTurnSpeed *= 3.0f;
            }


            // Within 2 degrees of the target no turn is made, which keeps the head from swinging
            // back and forth.
            if (targetAngle > 2.0f) {
                float testAngleUp = velDirAngle + Mathf.Deg2Rad * curTurnSpeed;
                Vector2 testVDirUp = new Vector2(Mathf.Cos(testAngleUp), Mathf.Sin(testAngleUp));

                // Turning by +curTurnSpeed is tried first; if that widens the angle to the target,
                // the head turns the other way by the same step.
                if (Vector2.Angle(targetDir, testVDirUp) > targetAngle) {
                    velDirAngle -= Mathf.Deg2Rad * curTurnSpeed;
                    vVelDir = new Vector2(Mathf.Cos(velDirAngle), Mathf.Sin(velDirAngle));
                } else {
                    velDirAngle = testAngleUp;
                    vVelDir = testVDirUp;
                }
            }

            // The angle is passed in degrees; for example velDirAngle = PI/2 gives 90, which
            // ChangePosition offsets for the sprite.
            ChangePosition(  // call ChangePostion to move this object and to guide every following segments
                new Vector2(transform.position.x + vVelDir.x * curSpeed * Time.deltaTime,
                transform.position.y + vVelDir.y * curSpeed * Time.deltaTime),
                velDirAngle * 180.0f / Mathf.PI,
                vTarget,
                vVelDir,
                velDirAngle);
        }
    }

    /// <summary>
    /// Counts the nodes reached from rootNode toward the head (dir -1) or toward the tail (any
    /// other value), not counting rootNode itself.
    /// </summary>
    private int GetSegmentCount(EnemyTrickCentipede rootNode, int dir) {
        int segmentCount = 0;

        if (-1 == dir)
            rootNode = rootNode.parentNode;
        else
            rootNode = rootNode.childNode;

        while (null != rootNode) {
            ++segmentCount;

            if (-1 == dir)
                rootNode = rootNode.parentNode;
            else
                rootNode = rootNode.childNode;
        }
        return segmentCount;
    }

    /// <summary>
    /// Cuts the chain at this node. Each side keeps living only if it has at least two segments; a
    /// shorter side is destroyed node by node, while a long enough tail side gets a new head at
    /// this node's position.
    /// </summary>
    private void Split(Ball ball) {
        EnemyTrickCentipede targetNode = (EnemyTrickCentipede)GetComponent("EnemyTrickCentipede");
        // The -1 drops the head from the count, so parentBodyCount counts body nodes only.
        int parentBodyCount = GetSegmentCount(targetNode,-1) - 1;
        int childBodyCount = GetSegmentCount(targetNode, 1);
        int limitedSegmentCount = 2;
        bool bNewCentipedeUpSpawnTest = parentBodyCount < limitedSegmentCount;
        bool bNewCentipedeDnSpawnTest = childBodyCount < limitedSegmentCount;

        EnemyTrickCentipede curNode = null;
        // clear linking between this node to parent node
        if (null != parentNode)
            parentNode.childNode = null;
        // clear linking between this node to child node
        if (null != childNode)
            childNode.parentNode = null;


        // The surviving front part ends at the nearest parent, so counts are renumbered from 0 at
        // that parent up to the head.
        if (!bNewCentipedeUpSpawnTest) {
            curNode = parentNode;
            int curFollowerCount = 0;
            while (null != curNode) {
                curNode.childNodeCount = curFollowerCount++;
                curNode = curNode.parentNode;
            }
        }

        if (!bNewCentipedeDnSpawnTest) { //create new centipede below this node
            // The new head takes this node's position and rotation and becomes the parent of the
            // old child node.
            GameObject dnObj = (GameObject)Instantiate(Resources.Load("Prefabs/Enemy/Trick Enemies/EnemyTrickCentipedeHead"), transform.position, transform.localRotation);
            int curChildNodeCount = childBodyCount;
            int i;
            dnObj.name = "EnemyTrickCentipedeHead";
            curNode = (EnemyTrickCentipede)dnObj.GetComponent("EnemyTrickCentipede");
            curNode.hitpoints = maxHitpoints;
            curNode.maxHitpoints = maxHitpoints;
            curNode.hasSpawningFinished = true;
            curNode.childNode = childNode;
            childNode.parentNode = curNode;
            curNode.role = 1;
            
            // Counts drop by one per node: with childBodyCount 3 the new head gets 3, then 2, 1
            // and 0 along the chain.
            while (null != curNode) {
                curNode.childNodeCount = curChildNodeCount--;
                curNode = curNode.childNode;
            }

            // The new head gets this node's pose history, so the followers keep getting the same
            // delayed poses they would have had from this node.
            curNode = (EnemyTrickCentipede)dnObj.GetComponent("EnemyTrickCentipede");
            curNode.segmentHistory = new SegmentHistory[segmentHistorySize];
            for (i = 0; i < segmentHistorySize; ++i)
                curNode.segmentHistory[i] = segmentHistory[i];
            curNode.segmentHistorySize = segmentHistorySize;
            curNode.segmentHistoryIndex = segmentHistoryIndex;
            curNode.segmentHistoryFull = segmentHistoryFull;

            // The entry at segmentHistoryIndex is the oldest one, the pose this node was about to
            // pass to its child, so the new head resumes from there.
            curNode.vTarget = segmentHistory[segmentHistoryIndex].vTarget;
            curNode.vVelDir = segmentHistory[segmentHistoryIndex].vVelDir;
            curNode.velDirAngle = segmentHistory[segmentHistoryIndex].velDirAngle;
            curNode.speed = speed;
            curNode.turnSpeed = turnSpeed;
            curNode.shootRate = shootRate;
        }

        // A side that is too short is destroyed with sparks and score for each node.
        EnemyTrickCentipede ptr_prev = null;
        if (bNewCentipedeUpSpawnTest) {
            curNode = parentNode;
            while (null != curNode) {
                ptr_prev = curNode;
                curNode = curNode.parentNode;
                DestroyCentipedeNode(ptr_prev);
            }
        }
        if (bNewCentipedeDnSpawnTest) {
            curNode = childNode;
            while (null != curNode) {
                ptr_prev = curNode;
                curNode = curNode.childNode;
                DestroyCentipedeNode(ptr_prev);
            }
        }
        else {
            // When a new head was made, the chain's last node is removed through its EnemyBase
            // only, with no spark or score.
            curNode = childNode;
            while (null != curNode.childNode)
                curNode = curNode.childNode;
            curNode.enemyBase.DestroyEnemy();
        }
        // The struck node itself is always destroyed last.
        DestroyCentipedeNode(targetNode);
    }

    private void Spark(ExplosionType type, Vector3 contactPoint) {
        if( null != enemyBase )
            Spark(type, contactPoint, enemyBase.vectorColor);//retrieve color
    }

    private void Spark(ExplosionType type, Vector3 contactPoint, Color color) {
        ExplosionDirector.Create(type, contactPoint, color);
    }

    /// <summary>
    /// Returns a uniformly random point inside bound.
    /// </summary>
    private Vector2 GetNextPoint(Vector2 curPoint) {
        return new Vector2(bound.xMin + UnityEngine.Random.value * bound.width,
            bound.yMin + UnityEngine.Random.value * bound.height);
    }

    private void UpdateTarget() {
        vTarget = GetNextPoint(vTarget);
    }

    /// <summary>
    /// A fireball is spawned 15 units ahead along the node's up vector and pushed along that same
    /// vector.
    /// </summary>
    public virtual void FireBall() {
        SFXDirector.Play(sndFire, transform.position * 0.02f, 0.5f);
        Vector3 v = transform.up;
        GameObject fireball = (GameObject)Instantiate(fireballPrefab, gameObject.transform.position + (v * 15.0f), Quaternion.identity);
        fireball.rigidbody.AddForce(v * 7e3f);
    }

    /// <summary>
    /// Places the new segment at the pose this node will hand to it on the next ChangePosition
    /// call, so it joins the path without a jump.
    /// </summary>
    private void SpawnChild() {
        //if childPrefabName is not set, the default body prefab is used
        GameObject prefab = null;
        if (String.Empty == childPrefabName)
            prefab = (GameObject)Resources.Load("Prefabs/Enemy/Trick Enemies/EnemyTrickCentipede");
        else
            prefab = (GameObject)Resources.Load(childPrefabName);
        GameObject child = (GameObject)Instantiate(prefab, (Vector3)segmentHistory[0].pos, transform.localRotation);

        childNode = (EnemyTrickCentipede)child.GetComponent("EnemyTrickCentipede");
        child.name = "EnemyTrickCentipede";
        childNode.role = 0;
        childNode.parentNode = this;
        childNode.childNodeCount = childNodeCount - 1;
        childNode.testCode = testCode;

        childNode.hitpoints = maxHitpoints;
        childNode.maxHitpoints = maxHitpoints;
        childNode.speed = this.speed;
        childNode.turnSpeed = this.turnSpeed;
        childNode.segmentHistorySize = this.segmentHistorySize;
        childNode.shootRate = shootRate;
        // Each segment's colour cycle runs 0.3 behind its parent's, so the colour shift moves down
        // the body.
        if (null != childNode.enemyColorShift && null != this.enemyColorShift)
            childNode.enemyColorShift.colorShiftPhase = enemyColorShift.colorShiftPhase - 0.3f;

        childNode.isSingleShotCentipede = this.isSingleShotCentipede;
        childNode.totalCentipedeLength = this.totalCentipedeLength;
    }

    //this function is for body node. called by head node. called by it's parent node(body node)
    private void ChangePosition( Vector2 newPos, float newAngle, Vector2 newTarget, Vector2 newVelDir, float newVelDirAngle) {
        // The z position is kept; only x and y come from newPos.
        xform.position = new Vector3(newPos.x, newPos.y, xform.position.z);
        // The head sprite is offset by -90 degrees and body sprites by -45 degrees from the
        // heading.
        if( 1 == role )
            xform.localEulerAngles = new Vector3(0.0f, 0.0f, newAngle - 90.0f);
        else
            xform.localEulerAngles = new Vector3(0.0f, 0.0f, newAngle - 45.0f);


        // The child is given the stored entry before it is overwritten, so it gets the pose this
        // node had segmentHistorySize calls ago.
        if (null != childNode)
            childNode.ChangePosition(segmentHistory[segmentHistoryIndex].pos,
                segmentHistory[segmentHistoryIndex].dir,
                segmentHistory[segmentHistoryIndex].vTarget,
                segmentHistory[segmentHistoryIndex].vVelDir,
                segmentHistory[segmentHistoryIndex].velDirAngle);

        segmentHistory[segmentHistoryIndex].pos = newPos;
        segmentHistory[segmentHistoryIndex].dir = newAngle;
        segmentHistory[segmentHistoryIndex].vTarget = newTarget;
        segmentHistory[segmentHistoryIndex].vVelDir = newVelDir;
        segmentHistory[segmentHistoryIndex].velDirAngle = newVelDirAngle;

        // The history fills once, when the last slot is written the first time; that is when the
        // next segment is spawned, or, if none are left, every node up to the head is marked as
        // finished spawning.
        if ( !segmentHistoryFull && (segmentHistorySize - 1) == segmentHistoryIndex) {
            segmentHistoryFull = true;
            if (childNodeCount > 0)
                SpawnChild();
            else {
                hasSpawningFinished = true;
                EnemyTrickCentipede curNode = parentNode;
                curNode.hasSpawningFinished = true;
                while (null != curNode.parentNode) {
                    curNode = curNode.parentNode;
                    curNode.hasSpawningFinished = true;
                }
                bossStageDirector.OnEnemyCentipedeFullySpawned(curNode);
            }
        }

        // The index wraps around; with size 10, slot 9 is followed by slot 0.
        segmentHistoryIndex = (segmentHistoryIndex + 1) % segmentHistorySize;
    }

    //store position data
    public int segmentHistorySize;
    private SegmentHistory[] segmentHistory;
    private int segmentHistoryIndex = 0;
    private bool segmentHistoryFull = false;

    public virtual void Start() {
        xform = transform;
        Transform mouth = xform.Find("Mouth");
        if (null != mouth) {
            trickMouth = (EnemyTrickCentipedeMouth)mouth.GetComponent("EnemyTrickCentipedeMouth");
            gameObject.name = "EnemyTrickCentipedeHead";
        }

        GameObject bsd = GameObject.Find("BossStageDirector");
        bossStageDirector = (BossStageDirector)bsd.GetComponent("BossStageDirector");
        
        GameObject player = GameObject.Find("Player");
        playerScript = (Player)player.GetComponent("Player");
        enemyBase = (EnemyBase)GetComponent("EnemyBase");

        // Split may already have given this node a history, so it is allocated only when missing.
        if (null == segmentHistory) {
            segmentHistory = new SegmentHistory[segmentHistorySize];
            for (int i = 0; i < segmentHistorySize; ++i)
                segmentHistory[i] = new SegmentHistory();
        }

        // The head registers with the boss director and, when shootRate is above zero, fires every
        // shootRate seconds.
        if ( 1 == role ){ //only head tracks enemy position & set target position
            bossStageDirector.OnCentipedeHeadSpawned((EnemyTrickCentipede)GetComponent("EnemyTrickCentipede"));
            if( shootRate > 0 ) InvokeRepeating("FireBall", shootRate, shootRate);
        }

        // Test code 1 turns the node 180 degrees, moves it 30 units down and makes it a body node.
        switch (testCode)
        {
            case 1: //turn around, move down and act as a body node
                xform.Rotate(new Vector3(0.0f, 0.0f, 180.0f));
                Vector3 v = xform.position;
                v.y -= 30;
                xform.position = v;
                role = 0;
                break;
            case 0:
            default:
                // The head's first target is a random point in bound.
                if (1 == role)
                {
                    vTarget = new Vector2(xform.position.x, xform.position.y);
                    UpdateTarget();
                }
                break;
        }

        originalLocalScale = xform.localScale;
    }

    /// <summary>
    /// Whole seconds since start, modulo totalCentipedeLength, pick an offset that moves one
    /// segment down the body each second. A node is vulnerable when the offset equals its distance
    /// from the head, or that distance plus one, so each node stays open for two seconds. For
    /// example, with length 5 and childNodeCount 2 the node is at distance 2 and is vulnerable
    /// while the offset is 2 or 3.
    /// </summary>
    private bool IsOneShotVulnerableNode() {
        const float childSpawnInterval = 1.0f;
        float t = Time.time * childSpawnInterval;
        int vulnerableSegmentOffset = (int)t;
        vulnerableSegmentOffset %= totalCentipedeLength;
        if( vulnerableSegmentOffset == totalCentipedeLength - childNodeCount - 1 ||
            vulnerableSegmentOffset == totalCentipedeLength - childNodeCount )
            return true;
        return false;
    }

    private void DestroyCentipedeNode(EnemyTrickCentipede node) {
        node.Spark(ExplosionType.Big, node.transform.position, node.enemyBase.vectorColor);
        // The score colour comes from the calling node's EnemyBase, not from the node being
        // destroyed.
        playerScript.AddScoreAnimated(null, 100, node.transform.position, enemyBase.vectorColor, 0.3f);  //for base reward

        // Child objects are removed with the node: through their EnemyBase where they have one,
        // and destroyed directly otherwise.
        foreach (Transform child in node.transform){
            EnemyBase childsEb = (EnemyBase)child.GetComponent ("EnemyBase");
            if (null != childsEb) childsEb.DestroyEnemy();
            else { 
                Destroy (child.gameObject); 
            }
        }
        node.tag = "Untagged"; /* prevent duplicated removal */ 
        node.enemyBase.DestroyEnemy();

        LevelDirector ld = LevelDirector.Get();

        ld.OnDetonation();
        ld.OnBossHealthChanged();
    }

	/// <summary>
	/// Walks up to the head, then destroys every node toward the tail; the next link is saved
	/// before each node is destroyed.
	/// </summary>
	private void DestroyCentipede () {
        EnemyTrickCentipede thisScript = (EnemyTrickCentipede)GetComponent("EnemyTrickCentipede");
        EnemyTrickCentipede headScript = thisScript;

        while (null != headScript.parentNode)
            headScript = headScript.parentNode;
        
        EnemyTrickCentipede tmp = null;

        while (null != headScript)
        {
            tmp = headScript.childNode;
            thisScript.DestroyCentipedeNode(headScript);
            headScript = tmp;
        }
        SFXDirector.Play(sndDetonate, transform.position * 0.02f);
	}

    public virtual void Update()
    {
        // In the editor the "/" key destroys the whole centipede, but only while this node is in
        // its vulnerable window.
        if (Application.isEditor && Input.GetKeyDown("/") && 0 < totalCentipedeLength && IsOneShotVulnerableNode())
            DestroyCentipede();
        else if (isSingleShotCentipede)
        {
            // Nodes outside the window are drawn bright and 10% larger, and vulnerable ones dim at
            // normal size; the brightness checks make each change happen only once per switch.
            if (!IsOneShotVulnerableNode())
            {
                if (!(enemyColorShift.brightness >= 1.8f))
                {
                    enemyColorShift.brightness = 1.8f;
                    transform.localScale = originalLocalScale * 1.1f;
                }
            }
            else if (!(enemyColorShift.brightness <= 0.2f))
            {
                enemyColorShift.brightness = 0.2f;
                transform.localScale = originalLocalScale;
            }
        }

    }

    public virtual void FixedUpdate()
    {
        // Every node pulls its target 1/200 of the way toward the centre of bound each step; for
        // example, x = 30 with centre 0 becomes 29.85.
        Vector2 bCenter = new Vector2();
        bCenter.x = bound.xMin + bound.width * 0.5f;
        bCenter.y = bound.yMin + bound.height * 0.5f;
        vTarget = (vTarget * 199.0f + bCenter) / 200;

        DoMove();
        // The flag is cleared after moving, so the next physics step can register a hit again.
        collidedThisFrame = false;
    }

	public virtual void OnCollisionEnter(Collision collisionInfo){
		if (collisionInfo.gameObject.tag == "Ball" && !collidedThisFrame) {
			EnemyTrickCentipede thisScript = (EnemyTrickCentipede)GetComponent("EnemyTrickCentipede");
			EnemyTrickCentipede headScript = thisScript;

			// The whole chain is flagged, so a ball touching several segments in one step is
			// handled only once.
			while (null != headScript.parentNode)
				headScript = headScript.parentNode;
			EnemyTrickCentipede node = headScript;

			while (null != headScript) {
				headScript.collidedThisFrame = true;
				headScript = headScript.childNode;
			}

			Vector3 contactPoint = collisionInfo.contacts[0].point;

			if (isSingleShotCentipede) {
				if (thisScript.IsOneShotVulnerableNode ()) {
					// node is the head; the centipede is not destroyed while the head's mouth
					// holds a ball.
					if (null == node || null == node.trickMouth || null == node.trickMouth.trappedBall) {
						thisScript.DestroyCentipede ();
						SFXDirector.Play (sndDetonate, transform.position * 0.02f);
					}
				} else {
					thisScript.Spark (ExplosionType.Regular, contactPoint);
					SFXDirector.Play (sndRicochet, transform.position * 0.02f);
				}
			} else if (1 == role) {
				if (null != childNode) {
					thisScript.Spark (ExplosionType.Regular, contactPoint);
					SFXDirector.Play (sndRicochet, transform.position * 0.02f);
				} else { //last node
					SFXDirector.Play (sndDetonate, transform.position * 0.02f);
					thisScript.DestroyCentipedeNode ((EnemyTrickCentipede)GetComponent ("EnemyTrickCentipede"));
				}
			} else {
				// Body nodes cannot be damaged until the chain has finished spawning.
				if (!hasSpawningFinished) {
					thisScript.Spark (ExplosionType.Regular, contactPoint);
					SFXDirector.Play (sndRicochet, transform.position * 0.02f);
				} else {
					if (hitpoints > 1) {
						thisScript.Spark (ExplosionType.Double, contactPoint);
						SFXDirector.Play (sndRicochet, transform.position * 0.02f);
						hitpoints -= 1;
						// The remaining health sets the red level: with 1 of 2 hitpoints, lerpT is
						// 0.5 and the red level is 0.65.
						float lerpT = (float)hitpoints / maxHitpoints;
						enemyBase.ChangeColor (new Color (Mathf.Lerp (0.3f, 1.0f, lerpT), 0.0f, 0.0f, 1.0f));
						playerScript.AddScoreAnimated (null, 50, contactPoint, new Color (1.0f, 0.0f, 0.0f, 1.0f), 0.3f);
					} else {
						SFXDirector.Play (sndDetonate, transform.position * 0.02f);
						thisScript.Split ((Ball)collisionInfo.gameObject.GetComponent ("Ball"));
					}
				}
			}
		}
	}

    public virtual void Main()
    {
		// Once called, this picks a new random target at once and then every second.
		InvokeRepeating ("UpdateTarget", 0, 1);
    }
}
