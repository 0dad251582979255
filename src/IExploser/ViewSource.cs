/*
 * Shows the file named by a path in an HTMLViewer and ends with an OK dialog result when its
 * single menu item, labeled OK, is clicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IExploser
{
	/// <summary>
	/// Shows the source of a page.
	/// </summary>
	public class ViewSource : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
	    private HTMLViewer htmlViewer1;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.htmlViewer1 = new IExploser.HTMLViewer();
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
            // htmlViewer1
            // 
            this.htmlViewer1.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
            this.htmlViewer1.Location = new System.Drawing.Point(0, 0);
            this.htmlViewer1.Name = "htmlViewer1";
            this.htmlViewer1.Size = new System.Drawing.Size(240, 266);
            this.htmlViewer1.TabIndex = 0;
            // 
            // ViewSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.htmlViewer1);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "ViewSource";
            this.Text = "ViewSource";
            this.ResumeLayout(false);

		}

		public ViewSource(string s)
		{
			InitializeComponent();
			
			// InitializeComponent has to run first, because htmlViewer1 stays null until it
			// creates the viewer.
			htmlViewer1.FilePath = s;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
	}
}
