/*
 * Declares a delegate type for callbacks that take no arguments and return nothing.
 */
namespace Prism.Setup.UX.Helper
{
    public delegate void NullHandler();
}
