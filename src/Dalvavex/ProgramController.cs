using UnityEngine;
using Dalvavex;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Dalvavex
{
	public class ProgramController : MonoBehaviour {

	   

		/// <summary>
		/// Saves the config before stopping the editor's play mode, or quitting a built game.
		/// </summary>
		public static void QuitGame()
		{
			ConfigController.SaveConfig();
#if UNITY_EDITOR
			EditorApplication.isPlaying = false;
#else
			Application.Quit();
#endif
		}




		public void ExitGame () 
		{
			QuitGame();
	    }
	}
}
