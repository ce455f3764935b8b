using UnityEngine;

// Turns and moves the player as FPSInputController asks, each frame by Time.deltaTime.
public class FPSController : MonoBehaviour
{
	public float walkSpeed = 3f, jumpSpeed = 5f, gravity = 9.8f;
	float tilt, sway, verticalSpeed, groundHeight;
	bool grounded = true;
	Vector3 velocity;

	void Awake()
	{
		groundHeight = transform.position.y;
	}

	/// <summary>x turns the view, y tilts it, between straight up and straight down.</summary>
	public void Aim(Vector2 delta)
	{
		transform.eulerAngles.y += delta.x;
		tilt = System.Math.Clamp(tilt + delta.y, -90f, 90f);
	}

	/// <summary>x walks sideways and z forward, along the player's facing.</summary>
	public void Move(Vector3 direction)
	{
		velocity = (transform.right * direction.x + transform.forward * direction.z) * walkSpeed;
	}

	public void Jump(bool jump)
	{
		if (!jump || !grounded) return;
		grounded = false;
		verticalSpeed = jumpSpeed;
	}

	/// <summary>How far, in degrees, the aim sways with breathing.</summary>
	public void Holdbreath(float amount)
	{
		sway = amount;
	}

	void Update()
	{
		Transform t = transform;
		t.position += velocity * Time.deltaTime;
		if (!grounded)
		{
			verticalSpeed -= gravity * Time.deltaTime;
			t.position.y += verticalSpeed * Time.deltaTime;
			if (t.position.y <= groundHeight)
			{
				t.position.y = groundHeight;
				grounded = true;
			}
		}
		t.eulerAngles.x = System.Math.Clamp(tilt + sway * System.MathF.Sin(Time.time), -90f, 90f);
	}
}
