// Stand-in for the maker's Framework library: an item of a codebook, known by its code.
namespace Framework.Model
{
    public interface ICodebookItem
    {
        string Code { get; }
    }
}
