/*
 * A delegate type with no parameters and no return value, for plain notifications.
 */
namespace Fiskal
{
    public delegate void SimpleEventHandler();
}
