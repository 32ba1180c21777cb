/*
 * Helpers for byte data: one writes a byte array to the Unity log, and two overloads find where
 * one byte sequence first occurs inside a byte array or a byte list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class NetworkUtilities
    {
        public static void printByteArray(byte[] array)
        {
            // Bytes are appended in order, so {1, 2, 3} logs as "1, 2, 3, ", with a trailing
            // separator.
            string text = string.Empty;
            foreach (byte b in array)
            {
                // The byte's digits go into the format string itself, so the result is the text so
                // far, then b, then ", ".
                text = String.Format("{0}" + string.Empty + b + ", ", text);
            }
            Debug.Log(text);
        }

        //Returns -1 if array2 is not found in array1
        public static int FirstIndexOfArray2(byte[] array1, byte[] array2)
        {
            int index = -1;
            // Only start positions where all of array2 fits are tried; if array2 is longer than
            // array1 the loop never runs and -1 is returned.
            for (int i = 0; i < array1.GetLength(0) - array2.GetLength(0) + 1; i++)
            {
                int array1Index = i;
                for (int j = 0; j < array2.GetLength(0); j++)
                {
                    if (array1[array1Index] != array2[j])
                        break;

                    // A match is reported only once the last byte of array2 compares equal, so an
                    // empty array2 never matches and yields -1. For array1 {5, 1, 2, 1, 2} and
                    // array2 {1, 2}, start 0 fails on 5 and start 1 returns 1.
                    if (j == (array2.GetLength(0) - 1))// match
                        return i;
                    array1Index++;
                }
            }
            return index;
        }

        //Returns -1 if array2 is not found in array1
        public static int FirstIndexOfArray2(List<byte> array1, byte[] array2)
        {
            int index = -1;
            // Same search as the array overload, with the bound taken from the list's Count.
            for (int i = 0; i < array1.Count - array2.GetLength(0) + 1; i++)
            {
                int array1Index = i;
                for (int j = 0; j < array2.GetLength(0); j++)
                {
                    if (array1[array1Index] != array2[j])
                        break;
                    if (j == (array2.GetLength(0) - 1))// match
                        return i;
                    array1Index++;
                }
            }
            return index;
        }
    }
}
