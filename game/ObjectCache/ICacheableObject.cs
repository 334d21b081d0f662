namespace ObjectCache
{
    /// <summary>
    /// An object that the disk cache can keep: an index that names it and the payload that is stored.
    /// </summary>
    public interface ICacheableObject
    {
        long GetIndex();

        object GetInfo();

        void SetInfo(object info);
    }
}
