/*
 * Holds the state of one match: a random board of floor, walls and holes, the pickups on it, the
 * players with their position, facing and supplies, and whose turn it is. The constructor builds
 * these in order: board, then players on floor tiles, then pickups on free floor. Is_Valid_Dir and
 * Count_Alive answer movement and end-of-game questions, and both count only players whose health
 * is above zero.
 */
using System;
using System.Linq;

namespace Game
{
	public class Player_State
	{
		/// <summary>
		/// Step offsets indexed by dir: 0 = left (-1, 0), 1 = up (0, -1), 2 = right, 3 = down; y
		/// grows downward.
		/// </summary>
		public static int[] dir_x = { -1, 0, 1, 0 };
		public static int[] dir_y = { 0, -1, 0, 1 };
		public static int Max_Health = 8;
		public static int Max_Ammo = 5;
		public static int Max_Missiles = 3;

		public int idx;
		public string name;
		public string short_name;
		public bool is_computer;
		public int x, y;
		public int dir;
		public int health, ammo, missiles;

		public Player_State(int idx, string name)
		{
			this.idx = idx;
			this.name = name;
			this.short_name = "";
			this.is_computer = false;
			this.dir = Resources.random.Next(4);
			// Starting supplies sit below the Max_* caps (7 of 8, 3 of 5, 1 of 3).
			this.health = 7;
			this.ammo = 3;
			this.missiles = 1;
		}
	}

	public class Game_State
	{
		public static int Board_Width = 15;
		public static int Board_Height = 13;

		string[] player_names = new string[] 
            { "Player 1", "Player 2", "Player 3", "Player 4" };

		public Player_State[] players;
		public int turn;
		public Board_Block[,] board = new Board_Block[Board_Width, Board_Height];
		public Board_Piece[,] pieces = new Board_Piece[Board_Width, Board_Height];

		public Game_State(int plr_cnt)
		{
			//Генерируем заготовку для стен
			int pct = 20;
			// Each tile has a pct% chance to become blocked, with wall or hole chosen evenly by
			// Next((int)Normal) = Next(2); a single player gets a sparser board.
			if (plr_cnt == 1) pct = 10;

			for (int y = 0; y < Board_Height; y++)
				for (int x = 0; x < Board_Width; x++)
				{
					board[x, y] = Board_Block.Normal;
					pieces[x, y] = Board_Piece.None;
					if (Resources.random.Next(100) < pct)
					{
						board[x, y] = (Board_Block)
							Resources.random.Next((int)Board_Block.Normal);
					}
				}

			//Создаём игроков
			int pc = Math.Max(plr_cnt, 2);
			// At least two players are always created, so a lone human gets a second player, which
			// is set as a computer below.
			players = new Player_State[pc];
			for (int i = 0; i < players.Length; i++)
			{
				players[i] = new Player_State(i, player_names[i]);
				Player_State cur = players[i];
				cur.short_name = (i + 1).ToString();

				//Размещаем игроков в рандомных местах
				bool valid = false;
				// Retries random tiles until it finds a floor tile that shares neither a row nor a
				// column with an already placed player.
				while (!valid)
				{
					int rand_x = Resources.random.Next(Board_Width);
					int rand_y = Resources.random.Next(Board_Height);

					if (board[rand_x, rand_y] == Board_Block.Normal)
					{
						valid = true;
						foreach (Player_State plr in players)
						{
							// Players not yet created are still null; the current one is skipped
							// because its x and y still hold the default 0.
							if (plr == null || plr == cur) continue;
							if (plr.x == rand_x || plr.y == rand_y)
								valid = false;
							if (!valid) break;
						}
						if (valid)
						{
							players[i].x = rand_x;
							players[i].y = rand_y;
						}
					}
				}
			}

			if (plr_cnt == 1)
			{
				players[0].name = "Human";
				players[0].short_name = "H";
				players[1].name = "Computer";
				players[1].short_name = "C";
				players[1].is_computer = true;
			}

			//Генерируем призы
			for (int i = 0; i < pc * 2; i++)
				Add_Random_Piece(Board_Piece.Ammo);
			// With pc players the board gets 2·pc ammo, pc missiles and one health (two with four
			// players): three players give 6, 3 and 1.
			for (int i = 0; i < pc; i++)
				Add_Random_Piece(Board_Piece.Missile);
			Add_Random_Piece(Board_Piece.Health);
			if (pc >= 4)
				Add_Random_Piece(Board_Piece.Health);

			//Выбираем рандомного игрока, который будет ходить первым
			turn = Resources.random.Next(players.Length);
		}

		public int Count_Alive()
		{
			int cnt = 0;
			foreach (Player_State plr in players)
			{
				// Dead players stay in the array, so the count comes from health rather than from
				// the array length.
				if (plr.health > 0) cnt++;
			}
			return cnt;
		}

		public bool Is_Valid_Dir(Player_State plr, int dx, int dy)
		{
			return Is_Valid_Dir(plr.x, plr.y, dx, dy);
		}

		public bool Is_Valid_Dir(int fx, int fy, int dx, int dy)
		{
			// Checks only the tile one step away: off-board, a living player, a wall or a hole
			// blocks the step, while dead players do not.
			int x = fx + dx, y = fy + dy;
			if (x < 0 || x >= Board_Width || y < 0 || y >= Board_Height) 
                return false;
			foreach (Player_State plr in players)
			{
				if (plr.health > 0 && plr.x == x && plr.y == y) return false;
			}
			switch (board[x, y])
			{
				case Board_Block.Wall: return false;
				case Board_Block.Hole: return false;
			}
			return true;
		}

		//type: Board_Piece
		public void Add_Random_Piece(Board_Piece type)
		{
			int rand_x, rand_y;
			// Keeps drawing random tiles until one is floor, holds no pickup and has no living
			// player on it.
			while (true)
			{
				rand_x = Resources.random.Next(Board_Width);
				rand_y = Resources.random.Next(Board_Height);
				if (board[rand_x, rand_y] == Board_Block.Normal
					&& pieces[rand_x, rand_y] == Board_Piece.None)
				{
					bool taken = false;
					foreach (Player_State plr in players)
					{
						if (plr.health > 0 && plr.x == rand_x && plr.y == rand_y)
							taken = true;
					}

					//Не генерируем объекты на существующих игроков
					if (!taken) break;
				}
			}
			pieces[rand_x, rand_y] = type;
		}
	}
}
