/*
 * Small converters that treat bools as 0/1 integer flags and back.
 */
using UnityEngine;

/*
===========================
    convert variable
===========================
*/

public class tools
{
    public static bool Binv(bool boolean)
    {
        if (boolean == true)
            return false;
        else
            return true;
    }

    public static int BtI(bool boolean)
    {
        if (boolean == true)
            return 1;
        else
            return 0;
    }

    /// <summary>
    /// Only 1 maps to true; any other value, such as 2 or -1, gives false.
    /// </summary>
    public static bool ItB(int integer)
    {
        switch(integer)
        {
            case 0:
                return false;

            case 1:
                return true;

            default:
                return false;
        }
    }

}
