/*
 * A rectangular menu button that draws either centred text or a centred icon, optionally over a
 * translucent dark fill, and reports whether a point lies inside it; callers hit-test with
 * Is_In_Button and draw it each frame with Draw.
 */
using System;
using System.Linq;
using System.Drawing;

namespace Game
{
	public class Gfx_Button
	{
		public int user_data = -1; //Instead of delegate
		public string text;
		public int text_size;
		public Bitmap icon;
		public bool shaded;
		public Rectangle area;
		Font font;

		public Gfx_Button(string text, int text_size, Rectangle rect, bool shaded)
		{
			this.text = text;
			this.text_size = text_size;
			this.shaded = shaded;
			this.area = rect;
		}

		public Gfx_Button(Bitmap icon, Rectangle rect, bool shaded)
		{
			this.icon = icon;
			this.shaded = shaded;
			this.area = rect;
		}

		public bool Is_In_Button(int x, int y)
		{
			return area.Contains(x, y);
		}

		public void Draw(Graphics g, bool selected)
		{
			// The font is built on the first draw that has text and then reused, so a later change
			// to text_size does not change the drawn size.
			if (text != null && font == null)
				font = new Font("Comic Sans MS", text_size);

			if (shaded)
			{
				Brush shade = new SolidBrush(Color.FromArgb(130, 0, 0, 0));
				g.FillRectangle(shade, area);
				shade.Dispose();
			}

			if (text != null)
			{
				// Selected text is fully opaque white; otherwise it is drawn at alpha 150 of 255,
				// so it looks dimmer.
				int alpha = (selected ? 255 : 150);
				Brush br = new SolidBrush(Color.FromArgb(alpha, 255, 255, 255));
				Resources.Write_Center(g, br, font, text,
					area.X + area.Width / 2, area.Y + area.Height / 2);
				br.Dispose();
			}

			if (icon != null)
			{
				Resources.Draw_Image_Center(g, icon,
					area.X + area.Width / 2, area.Y + area.Height / 2);
			}
		}
	}
}
