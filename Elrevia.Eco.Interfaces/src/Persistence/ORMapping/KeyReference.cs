/*
 * Empty class with only a parameterless constructor; it holds no state.
 */
namespace Elrevia.Eco.Persistence.ORMapping
{
    public sealed class KeyReference
    {
        public KeyReference()
        {

        }
    }
}
