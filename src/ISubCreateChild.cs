namespace LanneRen
{
    /// <summary>
    /// An item that ChatView puts into a branch of the story being created.
    /// </summary>
    public interface ISubCreateChild
    {
        void AddToSubCreate(SubCreatePresenter subCreateParent);
    }
}
