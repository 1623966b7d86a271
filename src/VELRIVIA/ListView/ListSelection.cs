/*
 * Three selection modes; Many is 0, so an unset value means Many.
 */
using UnityEngine;

namespace VELRIVIA.ListView
{
    public enum ListSelection
    {
        Many,
        One,
        None
    }
}
