/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class Waiter : MonoBehaviour
    {
       
    }
}
