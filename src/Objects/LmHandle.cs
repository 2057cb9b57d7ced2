/*
 * A struct with one public int Type field, which defaults to 0.
 */
namespace Common.Licensing.Objects
{
    public struct LmHandle
    {
        public int Type;
    }
}
