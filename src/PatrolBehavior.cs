using UnityEngine;

// An enemy's patrol, switched on by GeneratePoints: one clip of its list plays while it walks its
// route point to point at patrolWalkSpeed, going round again after the last point.
public class PatrolBehavior : MonoBehaviour
{
	public Transform[] walkPoints;
	public AnimationClip[] patrolWalkAnimationList;
	public float patrolWalkSpeed = 1f;
	public bool isRunnign;
	int next;

	void Start()
	{
		Animation animation = GetComponent<Animation>();
		animation.clip = patrolWalkAnimationList[Random.Range(0, patrolWalkAnimationList.Length)];
		animation.Play();
	}

	void Update()
	{
		Vector3 toPoint = walkPoints[next].position - transform.position;
		float step = patrolWalkSpeed * Time.deltaTime;
		if (toPoint.magnitude <= step)
		{
			transform.position = walkPoints[next].position;
			next = (next + 1) % walkPoints.Length;
			return;
		}
		transform.position += toPoint * (step / toPoint.magnitude);
		transform.eulerAngles.y = System.MathF.Atan2(toPoint.x, toPoint.z) * 180 / System.MathF.PI;
	}
}
