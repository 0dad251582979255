namespace IExploser
{
    partial class Form1
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			mainMenu1 = new System.Windows.Forms.MainMenu();
			menuItem1 = new System.Windows.Forms.MenuItem();
			menuItem2 = new System.Windows.Forms.MenuItem();
			menuItemOnglets = new System.Windows.Forms.MenuItem();
			menuItemNewTab = new System.Windows.Forms.MenuItem();
			menuItemListeTabs = new System.Windows.Forms.MenuItem();
			menuItem21 = new System.Windows.Forms.MenuItem();
			menuItemBackTab = new System.Windows.Forms.MenuItem();
			menuItemForwardTab = new System.Windows.Forms.MenuItem();
			menuItem27 = new System.Windows.Forms.MenuItem();
			menuItemCloseTabs = new System.Windows.Forms.MenuItem();
			menuItemCloseTab = new System.Windows.Forms.MenuItem();
			menuItem25 = new System.Windows.Forms.MenuItem();
			menuItemCloseAllTab = new System.Windows.Forms.MenuItem();
			menuItem23 = new System.Windows.Forms.MenuItem();
			menuItem10 = new System.Windows.Forms.MenuItem();
			menuItem19 = new System.Windows.Forms.MenuItem();
			menuItemStop = new System.Windows.Forms.MenuItem();
			menuItem9 = new System.Windows.Forms.MenuItem();
			menuItem22 = new System.Windows.Forms.MenuItem();
			menuItem24 = new System.Windows.Forms.MenuItem();
			menuItem8 = new System.Windows.Forms.MenuItem();
			miBackward = new System.Windows.Forms.MenuItem();
			miForward = new System.Windows.Forms.MenuItem();
			menuItem7 = new System.Windows.Forms.MenuItem();
			menuItem3 = new System.Windows.Forms.MenuItem();
			menuItem11 = new System.Windows.Forms.MenuItem();
			menuItem13 = new System.Windows.Forms.MenuItem();
			menuItem4 = new System.Windows.Forms.MenuItem();
			menuItem5 = new System.Windows.Forms.MenuItem();
			menuItem12 = new System.Windows.Forms.MenuItem();
			menuItem14 = new System.Windows.Forms.MenuItem();
			menuItem15 = new System.Windows.Forms.MenuItem();
			menuItem16 = new System.Windows.Forms.MenuItem();
			menuItem17 = new System.Windows.Forms.MenuItem();
			menuItem18 = new System.Windows.Forms.MenuItem();
			menuItem6 = new System.Windows.Forms.MenuItem();
			panel1 = new System.Windows.Forms.Panel();
			panelUrl = new System.Windows.Forms.Panel();
			tbUrl = new System.Windows.Forms.TextBox();
			panel3 = new System.Windows.Forms.Panel();
			pbRight = new System.Windows.Forms.PictureBox();
			pbLeft = new System.Windows.Forms.PictureBox();
			panelLoad = new System.Windows.Forms.Panel();
			imageList1 = new System.Windows.Forms.ImageList();
			panelWeb = new System.Windows.Forms.Panel();
			panelTab = new System.Windows.Forms.Panel();
			label1 = new System.Windows.Forms.Label();
			panel1.SuspendLayout();
			panelUrl.SuspendLayout();
			panel3.SuspendLayout();
			panelLoad.SuspendLayout();
			SuspendLayout();
			mainMenu1.MenuItems.Add(menuItem1);
			mainMenu1.MenuItems.Add(menuItem2);
			menuItem1.Text = "Favoris";
			menuItem1.Click += new System.EventHandler(menuItem1_Click);
			menuItem2.MenuItems.Add(menuItemOnglets);
			menuItem2.MenuItems.Add(menuItem23);
			menuItem2.MenuItems.Add(menuItem10);
			menuItem2.MenuItems.Add(menuItem19);
			menuItem2.MenuItems.Add(menuItem7);
			menuItem2.MenuItems.Add(menuItem3);
			menuItem2.MenuItems.Add(menuItem11);
			menuItem2.MenuItems.Add(menuItem5);
			menuItem2.MenuItems.Add(menuItem12);
			menuItem2.MenuItems.Add(menuItem16);
			menuItem2.MenuItems.Add(menuItem17);
			menuItem2.MenuItems.Add(menuItem18);
			menuItem2.MenuItems.Add(menuItem6);
			menuItem2.Text = "Menu";
			menuItemOnglets.MenuItems.Add(menuItemNewTab);
			menuItemOnglets.MenuItems.Add(menuItemListeTabs);
			menuItemOnglets.MenuItems.Add(menuItem21);
			menuItemOnglets.MenuItems.Add(menuItemBackTab);
			menuItemOnglets.MenuItems.Add(menuItemForwardTab);
			menuItemOnglets.MenuItems.Add(menuItem27);
			menuItemOnglets.MenuItems.Add(menuItemCloseTabs);
			menuItemOnglets.Text = "Onglets";
			menuItemNewTab.Text = "Nouvel onglet\t7";
			menuItemNewTab.Click += new System.EventHandler(menuItemNewTab_Click);
			menuItemListeTabs.Text = "Liste";
			menuItem21.Text = "-";
			menuItemBackTab.Enabled = false;
			menuItemBackTab.Text = "Précédent";
			menuItemBackTab.Click += new System.EventHandler(menuItemBackTab_Click);
			menuItemForwardTab.Enabled = false;
			menuItemForwardTab.Text = "Suivant";
			menuItemForwardTab.Click += new System.EventHandler(menuItemForwardTab_Click);
			menuItem27.Text = "-";
			menuItemCloseTabs.Enabled = false;
			menuItemCloseTabs.MenuItems.Add(menuItemCloseTab);
			menuItemCloseTabs.MenuItems.Add(menuItem25);
			menuItemCloseTabs.MenuItems.Add(menuItemCloseAllTab);
			menuItemCloseTabs.Text = "Fermer";
			menuItemCloseTab.Text = "Actif\t8";
			menuItemCloseTab.Click += new System.EventHandler(menuItemCloseTab_Click);
			menuItem25.Enabled = false;
			menuItem25.Text = "Tous sauf actif";
			menuItemCloseAllTab.Text = "Tous\t9";
			menuItemCloseAllTab.Click += new System.EventHandler(menuItemCloseAllTab_Click);
			menuItem23.Text = "-";
			menuItem10.Text = "Favoris";
			menuItem10.Click += new System.EventHandler(menuItem1_Click);
			menuItem19.MenuItems.Add(menuItemStop);
			menuItem19.MenuItems.Add(menuItem9);
			menuItem19.MenuItems.Add(menuItem22);
			menuItem19.MenuItems.Add(menuItem24);
			menuItem19.MenuItems.Add(menuItem8);
			menuItem19.MenuItems.Add(miBackward);
			menuItem19.MenuItems.Add(miForward);
			menuItem19.Text = "Navigation";
			menuItemStop.Enabled = false;
			menuItemStop.Text = "Arreter";
			menuItemStop.Click += new System.EventHandler(menuItem1_Click);
			menuItem9.Text = "Actualiser";
			menuItem9.Click += new System.EventHandler(menuItem9_Click);
			menuItem22.Text = "-";
			menuItem24.Text = "Page de démarrage\t2";
			menuItem24.Click += new System.EventHandler(menuItem24_Click);
			menuItem8.Text = "Aller\tEntrer";
			menuItem8.Click += new System.EventHandler(menuItem8_Click);
			miBackward.Text = "Précédente\t1";
			miBackward.Click += new System.EventHandler(miBackward_Click);
			miForward.Text = "Suivante\t3";
			miForward.Click += new System.EventHandler(miForward_Click);
			menuItem7.Text = "-";
			menuItem3.Text = "Source";
			menuItem3.Click += new System.EventHandler(menuItem3_Click);
			menuItem11.MenuItems.Add(menuItem13);
			menuItem11.MenuItems.Add(menuItem4);
			menuItem11.Text = "Infos";
			menuItem13.Text = "Liens";
			menuItem13.Click += new System.EventHandler(menuItem13_Click);
			menuItem4.Enabled = false;
			menuItem4.Text = "Médias";
			menuItem5.Text = "-";
			menuItem12.MenuItems.Add(menuItem14);
			menuItem12.MenuItems.Add(menuItem15);
			menuItem12.Text = "Affichage";
			menuItem14.Checked = true;
			menuItem14.Text = "Barre d'adresse\t4";
			menuItem14.Click += new System.EventHandler(menuItem14_Click);
			menuItem15.Text = "Plein écran\t0";
			menuItem15.Click += new System.EventHandler(menuItem15_Click);
			menuItem16.Text = "-";
			menuItem17.Text = "A propos ...";
			menuItem17.Click += new System.EventHandler(menuItem17_Click);
			menuItem18.Text = "-";
			menuItem6.Text = "Quitter";
			menuItem6.Click += new System.EventHandler(menuItem6_Click);
			panel1.BackColor = System.Drawing.Color.Silver;
			panel1.Controls.Add(panelUrl);
			panel1.Controls.Add(panel3);
			panel1.Dock = System.Windows.Forms.DockStyle.Top;
			panel1.Location = new System.Drawing.Point(0, 0);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(240, 31);
			panelUrl.BackColor = System.Drawing.Color.Silver;
			panelUrl.Controls.Add(tbUrl);
			panelUrl.Dock = System.Windows.Forms.DockStyle.Fill;
			panelUrl.Location = new System.Drawing.Point(0, 0);
			panelUrl.Name = "panelUrl";
			panelUrl.Size = new System.Drawing.Size(197, 31);
			panelUrl.Resize += new System.EventHandler(panelUrl_Resize);
			tbUrl.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			tbUrl.Location = new System.Drawing.Point(3, 2);
			tbUrl.Name = "tbUrl";
			tbUrl.Size = new System.Drawing.Size(191, 26);
			tbUrl.TabIndex = 1;
			tbUrl.KeyDown += new System.Windows.Forms.KeyEventHandler(tbUrl_KeyDown);
			panel3.BackColor = System.Drawing.Color.Silver;
			panel3.Controls.Add(pbRight);
			panel3.Controls.Add(pbLeft);
			panel3.Dock = System.Windows.Forms.DockStyle.Right;
			panel3.Location = new System.Drawing.Point(197, 0);
			panel3.Name = "panel3";
			panel3.Size = new System.Drawing.Size(43, 31);
			pbRight.Location = new System.Drawing.Point(22, 7);
			pbRight.Name = "pbRight";
			pbRight.Size = new System.Drawing.Size(16, 16);
			pbLeft.Location = new System.Drawing.Point(4, 7);
			pbLeft.Name = "pbLeft";
			pbLeft.Size = new System.Drawing.Size(16, 16);
			panelLoad.BackColor = System.Drawing.SystemColors.InactiveCaption;
			panelLoad.Controls.Add(label1);
			panelLoad.Dock = System.Windows.Forms.DockStyle.Bottom;
			panelLoad.Location = new System.Drawing.Point(0, 227);
			panelLoad.Name = "panelLoad";
			panelLoad.Size = new System.Drawing.Size(240, 20);
			panelLoad.Visible = false;
			imageList1.Images.Clear();
			imageList1.Images.Add((System.Drawing.Image)resources.GetObject("resource"));
			imageList1.Images.Add((System.Drawing.Image)resources.GetObject("resource1"));
			imageList1.Images.Add((System.Drawing.Image)resources.GetObject("resource2"));
			imageList1.Images.Add((System.Drawing.Image)resources.GetObject("resource3"));
			panelWeb.BackColor = System.Drawing.SystemColors.InactiveCaption;
			panelWeb.Dock = System.Windows.Forms.DockStyle.Fill;
			panelWeb.Location = new System.Drawing.Point(0, 31);
			panelWeb.Name = "panelWeb";
			panelWeb.Size = new System.Drawing.Size(240, 216);
			panelTab.BackColor = System.Drawing.SystemColors.InactiveBorder;
			panelTab.Dock = System.Windows.Forms.DockStyle.Bottom;
			panelTab.Location = new System.Drawing.Point(0, 247);
			panelTab.Name = "panelTab";
			panelTab.Size = new System.Drawing.Size(240, 19);
			panelTab.Visible = false;
			panelTab.Paint += new System.Windows.Forms.PaintEventHandler(panelTab_Paint);
			label1.Dock = System.Windows.Forms.DockStyle.Fill;
			label1.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			label1.Location = new System.Drawing.Point(0, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(240, 20);
			label1.Text = "Chargement ...";
			AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			AutoScroll = true;
			BackColor = System.Drawing.SystemColors.InactiveCaption;
			ClientSize = new System.Drawing.Size(240, 266);
			Controls.Add(panelLoad);
			Controls.Add(panelWeb);
			Controls.Add(panel1);
			Controls.Add(panelTab);
			KeyPreview = true;
			Menu = mainMenu1;
			Name = "Form1";
			Text = "IExploser";
			Closing += new System.ComponentModel.CancelEventHandler(Form1_Closing);
			KeyDown += new System.Windows.Forms.KeyEventHandler(Form1_KeyDown);
			panel1.ResumeLayout(false);
			panelUrl.ResumeLayout(false);
			panel3.ResumeLayout(false);
			panelLoad.ResumeLayout(false);
			ResumeLayout(false);
        }

	private System.Windows.Forms.MainMenu mainMenu1;
	private System.Windows.Forms.MenuItem menuItem1;
	private System.Windows.Forms.MenuItem menuItem2;
	private System.Windows.Forms.MenuItem menuItem3;
	private System.Windows.Forms.Panel panel1;
	private System.Windows.Forms.Panel panelLoad;
	private System.Windows.Forms.ImageList imageList1;
	private System.Windows.Forms.MenuItem menuItem5;
	private System.Windows.Forms.MenuItem menuItem6;
	private System.Windows.Forms.MenuItem menuItem7;
	private System.Windows.Forms.MenuItem menuItem9;
	private System.Windows.Forms.MenuItem menuItem10;
	private System.Windows.Forms.MenuItem menuItem11;
	private System.Windows.Forms.MenuItem menuItem13;
	private System.Windows.Forms.MenuItem menuItem4;
	private System.Windows.Forms.MenuItem menuItem12;
	private System.Windows.Forms.MenuItem menuItem14;
	private System.Windows.Forms.MenuItem menuItem15;
	private System.Windows.Forms.MenuItem menuItem16;
	private System.Windows.Forms.MenuItem menuItem17;
	private System.Windows.Forms.MenuItem menuItem18;
	private System.Windows.Forms.Panel panelUrl;
	private System.Windows.Forms.TextBox tbUrl;
	private System.Windows.Forms.Panel panel3;
	private System.Windows.Forms.PictureBox pbRight;
	private System.Windows.Forms.PictureBox pbLeft;
	private System.Windows.Forms.MenuItem menuItem19;
	private System.Windows.Forms.MenuItem menuItemOnglets;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.MenuItem menuItem24;
		private System.Windows.Forms.MenuItem miBackward;
		private System.Windows.Forms.MenuItem miForward;
		private System.Windows.Forms.Panel panelWeb;
		private System.Windows.Forms.MenuItem menuItemStop;
		private System.Windows.Forms.MenuItem menuItem22;
		private System.Windows.Forms.MenuItem menuItemNewTab;
		private System.Windows.Forms.MenuItem menuItemListeTabs;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem menuItemBackTab;
		private System.Windows.Forms.MenuItem menuItemForwardTab;
		private System.Windows.Forms.MenuItem menuItem27;
		private System.Windows.Forms.MenuItem menuItemCloseTabs;
		private System.Windows.Forms.MenuItem menuItemCloseTab;
		private System.Windows.Forms.MenuItem menuItem25;
		private System.Windows.Forms.MenuItem menuItemCloseAllTab;
		private System.Windows.Forms.Panel panelTab;
		private System.Windows.Forms.Label label1;

        #endregion

		#region extras

		private bool CanCancel;

		#endregion
	}
}
