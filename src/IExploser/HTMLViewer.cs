/*
 * Displays a text file in a scrollable viewport. Setting FilePath loads the file, splits it into
 * lines and measures them to find the widest line and how many lines fit the control's height. It
 * then creates an offscreen bitmap b and its Graphics g. BuildTextToDraw joins the visible window
 * of lines starting at _StartIndex. OnPaint redraws that text into b and copies the slice
 * beginning at pixel _x to the screen. Arrow keys shift the window by 3 lines or 50 pixels.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace IExploser
{
	/// <summary>
	/// Description résumée de HTMLViewer.
	/// </summary>
	public class HTMLViewer : System.Windows.Forms.Control
	{
		private string _FilePath;
		/// <summary>
		/// Split on '\n' only, so lines from CRLF files keep a trailing '\r'.
		/// </summary>
		private string[] _lines;
		/// <summary>
		/// Index of the first visible line. BuildTextToDraw clamps it to 0 through Lines.Length -
		/// _LineToDrawCount.
		/// </summary>
		private int _StartIndex;
		private int _LineToDrawCount;
		private Bitmap b;
		private Graphics g;
		private string _TextToDraw;
		/// <summary>
		/// Horizontal pixel offset into b, from 0 to the bitmap width minus the client width.
		/// </summary>
		private int _x;

		public string[] Lines
		{
			get
			{
				return this._lines;
			}
		}

		public string FilePath
		{
			set
			{
				_FilePath = value;
				// There is no getter; each assignment reloads the file and rebuilds b and g.
				OpenFile();
			}
		}

		public HTMLViewer()
		{
			_StartIndex= 0;
			_x= 0;
		}

		protected override void Dispose( bool disposing )
		{
           if (b != null) b.Dispose();
           if (g != null) g.Dispose();
		   base.Dispose( disposing );
		}

		private void OpenFile()
		{
			StreamReader sr= new StreamReader(_FilePath);
			this.Text= sr.ReadToEnd();
			sr.Close();
			this._lines = this.Text.Split('\n');
			
			int xmax= 0;
			int yTotal= 0;
			_LineToDrawCount= 0;
			Graphics measure= this.CreateGraphics();
			foreach (string line in Lines)
			{
				SizeF size= measure.MeasureString(line, this.Font);
				if (size.Width > xmax)
				{
					xmax = (int)size.Width;
				}
				// Example: with 13-pixel lines and a 40-pixel client, the running totals 13, 26
				// and 39 count and 52 does not, so 3 lines are drawn.
				yTotal += (int)size.Height;
				if (yTotal < this.ClientSize.Height)
				{
					_LineToDrawCount+= 1;
				}
			}
			measure.Dispose();
			// création d'une image bitmap de la taille du texte mis en forme
			// (at least one pixel wide, as a bitmap can't be empty)
			b = new Bitmap(Math.Max(xmax, 1),ClientSize.Height);
			// créer un graphisme en memoire a partir de la bitmap
			g=Graphics.FromImage(b);

			BuildTextToDraw(false);
			g.Clear(BackColor);
			g.DrawString(_TextToDraw, this.Font, new SolidBrush(this.ForeColor), 0,0);
			Invalidate();
		}

		private void BuildTextToDraw(bool _invalidate)
		{
			_TextToDraw= "";
			if (_StartIndex < 0)
			{
				_StartIndex= 0;
			}
			if (_LineToDrawCount + _StartIndex > Lines.Length)
			{
				_StartIndex= Lines.Length - _LineToDrawCount;
			}
			for (int i= _StartIndex; i < _LineToDrawCount + _StartIndex; i++)
			{
				_TextToDraw += this.Lines[i] + "\n";
			}
			if (_invalidate)
			{
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			if (Lines != null && Lines.Length > 0)
			{
				g.Clear(BackColor);
				g.DrawString(_TextToDraw, this.Font, new SolidBrush(this.ForeColor), 0,0);
				// The source rectangle starts at _x, so the right slice of the wide bitmap lands
				// at the control's left edge.
				pe.Graphics.DrawImage(b, new Rectangle(0, 0, pe.ClipRectangle.Width,pe.ClipRectangle.Height), 
					new Rectangle(_x, 0, pe.ClipRectangle.Width, pe.ClipRectangle.Height), GraphicsUnit.Pixel);
			}
			base.OnPaint (pe);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// The arrows scroll the text, so they must reach OnKeyDown.
			if (keyData == Keys.Down || keyData == Keys.Up || keyData == Keys.Right || keyData == Keys.Left)
			{
				return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Down)
			{
				// Overshooting the last line is corrected by the clamp in BuildTextToDraw.
				_StartIndex= _StartIndex + 3;
				BuildTextToDraw(true);
			}
			if (e.KeyCode == Keys.Up)
			{
				_StartIndex= _StartIndex - 3;
				BuildTextToDraw(true);
			}
			if (e.KeyCode == Keys.Right)
			{
				_x= _x+50;
				// Example: with b 300 wide, a 240-pixel client and _x at 100, _x is clamped to 60.
				if (_x + this.ClientSize.Width > b.Width)
				{
					_x = b.Width - ClientSize.Width;
				}
				// Text narrower than the window does not move.
				if (_x < 0)
				{
					_x = 0;
				}
				Invalidate();
			}
			if (e.KeyCode == Keys.Left)
			{
				_x= _x- 50;
				if (_x < 0)
				{
					_x = 0;
				}
				Invalidate();
			}
		}
	}
}
