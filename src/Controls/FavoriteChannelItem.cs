using DraraRex.Data;

namespace DraraRex.Controls
{
    /// <summary>
    /// A cell of the favourite channel grid: the channel and its pending tick.
    /// </summary>
    public class FavoriteChannelItem
    {
        public Channel Channel;
        public bool Selected;
    }
}
