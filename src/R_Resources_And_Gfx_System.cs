/*
 * Loads every bitmap the game uses from the Data folder at construction and holds shared fonts and
 * one shared Random, plus static helpers that draw text and images centred or with a drop shadow.
 * It also declares the enums and the Screen interface that screens and game state share. The
 * Game_*_Plr order in New_Screen_State matters because the menu adds a button index to Game_1_Plr.
 */
using System;
using System.Drawing;

namespace Game
{
	public class Resources
	{
		public Bitmap board_tiles, game_side, game_larea, icon_heart;
		public Bitmap[] board_items, player_sprites, turn_icons, bullets, explosion;
		public Font font_comic_big = new Font("Comic Sans MS", 35);
		public Font font_comic_medium = new Font("Comic Sans MS", 20, FontStyle.Bold);
		public Font font_comic_small = new Font("Comic Sans MS", 12, FontStyle.Bold);
		public Font font_comic_tiny = new Font("Comic Sans MS", 10, FontStyle.Bold);
		public static Random random = new Random();

		/// <summary>
		/// If a file is missing or unreadable, the Bitmap constructor throws, so construction
		/// fails.
		/// </summary>
		public Resources(Graphics g)
		{
			board_tiles = new Bitmap("Data/tiles.png");
			game_side = new Bitmap("Data/side.png");
			game_larea = new Bitmap("Data/larea.png");
			icon_heart = new Bitmap("Data/heart.png");
			board_items = Load_List(item_names);
			player_sprites = Load_List(player_names);
			turn_icons = Load_List(icon_names);
			bullets = Load_List(bullet_names);
			explosion = Load_List(explosion_names);
		}

		/// <summary>
		/// Bitmaps come back in the same order as the names, so indices line up with the enum or
		/// direction each list serves.
		/// </summary>
		Bitmap[] Load_List(string[] names)
		{
			Bitmap[] res = new Bitmap[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				res[i] = new Bitmap(names[i]);
			}
			return res;
		}

		public static void Write_Shade(Graphics g, Font f, string s, int x, int y)
		{
			// The shadow offset is a sixth of the font size, at least one pixel: a size-8 font
			// gives 8 / 6 = 1.
			int sh = (int)f.Size / 6;
			if (sh <= 0) sh = 1;
			g.DrawString(s, f, Brushes.Black, x + sh, y + sh);
			g.DrawString(s, f, Brushes.White, x, y);
		}

		public static void Write_Center(Graphics g, Brush b, Font f, string s, int x, int y)
		{
			SizeF ss = g.MeasureString(s, f);
			g.DrawString(s, f, b, x - ss.Width / 2, y - ss.Height / 2);
		}

		public static void Write_Center_Shade(Graphics g, Font f, string s, int x, int y)
		{
			Write_Center_Shade(g, f, s, x, y, Color.White);
		}

		public static void Write_Center_Shade(Graphics g, Font f, string s, int x, int y, Color col)
		{
			int sh = (int)f.Size / 6;
			if (sh <= 0) sh = 1;
			Brush br = new SolidBrush(col);
			// The black copy is drawn first so the coloured text lands on top of its shadow.
			Write_Center(g, Brushes.Black, f, s, x + sh, y + sh);
			Write_Center(g, br, f, s, x, y);
			br.Dispose();
		}

		public static void Draw_Image(Graphics g, Bitmap b, int x, int y)
		{
			int w = b.Width, h = b.Height;
			g.DrawImage(b, new Rectangle(x, y, w, h), 0, 0, w, h, GraphicsUnit.Pixel);
		}

		public static void Draw_Image_Center(Graphics g, Bitmap b, int x, int y)
		{
			int w = b.Width, h = b.Height;
			// Halving uses integers: a 5-pixel-wide image centred at x = 10 is drawn from x = 8.
			Draw_Image(g, b, x - w / 2, y - h / 2);
		}

		/// <summary>
		/// Order matches Board_Piece (Ammo, Missile, Health), so a piece value can index
		/// board_items.
		/// </summary>
		static string[] item_names = new string[] {
			"Data/item_ammo.png",
			"Data/item_missile.png",
			"Data/heart.png"
		};

		/// <summary>
		/// Order matches Player_State.dir_x/dir_y: direction 0 is left, 1 up, 2 right, 3 down.
		/// </summary>
		static string[] player_names = new string[] {
			"Data/plr_left.png", "Data/plr_up.png",
			"Data/plr_right.png", "Data/plr_down.png"
		};

		/// <summary>
		/// Order matches Turn_Type from Turn_Left to Pass, so a turn value can index turn_icons.
		/// </summary>
		static string[] icon_names = new string[] {
			"Data/icon_left.png", "Data/icon_fwd.png", "Data/icon_right.png",
			"Data/icon_shoot.png", "Data/icon_missile.png", "Data/icon_pass.png"
		};

		static string[] bullet_names = new string[] {
			"Data/bullet.png", "Data/missile.png"
		};

		/// <summary>
		/// Five frames that run through the three images and then back in reverse.
		/// </summary>
		static string[] explosion_names = new string[] {
			"Data/explode3.png", "Data/explode2.png", "Data/explode1.png", "Data/explode2.png", "Data/explode3.png"
		};

	}

	public enum Turn_Type
	{
		Turn_Left, Move_Fwd, Turn_Right,
		Fire_Ammo, Fire_Missile, Pass,
		None
	}

	public enum New_Screen_State
	{
		None, Menu, Game_1_Plr, Game_2_Plr,
		Game_3_Plr, Game_4_Plr
	}

	public enum Board_Block
	{
		/// <summary>
		/// Game_State picks blocked tiles with Next((int)Normal), which relies on Wall and Hole
		/// coming before Normal.
		/// </summary>
		Wall, Hole, Normal, __COUNT__
	}

	public enum Board_Piece
	{
		Ammo, Missile, Health, None, __COUNT__
	}

	public interface Screen
	{
		New_Screen_State Update(Mouse_State mouse);
		void Key_Pressed(System.Windows.Forms.Keys key);
		void Render(Graphics g, int scr_w, int scr_h);
	}
}
