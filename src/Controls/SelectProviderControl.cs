#region Using directives

using System.Windows.Forms;

using DraraRex.Data;
using DraraRex.Miscellaneous;

#endregion

namespace DraraRex.Controls
{
    /// <summary>
    /// Provides UI for selecting a TV service provider.
    /// </summary>
    /// <remarks>
    /// This control is generally used when the user needs to enter a TV service
    /// provider for their home or away profiles.
    /// </remarks>
    public partial class SelectProviderControl : UserControl
    {
        /// <summary>
        /// Returns null when nothing is selected. Otherwise the combo box index is used directly as
        /// an index into Detail.Providers, which is valid because Initialize adds the items in that
        /// order.
        /// </summary>
        public string SelectedServiceProviderID
        {
            get
            {
                if (comboBoxProvider.SelectedIndex < 0)
                    return null;

                return this.Detail.Providers[comboBoxProvider.SelectedIndex].ServiceID;
            }
        }

        /// <summary>
        /// Gets or sets the profile that save this control will save.
        /// </summary>
        /// <remarks>
        /// The settings data must be set before the control is shown for it to work.
        /// </remarks>
        public ProfileDetail Detail
        {
            get { return _detail; }
            set
            {
                // The value must not be null, because its IsHomeProfile flag picks the icon.
                _detail = value;
                if (_detail.IsHomeProfile)
                    imageTextPrompt.DisplayImage = Utility.LoadImage("DraraRexResources.Images.LocationHome.png");
                else
                    imageTextPrompt.DisplayImage = Utility.LoadImage("DraraRexResources.Images.LocationAway.png");
            }
        }

        /// <summary>
        /// Initializes a new instance of the SelectProviderControl class.
        /// </summary>
        /// <remarks>
        /// Once the custom control is added to a form the Initialize method should be
        /// called to allow access to all of its features.
        /// </remarks>
        public SelectProviderControl()
        {
            InitializeComponent();
            imageTextPrompt.DisplayText = Utility.LoadString("SelectProvider");
        }

        /// <summary>
        /// Performs any initialization for the control.
        /// </summary>
        /// <remarks>
        /// This method should be called once to perform any initialization for the 
        /// control once all data members have been set.
        /// </remarks>
        public void Initialize()
        {
            // Fill in providers
            comboBoxProvider.Items.Clear();
            // Detail must be set before this is called. The first item is then selected, so
            // Providers is expected to hold at least one entry.
            for (int i = 0; i < this.Detail.Providers.Count; i++)
            {
                ServiceProvider sp = this.Detail.Providers[i];
                comboBoxProvider.Items.Add(sp);
            }
            // select the first value
            comboBoxProvider.SelectedIndex = 0;

            comboBoxProvider.Focus();
        }
    }
}
