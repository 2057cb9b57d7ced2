/*
 * Checkout modes with explicit integer codes 0 to 3.
 */
namespace Common.Licensing.Engine
{
    internal enum CheckoutBehavior
    {
        NoWait = 0,
        Wait = 1,
        Queue = 2,
        LocalTest = 3
    }
}
