/*
 * Asset grouping the cursor textures for each interaction state with one shared hotspot and cursor
 * mode.
 */
using UnityEngine;

namespace Dalvavex {
	[CreateAssetMenu]
	public class CursorSettings : ScriptableObject {


		public Texture2D 	holdCursor,
							emptyCursor,
							objectCursor,
							walkCursor,
							transCursor,
							selectCursor,
							characterCursor;

		public Vector2 hotSpot;
		public CursorMode cursorMode;

	}

}
