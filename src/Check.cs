/*
 * Classifies a group of card integers and returns a code. It returns 0 when the group is invalid,
 * and the group size for 1 to 4 cards of equal value (card / 4). A run of consecutive values
 * returns length + 2, and six or more cards forming consecutive pairs return length / 2 + 12.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

public class Check
{
    // ham check phom
    public int checkValid(ArrayList temp, int length)
    {
        // Only the first length entries are copied. The run and pair checks compare neighbours, so
        // temp must already be in ascending order.
        int[] s = new int[13];
        if (length == 1)
        {
            return 1;
        }
        for (int i = 0; i < length; i++)
        {
            s[i] = (int)temp[i];
        }
        if (length == 2)
        {
            if (s[0] / 4 == s[1] / 4)
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }
        if (length == 3 && (s[0] / 4 == s[1] / 4) && (s[1] / 4 == s[2] / 4))
        {
            return 3;
        }
        if (length == 4 && (s[0] / 4 == s[1] / 4) && (s[1] / 4 == s[2] / 4) && (s[2] / 4 == s[3] / 4))
        {
            return 4;
        }
        else
        {
            for (int i = 0; i < length; i++)
            {
                // Any card above 47 rules out runs and chains of pairs.
                if (s[i] > 47)
                {
                    return 0;
                }
            }
            bool checksanh = true;
            for (int i = 1; i < length; i++)
            {
                if (s[i] / 4 - s[i - 1] / 4 != 1)
                {
                    checksanh = false;
                    break;
                }
            }
            if (checksanh)
            {
                return length + 2;
            }
            if (length >= 6 && length % 2 == 0)
            {
                bool check234 = true;
                if (s[0] / 4 != s[1] / 4)
                {
                    check234 = false;
                }
                else
                {
                    for (int i = 2; i < length; i++)
                    {
                        if (i % 2 == 0)
                        {
                            if ((s[i] / 4 != s[i + 1] / 4) || s[i] / 4 - s[i - 1] / 4 != 1)
                            {
                                check234 = false;
                                break;
                            }
                        }
                    }
                }
                if (check234)
                {
                    // For example, three consecutive pairs (six cards) return 6 / 2 + 12 = 15.
                    return length / 2 + 12;
                }
            }
            return 0;
        }
    }
}
