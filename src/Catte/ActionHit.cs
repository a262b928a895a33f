/*
 * Declares two Catte enums, BAICHAT and ActionHit, with four values each.
 */
using UnityEngine;

namespace Catte
{
    public enum BAICHAT { BICH, CHUONG, RO, CO }

    public enum ActionHit
    {

        Up,
        Danh,
        Chung,
        Xo,
    }
}
