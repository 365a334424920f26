using UnityEngine;

[RequireComponent(typeof(Animator))]
public class OpenCloseGate : MonoBehaviour {
	Animator anim;
	public float interval = 5;
	Renderer[] meshes;    // all meshes
	bool meshVisible;   // toll visible state?

	//Initalize
	void Start () {
		anim = GetComponent<Animator>();    // get Animator reference
		meshes = transform.GetComponentsInChildren<Renderer>();    // get all meshed
		InvokeRepeating("TollOpenClose", interval, interval);    // call TollOpenClose every interval with a first delay set on interval too
	}
	
	void TollOpenClose (){
		MeshVisibility();   // chack for mesh visibility
		if (meshVisible) anim.SetBool("TollOpen", !anim.GetBool("TollOpen"));   // invert TollOpen state
	}
	
	// Check for mesh visibility
	void MeshVisibility () {
		// With no renderers, meshVisible stays false, so the gate never toggles.
		if (meshes.Length>0) {    // if there's meshed found
			meshVisible = false;  // reset to hide
			for (int i = 0; i < meshes.Length; i++)
				if (meshes[i].isVisible) {    // check all meshes for visibility
					meshVisible = true;   // just a single visible is enough to say that toll is visible
					break;    // escape the for loop just after one visible is encoutered for better performance
				}
		}
	}
	void OnCollisionEnter () {
		// A hit during a transition jumps straight to the open state and holds the bool open.
		if (anim.IsInTransition(0)) {
			anim.Play("TollOpen");
			anim.SetBool("TollOpen", true);
		}
	}
}
