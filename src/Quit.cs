/*
 * Closes the running application when QuitGame is called, such as from a button.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
	public void QuitGame ()
	{
		Application.Quit ();
	}

}
