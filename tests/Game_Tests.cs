/*
 * Drives Game_Screen through the window's own per-frame path. New_Game lays out a fixed board,
 * Click presses and releases the left button over an action icon, and Run advances frames, after
 * which the tests read players and board straight from the screen's state.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Game.Tests
{
	public class Game_Tests
	{
		Mouse_State mouse = new Mouse_State();
		Game_Screen game;
		Game_State state;

		/// <summary>
		/// A game on an all-floor board with no pieces; player i stands at (2, 2 + 3i) facing right,
		/// and player 0 has the turn.
		/// </summary>
		void New_Game(int plr_cnt)
		{
			// Resources opens its files by relative path, as the Render test does with
			// Data/tiles.png, so the working directory is moved to the test binaries.
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			game = new Game_Screen(new Resources(null), plr_cnt);
			state = game.state;
			for (int y = 0; y < Game_State.Board_Height; y++)
				for (int x = 0; x < Game_State.Board_Width; x++)
				{
					state.board[x, y] = Board_Block.Normal;
					state.pieces[x, y] = Board_Piece.None;
				}
			foreach (Player_State plr in state.players)
			{
				plr.x = 2;
				plr.y = 2 + 3 * plr.idx;
				plr.dir = 2;
			}
			state.turn = 0;
		}

		New_Screen_State Run(int frames)
		{
			New_Screen_State next = New_Screen_State.None;
			for (int i = 0; i < frames && next == New_Screen_State.None; i++)
				next = Menu_Tests.Frame(game, mouse);
			return next;
		}

		/// <summary>
		/// Presses and releases the left button, over the given action's icon.
		/// </summary>
		New_Screen_State Click(Turn_Type type)
		{
			// Button i spans x 80i to 80i + 80 and y 416 to 480, so this aims at its middle; the
			// cast works because each button's user_data, its index, becomes the Turn_Type.
			mouse.x = (int)type * 80 + 40;
			mouse.y = 448;
			mouse.Set_Key(Mouse_Key.Left, true);
			// The screen acts only on the release frame, so Click returns that frame's result.
			Run(1);
			mouse.Set_Key(Mouse_Key.Left, false);
			return Run(1);
		}

		int Count(Board_Piece piece)
		{
			return state.pieces.Cast<Board_Piece>().Count(p => p == piece);
		}

		[Fact]
		public void A_Step_Onto_A_Piece_Takes_It_Up_To_The_Cap()
		{
			New_Game(2);
			Player_State plr = state.players[0];
			plr.ammo = Player_State.Max_Ammo;
			state.pieces[3, 2] = Board_Piece.Ammo;
			Click(Turn_Type.Move_Fwd);
			Assert.Equal(new[] { 3, 2 }, new[] { plr.x, plr.y });
			Assert.Equal(Player_State.Max_Ammo, plr.ammo);
			Assert.Equal(Board_Piece.None, state.pieces[3, 2]);
			Assert.Equal(1, Count(Board_Piece.Ammo));
			Assert.Equal(1, state.turn);
		}

		[Fact]
		public void Turns_Follow_The_Direction_Order()
		{
			New_Game(2);
			Click(Turn_Type.Turn_Left);
			Assert.Equal(1, state.players[0].dir);
			Click(Turn_Type.Turn_Right);
			Assert.Equal(3, state.players[1].dir);
		}

		[Fact]
		public void An_Action_That_Cannot_Be_Done_Keeps_The_Turn()
		{
			New_Game(2);
			Player_State plr = state.players[0];
			// The hole ahead and the empty ammo and missiles make all three actions return before
			// Next_Turn, and the 200 frames show that nothing happens afterward.
			state.board[3, 2] = Board_Block.Hole;
			plr.ammo = 0;
			plr.missiles = 0;
			Click(Turn_Type.Move_Fwd);
			Click(Turn_Type.Fire_Ammo);
			Click(Turn_Type.Fire_Missile);
			Run(200);
			Assert.Equal(new[] { 2, 2, 0 }, new[] { plr.x, plr.y, state.turn });
		}

		[Fact]
		public void A_Bullet_Stops_At_A_Wall()
		{
			New_Game(2);
			state.players[1].y = 2;
			state.players[1].x = 9;
			state.board[6, 2] = Board_Block.Wall;
			Click(Turn_Type.Fire_Ammo);
			// The bullet is still in flight, so ammo has dropped by one but the turn stays with
			// player 0 until the explosion ends.
			Assert.Equal(new[] { 2, 0 }, new[] { state.players[0].ammo, state.turn });
			Run(200);
			Assert.Equal(new[] { 7, 1 }, new[] { state.players[1].health, state.turn });
		}

		[Fact]
		public void A_Missile_Flies_Over_Holes_And_Pieces_And_Takes_3_Health()
		{
			New_Game(2);
			state.players[1].y = 2;
			state.players[1].x = 9;
			state.board[4, 2] = Board_Block.Hole;
			state.pieces[6, 2] = Board_Piece.Ammo;
			Click(Turn_Type.Fire_Missile);
			// Holes and pieces do not stop Find_Target, so the missile flies seven cells to (9,
			// 2); after 10 more frames it is still in flight and has done no damage.
			Run(10);
			Assert.Equal(new[] { 7, 0 }, new[] { state.players[1].health, state.turn });
			Run(200);
			Assert.Equal(new[] { 4, 0, 1 }, new[] { state.players[1].health, state.players[0].missiles, state.turn });
		}

		[Fact]
		public void The_Turn_Passes_Over_A_Player_Who_Is_Out()
		{
			New_Game(3);
			state.players[1].health = 0;
			state.players[0].x = 3;
			state.players[0].y = 5;
			Click(Turn_Type.Move_Fwd);
			// Player 1 has no health, so Next_Turn skips from 0 past 1 to 2.
			Assert.Equal(new[] { 4, 2 }, new[] { state.players[0].x, state.turn });
		}

		[Fact]
		public void The_Game_Ends_And_Escape_Leaves_For_The_Menu()
		{
			New_Game(2);
			state.players[1].health = 0;
			mouse.Set_Key(Mouse_Key.Left, true);
			Assert.Equal(New_Screen_State.None, Run(1));
			mouse.Set_Key(Mouse_Key.Left, false);
			Assert.Equal(New_Screen_State.Menu, Run(1));

			New_Game(2);
			game.Key_Pressed(Keys.Escape);
			Assert.Equal(New_Screen_State.Menu, Run(1));
		}

		[Fact]
		public void Render_Draws_The_Board_From_The_Tile_Sheet()
		{
			New_Game(4);
			state.board[0, 0] = Board_Block.Wall;
			state.board[1, 0] = Board_Block.Hole;
			Bitmap tiles = new Bitmap("Data/tiles.png");
			Bitmap bmp = new Bitmap(640, 480);
			using (Graphics g = Graphics.FromImage(bmp))
				game.Render(g, 640, 480);
			// Render samples the tile sheet at the block's value times the cell size, so each of
			// the first three cells of row 0 is compared, one pixel in, with the same spot on the
			// sheet.
			for (int i = 0; i < 3; i++)
				Assert.Equal(tiles.GetPixel(i * 32 + 1, 1).ToArgb(), bmp.GetPixel(i * 32 + 1, 1).ToArgb());
		}

		[Fact]
		public void The_Computer_Shoots_An_Opponent_In_Line()
		{
			New_Game(1);
			Player_State computer = state.players[1];
			computer.x = 8;
			computer.y = 2;
			computer.dir = 0;
			computer.missiles = 0;
			state.turn = 1;
			// On the computer's turn the click is ignored, because Update tries the computer
			// branch before the mouse; its two frames still count toward Computer_Delay.
			Click(Turn_Type.Pass);
			Run(Game_Screen.Computer_Delay + 200);
			Assert.Equal(new[] { 6, 2, 0 }, new[] { state.players[0].health, computer.ammo, state.turn });
		}

		[Fact]
		public void The_Computer_Turns_Before_A_Wall()
		{
			New_Game(1);
			Player_State computer = state.players[1];
			state.board[3, 5] = Board_Block.Wall;
			state.turn = 1;
			// The computer acts on the frame when computer_wait reaches Computer_Delay; with a
			// wall ahead and no one in line, it turns left or right at random.
			Run(Game_Screen.Computer_Delay);
			Assert.Equal(new[] { 2, 5, 0 }, new[] { computer.x, computer.y, state.turn });
			Assert.NotEqual(2, computer.dir);
		}
	}
}
