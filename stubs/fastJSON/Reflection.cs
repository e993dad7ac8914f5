// Stand-in for fastJSON's Reflection class: only the getter delegate that src/fastJSON/Getters.cs
// names.
namespace fastJSON
{
    public sealed class Reflection
    {
        public delegate object GenericGetter(object obj);
    }
}
