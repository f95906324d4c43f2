namespace DraraRex.Data
{
    /// <summary>
    /// The program highlighted in the grid and its channel.
    /// </summary>
    public class TVGLCurrentInfo
    {
        public Channel CurrentChannel;
        public Show CurrentProgram;
    }
}
