/*
 * Gender values for user data, with None as zero.
 */
using UnityEngine;

namespace Analytics
{
    public enum UserGender
    {
        None = 0,
        Male = 1,
        Female = 2
    }
}
