/*
 * Static helpers that report whether a floating-point value has a fractional part; DrawPict uses
 * the float overload to blank non-whole scale labels.
 */
using System;

namespace ESMon2018
{
    //###################################
    // 各種バリデーションチェック
    //###################################
    public sealed class Validation
    {
        //-------------------------------------
        // 倍精度浮動小数点数
        //---------------------
        // 小数があればTrue、なければFalse
        //-------------------------------------
        public static bool IsDecimal(double dValue)
        {
            // For -2.5, the floor is -3, so the difference is 0.5 and the result is true; NaN and
            // infinity also give true, since the difference is NaN.
            if (dValue - Math.Floor(dValue) != 0)
                return true;
            else
                return false;
        }

        //-------------------------------------
        // 単精度浮動小数点数
        //---------------------
        // 小数があればTrue、なければFalse
        //-------------------------------------
        public static bool IsDecimal(float fValue)
        {
            if (fValue - Math.Floor(fValue) != 0)
                return true;
            else
                return false;
        }
    }
}
