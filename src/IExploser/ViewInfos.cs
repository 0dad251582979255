/*
 * Parses the page text with HTMLInfos against the page's address and fills the list with each
 * link's text, keeping the parsed links so that a list index maps straight back to its link. Ok,
 * or Enter in the list, copies the selected link's URL and closes with OK. Annuler closes with
 * Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IExploser
{
	/// <summary>
	/// Lists the links of a page, in page order, and gives back the one chosen.
	/// </summary>
	public class ViewInfos : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.ListBox listBox1;
		/// <summary>
		/// Address of the chosen link; null when nothing was chosen.
		/// </summary>
		public Uri URL;

		private HTMLInfos _infos;

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Ok";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.menuItem3);
			this.menuItem2.Text = "Menu";
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "Annuler";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// listBox1
			// 
			this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBox1.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.listBox1.Location = new System.Drawing.Point(0, 0);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(240, 266);
			this.listBox1.TabIndex = 0;
			this.listBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox1_KeyDown);
			// 
			// ViewInfos
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.listBox1);
			this.Menu = this.mainMenu1;
			this.Name = "ViewInfos";
			this.Text = "Liens";
			this.ResumeLayout(false);

		}

		public ViewInfos(string text, Uri url)
		{
			InitializeComponent();

			_infos = new HTMLInfos(text, url);
			foreach (HTMLInfos.HTMLInfoLink link in _infos.Links)
			{
				listBox1.Items.Add(link.Text);
			}
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// With nothing selected the dialog stays open.
			if (ReadSelectedUrl())
			{
				DialogResult= DialogResult.OK;
			}
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			DialogResult= DialogResult.Cancel;
		}

		private void listBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && ReadSelectedUrl())
			{
				DialogResult= DialogResult.OK;
			}
		}

		private bool ReadSelectedUrl()
		{
			if (listBox1.SelectedIndex < 0)
			{
				return false;
			}
			// The list was filled in the same order as _infos.Links, so the selected index picks
			// the matching link. A negative index returns false before this line and leaves URL as
			// it was.
			URL= ((HTMLInfos.HTMLInfoLink)_infos.Links[listBox1.SelectedIndex]).URL;
			return true;
		}
	}
}
