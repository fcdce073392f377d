/*
 * Declares a MonoBehaviour with no members, so it adds no behaviour.
 */
using UnityEngine;

namespace App.View.Screens.SpaceMap
{
    public class LockerLocation : MonoBehaviour
    {

    }
}
