#region Using directives

using System;
using System.Windows.Forms;

using DraraRex.Miscellaneous;

#endregion

namespace DraraRex.Controls
{
    /// <summary>
    /// Provides a control that displays details of a TV episode.
    /// </summary>
    public partial class DetailViewerControl : UserControl
    {
        public string Title
        {
            set { this.labelTitle.Text = value; }
        }

        public string HTMLText
        {
            set
            {
                // AllowNavigation is true only while the text is being assigned, so the load
                // itself is not redirected. Navigation after that is treated as a clicked link.
                this.AllowNavigation = true;
                webBrowser.DocumentText = value;
                this.AllowNavigation = false;
            }
        }

        /// <summary>
        /// Initializes a new instance of the DetailViewerControl class.
        /// </summary>
        /// <remarks>
        /// Once the custom control is added to a form the Initialize method should be
        /// called to allow access to all of its features.
        /// </remarks>
        public DetailViewerControl()
        {
            InitializeComponent();

            webBrowser.Navigating += new WebBrowserNavigatingEventHandler(webBrowser_Navigating);
        }

        /// <summary>
        /// Handles the navigate event, which is called to load HTML in the IE WebBrowser control.
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Navigate event arguments.</param>
        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Links other than mailto, matched case-insensitively, open in the external browser
            // and are cancelled here. Mailto links and the content load are left to the control.
            if (!e.Url.OriginalString.ToLower().StartsWith("mailto:") && !this.AllowNavigation)
            {
                Utility.BrowseToURL(e.Url.ToString());
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Performs any initialization for the control.
        /// </summary>
        /// <remarks>
        /// This method should be called once to perform any initialization for the 
        /// control once all data members have been set.
        /// </remarks>
        public void Initialize(string title, string htmlText)
        {
            // The title and content are set before the browser takes focus.
            this.Title = title;
            this.HTMLText = htmlText;

            webBrowser.Focus();
        }
    }
}
