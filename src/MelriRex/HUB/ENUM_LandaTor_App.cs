/*
 * Defines PriceType with three members numbered 0 to 2 by position.
 */
using System;

namespace MelriRex.HUB
{
    public enum PriceType
    {
        Action,
        DPC,
        Base
    }

}
