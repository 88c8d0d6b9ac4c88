namespace LiDarHelper.BinObj.Base
{
    /// <summary>A mask whose points can be deleted one by one.</summary>
    public interface IRemove
    {
        /// <summary>Removes the point with this Index; false when there is none.</summary>
        bool Remove(int index);
    }
}
