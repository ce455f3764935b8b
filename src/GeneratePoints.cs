/*
 * Sets up a level's kill and headshot goals from the saved level number, spawns enemy prefabs on a
 * repeating timer, and checks each frame whether the goal is met. Awake writes the shared Global
 * targets and spawn interval, may swap the skybox, and schedules either WalkOnAtATime or
 * WalkAndRun with InvokeRepeating. Each tick picks a random spawn root, prefab and route, gives
 * them to the new object's PatrolBehavior, and turns off its RandomWalk. Update then compares the
 * Global kill and headshot counters with the targets.
 */
using UnityEngine;

public class GeneratePoints : MonoBehaviour {	
	
	public GameObject[] generateObjects;
	public string enemyTag = "Enemy";
	
	/// <summary>
	/// Each entry pairs a spawn position with its candidate routes, so it needs a generatePoint and
	/// at least one walkPoints entry.
	/// </summary>
	public ObjectRoot[] objectRoot;
	public AnimationClip[] walkAnimationList;
	public AnimationClip[] runAnimationList;

	public float walkSpeed = 1f;
	public float runSpeed = 2f;

	[System.Serializable]
	public class WalkPoints
	{		
		public Transform[] points;
	}
	
	[System.Serializable]
	public class ObjectRoot
	{
		public WalkPoints[] walkPoints;
		public Transform generatePoint; 
	}

	// Scene1 - Sky Color 1
	public Material skb1;
	// Scene2 - Sky Color 2
	public Material skb2;
	// Scene3 - Sky Color 3
	public Material skb3;
	// Scene4 - Sky Color 4
	public Material skb4;

	void Awake()
	{
		int currentLevel = 1;
		// A missing or unparsable saved value falls back to level 1, while a number outside 1 to
		// 10 matches no branch, so no spawner is scheduled and the Global targets keep their
		// earlier values.
		if (!int.TryParse(SecurePlayerPrefs.GetString("selectedLevel", "1", Global.PASSWORD), out currentLevel))
			currentLevel = 1;
		if (currentLevel == 1) 
		{
			Global.targetKill = 5;
			Global.targetHeadShots = 0;
			Global.objGenerateTime = 4f;
			totalObjs2Gen = Global.targetKill;
			RenderSettings.skybox = skb1;
			// The zero delay makes the first spawn attempt happen at once, then one attempt runs
			// every objGenerateTime seconds.
			InvokeRepeating ("WalkOnAtATime", 0f, Global.objGenerateTime); 
		} 
		else if (currentLevel == 2) 
		{
			Global.targetKill = 6;
			Global.targetHeadShots = 1;
			Global.objGenerateTime = 4f;
			totalObjs2Gen = Global.targetKill;
			RenderSettings.skybox = skb1;
			InvokeRepeating ("WalkOnAtATime", 0f, Global.objGenerateTime);
		} 
		else if (currentLevel == 3) 
		{
			Global.targetKill = 7;
			Global.targetHeadShots = 2;
			Global.objGenerateTime = 4f;
			totalObjs2Gen = Global.targetKill;
			// This branch sets no skybox, so the current one stays; levels 5, 6 and 8 do the same.
			InvokeRepeating ("WalkAndRun", 0f, Global.objGenerateTime);
		} 
		else if (currentLevel == 4) 
		{
			Global.targetKill = 8;
			Global.targetHeadShots = 3;
			Global.objGenerateTime = 4f;
			totalObjs2Gen = Global.targetKill;
			RenderSettings.skybox = skb3;
			InvokeRepeating ("WalkAndRun", 0f, Global.objGenerateTime);
		} 
		else if (currentLevel == 5) 
		{
			Global.targetKill = 10;
			Global.targetHeadShots = 5;
			Global.objGenerateTime = 4f;
			totalObjs2Gen = Global.targetKill;
			InvokeRepeating ("WalkOnAtATime", 0f, Global.objGenerateTime);
		} 
		else if (currentLevel == 6) 
		{
			Global.targetKill = 11;
			Global.targetHeadShots = 6;
			Global.objGenerateTime = 4f;
			totalObjs2Gen = Global.targetKill;
			InvokeRepeating ("WalkOnAtATime", 0f, Global.objGenerateTime);
		}
		else if (currentLevel == 7) 
		{
			Global.targetKill = 12;
			Global.targetHeadShots = 5;
			Global.objGenerateTime = 3f;
			totalObjs2Gen = Global.targetKill;
			RenderSettings.skybox = skb4;
			InvokeRepeating ("WalkOnAtATime", 0f, Global.objGenerateTime);
		}
		else if (currentLevel == 8) 
		{
			Global.targetKill = 12;
			Global.targetHeadShots = 6;
			Global.objGenerateTime = 3f;
			totalObjs2Gen = Global.targetKill;
			InvokeRepeating ("WalkAndRun", 0f, Global.objGenerateTime);
		}
		else if (currentLevel == 9) 
		{
			Global.targetKill = 13;
			Global.targetHeadShots = 7;
			Global.objGenerateTime = 3f;
			totalObjs2Gen = Global.targetKill;
			RenderSettings.skybox = skb2;
			InvokeRepeating ("WalkAndRun", 0f, Global.objGenerateTime);
		}
		else if (currentLevel == 10) 
		{
			Global.targetKill = 14;
			Global.targetHeadShots = 8;
			Global.objGenerateTime = 3.5f;
			totalObjs2Gen = Global.targetKill;
			RenderSettings.skybox = skb4;
			InvokeRepeating ("WalkAndRun", 0f, Global.objGenerateTime);
		}
	}

