/*
 * Declares the delegate signatures for the application bar, the proxy download control and the
 * listings grid. The grid signatures carry TVGLUpdateInfo or TVGLCurrentInfo, which is why
 * DraraRex.Data is imported.
 */
using DraraRex.Data;

namespace DraraRex.Controls
{
    #region ApplicationBar
    public delegate void AppBarIconClicked(object sender);
    #endregion

    #region ProxyControl
    public delegate void ProxyRequestCompleted(object sender);
    public delegate void ProxyRequestCancel(object sender);
    public delegate void DelegateThreadFinished();
    /// <summary>
    /// Both size signatures pass a plain int. Nothing here fixes its unit or range.
    /// </summary>
    public delegate void DelegateSetTotalSize(int totalSize);
    public delegate void DelegateSetSizeDownloaded(int sizeDownloaded);
    #endregion

    #region GARLATOGridControl
    public delegate void GARLATOUpdateListings(object sender, TVGLUpdateInfo info);
    public delegate void GARLATOOpenShow(object sender, TVGLCurrentInfo info);
    public delegate void GARLATOCurrentInfo(object sender, TVGLCurrentInfo info);
    #endregion
}
