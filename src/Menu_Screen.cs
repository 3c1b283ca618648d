/*
 * Title screen that draws a wobbling field of translucent squares, four player-count buttons and a
 * title with moving shadows, and turns a click into the chosen game's New_Screen_State. Each
 * Update advances the shared angle ang, which drives both the background and the title shadow. It
 * also tracks the hovered button, latches a choice on press and hands it back only on release.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Game
{
	public class Menu_Screen : Screen
	{
		public static string version = "v1.1";
		float ang = 0.0f;
		int mouse_on_over = -1;
		New_Screen_State selected = New_Screen_State.None;

		Gfx_Button[] buttons = new Gfx_Button[] 
        {
			new Gfx_Button("1 player", 40, new Rectangle(100, 150, 440, 70), true),
			new Gfx_Button("2 players", 40, new Rectangle(100, 230, 440, 70), true),
			new Gfx_Button("3 players", 40, new Rectangle(100, 310, 440, 70), true),
			new Gfx_Button("4 players", 40, new Rectangle(100, 390, 440, 70), true)
		};

		public Menu_Screen(Resources res) { }

		public New_Screen_State Update(Mouse_State mouse)
		{
			ang += 0.1f;

			// Hover tracking stops once a choice is latched, so moving off the button before
			// releasing still starts that game.
			if (selected == New_Screen_State.None)
			{
				mouse_on_over = -1;
				for (int i = 0; i < buttons.Length; i++)
				{
					if (buttons[i].Is_In_Button(mouse.x, mouse.y))
						mouse_on_over = i;
				}
			}

			if (mouse.Is_Pressed(Mouse_Key.Left) && mouse_on_over >= 0)
			{
				// Buttons map in order onto consecutive Game_*_Plr values: index 2 gives
				// Game_1_Plr + 2 = Game_3_Plr.
				selected = (New_Screen_State)((int)New_Screen_State.Game_1_Plr + mouse_on_over);
			}

			// The choice is reported only when the button is released; a release with nothing
			// latched returns None.
			if (mouse.Is_Released(Mouse_Key.Left)) return selected;
			return New_Screen_State.None;
		}

		public void Key_Pressed(Keys key) { }

		public void Render(Graphics g, int scr_w, int scr_h)
		{
			float w = 21, siz = 30;
			// Each square is siz plus twice the wobble amplitude w (30 + 42 = 72 pixels), so
			// neighbours overlap even at full offset.
			float hlf = siz + w * 2;
			float hlf2 = hlf / 2;

			// Two extra rows and columns, plus starting at -1, keep the screen edges covered while
			// squares wobble.
			int set_w = (int)(scr_w / siz) + 2, set_h = (int)(scr_h / siz) + 2;
			Brush br = new SolidBrush(Color.FromArgb(50, 155, 255, 155));

			for (int y = -1; y < set_h; y++)
				for (int x = -1; x < set_w; x++)
				{
					float row_wave = (float)Math.Sin(ang + y * 0.5f);
					float col_wave = (float)Math.Sin(ang + x * 0.4f);

					float t = ang + x * (float)Math.Cos(row_wave) * 0.1f + y * (float)Math.Sin(col_wave) * 0.1f;
					float a = (float)(Math.Sin(t * 0.023f) * Math.Cos(t * 0.003f));
					float b = (float)(Math.Cos(t * 0.043f) * Math.Sin(t * 0.011f));
					float px = (float)(Math.Cos(t * a) * Math.Sin(t * 1.234f));
					float py = (float)(Math.Sin(t * b) * Math.Cos(t * 0.925f));
					px = x * siz + px * w;
					py = y * siz + py * w;

					g.FillRectangle(br, px - hlf2, py - hlf2, hlf, hlf);
				}
			br.Dispose();

			for (int i = 0; i < buttons.Length; i++)
				buttons[i].Draw(g, mouse_on_over == i);

			Font f1 = new Font("Comic Sans MS", 100);
			Brush shd1 = new SolidBrush(Color.FromArgb(40, 155, 15, 15));
			Brush fnt1 = new SolidBrush(Color.FromArgb(150, 195, 35, 35));

			// The shadow offset moves on a circle of radius 8; the four copies mirror it across
			// both axes around the main title.
			int shd_px = (int)((float)Math.Cos(ang * 1.1f) * 8f);
			int shd_py = (int)((float)Math.Sin(ang * 1.1f) * 8f);
			Resources.Write_Center(g, fnt1, f1, "Radox", scr_w / 2, 80);
			Resources.Write_Center(g, shd1, f1, "Radox", scr_w / 2 - shd_px, 80 + shd_py);
			Resources.Write_Center(g, shd1, f1, "Radox", scr_w / 2 - shd_px, 80 - shd_py);
			Resources.Write_Center(g, shd1, f1, "Radox", scr_w / 2 + shd_px, 80 + shd_py);
			Resources.Write_Center(g, shd1, f1, "Radox", scr_w / 2 + shd_px, 80 - shd_py);

			Font small = new Font("Comic Sans MS", 8, FontStyle.Bold);
			Resources.Write_Shade(g, small, (
				"Author: Pat Doe    Version: " + Menu_Screen.version)
				, 2, scr_h - 18);
			f1.Dispose(); small.Dispose();
			shd1.Dispose(); fnt1.Dispose();
		}
	}
}
