/*
 * Keeps the mouse position and button state as bit masks, comparing the current mask with the
 * previous one to detect presses and releases.
 */
namespace Game
{
	public enum Mouse_Key
	{
		Left = 1, Right = 2, Middle = 4
	}

	public class Mouse_State
	{
		public int x = 0;
		public int y = 0;
		int newMask = 0;
		int oldMask = 0;

		public Mouse_State() { }
		public bool Is_Down(Mouse_Key key) { return (newMask & (int)key) != 0; }
		public bool Is_Up(Mouse_Key key) { return (newMask & (int)key) == 0; }

		public bool Is_Pressed(Mouse_Key key)
		{
			return Is_Down(key) && (oldMask & (int)key) == 0;
		}

		public bool Is_Released(Mouse_Key key)
		{
			return Is_Up(key) && (oldMask & (int)key) != 0;
		}

		/// <summary>
		/// Edges are measured against the mask saved here, so this must run once per frame after
		/// the press and release checks.
		/// </summary>
		public void Update()
		{
			oldMask = newMask;
		}

		public void Set_Key(Mouse_Key key, bool state)
		{
			if (state) newMask |= (int)key;
			else newMask &= ~(int)key;
		}
	}

}
