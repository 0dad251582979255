/*
 * Shows the favorites folder, whose path comes from the registry, as a fully expanded tree of
 * folders and entries, and returns the url of the chosen entry. FillNodes builds the tree
 * recursively from the file system. Ok, or Return in the tree, calls ReadSelectedUrl, which maps
 * the selected node back to a .url file under _path and reads its url line into URL. The dialog
 * closes with OK only when that file exists. Annuler closes it with Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data;

namespace IExploser
{
	/// <summary>
	/// Description résumée de Favoris.
	/// </summary>
	public class Favoris : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.TreeView treeView1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Holds the result for the caller after the dialog closes, or "" when no node is selected
		/// or no url line was found.
		/// </summary>
		public string URL;

		/// <summary>
		/// The favorites root. FillNodes starts from it and ReadSelectedUrl joins node paths onto
		/// it, so both must use the same value.
		/// </summary>
		private string _path;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Favoris));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.treeView1 = new System.Windows.Forms.TreeView();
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
			// imageList1
			// 
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.treeView1.ImageIndex = 0;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Indent = 20;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.PathSeparator = System.IO.Path.DirectorySeparatorChar.ToString();
			this.treeView1.SelectedImageIndex = 0;
			this.treeView1.Size = new System.Drawing.Size(240, 266);
			this.treeView1.TabIndex = 0;
			this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
			// 
			// Favoris
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.treeView1);
			this.Menu = this.mainMenu1;
			this.Name = "Favoris";
			this.Text = "Favoris";
			this.ResumeLayout(false);

		}
		#endregion

		public Favoris()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			// The fill and the expansion run between BeginUpdate and EndUpdate so the tree redraws
			// only once.
			treeView1.BeginUpdate();
			_path = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\System\\Explorer\\Shell Folders","Favorites","").ToString();
			FillNodes(_path, null);
			treeView1.ExpandAll();
			treeView1.EndUpdate();
			// Selecting the first node gives Ok and Return a target before the user moves.
			if (treeView1.Nodes.Count > 0)
			{
				treeView1.SelectedNode= treeView1.Nodes[0];
			}
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			if (ReadSelectedUrl())
			{
				DialogResult= DialogResult.OK;
			}
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			DialogResult= DialogResult.Cancel;
		}

		/// <summary>
		/// A null tn adds at the tree root. Each folder is filled depth-first before it gets the
		/// folder icons 1 and 2. Leaves keep the tree's default image 0.
		/// </summary>
		private void FillNodes(string folder, TreeNode tn)
		{
			string [] DirList;
			TreeNode tn2;
			TreeNode tn3;
			DirList = Directory.GetFileSystemEntries(folder);
			foreach (string dir in DirList)
			{
				FileInfo fi = new FileInfo(dir);
				// Entries with the Directory flag become folder nodes; everything else becomes a
				// leaf.
				if((fi.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
				{
					if (tn == null)
					{
						tn2 = treeView1.Nodes.Add(fi.Name);
						FillNodes(fi.FullName, tn2);
						tn2.ImageIndex = 1;
						tn2.SelectedImageIndex = 2;
					}
					else
					{
						tn3 = tn.Nodes.Add(fi.Name);
						FillNodes(fi.FullName, tn3);
						tn3.ImageIndex = 1;
						tn3.SelectedImageIndex = 2;
					}
				}
				else 
				{
					// Leaves show the file name without its extension, so ReadSelectedUrl can rebuild
					// the file path from the node's FullPath.
					if (tn == null)
						treeView1.Nodes.Add(Path.GetFileNameWithoutExtension(fi.Name));
					else
						tn.Nodes.Add(Path.GetFileNameWithoutExtension(fi.Name));
				}
			}
		}

		private void treeView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && ReadSelectedUrl())
			{
				DialogResult= DialogResult.OK;
			}
		}

		/// <summary>
		/// Returns true whenever the file exists, even if it holds no url line. Example: node
		/// "News" then "Site" maps to _path\News\Site.url. A folder node normally has no such file,
		/// so it returns false.
		/// </summary>
		private bool ReadSelectedUrl()
		{
			string line;

			if (treeView1.SelectedNode == null)
			{
				URL= "";
				return false;
			}
			// FullPath joins node texts with the tree's path separator, the platform's, which
			// matches the folder layout under _path.
			string urlFile= Path.Combine(_path, treeView1.SelectedNode.FullPath+".url");
			URL= "";
			if (File.Exists(urlFile))
			{
				StreamReader sr= new StreamReader(urlFile);
				while (sr.Peek() > 0)
				{
					// The url line is found regardless of case; its value is everything after the
					// first '=', as written.
					line= sr.ReadLine();
					if (line.ToLower().StartsWith("url"))
					{
						// "URL=abc" gives "abc". A line without '=' gives the whole trimmed line,
						// because IndexOf returns -1.
						URL= line.Substring(line.IndexOf("=") + 1).Trim();
						break;
					}
				}
				sr.Close();
				return true;
			}
			return false;
		}
	}
}
