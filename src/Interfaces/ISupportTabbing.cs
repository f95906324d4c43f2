namespace DraraRex.Interfaces
{
    /// <summary>
    /// A screen that decides where the focus goes when a field hands it the Up or Down key.
    /// </summary>
    public interface ISupportTabbing
    {
        void MoveUp();
        void MoveDown();
    }
}
