/*
 * Two values, MEN and WOMEN, which are 0 and 1 by enum order.
 */
namespace LanneRen
{
    public enum Genre
    {
        MEN,
        WOMEN
    }
}
