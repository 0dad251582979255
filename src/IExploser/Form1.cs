/*
 * A tabbed web browser: each tab is a WebBrowser docked in panelWeb, and only the current one,
 * found by its child index in CurrentWebBrowser, is visible. CreateOnglet, GoBackTab,
 * GoForwardTab, CloseTab and CloseAllTab change that index and which browser is shown, and every
 * navigation goes through Navigate to the current browser. The browsers' Navigating and
 * DocumentCompleted events share CanCancel, CurrentUrl and CurrentNav with the menu and key
 * handlers. After a page completes or the tab changes, UpdateTabList rebuilds the tab menu and
 * MenuList, which FindWbByMenu later uses to find a tab again. GetDocumentText reads a page from
 * the Internet cache, or downloads it, for the source, links and title features.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using OpenNETCF.WindowsCE;
using System.Drawing.Imaging;
using System.Net;
using System.IO;

namespace IExploser
{
	public partial class Form1 : Form
	{
        /// <summary>
        /// Pairs one item of the tab list menu with the window handle of the browser it selects, so
        /// a click can be traced back to its tab.
        /// </summary>
        public class MyMenuId
        {
            public IntPtr wbHandle;
            public MenuItem Menu;
        }

        /// <summary>
        /// Index of the current tab in panelWeb.Controls; GetCurrentBrowser relies on it pointing
        /// at an existing child, so panelWeb must never be left empty.
        /// </summary>
        private int CurrentWebBrowser;
        private string HomePage = "about:blank";
        private string AppliTitle = "IExploSer";
       
        //Pour le more-lien
        private DateTime CurrentNav;
        /// <summary>
        /// Last URL and start time of a navigation, both set in wb_Navigating; Form1_KeyDown
        /// compares CurrentNav with the clock and opens CurrentUrl in a new tab.
        /// </summary>
        private string CurrentUrl;
        /// <summary>
        /// MyMenuId entries, rebuilt together with the tab list menu by UpdateTabList.
        /// </summary>
        private ArrayList MenuList;


        public Form1()
        {
            InitializeComponent();
            MenuList = new ArrayList();
            // Images 0 and 2 are the ones the CanGo handlers show when there is no history in that
            // direction, which is true for a new form.
            pbLeft.Image = imageList1.Images[0];
            pbRight.Image = imageList1.Images[2];
            CanCancel = false;
            // The first tab must exist before any handler calls GetCurrentBrowser.
            CreateOnglet(HomePage);
        }


        #region Menu action
        /// <summary>
        /// Serves both Favoris entries and the Stop item: while a page loads, wb_Navigating has set
        /// CanCancel and renamed this item, so a click stops loading instead of opening the
        /// favourites.
        /// </summary>
        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            if (CanCancel)
            {
                CanCancel = !CanCancel;
                GetCurrentBrowser().Stop();
                return;
            }

            Favoris f = new Favoris();
            if (f.ShowDialog() == DialogResult.OK)
            {
                Navigate(f.URL);
            }
        }
         private void menuItem3_Click(object sender, System.EventArgs e)
        {
            // Passing true lets the source be downloaded when the page is not in the cache.
            string response = GetDocumentText(GetCurrentBrowser().Url, true);

            if (!string.IsNullOrEmpty(response))
            {
                tbUrl.Focus();

                // ViewSource reads the text from a file.
                string path = Path.GetTempFileName();
                File.WriteAllText(path, response);
                ViewSource vs = new ViewSource(path);
                vs.ShowDialog();
                vs.Dispose();
                File.Delete(path);
            }            
        }
        /// <summary>
        /// Disposes every browser before the form closes.
        /// </summary>
        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Disposing takes a browser out of panelWeb, so the loop runs over a copy.
            foreach (Control wb in new ArrayList(panelWeb.Controls))
            {
                wb.Dispose();
            }
        }

        /// <summary>
        /// KeyPreview is set on the form, so these shortcuts see keys before the focused control
        /// does; the digit keys match the hints shown after the tabs in the menu texts.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Return pressed while the browser is still busy and within 500 ms of the last
                // Navigating event cancels that load and opens the same URL in a new tab; for
                // example, Return at 300 ms does so, at 600 ms it does nothing here.
                if (GetCurrentBrowser().IsBusy)
                {
                    //- more -link
                    if (System.DateTime.Now.Subtract(CurrentNav) <= System.TimeSpan.FromMilliseconds(500))
                    {
                        GetCurrentBrowser().Stop();
                        e.Handled = true;
                        CreateOnglet(CurrentUrl);
                    }
                }
            }
            if (e.KeyCode == Keys.D1)
                GoBack();
            if (e.KeyCode == Keys.D2)
                GoHome();
            if (e.KeyCode == Keys.D3)
                GoForward();
            if (e.KeyCode == Keys.D4)
            {
                e.Handled = true;
                SetUrlVisible();
            }
            if (e.KeyCode == Keys.D7)
            {
                e.Handled = true;
                CreateOnglet("");
            }

            if (e.KeyCode == Keys.D8)
            {
                e.Handled = true;
                CloseTab();
            }
            if (e.KeyCode == Keys.D9)
            {
                e.Handled = true;
                CloseAllTab();
            }
            if (e.KeyCode == Keys.F8)
            {
                GoBackTab();
                e.Handled = true;
            }
            if (e.KeyCode == Keys.D0)
            {
                e.Handled = true;
                SetFullScreen();
            }
            if (e.KeyCode == Keys.F9)
            {
                GoForwardTab();
                e.Handled = true;
            }
        }

        private void GoBack()
        {
            GetCurrentBrowser().GoBack();
        }
         
        private void GoForward()
        {
            GetCurrentBrowser().GoForward();
        }
      
        private void GoHome()
        {
            Navigate(HomePage);
        }
       
        private void go()
        {
            Navigate(tbUrl.Text);
        }
       
        private void menuItem6_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        private void menuItem8_Click(object sender, System.EventArgs e)
        {
            go();
        }

        private void menuItem9_Click(object sender, System.EventArgs e)
        {
            GetCurrentBrowser().Refresh();
        }

        private void menuItem13_Click(object sender, System.EventArgs e)
        {
            // Lets pending window messages be handled before the blocking fetch below.
            Application.DoEvents();
            // The page text is parsed by ViewInfos, and a link chosen there is opened in the
            // current tab.
            string response = GetDocumentText(GetCurrentBrowser().Url, true);

            if (!string.IsNullOrEmpty(response))
            {
                tbUrl.Focus();

                ViewInfos vi = new ViewInfos(response, GetCurrentBrowser().Url);
                if (vi.ShowDialog() == DialogResult.OK)
                {
                    Navigate(vi.URL.AbsoluteUri);
                }
                vi.Dispose();
            }    
            else
            {
                MessageBox.Show("URL non trouvée dans le cache : " + GetCurrentBrowser().Url.AbsoluteUri, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        private void menuItem14_Click(object sender, System.EventArgs e)
        {
            SetUrlVisible();
        }

        /// <summary>
        /// The menu check mark holds the state: each call flips it and shows or hides the address
        /// bar to match.
        /// </summary>
        private void SetUrlVisible()
        {
            menuItem14.Checked = !menuItem14.Checked;
            if (menuItem14.Checked)
            {
                panel1.Visible = true;
                tbUrl.Focus();
            }
            else
            {
                panel1.Visible = false;
            }
        }
        //fullscreen
        private void SetFullScreen()
        {
            // The check on menuItem15 records the mode; full screen removes the menu and control
            // box and maximizes, and the other branch puts mainMenu1 back and restores the normal
            // state.
            if (!menuItem15.Checked)
            {
                menuItem15.Checked = true;
                this.ControlBox = false;

              

                this.Menu = null;
                this.WindowState = FormWindowState.Maximized;


            }
            else
            {
                menuItem15.Checked = false;
                this.ControlBox = true;

              
                this.Menu = mainMenu1;
                this.WindowState = FormWindowState.Normal;
                
            }
        }
        private void menuItem15_Click(object sender, System.EventArgs e)
        {
            SetFullScreen();
        }

        private void menuItem17_Click(object sender, System.EventArgs e)
        {
            About ab = new About();
            if (ab.ShowDialog() == DialogResult.OK)
            {
                // The text of the About dialog's link label is opened in a new tab.
                CreateOnglet(ab.linkLabel1.Text);
            }
        }


        /// <summary>
        /// Gives "" for a browser that has no URL yet, so callers can test for an empty result
        /// instead of a null URI.
        /// </summary>
        private string GetDocumentText(WebBrowser wb, bool Download)
        {
            if (wb.Url != null)
            {
                return GetDocumentText(wb.Url, Download);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reads from the local Internet cache first and goes to the network only when Download is
        /// true. The result is "" for a null URI, for a cache miss without download, or for a
        /// failed download.
        /// </summary>
        private string GetDocumentText(Uri _uri, bool Download)
        {
            string txt = "";

            Cursor.Current = Cursors.WaitCursor;

            if (_uri != null)
            {
                // url dispo dans le cache
                Cache c = new Cache();
                // The entry is null when the URL is not in the cache.
                Cache.InternetCacheEntryInfo i = c.RetrieveUrlCacheEntryFile(_uri.AbsoluteUri);
                
                if (i != null)
                {
                    // The second argument lets the reader detect the encoding from a byte order
                    // mark.
                    StreamReader sr = new StreamReader(i.LocalFileName, true);

                    txt = sr.ReadToEnd();

                    sr.Close();
                }
                else if (Download)
                {
                  try
                  {
                    WebRequest webRequest = WebRequest.Create(_uri);
                    HttpWebResponse httpWebResponse = (HttpWebResponse)webRequest.GetResponse();

                    Stream stream = httpWebResponse.GetResponseStream();

                    StreamReader streamReader = new StreamReader(stream);

                    txt = streamReader.ReadToEnd();

                    streamReader.Close();
                    stream.Close();
                    httpWebResponse.Close();
                  }
                  catch (Exception)
                  {
                    // A page that can't be downloaded gives "", as a cache miss does.
                  }
                }
            }

            // The wait cursor is reset on all paths, including cache misses and failed downloads.
            Cursor.Current = Cursors.Default;

            return txt;
        }
	  #endregion

        #region Web control
      

        /// <summary>
        /// Ends the loading state that wb_Navigating started: hides the loading bar, renames the
        /// cancel item back and clears CanCancel.
        /// </summary>
        void wb_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            panelLoad.Visible = false;
            menuItem1.Text = "Favoris";
            CanCancel = false;
            menuItemStop.Enabled = false;

            // The title is stored in Tag, which UpdateTabList and wb_GotFocus read as the tab's
            // caption. It goes to the tab that finished, and to the window when that tab is the
            // current one.
            WebBrowser wb = (WebBrowser)sender;
            wb.Tag = GetTitle(wb);

            if (wb.Equals(GetCurrentBrowser()))
                this.Text = AppliTitle + " - " + wb.Tag;
            UpdateTabList();
        }

        /// <summary>
        /// Reads only the cached copy, never the network, and takes the text between the first
        /// "&lt;title&gt;" and the next "&lt;/title&gt;", searched in a lowercase copy but cut from
        /// the original so its case is kept. Example: "&lt;html&gt;&lt;TITLE&gt;Hi&lt;/TITLE&gt;"
        /// gives tbeg 6 + 7 = 13 and tend 15, so Substring(13, 2) is "Hi". Without a title the
        /// page's URL is used, then CurrentUrl.
        /// </summary>
        private string GetTitle(WebBrowser wb)
        {
            string txt = "";

            string response = GetDocumentText(wb, false);
            string resLow = response.ToLower();

            if (!string.IsNullOrEmpty(response))
            {
                // title
                int tbeg = resLow.IndexOf("<title>");
                if (tbeg != -1)
                {
                    tbeg += "<title>".Length;
                    int tend = resLow.IndexOf("</title>", tbeg);

                    // A title that is never closed is not taken.
                    if (tend != -1)
                        txt = response.Substring(tbeg, tend - tbeg);
                }
            }

            if (txt == "")
            {
                if (wb.Url != null)
                    txt = wb.Url.AbsoluteUri;
                else
                    txt = CurrentUrl;
            }

            return txt;
        }


        /// <summary>
        /// Starts the loading state ended in wb_DocumentCompleted and records the URL and time used
        /// by the Return shortcut in Form1_KeyDown.
        /// </summary>
        void wb_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            panelLoad.Visible = true;
            menuItem1.Text = "Annuler";
            menuItemStop.Enabled = true;
            CanCancel = true;

            // Any tab's navigation writes the address bar, not only the current one's.
            tbUrl.Text = e.Url.AbsoluteUri;

            // more-lien
            CurrentUrl = e.Url.AbsoluteUri;
            CurrentNav = DateTime.Now;
        }

        /// <summary>
        /// The arrow image and menu item follow the history of whichever browser raised the event;
        /// images 0 and 1 are used for back, 2 and 3 for forward.
        /// </summary>
        private void wb_CanGoBackChanged(object sender, EventArgs e)
        {
            if (((WebBrowser)sender).CanGoBack)
            {
                pbLeft.Image = imageList1.Images[1];
                miBackward.Enabled = true;
            }
            else
            {
                pbLeft.Image = imageList1.Images[0];
                miBackward.Enabled = false;
            }
        }

        private void wb_CanGoForwardChanged(object sender, EventArgs e)
        {
            if (((WebBrowser)sender).CanGoForward)
            {
                pbRight.Image = imageList1.Images[3];
                miForward.Enabled = true;
            }
            else
            {
                pbRight.Image = imageList1.Images[2];
                miForward.Enabled = false;
            }
        }

        /// <summary>
        /// Brings the address bar, window title and arrows in line with the tab that gained focus;
        /// the CanGo handlers are called directly because their events fire only when the value
        /// changes.
        /// </summary>
        private void wb_GotFocus(object sender, EventArgs e)
        {
            if (((WebBrowser)sender).Url != null)
                tbUrl.Text = ((WebBrowser)sender).Url.AbsoluteUri;

            this.Text = AppliTitle + " - " + ((WebBrowser)sender).Tag;

            wb_CanGoBackChanged(sender, e);
            wb_CanGoForwardChanged(sender, e);
        }

          /// <summary>
          /// Hides every existing tab, then adds a new browser, wires its events and makes it
          /// current before navigating, since Navigate always targets the current browser. An empty
          /// url opens about:blank. The tab list itself is rebuilt only when the new page's
          /// DocumentCompleted fires.
          /// </summary>
          private void CreateOnglet(string url)
        {
            foreach (Control ctrl in panelWeb.Controls)
            {
                ctrl.Visible = false;
            }

            WebBrowser wb = new WebBrowser();
            wb.CanGoForwardChanged += new EventHandler(wb_CanGoForwardChanged);
            wb.CanGoBackChanged += new EventHandler(wb_CanGoBackChanged);
            wb.Navigating += new WebBrowserNavigatingEventHandler(wb_Navigating);
            wb.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wb_DocumentCompleted);
            wb.GotFocus += new EventHandler(wb_GotFocus);

            wb.Location = new Point(0, 0);
            wb.Dock = DockStyle.Fill;
            panelWeb.Controls.Add(wb);
            CurrentWebBrowser = panelWeb.Controls.GetChildIndex(wb);
            wb.Focus();
            this.BringToFront();

            if (url == "")
            {
                Navigate("about:blank");
            }
            else
            {
                Navigate(url);
            }

            // Tab switching and closing are offered only when there are at least two tabs.
            if (panelWeb.Controls.Count > 1)
            {
                menuItemBackTab.Enabled = true;
                menuItemForwardTab.Enabled = true;
                menuItemCloseTab.Enabled = true;
                menuItemCloseAllTab.Enabled = true;
            }
            else
            {
                menuItemBackTab.Enabled = false;
                menuItemForwardTab.Enabled = false;
                menuItemCloseTab.Enabled = false;
                menuItemCloseAllTab.Enabled = false;
            }
        }
      

        /// <summary>
        /// Rebuilds the tab list menu and MenuList from scratch, one item per browser in panelWeb
        /// order, checking the current one; the tab bar is shown only for two or more tabs.
        /// </summary>
        private void UpdateTabList()
        {
            menuItemListeTabs.MenuItems.Clear();
            MenuList.Clear();
            MenuItem mi;
            MyMenuId mimenuid;

            foreach (WebBrowser wb in panelWeb.Controls)
            {
                mi = new MenuItem();
                // A tab that has not finished loading has no title yet.
                mi.Text = Convert.ToString(wb.Tag);
                mi.Click += new EventHandler(mi_Click);

                if (wb.Equals(GetCurrentBrowser()))
                    mi.Checked = true;

                menuItemListeTabs.MenuItems.Add(mi);

                mimenuid = new MyMenuId(); 
                mimenuid.Menu = mi;
                // The handle, not the list position, is what FindWbByMenu matches later.
                mimenuid.wbHandle = wb.Handle;
                MenuList.Add(mimenuid);
                
            }

            if (menuItemListeTabs.MenuItems.Count > 1)
            {
                menuItemForwardTab.Enabled = true;
                menuItemBackTab.Enabled = true;
                menuItemCloseTabs.Enabled = true;
                menuItemCloseAllTab.Enabled = true;
                panelTab.Visible = true;
                // Redraws the dots, one per tab, when their count changes.
                panelTab.Invalidate();
            }
            else
            {
                menuItemForwardTab.Enabled = false;
                menuItemBackTab.Enabled = false;
                menuItemCloseTabs.Enabled = false;
                menuItemCloseAllTab.Enabled = false;
                panelTab.Visible = false;
            }
        }

        /// <summary>
        /// Shows the chosen tab and hides the current one, then refreshes the list so the check
        /// mark moves; choosing the current tab changes nothing.
        /// </summary>
        private void mi_Click(object sender, EventArgs e)
        {
            WebBrowser wb = FindWbByMenu((MenuItem)sender);

            if (!wb.Equals(GetCurrentBrowser()))
            {
                GetCurrentBrowser().Hide();
                wb.Visible = true;
                wb.Focus();

                CurrentWebBrowser = panelWeb.Controls.GetChildIndex(wb);
                UpdateTabList();
            }
        }

        /// <summary>
        /// Finds the MyMenuId holding this item, then the browser whose handle it stored; returns
        /// null when no entry or browser matches.
        /// </summary>
        private WebBrowser FindWbByMenu(MenuItem mi)
        {
            WebBrowser wb = null;

            foreach (MyMenuId mm in MenuList)
            {
                if (mm.Menu.Equals(mi))
                {
                    foreach (WebBrowser ww in panelWeb.Controls)
                    {
                        if (ww.Handle == mm.wbHandle)
                            wb = ww;
                    }
                }
            }

            return wb;
        }

        private WebBrowser GetCurrentBrowser()
        {
            return (WebBrowser)panelWeb.Controls[CurrentWebBrowser];
        }

        #endregion

        #region Help

        private void miBackward_Click(object sender, System.EventArgs e)
        {
            GoBack();
        }

        private void miForward_Click(object sender, System.EventArgs e)
        {
            GoForward();
        }

        /// <summary>
        /// new Uri rejects text without a scheme, such as a bare host name, and the error is shown
        /// instead of navigating.
        /// </summary>
        private void Navigate(string url)
        {
            try
            {
                GetCurrentBrowser().Navigate(new Uri(url));
            }
            catch (UriFormatException e)
            {
                MessageBox.Show(e.Message);
            }
        }

        #endregion

        #region Barre du bas

        private void menuItem24_Click(object sender, System.EventArgs e)
        {
            GoHome();
        }

        /// <summary>
        /// Moves to the previous tab, wrapping from the first to the last: with 3 tabs, index 0
        /// gives -1, which becomes 2.
        /// </summary>
        private void GoBackTab()
        {
            if (panelWeb.Controls.Count > 1)
            {
                Control c = panelWeb.Controls[CurrentWebBrowser];
                c.Hide();
                CurrentWebBrowser = panelWeb.Controls.GetChildIndex(c) - 1;
                if (CurrentWebBrowser == -1)
                    CurrentWebBrowser = panelWeb.Controls.Count - 1;
                panelWeb.Controls[CurrentWebBrowser].Visible = true;
                panelWeb.Controls[CurrentWebBrowser].Focus();
                UpdateTabList();
            }
        }

        /// <summary>
        /// Moves to the next tab, wrapping from the last to the first: with 3 tabs, index 2 gives
        /// 3, equal to Count, which becomes 0.
        /// </summary>
        private void GoForwardTab()
        {
            if (panelWeb.Controls.Count > 1)
            {
                Control c = panelWeb.Controls[CurrentWebBrowser];
                c.Hide();
                CurrentWebBrowser = panelWeb.Controls.GetChildIndex(c) + 1;
                if (CurrentWebBrowser == panelWeb.Controls.Count)
                    CurrentWebBrowser = 0;
                panelWeb.Controls[CurrentWebBrowser].Visible = true;
                panelWeb.Controls[CurrentWebBrowser].Focus();
                UpdateTabList();
            }
        }

        private void menuItemNewTab_Click(object sender, System.EventArgs e)
        {
            CreateOnglet("");
        }

        private void menuItemBackTab_Click(object sender, System.EventArgs e)
        {
            GoBackTab();
        }

        private void menuItemForwardTab_Click(object sender, System.EventArgs e)
        {
            GoForwardTab();
        }

        private void menuItemCloseTab_Click(object sender, System.EventArgs e)
        {
            CloseTab();
        }

        /// <summary>
        /// The new index is taken before removal; removing the tab at i shifts later tabs down, so
        /// i - 1 still names the tab before it. Closing index 0 of 3 gives -1, which becomes Count
        /// - 1 = 1 after removal; closing index 2 gives 1. The last remaining tab is never closed.
        /// </summary>
        private void CloseTab()
        {
            if (panelWeb.Controls.Count > 1)
            {
                Control c = panelWeb.Controls[CurrentWebBrowser];
                CurrentWebBrowser = panelWeb.Controls.GetChildIndex(c) - 1;
                panelWeb.Controls.Remove(c);
                c.Dispose();
                if (CurrentWebBrowser == -1)
                    CurrentWebBrowser = panelWeb.Controls.Count - 1;
                panelWeb.Controls[CurrentWebBrowser].Visible = true;
                panelWeb.Controls[CurrentWebBrowser].Focus();
                UpdateTabList();
            }
        }

        /// <summary>
        /// Removes and disposes every browser, then opens a home page tab, so panelWeb is not left
        /// empty for GetCurrentBrowser.
        /// </summary>
        private void CloseAllTab()
        {
            while (panelWeb.Controls.Count > 0)
            {
                Control c = panelWeb.Controls[0];
                panelWeb.Controls.RemoveAt(0);
                c.Dispose();
            }

            CreateOnglet(HomePage);
        }
        private void menuItemCloseAllTab_Click(object sender, System.EventArgs e)
        {
            CloseAllTab();
        }


        /// <summary>
        /// Draws one 10 by 10 black dot per tab, 10 pixels apart from the left, with y -5 so only
        /// the lower half shows; with 3 tabs they start at x 0, 10 and 20.
        /// </summary>
        private void panelTab_Paint(object sender, PaintEventArgs e)
        {
            int pos = 0;
            foreach (Control c in panelWeb.Controls)
            {
                e.Graphics.FillEllipse(Brushes.Black, new Rectangle(pos, -5, 10, 10));
                pos += 10;
            }
        }

        #endregion

        #region Panel URL
        /// <summary>
        /// Keeps the 3-pixel margin that tbUrl has on the left on the right side too.
        /// </summary>
        private void panelUrl_Resize(object sender, EventArgs e)
        {
            tbUrl.Size = new Size(panelUrl.Width - 6, tbUrl.Height);
        }

        /// <summary>
        /// Return in the address bar opens the typed text in the current tab.
        /// </summary>
        private void tbUrl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                go();
            }
        }

        #endregion

    }
}
