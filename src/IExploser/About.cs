/*
 * A modal dialog. The OK menu item closes it with Cancel, while clicking the link closes it with
 * OK, the caller's signal to open the link's text. linkLabel1 is public so that the caller can
 * read that text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IExploser
{
	/// <summary>
	/// Shows the program's name and a link; clicking the link reports OK so that the caller opens
	/// its text in a new tab.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.LinkLabel linkLabel1;

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "OK";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(3, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(234, 24);
			this.label1.Text = "IExploSer";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// linkLabel1
			// 
			this.linkLabel1.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.linkLabel1.Location = new System.Drawing.Point(3, 90);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(234, 20);
			this.linkLabel1.TabIndex = 0;
			this.linkLabel1.Text = "about:blank";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// About
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.linkLabel1);
			this.Menu = this.mainMenu1;
			this.Name = "About";
			this.Text = "A propos";
			this.ResumeLayout(false);

		}

		public About()
		{
			InitializeComponent();
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// OK tells the caller to open the link's text.
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// The menu's OK only dismisses the dialog and asks the caller to open nothing.
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
