using System;
using System.Drawing;
using System.Windows.Forms;

namespace Game
{
	/// <summary>
	/// A game: the board, the side panel with the players, the turn buttons, shots and the end.
	/// </summary>
	public class Game_Screen : Screen
	{
		/// <summary>
		/// Timing in frames: a shot's pixels a frame, frames per explosion image, the computer's
		/// pause before it acts.
		/// </summary>
		public static int Shot_Speed = 8;
		public static int Explosion_Frames = 4;
		public static int Computer_Delay = 16;

		public Game_State state;
		Resources res;
		int cell;
		Gfx_Button[] buttons = new Gfx_Button[6];
		int mouse_on_over = -1;
		bool leave = false;
		int computer_wait = 0;

		/// <summary>
		/// The shot in flight, fired by the player whose turn it is: 0 bullet, 1 missile; it
		/// travels shot_len px, then the explosion runs shot_frame up, then shot_hit takes damage.
		/// </summary>
		bool shot_on = false;
		int shot_kind, shot_len, shot_dist, shot_frame;
		Player_State shot_hit;

		public Game_Screen(Resources res, int plr_cnt)
		{
			this.res = res;
			state = new Game_State(plr_cnt);
			cell = res.board_tiles.Height;
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i] = new Gfx_Button(res.turn_icons[i], new Rectangle(i * 80, 416, 80, 64), false);
				buttons[i].user_data = i;
			}
		}

		public New_Screen_State Update(Mouse_State mouse)
		{
			if (leave) return New_Screen_State.Menu;

			mouse_on_over = -1;
			for (int i = 0; i < buttons.Length; i++)
			{
				if (buttons[i].Is_In_Button(mouse.x, mouse.y))
					mouse_on_over = i;
			}

			if (state.Count_Alive() == 1)
			{
				if (mouse.Is_Released(Mouse_Key.Left)) return New_Screen_State.Menu;
				return New_Screen_State.None;
			}

			Player_State cur = state.players[state.turn];
			if (shot_on)
				Update_Shot();
			else if (cur.is_computer)
			{
				if (++computer_wait >= Computer_Delay)
				{
					computer_wait = 0;
					Do_Turn(Computer_Choice(cur));
				}
			}
			else if (mouse.Is_Released(Mouse_Key.Left) && mouse_on_over >= 0)
				Do_Turn((Turn_Type)buttons[mouse_on_over].user_data);
			return New_Screen_State.None;
		}

		/// <summary>
		/// Carries out the current player's action; one that cannot be done keeps the turn.
		/// </summary>
		void Do_Turn(Turn_Type type)
		{
			Player_State plr = state.players[state.turn];
			int dx = Player_State.dir_x[plr.dir], dy = Player_State.dir_y[plr.dir];
			switch (type)
			{
				case Turn_Type.Turn_Left: plr.dir = (plr.dir + 3) % 4; break;
				case Turn_Type.Turn_Right: plr.dir = (plr.dir + 1) % 4; break;
				case Turn_Type.Move_Fwd:
					if (!state.Is_Valid_Dir(plr, dx, dy)) return;
					plr.x += dx;
					plr.y += dy;
					Take_Piece(plr);
					break;
				case Turn_Type.Fire_Ammo:
					if (plr.ammo <= 0) return;
					plr.ammo--;
					Fire(plr, 0);
					return;
				case Turn_Type.Fire_Missile:
					if (plr.missiles <= 0) return;
					plr.missiles--;
					Fire(plr, 1);
					return;
			}
			Next_Turn();
		}

		void Take_Piece(Player_State plr)
		{
			Board_Piece piece = state.pieces[plr.x, plr.y];
			switch (piece)
			{
				case Board_Piece.Ammo: plr.ammo = Math.Min(plr.ammo + 1, Player_State.Max_Ammo); break;
				case Board_Piece.Missile: plr.missiles = Math.Min(plr.missiles + 1, Player_State.Max_Missiles); break;
				case Board_Piece.Health: plr.health = Math.Min(plr.health + 1, Player_State.Max_Health); break;
				default: return;
			}
			state.pieces[plr.x, plr.y] = Board_Piece.None;
			state.Add_Random_Piece(piece);
		}

		/// <summary>
		/// Follows plr's facing to where a shot stops: the first wall, the last cell before the
		/// edge, or the first living player, who is returned (else null).
		/// </summary>
		Player_State Find_Target(Player_State plr, out int x, out int y)
		{
			int dx = Player_State.dir_x[plr.dir], dy = Player_State.dir_y[plr.dir];
			x = plr.x;
			y = plr.y;
			while (true)
			{
				x += dx;
				y += dy;
				if (x < 0 || x >= Game_State.Board_Width || y < 0 || y >= Game_State.Board_Height)
				{
					x -= dx;
					y -= dy;
					return null;
				}
				if (state.board[x, y] == Board_Block.Wall) return null;
				foreach (Player_State p in state.players)
				{
					if (p.health > 0 && p.x == x && p.y == y) return p;
				}
			}
		}

		void Fire(Player_State plr, int kind)
		{
			int x, y;
			shot_hit = Find_Target(plr, out x, out y);
			shot_kind = kind;
			shot_len = (Math.Abs(x - plr.x) + Math.Abs(y - plr.y)) * cell;
			shot_dist = 0;
			shot_frame = 0;
			shot_on = true;
		}

		void Update_Shot()
		{
			if (shot_dist < shot_len)
			{
				shot_dist = Math.Min(shot_dist + Shot_Speed, shot_len);
				return;
			}
			if (++shot_frame < res.explosion.Length * Explosion_Frames) return;
			shot_on = false;
			if (shot_hit != null) shot_hit.health -= (shot_kind == 0 ? 1 : 3);
			Next_Turn();
		}

		/// <summary>
		/// Passes the turn to the next player in index order who is still in the game.
		/// </summary>
		void Next_Turn()
		{
			do state.turn = (state.turn + 1) % state.players.Length;
			while (state.players[state.turn].health <= 0);
		}

		/// <summary>
		/// Shoots at an opponent in line, else steps forward, else turns at random.
		/// </summary>
		Turn_Type Computer_Choice(Player_State plr)
		{
			int x, y;
			if (Find_Target(plr, out x, out y) != null)
			{
				if (plr.missiles > 0) return Turn_Type.Fire_Missile;
				if (plr.ammo > 0) return Turn_Type.Fire_Ammo;
			}
			if (state.Is_Valid_Dir(plr, Player_State.dir_x[plr.dir], Player_State.dir_y[plr.dir]))
				return Turn_Type.Move_Fwd;
			return (Resources.random.Next(2) == 0 ? Turn_Type.Turn_Left : Turn_Type.Turn_Right);
		}

		public void Key_Pressed(Keys key)
		{
			if (key == Keys.Escape) leave = true;
		}

		public void Render(Graphics g, int scr_w, int scr_h)
		{
			for (int y = 0; y < Game_State.Board_Height; y++)
				for (int x = 0; x < Game_State.Board_Width; x++)
				{
					g.DrawImage(res.board_tiles, new Rectangle(x * cell, y * cell, cell, cell),
						(int)state.board[x, y] * cell, 0, cell, cell, GraphicsUnit.Pixel);
					if (state.pieces[x, y] != Board_Piece.None)
						Resources.Draw_Image_Center(g, res.board_items[(int)state.pieces[x, y]],
							x * cell + cell / 2, y * cell + cell / 2);
				}

			Resources.Draw_Image(g, res.game_side, 480, 0);
			Player_State winner = null;
			foreach (Player_State plr in state.players)
			{
				int top = plr.idx * 120;
				Color col = (plr.idx == state.turn ? Color.Yellow : Color.White);
				if (plr.health <= 0) col = Color.Gray;
				Resources.Write_Center_Shade(g, res.font_comic_small, plr.name, 560, top + 16, col);
				for (int i = 0; i < plr.health; i++)
					Resources.Draw_Image(g, res.icon_heart, 488 + i * 18, top + 34);
				Resources.Write_Shade(g, res.font_comic_tiny,
					"Ammo: " + plr.ammo + "   Missiles: " + plr.missiles, 488, top + 58);

				if (plr.health <= 0) continue;
				winner = plr;
				int cx = plr.x * cell + cell / 2, cy = plr.y * cell + cell / 2;
				Resources.Draw_Image_Center(g, res.player_sprites[plr.dir], cx, cy);
				Resources.Write_Center(g, Brushes.White, res.font_comic_tiny, plr.short_name, cx, cy);
			}

			Resources.Draw_Image(g, res.game_larea, 0, 416);
			for (int i = 0; i < buttons.Length; i++)
				buttons[i].Draw(g, mouse_on_over == i);

			if (shot_on)
			{
				Player_State plr = state.players[state.turn];
				int sx = plr.x * cell + cell / 2 + Player_State.dir_x[plr.dir] * shot_dist;
				int sy = plr.y * cell + cell / 2 + Player_State.dir_y[plr.dir] * shot_dist;
				if (shot_dist < shot_len)
					Resources.Draw_Image_Center(g, res.bullets[shot_kind], sx, sy);
				else
					Resources.Draw_Image_Center(g, res.explosion[shot_frame / Explosion_Frames], sx, sy);
			}

			if (state.Count_Alive() == 1)
				Resources.Write_Center_Shade(g, res.font_comic_big, winner.name + " wins", 240, 208);
		}
	}
}
