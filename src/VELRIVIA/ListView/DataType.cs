/*
 * Seven value kinds, numbered 0 to 6 in declared order; String is the default.
 */
using System;
using UnityEngine;

namespace VELRIVIA.ListView
{
    public enum DataType
    {
        String,
        Bool,
        Int,
        Float,
        Double,
        DateTime,
        TimeSpan
    }
}
