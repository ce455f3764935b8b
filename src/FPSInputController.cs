/*
 * Turns on-screen touch areas into look, move, jump, shoot and zoom calls on the sibling
 * FPSController and GunHanddle. Start lays out a move area, an aim area to its right, and shoot
 * and zoom buttons at the right edge. Update polls them each frame and OnGUI draws them. While the
 * game is paused, over, won or not started, motion is zeroed and nothing is drawn.
 */
using UnityEngine;

[RequireComponent (typeof(FPSController))]
public class FPSInputController : MonoBehaviour 
{
	private GunHanddle gunHanddle;
	private FPSController FPSmotor;
	
	public float TouchSensMult = 0.05f;
	public float breath = 0.3f;
	
	public TouchScreenVal touchMove;
	private TouchScreenVal touchAim;
	private TouchScreenVal touchShoot;
	private TouchScreenVal touchZoom;
	
	private Rect shootRect;
	public Texture shootTexture;
	
	private Rect zoomRect;
	public Texture zoomTexture;
	
	float waitTime;
	
	void Start () 
	{
		Application.targetFrameRate = 60;
		
		Screen.lockCursor = true;
		
		zoomRect = new Rect(Screen.width * 0.86f, Screen.height * 0.45f, Screen.width * 0.1f, Screen.height * 0.16f);
		shootRect = new Rect(Screen.width * 0.83f, Screen.height * 0.63f, Screen.width * 0.16f, Screen.height * 0.26f);
		
		float space = 0.03f;
		float top = 0.0f;
		float maxScreenSpace = 0.98f;
		
		touchMove.Initial();
		
		// The aim area runs from 3% of the width past the move area to 98% of the width minus the
		// shoot button. With width 1000, move area 200 and shoot button 160, it spans x 230 to
		// 820. touchMove.Initial() must run first so that its width is already set.
		touchAim = new TouchScreenVal(new Rect(touchMove.AreaTouch.width + (Screen.width * space),
				Screen.height * top,
				(Screen.width * maxScreenSpace) - (touchMove.AreaTouch.width + (Screen.width * space)) - shootRect.width,
				Screen.height));
		
		touchAim.singleTouch = true;
		
		touchShoot = new TouchScreenVal(shootRect);
		touchZoom = new TouchScreenVal(zoomRect);
	}
	
	void Awake()
	{
		FPSmotor = GetComponent<FPSController>();
		
		gunHanddle = GetComponent<GunHanddle>();
	}
	
	void Update () 
	{	
		if(Global.isPause || Global.isGameOver || Global.isSuccess || !Global.isGameStarted)
		{
			FPSmotor.Aim(Vector2.zero);
			FPSmotor.Move(Vector3.zero);
			
			// This is pushed ahead on every stopped frame, so input only resumes 0.2 s after play
			// continues.
			waitTime = Time.time + 0.2f;
			
			return;
		}
		
		if(waitTime > Time.time) return;
		//Touch control 
		Vector2 drag = touchAim.OnDragDirection(true);
		
		FPSmotor.Aim(new Vector2(drag.x, -drag.y) * TouchSensMult);
		
		
		Vector2 direction = touchMove.OnTouchDirection(false);

		FPSmotor.Move(new Vector3(direction.x, 0, direction.y));	
		FPSmotor.Jump(Input.GetButton("Jump"));
		
		if(touchShoot.OnTouchPress())
		{
			gunHanddle.Shoot();
		}
		
		if(touchZoom.OnTouchRelease())
		{
			gunHanddle.Zoom();
		}	
		
		FPSmotor.Holdbreath(breath);
	}
	
	void OnGUI()
	{
		if(Global.isPause || Global.isGameOver || Global.isSuccess || !Global.isGameStarted) return;
		
		
		touchMove.Draw();		
		GUI.DrawTexture(shootRect, shootTexture);
		
		if(gunHanddle.CurrentGun.CrosshairZoom)
		{
			GUI.DrawTexture(zoomRect, zoomTexture);
		}
	}
}
