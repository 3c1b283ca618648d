/*
 * Feeds the menu screen mouse frames to check which game it starts, and checks the image counts
 * that Resources loads; Frame is also how Game_Tests steps a game, so both follow the window's
 * order.
 */
using System;
using Xunit;

namespace Game.Tests
{
	public class Menu_Tests
	{
		/// <summary>
		/// One frame as the window runs it: the screen's Update, then the mouse's.
		/// </summary>
		public static New_Screen_State Frame(Screen screen, Mouse_State mouse)
		{
			New_Screen_State next = screen.Update(mouse);
			mouse.Update();
			return next;
		}

		[Fact]
		public void Release_On_A_Button_Picks_Its_Player_Count()
		{
			Menu_Screen menu = new Menu_Screen(null);
			// This point lies over the three-player button; holding the button picks nothing, and
			// the choice comes on the frame run after the release.
			Mouse_State mouse = new Mouse_State { x = 320, y = 345 };
			Assert.Equal(New_Screen_State.None, Frame(menu, mouse));
			mouse.Set_Key(Mouse_Key.Left, true);
			Assert.Equal(New_Screen_State.None, Frame(menu, mouse));
			Assert.Equal(New_Screen_State.None, Frame(menu, mouse));
			mouse.Set_Key(Mouse_Key.Left, false);
			Assert.Equal(New_Screen_State.Game_3_Plr, Frame(menu, mouse));
		}

		[Fact]
		public void Click_Outside_The_Buttons_Picks_Nothing()
		{
			Menu_Screen menu = new Menu_Screen(null);
			// No button covers (20, 20).
			Mouse_State mouse = new Mouse_State { x = 20, y = 20 };
			mouse.Set_Key(Mouse_Key.Left, true);
			Assert.Equal(New_Screen_State.None, Frame(menu, mouse));
			mouse.Set_Key(Mouse_Key.Left, false);
			Assert.Equal(New_Screen_State.None, Frame(menu, mouse));
		}

		[Fact]
		public void Resources_Load_Every_Shipped_Image()
		{
			// Resources opens its images by relative path from the test binaries' directory.
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			Resources res = new Resources(null);
			Assert.Equal(96, res.board_tiles.Width);
			Assert.Equal(new[] { 3, 4, 6, 2, 5 }, new[] { res.board_items.Length,
				res.player_sprites.Length, res.turn_icons.Length, res.bullets.Length, res.explosion.Length });
		}
	}
}
