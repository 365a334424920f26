/*
 * Lets the player look left, right or forward in the vehicle camera's first-person mode via arrow
 * keys, C or UI calls. Start reads the RCC_Camera's pivot and an optional Animator on it; an
 * Animator gets triggers, otherwise the pivot is rotated by rotAngle directly. Every 0.2 s
 * CheckGUI dims and disables the look buttons outside FPS mode, and look requests made outside FPS
 * reset the view instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class LookSideways : MonoBehaviour {

	
	public bool enableKeys = true;

	public float rotAngle = 30f;

	public CanvasGroup lookSidewaysGUI;

    private Transform cameraTransform;

    private RCC_Camera RCC_Camera;

    private Animator anim;



    void Start()
	{
        RCC_Camera = GetComponent<RCC_Camera>();

		if(RCC_Camera)
		{
			Debug.Log("RCC_Camera found!");
		}

        cameraTransform = RCC_Camera.pivot.transform; 

        anim = cameraTransform.GetComponent<Animator>();

        if (cameraTransform)
            Debug.Log("Camera transform found");
 
        // Polled on a repeating timer rather than each frame, so the buttons may lag a mode change
        // by up to 0.2 s.
        InvokeRepeating("CheckGUI", 0.2f, 0.2f);
	}


	void Update () {
	
		//Look Sideways For Camera
		LookSidePC ();
			
	}


	void CheckGUI () {
	
		if(lookSidewaysGUI)
		{
			if(RCC_Camera.cameraMode != RCC_Camera.CameraMode.FPS)
			{
				lookSidewaysGUI.alpha = 0.2f;
				lookSidewaysGUI.interactable = false;
			}
			else
			{
				lookSidewaysGUI.alpha = 1;
				lookSidewaysGUI.interactable = true;
			}
				
	
		}
		
	}


	void LookSidePC () {
	
		if(!enableKeys)
			return;
			
		if(!RCC_Camera)
			return;
			
		if(!cameraTransform)
			return;
			
		// GetKeyDown fires once per press, so holding a key does not repeat the request.
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			LookRight ();
		}
		
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			LookLeft ();
		}
		
		if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.C))
		{
			LookReset ();
		}
		
	}
	
	
	public void LookRight () {
	
		if(!RCC_Camera)
			return;

        if (!cameraTransform)
            return;

        // Outside FPS the pivot is reset so a sideways view does not remain into other camera
        // modes.
        if (RCC_Camera.cameraMode != RCC_Camera.CameraMode.FPS)
        {
            LookReset();
            return;
        }

        // With an Animator present, rotAngle is not used; the angle comes from the animation.
        if (anim)
            anim.SetTrigger("LookRight");
        else
		    cameraTransform.localRotation = Quaternion.Euler (0f, rotAngle, 0f);
		
	}
	
	
	public void LookLeft () {

        if (!RCC_Camera)
            return;

        if (!cameraTransform)
            return;

        if (RCC_Camera.cameraMode != RCC_Camera.CameraMode.FPS)
        {
            LookReset();
            return;
        }

        if (anim)
            anim.SetTrigger("LookLeft");
        else
            cameraTransform.localRotation = Quaternion.Euler(0f, -rotAngle, 0f);
    }
	
	
	public void LookReset () {

        if (!RCC_Camera)
            return;

        if (!cameraTransform)
            return;

        if (anim)
            anim.SetTrigger("LookReset");
        else
		    cameraTransform.localRotation = Quaternion.identity;
		
	}
}