	private int totalObjs2Gen;
	private int totalGeneratedObjs;

	// Use this for initialization
	void Start () 
	{
					
	}
	
	// Update is called once per frame
	void Update () 
	{		
		// Once the kill target is reached, this runs again every frame and keeps setting the flag.
		// For example, at level 2, six kills with no headshots set isGameOver, because 0 is less
		// than 1.
		if (Global.totalKill >= Global.targetKill) 
		{
			if (Global.headShots < Global.targetHeadShots) 
			{
				Global.isGameOver = true;
			}
			else
			{
				Global.isSuccess = true;
			}
		}
	}
		
	private void WalkOnAtATime()
	{
		// An early return leaves totalGeneratedObjs unchanged, so the counter only counts real
		// spawns.
		if (Global.genObjs == false || Global.isPause || Global.isGameOver)
			return;

		GameObject[] enemyObjs = GameObject.FindGameObjectsWithTag(enemyTag);
		// At most three tagged enemies are alive at once; a tick that finds three skips its spawn.
		if (enemyObjs.Length >= 3)
			return;

		totalGeneratedObjs++;
		
		// The integer Random.Range excludes its upper bound, so any index is valid; an empty array
		// would throw here.
		ObjectRoot objRoot = objectRoot[Random.Range(0, objectRoot.Length)];
		GameObject obj = Instantiate (generateObjects[Random.Range(0, generateObjects.Length)],  
		                              objRoot.generatePoint.transform.position, Quaternion.identity) as GameObject;
		PatrolBehavior patrol = obj.GetComponent<PatrolBehavior>();
		patrol.walkPoints = objRoot.walkPoints[Random.Range(0, objRoot.walkPoints.Length)].points;
		patrol.patrolWalkAnimationList = walkAnimationList;
		patrol.patrolWalkSpeed = walkSpeed;
		patrol.isRunnign = false;
		
		
		patrol.enabled = true;
		// The fixed patrol route replaces random wandering for spawned enemies.
		obj.GetComponent<RandomWalk>().enabled = false;

		// The spawner stops after targetKill plus three spawns. For example, level 1 stops after
		// the 8th, and because this is an equality test the counter must hit that value exactly.
		if (totalGeneratedObjs == (Global.targetKill + 3)) 
		{
			CancelInvoke("WalkOnAtATime");
			// No more spwaning
		}
	}

	private void WalkAndRun()
	{
		if (Global.genObjs == false || Global.isPause || Global.isGameOver)
			return;
		
		GameObject[] enemyObjs = GameObject.FindGameObjectsWithTag(enemyTag);
		if (enemyObjs.Length >= 3)
			return;

		totalGeneratedObjs++;
		
		ObjectRoot objRoot = objectRoot[Random.Range(0, objectRoot.Length)];
		GameObject obj = Instantiate (generateObjects[Random.Range(0, generateObjects.Length)],  
		                              objRoot.generatePoint.transform.position, Quaternion.identity) as GameObject;
		PatrolBehavior patrol = obj.GetComponent<PatrolBehavior>();
		patrol.walkPoints = objRoot.walkPoints[Random.Range(0, objRoot.walkPoints.Length)].points;
		
		// The result is 0 or 1, so about half the spawns run, using the run clips and runSpeed.
		if (Random.Range (0, 2) == 1) 
		{
			patrol.patrolWalkAnimationList = runAnimationList;
			patrol.patrolWalkSpeed = runSpeed;
			patrol.isRunnign = true;
		} 
		else 
		{
			patrol.patrolWalkAnimationList = walkAnimationList;
			patrol.patrolWalkSpeed = walkSpeed;
			patrol.isRunnign = false;
		}
		
		patrol.enabled = true;
		obj.GetComponent<RandomWalk>().enabled = false;
		
		// With this test, spawning also stops if the counter has already passed targetKill plus
		// three.
		if (totalGeneratedObjs >= (Global.targetKill + 3)) 
		{
			CancelInvoke("WalkAndRun");
			// No more spwaning
		}
	}
}
