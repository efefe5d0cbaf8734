namespace MVVMHelpers.XamlMarkupExtensions
{
    /// <summary>
    /// One of the filters of a <see cref="FilterExtension"/>: false rejects the item.
    /// </summary>
    public interface IFilter
    {
        bool Filter(object item);
    }
}
