using UnityEngine;
using Dalvavex;
using UnityEditor;

namespace Dalvavex
{
	public class ProgramController : MonoBehaviour {

	   

		/// <summary>
		/// Saves the config before stopping the editor's play mode.
		/// </summary>
		public static void QuitGame()
		{
			ConfigController.SaveConfig();
			EditorApplication.isPlaying = false;
		}




		public void ExitGame () 
		{
			QuitGame();
	    }
	}
}
