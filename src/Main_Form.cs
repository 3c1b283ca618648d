/*
 * Hosts one screen at a time in a fixed 640 by 480 window and drives it from a 30 ms Windows Forms
 * timer. Each tick updates the screen with the shared Mouse_State, then advances the mouse, swaps
 * in a new menu or game screen when the screen asks for one, and invalidates the window so that
 * OnPaint renders the current screen. Mouse events only record into Mouse_State, while key presses
 * go straight to the screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Game
{
	/// <summary>
	/// The program's window: runs one screen, a frame per timer tick.
	/// </summary>
	public class Main_Form : Form
	{
		Resources res;
		Screen screen;
		Mouse_State mouse = new Mouse_State();
		Timer timer = new Timer();

		public Main_Form()
		{
			Text = "Game";
			ClientSize = new Size(640, 480);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			DoubleBuffered = true;

			using (Graphics g = CreateGraphics())
				res = new Resources(g);
			screen = new Menu_Screen(res);

			timer.Interval = 30;
			timer.Tick += Frame;
			timer.Start();
		}

		void Frame(object sender, EventArgs e)
		{
			New_Screen_State next = screen.Update(mouse);
			// The mouse is advanced only after the screen has read it, and Menu_Tests.Frame
			// repeats this order.
			mouse.Update();
			// A value k steps above Game_1_Plr starts a game with k + 1 players.
			if (next == New_Screen_State.Menu)
				screen = new Menu_Screen(res);
			else if (next >= New_Screen_State.Game_1_Plr)
				screen = new Game_Screen(res, next - New_Screen_State.Game_1_Plr + 1);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(Color.Black);
			screen.Render(e.Graphics, ClientSize.Width, ClientSize.Height);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			mouse.x = e.X;
			mouse.y = e.Y;
		}

		protected override void OnMouseDown(MouseEventArgs e) { Set_Buttons(e.Button, true); }
		protected override void OnMouseUp(MouseEventArgs e) { Set_Buttons(e.Button, false); }

		void Set_Buttons(MouseButtons b, bool state)
		{
			if ((b & MouseButtons.Left) != 0) mouse.Set_Key(Mouse_Key.Left, state);
			if ((b & MouseButtons.Right) != 0) mouse.Set_Key(Mouse_Key.Right, state);
			if ((b & MouseButtons.Middle) != 0) mouse.Set_Key(Mouse_Key.Middle, state);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			screen.Key_Pressed(e.KeyCode);
		}

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new Main_Form());
		}
	}
}
