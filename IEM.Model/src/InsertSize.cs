/*
 * Two insert size options, prefixed with underscores because identifiers cannot begin with digits.
 */
namespace IEM.Model
{
    public enum InsertSize
    {
        _350, _550
    }
}
