/*
 * Extends the platform WebBrowser control with a read-only Title property backed by a private
 * field.
 */
using System.Windows.Forms;

namespace IExploser
{
    class MyWebBrowser : WebBrowser
    {
        private string _title;

        public string Title
        {
            get { return _title; }
        } // Title
    } // MyWebBrowser
}
